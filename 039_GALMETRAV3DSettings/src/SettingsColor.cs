/*
 * A property table for the "/Colors" settings page that describes a color function: the attribute
 * and key, the template category, stretched or classified mode, the class count, the color and
 * position arrays, the value range, name, interval and transparency. InitiateTable sets scalar
 * defaults and then builds the color and position arrays from the render service's "Elevation"
 * color template. Calling it therefore needs ServiceManager.Services.RenderService to be available
 * and to hold that category. SettingsColorConverter handles the string form.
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
	[TypeConverter(typeof(SettingsColorConverter))]  


	public class SettingsColor : PropertyTable
	{	
		/// <summary>
		/// Sentinel stored in Minimum and Maximum to mean no bound has been set. The converter uses
		/// the same value for missing elements.
		/// </summary>
		public const double NotDefined = 1e+35;

		public SettingsColor()
		{
			
			Properties.Add( new PropertySpec(StringKey.Attribute,typeof(int),"Color","Attribute field used for color settings") );
			Properties.Add( new PropertySpec(StringKey.AttributeKey,typeof(string),"Color", "Attribute key used for color settings") );
			Properties.Add( new PropertySpec(StringKey.Category,typeof(string),"Color","Color template category") );
			Properties.Add( new PropertySpec(StringKey.GlobalTemplate,typeof(bool),"Color","Use global or local template") );
			Properties.Add( new PropertySpec(StringKey.Stretched,typeof(bool),"Color", "Use stretched or classified color"));
			Properties.Add( new PropertySpec(StringKey.NumOfClass,typeof(int),"Color","Number of classes in the color template") );
			Properties.Add( new PropertySpec( StringKey.ColorTable,typeof(Color[]),"Color", "Color table" ) );
			Properties.Add( new PropertySpec( StringKey.PositionArray, typeof(float[]),"Color", "Table of intervals" ) );
			Properties.Add( new PropertySpec( StringKey.Maximum,typeof(double),"Color", "Maximum of Color Function") );
			Properties.Add( new PropertySpec( StringKey.Minimum,typeof(double),"Color", "Minimum of Color Function") );
			Properties.Add( new PropertySpec( StringKey.Name, typeof(string), "Color", "Name of Color Function" ) );
			Properties.Add( new PropertySpec( StringKey.Interval, typeof(double), "Color", "Equal Intervals" ) );
			Properties.Add( new PropertySpec( StringKey.Transparency,typeof(int),"Color",  "Transparency"));
			
		}


		public override void InitiateTable()
		{		

			this[StringKey.Attribute]=     0;
			this[StringKey.AttributeKey]=     "";
			this[StringKey.Category]=     "Elevation";
			this[StringKey.GlobalTemplate]=      false;
			this[StringKey.Stretched]=        true;
			// This 7 is replaced a few lines below by the template's own class count.
			this[StringKey.NumOfClass]=       7;      
			this[StringKey.Transparency] =       0;

			System.Collections.Generic.SortedList<string,ColorTemplate> cls = ServiceManager.Services.RenderService.ColorTemplates;

			// Indexing the SortedList with a category it does not contain throws
			// KeyNotFoundException, so InitiateTable fails when no "Elevation" template exists.
			int n   = cls[this[StringKey.Category].ToString()].NumberOfClass;
			this[StringKey.NumOfClass] = n;
			// Both arrays are sized to the template's class count and passed by ref, so the arrays
			// stored afterwards are the ones InterpolateColors leaves. For example, a template
			// with 5 classes gives NumOfClass 5 and arrays of length 5.
			Color[] _ct     = new Color[n];
			float[] _pos  = new float[n];
			cls[this[StringKey.Category].ToString()].InterpolateColors(ref _pos,
				ref _ct, (int)this[StringKey.NumOfClass]);
	        
			this[StringKey.ColorTable]  = _ct;
			this[StringKey.PositionArray]      = _pos;
			this[StringKey.Minimum]      = NotDefined;
			this[StringKey.Maximum]      = NotDefined;
			this[StringKey.Name]         = String.Empty;

		}
	}
}
