using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC
{
	/// <summary>
	/// Provides setting the locale settings for this solution.
	/// </summary>
	[GuidAttribute( "7C5EE71B-0581-469f-A3F8-14C8C987269E" )] 
	[InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual )]
	public interface IQualityACSettings
	{
		/// <summary>
		/// Sets the locale.
		/// </summary>
		[DispId(1)] // Original method value 
		void SetLocale( string locale );

		/// <summary>
		/// Sets the configuration file
		/// </summary>
		[DispId(2)] // Original method value 
		void SetConfigurationSettingsFile( string settingsFileName );
	}
}
