/*
 * A property table for the "/Colors" settings page whose constructor declares eight color
 * properties: attribute, template category, stretched mode, class count, color table, fill toggle,
 * equal interval and transparency. SettingsColorSurfaceConverter is registered for its string
 * form. ShowColorFill is the only one of these properties that SettingsColor does not also
 * declare.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;

namespace GALMETRA.V3D.Settings
{
	[SettingsPage("/Colors")]
	[TypeConverter(typeof(SettingsColorSurfaceConverter))]  


	public class SettingsColorSurface : PropertyTable
	{	
		public SettingsColorSurface()
		{
			
			Properties.Add( new PropertySpec(StringKey.Attribute,typeof(int),"Color","Attribute field used for color settings") );
			Properties.Add( new PropertySpec(StringKey.Category,typeof(string),"Color","Color template category") );
			Properties.Add( new PropertySpec(StringKey.Stretched,typeof(bool),"Color", "Use stretched or classified color"));
			Properties.Add( new PropertySpec(StringKey.NumOfClass,typeof(int),"Color","Number of classes in the color template") );
			Properties.Add( new PropertySpec( StringKey.ColorTable,typeof(Color[]),"Color", "Color table" ) );
			Properties.Add( new PropertySpec( StringKey.ShowColorFill,typeof(bool), "Color","Show Color Fill or not"));
			Properties.Add( new PropertySpec( StringKey.Interval, typeof(double), "Color", "Equal Intervals" ) );
			Properties.Add( new PropertySpec( StringKey.Transparency,typeof(int),"Color",  "Transparency"));
		}
	}
}
