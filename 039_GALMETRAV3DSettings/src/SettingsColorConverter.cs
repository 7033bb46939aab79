/*
 * Converts a SettingsColor to and from an XML string under an "Attributes" root tagged with this
 * converter's type names. BasicClassXmlConverter writes the scalar values as elements named by
 * their StringKey constants. The color table and position array are written as text with one entry
 * per line, each followed by '\n', and are read back by splitting on those newlines. Reading gives
 * missing elements defaults. A missing PositionArray falls back first to an Interval element and
 * then to evenly spaced positions derived from the color table. A parse failure replaces only a
 * fixed subset of keys with fallback values rather than resetting the table.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.V3D.Settings
{
	public class SettingsColorConverter : TypeConverter
	{

		/// <summary>
		/// Convert a generic color array into an XmlElement.
		/// </summary>

		private void ConvertColorArrayToXmlElement(string path, Color[] colors, XmlDocument x)
		{
			// The path becomes the element name, and the element is appended to the document root,
			// so the document must already have a root element, as ConvertTo ensures.
			XmlElement e_ = x.CreateElement(path);

			string s_  = "";
			foreach( Color c in colors)
			{
				// Each color is formatted by the TypeConverter that TypeDescriptor supplies for
				// Color. Every entry, the last included, is followed by '\n', so three colors A, B
				// and C give "A\nB\nC\n".
				Type t_  = c.GetType();
				TypeConverter tc = TypeDescriptor.GetConverter(t_);
				string s = (string) tc.ConvertTo(c,typeof(string));
				s_ += (s + '\n');
			}
			e_.InnerText = s_;
			x.DocumentElement.AppendChild(e_);
		}


		/// <summary>
		/// Convert an XmlElement of a color array into a generic color array.
		/// </summary>

		private Color[] ConvertFromXmlElementToColorArray(string path, XmlDocument x)
		{
			XmlElement e= (XmlElement)x.DocumentElement.SelectSingleNode(path);
			if( e == null)
				return null;

			string s = e.InnerText;
			
			// The number of '\n' matches sets the array length, and each entry is the text between
			// one newline and the next. "Red\nBlue\n" has matches at 3 and 8, giving "Red" and
			// "Blue". Text after the last newline is ignored, and empty text gives an empty array.
			Regex newLine = new System.Text.RegularExpressions.Regex("\n");
			MatchCollection mc = newLine.Matches(s);

			Color[] colors = new Color[mc.Count];
			int startIndex = 0;
			int bb =0;
			foreach (Match m in mc)
			{
				int endIndex = m.Index;
				string ss = s.Substring(startIndex, endIndex-startIndex);
				startIndex = endIndex+1;
				Type t_  = typeof(Color);
				TypeConverter tc = TypeDescriptor.GetConverter(t_);
				// The Color converter throws on text it cannot read. The exception passes up to
				// the catch in ConvertFrom.
				Color c = (Color) tc.ConvertFrom(ss);
				colors[bb] = c;
				bb++;

			}
			return colors;
		}

		

		/// <summary>
		/// Convert a generic positions array into an XmlElement.
		/// </summary>

		private void ConvertIntervalsArrayToXmlElement(string path, float[] intervals, XmlDocument x)
		{
			XmlElement e_ = x.CreateElement(path);
			string s_ = "";
			// Each float is widened to double before ToString, which uses the current culture. The
			// text can therefore show more digits than the float held, and reading casts the
			// parsed double back to float.
			foreach( double d in intervals)
			{
				string s = d.ToString();
				s_ = s_ + s + '\n';
			}

			e_.InnerText = s_;
			x.DocumentElement.AppendChild(e_);
		}


		/// <summary>
		/// Convert an XmlElement of doubles into a static array.
		/// </summary>

		private float[] ConvertFromXmlElementToIntervalsArray(string path, XmlDocument x)
		{
			XmlElement e= (XmlElement)x.DocumentElement.SelectSingleNode(path);
			if( e == null)
				return null;

			string s = e.InnerText;

			
			Regex newLine = new System.Text.RegularExpressions.Regex("\n");
			MatchCollection mc = newLine.Matches(s);

			float[] dbl = new float[mc.Count];
			int startIndex = 0;
			int bb =0;
			foreach (Match m in mc)
			{
				int endIndex = m.Index;
				string ss = s.Substring(startIndex, endIndex-startIndex);
				startIndex = endIndex+1;
				float d = (float)Convert.ToDouble(ss);
				dbl[bb] = d;
				bb++;
			}

			return dbl;
		}


		/// <summary>
		/// Make an array of default intervals of the same size with the color table.
		/// </summary>

		private float[] MakeDefaultIntervals(SettingsColor settings)
		{
			// This relies on ColorTable already being set on the table. ConvertFrom reads
			// ColorTable before it reaches the position fallback.
			Color[] colors = (Color[])settings[StringKey.ColorTable];
			if( colors == null)
				return null;

			int arrayLength = colors.Length;
			float[] intervals = new float[arrayLength];

			// Positions run evenly from 0 to 1. Five colors give a step of 0.25 and positions 0,
			// 0.25, 0.5, 0.75 and 1. An empty color table skips the loop and returns an empty
			// array. A single color makes the step 1/0, which is infinity, and 0 times infinity
			// stores NaN.
			float interval = 1.0f/(arrayLength - 1);
			for(int i=0;i<arrayLength;++i)
				intervals[i]= i*interval;

			return intervals;

		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if( sourceType.Equals(typeof(string)))
			{
				return true;
			}
			return base.CanConvertFrom(context,sourceType);
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if( destinationType.Equals(typeof(string)))
				return true;

			return base.CanConvertTo(context, destinationType);
		}


		public override object ConvertFrom(ITypeDescriptorContext context, 
			CultureInfo culture, 
			Object value)
		{
			if(value is string)
			{

				// The constructor only declares property specs and does not call InitiateTable, so
				// reading needs no render service.
				SettingsColor table = new SettingsColor();
				XmlDocument xDoc = new XmlDocument();
				// Malformed XML throws here, before the try, and never reaches the fallback
				// values.
				xDoc.LoadXml((string) value);
				XmlElement ve = xDoc.DocumentElement;
				
				try
				{
				    XmlElement e_ = (XmlElement)ve.SelectSingleNode(StringKey.AttributeKey);
					if( e_ != null )
						table[StringKey.AttributeKey] = e_.InnerXml;
					else
						table[StringKey.AttributeKey] = "";

					e_ = (XmlElement)ve.SelectSingleNode(StringKey.Attribute);
					if( e_ != null )
						table[StringKey.Attribute] = Convert.ToInt32(e_.InnerXml);
					else
						table[StringKey.Attribute] = 0;

					e_=  (XmlElement)ve.SelectSingleNode(StringKey.Category);
					if( e_ != null )
						table[StringKey.Category]=  e_.InnerXml;
					else 
						table[StringKey.Category] = String.Empty; 

					e_ =   (XmlElement)ve.SelectSingleNode(StringKey.GlobalTemplate);
					if( e_ != null ) 
						table[StringKey.GlobalTemplate] = Convert.ToBoolean(e_.InnerXml);
					else
						table[StringKey.GlobalTemplate] = false;

					 e_=   (XmlElement)ve.SelectSingleNode(StringKey.Stretched);
					if( e_ != null )
						table[StringKey.Stretched]=        Convert.ToBoolean(e_.InnerXml);
					else
						table[StringKey.Stretched] = true;

					// The default of 16 does not depend on how many colors the ColorTable element
					// holds.
					e_=   (XmlElement)ve.SelectSingleNode(StringKey.NumOfClass);
					if( e_ != null )
						table[StringKey.NumOfClass]=       Convert.ToInt32(e_.InnerXml); 
					else
						table[StringKey.NumOfClass] = 16;  

					// ColorTable must be read before the position fallback below, because
					// MakeDefaultIntervals derives its length from it. A missing element stores
					// null, and the default positions are then null too.
					e_ = (XmlElement)ve.SelectSingleNode(StringKey.ColorTable);
					if( e_ != null )
						table[StringKey.ColorTable] = ConvertFromXmlElementToColorArray(StringKey.ColorTable,xDoc);
					else
						table[StringKey.ColorTable]  = null;

					// Positions come from PositionArray if that element exists. Otherwise an
					// Interval element is parsed in the same newline format into PositionArray,
					// and if neither exists the positions are spread evenly over the color table.
					e_ = (XmlElement)ve.SelectSingleNode(StringKey.PositionArray);
					if( e_ != null )
						table[StringKey.PositionArray]      = ConvertFromXmlElementToIntervalsArray(StringKey.PositionArray,xDoc);
					else
					{
						e_ = (XmlElement)ve.SelectSingleNode(StringKey.Interval);
						if( e_ != null )
							table[ StringKey.PositionArray ] = ConvertFromXmlElementToIntervalsArray(StringKey.Interval, xDoc);
						else
							table[ StringKey.PositionArray ] = MakeDefaultIntervals(table);
					}


					e_ = (XmlElement)ve.SelectSingleNode(StringKey.Minimum);
					if(e_ != null)
						table[StringKey.Minimum]    = Convert.ToDouble(e_.InnerXml); 
					else
						table[StringKey.Minimum]   = SettingsColor.NotDefined;

					e_ = (XmlElement)ve.SelectSingleNode(StringKey.Maximum);
					if(e_ !=null)
						table[StringKey.Maximum]    = Convert.ToDouble(e_.InnerXml);
					else
						table[StringKey.Maximum] = SettingsColor.NotDefined;

					e_ =  (XmlElement)ve.SelectSingleNode(StringKey.Name);
					if( e_ !=null)
						table[StringKey.Name]         = e_.InnerXml.ToString() ; 
					else
						table[StringKey.Name]         = String.Empty; 

					e_ =  (XmlElement)ve.SelectSingleNode(StringKey.Transparency);
					if( e_ != null )
						table[StringKey.Transparency] = Convert.ToInt32(e_.InnerXml);
					else
						table[StringKey.Transparency] = 0;
				}
				catch(Exception) 
				{
					// for downward compatible

					table[StringKey.AttributeKey]     = String.Empty ;
					// The fallback covers only some keys. PositionArray, Minimum, Maximum and Name
					// keep whatever was assigned before the exception, or stay unset. For example,
					// unreadable Transparency text leaves the positions and range already parsed
					// in place.
					table[StringKey.GlobalTemplate]     = false;
					// These fallbacks differ from the missing-element defaults above: Attribute -1
					// instead of 0, Stretched false instead of true, and NumOfClass 5 instead of
					// 16.
					table[StringKey.Attribute]     = -1;
					table[StringKey.Category]      = String.Empty;
					table[StringKey.Stretched]     = false;
					table[StringKey.NumOfClass]    = 5;
					table[StringKey.ColorTable] = null;

					table[StringKey.Transparency] = 0;

				}
			
				return table;
			}
			else
				return base.ConvertFrom(context,culture,value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, 
			Object value, 
			Type destinationType)
		{
			if( destinationType.Equals(typeof(string)))
			{
				SettingsColor table = (SettingsColor)value;

				XmlDocument xDoc = new XmlDocument();
				XmlElement ve =(XmlElement)xDoc.AppendChild(xDoc.CreateElement("Attributes"));
				ve.SetAttribute("TypeConverter", this.GetType().FullName);
				ve.SetAttribute("Assembly", this.GetType().AssemblyQualifiedName);

				// Each scalar is written only when non-null, and reading replaces any absent
				// element with its default.
				if( table[StringKey.Attribute] != null )
						BasicClassXmlConverter.ConvertTo<int>(StringKey.Attribute, (int)table[StringKey.Attribute],xDoc); 
				if( table[StringKey.AttributeKey] != null )
					BasicClassXmlConverter.ConvertTo<string>(StringKey.AttributeKey, (string)table[StringKey.AttributeKey],xDoc); 
				if( table[StringKey.Category] != null )
					BasicClassXmlConverter.ConvertTo<string>(StringKey.Category, (string)table[StringKey.Category],xDoc); 
				if( table[StringKey.GlobalTemplate] != null )
						BasicClassXmlConverter.ConvertTo<bool>(StringKey.GlobalTemplate, (bool)table[StringKey.GlobalTemplate],xDoc); 
				if( table[StringKey.Stretched] != null )
					BasicClassXmlConverter.ConvertTo<bool>(StringKey.Stretched, (bool)table[StringKey.Stretched],xDoc); 
				if( table[StringKey.NumOfClass] != null )
						BasicClassXmlConverter.ConvertTo<int>(StringKey.NumOfClass, (int)table[StringKey.NumOfClass],xDoc); 

				// Arrays bypass BasicClassXmlConverter and use the newline text format that the
				// private readers above expect.
				object color_table = table[StringKey.ColorTable];
				if( color_table != null)
				{
					ConvertColorArrayToXmlElement(StringKey.ColorTable,(Color[])color_table, xDoc);
				}

				// Only PositionArray is written, never Interval, so strings produced here always
				// take the PositionArray branch when read back.
				object pos_array = table[StringKey.PositionArray];
				if( pos_array != null )
				{
					ConvertIntervalsArrayToXmlElement(StringKey.PositionArray, (float[])pos_array,xDoc);
				}

				if( table[StringKey.Minimum] != null )
					BasicClassXmlConverter.ConvertTo<double>(StringKey.Minimum, (double)table[StringKey.Minimum],xDoc); 
				if( table[StringKey.Maximum] != null )
					BasicClassXmlConverter.ConvertTo<double>(StringKey.Maximum, (double)table[StringKey.Maximum],xDoc);
				if( table[StringKey.Name] != null )
					BasicClassXmlConverter.ConvertTo<string>(StringKey.Name, (string)table[StringKey.Name],xDoc);
				if( table[StringKey.Transparency] != null )
					BasicClassXmlConverter.ConvertTo<int>(StringKey.Transparency, (int)table[StringKey.Transparency],xDoc);

				return xDoc.OuterXml;
			}
		
			return base.ConvertTo(context,culture,value,destinationType);
		}
	}
}
