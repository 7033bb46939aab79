/*
 * Enumerations for the section kinds, sub-section kinds and field value types used by the import
 * code. SectionType and SubSectionType start from a -1 None value, so their real members count up
 * from 0, while FieldType starts at 0.
 */
using System.Xml.Schema;

namespace GALMETRA.DataManagement.Import
{
    internal enum SectionType	{
                            /// <summary>
                            /// Because this is -1, Section_Version gets 0 and each later member one
                            /// more, so Section_comment is 17.
                            /// </summary>
                            Section_None = -1,
                            Section_Version,
                            Section_Well,                            
                            Section_Other,
                            Section_Ascii,
                            Section_Log,
                            Section_Core,
                            Section_Drilling,
                            Section_Inclinometry,                            
                            Section_Tops,                            
                            Section_Test,
                            Section_User,
                            Section_Parameter,
                            Section_Loggersettings,
                            Section_Seriessettings,
                            Section_ChannelConfigure,
                            Section_ChannelCollection,
                            Section_Data,
                            Section_comment
                        };
	
    internal enum SubSectionType {
                                    /// <summary>
                                    /// Same -1 convention here: SubSection_Definition is 0 and
                                    /// SubSection_Data is 1.
                                    /// </summary>
                                    SubSection_None = -1,
                                    SubSection_Definition,
                                    SubSection_Data
                                 };

	public enum FieldType   {
		FieldFloat = 0,
		FieldInt,
		FieldString,
		FieldDateTime
	};
}
