/*
 * A property table for the "/Bitmap" settings page that declares four typed properties: name,
 * visibility, Z value and transparency percentage. SettingsBitmapConverter turns it into XML and
 * back. The defaults set by InitiateTable ("", true, 0.0 and 0) match the values the converter
 * gives to missing elements.
 */
using System.ComponentModel;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
	[SettingsPage("/Bitmap")]
	[TypeConverter(typeof(SettingsBitmapConverter))]  


	public class SettingsBitmapStyle : PropertyTable
	{	
		public SettingsBitmapStyle()
		{		
			Properties.Add( new PropertySpec( StringKey.Name,typeof(string),"Bitmap", "Name of Map") );
			Properties.Add( new PropertySpec( StringKey.Visible,typeof(bool),"Bitmap", "Visibility") );
			Properties.Add( new PropertySpec( StringKey.CustomZValue,typeof(double),"Bitmap", "Z Value"));
			Properties.Add( new PropertySpec( StringKey.Transparency,typeof(int),"Transparency",  "Area transparency(%)"));
		}


		public override void InitiateTable()
		{		

			this[StringKey.Name]=     "";
			this[StringKey.Visible]=    true;
			this[StringKey.CustomZValue]=        0.0d;      
			this[StringKey.Transparency] =       0;		
		}
	}
}
