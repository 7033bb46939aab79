using System;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	/// <summary>
	/// Summary description for LabQualityEvents.
	/// </summary>
	[GuidAttribute( "9462A37B-4D47-4924-85A4-93F811060436" )] 
	[InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch )]

	public interface ILabQualityEvents
	{
		/// <summary>
		/// This is an IDispatch-only source interface, so hosts bind by DispId and these values
		/// must stay fixed.
		/// </summary>
		[DispId(1)] // Original method value 
		void SaveTemplate( string templateName, ref String serializedTemplate );

		[DispId(2)] // Original method value 
		void TemplateSelected( string templateName );

		[DispId(3)] // Original method value 
		void TemplateRemoved( string templateName );

		[DispId(4)] // Original method value 
		void ActivateHelp( string helpTopic );
	}
}
