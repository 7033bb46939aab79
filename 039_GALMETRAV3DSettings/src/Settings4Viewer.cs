/*
 * An empty property table registered for the "/Style" settings page, whose string form is written
 * and read by Settings4ViewerConverter.
 */
using System.ComponentModel;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Utility;


namespace GALMETRA.V3D.Settings
{
	[SettingsPage("/Style"),  TypeConverter(typeof(Settings4ViewerConverter))]

	public class Settings4Viewer : PropertyTable
	{
		public Settings4Viewer()			
		{
		}
	}
}
