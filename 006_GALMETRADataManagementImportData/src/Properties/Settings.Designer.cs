using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace GALMETRA.DataManagement.ImportData.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		public static Settings Default
		{
			get
			{
				return Settings.defaultInstance;
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("")]
		[UserScopedSetting]
		public string LastImportSettingsUsed
		{
			get
			{
				return (string)this["LastImportSettingsUsed"];
			}
			set
			{
				this["LastImportSettingsUsed"] = value;
			}
		}

		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());
	}
}
