/*
 * COM-visible settings entry point that forwards a locale to the TResourceManager instance and
 * stores a configuration file name on the TConfigurationSettings instance, both obtained through
 * GetInstance.
 */
using System;
using System.Runtime.InteropServices;

using GALMETRA.DataManagement.QualityAC.Business;

namespace GALMETRA.DataManagement.QualityAC
{
	[
	Guid("D9AF80EA-964B-40c7-957F-5153C2585516"),
	System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)
	]
	public class TQualityACSettings : IQualityACSettings
	{
		public TQualityACSettings()
		{
		}

		public void SetLocale(	string locale	)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();
            resourceManager.SetLocale(locale);
		}

		public void SetConfigurationSettingsFile(	string settingsFileName	)
		{
			TConfigurationSettings configurationSettings = TConfigurationSettings.GetInstance();

			// Only the file name is stored here; no check is made that the file exists.
			configurationSettings.ConfigurationSettingsFileName = settingsFileName;
		}
	}
}
