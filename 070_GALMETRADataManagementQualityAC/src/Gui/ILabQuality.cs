using System;
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
	// Interface exposed to Visual Basic containers to get/set lab quality information
	[GuidAttribute( "C1CC1BAA-675C-4c8f-8F06-F3584C1BF928" )] 
	[InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual )]
	public interface ILabQuality
	{
		/// <summary>
		/// The DispIds fix the dispatch identifiers COM clients bind to, so they must not change.
		/// </summary>
		[DispId(1)] // Original method value 
		void SetTemplate( ref String serializedTemplate );

		[DispId(2)] // Original method value 
		void EditLabQualityTemplates( ref String[] templateNames );

		[DispId(3)] // Original method value 
		bool SelectLabQualityTemplateForApplication( ref String[] templateNames, ref String serializedSchemaData );

		/// <summary>
		/// The arrays are passed by reference and may be marshalled back to the caller.
		/// </summary>
		[DispId(4)] // Original method value 
		bool ValidateLabQualityUsingSelectedTemplate( ref object[] dataHeaders, ref object[] dataColumns, ref String[] qualityCodes );

	}
}
