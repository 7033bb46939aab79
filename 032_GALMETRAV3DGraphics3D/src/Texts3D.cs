/*
 * Builds one 3D text label per string in a geometry's string value and places each label over the
 * bounding box of its group of vertices. The constructor chooses a settings path and calls Update.
 * Update rebuilds the labels from the geometry and then applies the stored style through
 * UpdateSettings and GetSettings: size, color, font and visibility. Draw scales the text by the
 * view's extent every frame, so the labels keep the same size relative to the scene.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;

namespace GALMETRA.V3D.Graphics3D
{
	class Texts3D : Generic3D
	{
		List<Text3D> m_texts = new List<Text3D>(); 

		private TElement m_element;
		private string m_VertexKey;
		private string m_stringKey;

		private double m_textSize;
		private ColorGL m_textColor;
		string m_SettingsPath;

		Point3D minPoint = new Point3D();
		Point3D maxPoint = new Point3D();

		ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Green);

		public Texts3D() {}
		public Text3D this[int index]
		{
			get{return m_texts[index];}
		}

		public double TextSize
		{
			get
			{
				return m_textSize;
			}
			set
			{
				m_textSize = value;
			}
		}

		public ColorGL TextColor
		{
			get
			{
				return m_textColor;
			}
			set
			{
				m_textColor = value;
			}
		}
		
		public Texts3D(object businessObject, TElement elem, string CFValueKey, Guid viewerId)
		{
			m_refObject = businessObject;
			ViewerId = viewerId;

			minPoint.SetPosition(1e35, 1e35, 1e35);
			maxPoint.SetPosition(-1e35, -1e35, -1e35);

			m_element = elem;
			m_stringKey = CFValueKey;

			m_textSize = 0.03;
			m_textColor = new ColorGL(System.Drawing.Color.White);

			TSubElement subElem = elem.SubCollection[0];
			m_VertexKey = subElem.Key;

            // look for an existing CFValue with key == CFValueKey (String or Float)

		    CFValue existingCFValue = null;
		    // There is no break, so if several values share the caption, the last one wins.
		    for (int i = 0; i < elem.CFValueCollection.Count; i++)
		    {
		        if (elem.CFValueCollection[i].Caption.Equals(CFValueKey))
		            existingCFValue = elem.CFValueCollection[i];
		    }

		    // The path comes from the matching value's first settings path, then the element's
		    // first path, and "/Style" if the element has none.
		    if (existingCFValue != null && existingCFValue.SettingsPathCollection.Count > 0)
		        m_SettingsPath = existingCFValue.SettingsPathCollection[0];
		    else if (elem.SettingsPathCollection.Count == 0)
                m_SettingsPath = @"/Style";
            else
			    m_SettingsPath = elem.SettingsPathCollection[0];

			if (m_SettingsPath == @"/Style/WellPath/Lines/General")
				m_SettingsPath = @"/Style/WellPath/Lines/Labels/General";

			Update();
		}
		
		public override void Update()
		{
			if(m_refObject == null) return;
			IGeometry geo = m_refObject as IGeometry;
			// A missing View3D throws rather than returning, because fonts come from that view's
			// font manager.
			if (geo == null) throw new Exception("IGeometry interface is required");
			View3D view3D = View3D.GetByGuid(ViewerId);
			if (view3D == null) throw new ApplicationException("Missed View3D Texts3D.Update");
			
			object[] os = geo.GetObject(m_stringKey);
			if(os == null) return;
			Guid[] nos = (Guid[])os[0];
			object[] objs = (object[])os[1];
			// One label is made per Guid in os[0]; every matching entry in os[1] must be a string,
			// or the cast throws.
			string[] strings = new string[nos.Length];
			for(int i = 0; i < strings.Length; i++)
				strings[i] = (string)objs[i];
			
			Font3D font = view3D.FontManager.GetFont(@"Arial", 0f, true, FontStyle.Regular);
			
			Point3D Y = new Point3D(-1, 0, 0);
			Point3D X = new Point3D(0, 1, 0);
			Point3D Z = new Point3D(0, 0, 1);

			m_texts.Clear();
			for(int i = 0; i < nos.Length; i++)
			{
				Text3D text3D = new Text3D(font, (float)m_textSize,ViewerId);
				text3D.Text = strings[i];
				text3D.AlignHor = TextAlignHor.Center;
				text3D.SetMatrix(Y, X, Z);
				m_texts.Add(text3D);
			}
			os = geo.GetObject(m_VertexKey);
			Guid cur = Guid.Empty;
			int pos = 0;
			double[] xCoord = (double[])os[0];
			double[] yCoord = (double[])os[1];
			double[] zCoord = (double[])os[2];
			Guid[] nodes = (Guid[])os[3];
			double minX = double.MaxValue;
			double minY = double.MaxValue;
			double minZ = double.MaxValue;
			double maxX = double.MinValue;
			double maxY = double.MinValue;
			double maxZ = double.MinValue;
			// With no vertex nodes, the method returns here, before UpdateSettings runs.
			if(nodes.Length == 0) return;
			// Vertices are grouped by runs of equal consecutive node Guids, and run n sets label
			// n. For nodes a, a, b with z = 1, 3, 2, label 0 spans the first two vertices and sits
			// at z 3, and label 1 sits on the third. There must be no more runs than labels.
			for(int i = 0; i < xCoord.Length; i ++)
			{
				if(i == 0) cur =  nodes[0];
				if(i > 0
					&& nodes[i] != cur)
				{
					cur = nodes[i];
					m_texts[pos].MinPosition = new Point3D(minX, minY, minZ);
					m_texts[pos].MaxPosition = new Point3D(maxX, maxY, maxZ);
					// The label is centered in x and y and raised to the top of its box.
					m_texts[pos].Position = new Point3D(0.5f * (minX + maxX), 0.5f * (minY + maxY), maxZ);
					pos++;
					minX = double.MaxValue;
					minY = double.MaxValue;
					minZ = double.MaxValue;
					maxX = double.MinValue;
					maxY = double.MinValue;
					maxZ = double.MinValue;
				}
				if (xCoord[i] < minX) minX = xCoord[i];
				if (yCoord[i] < minY) minY = yCoord[i];
				if (zCoord[i] < minZ) minZ = zCoord[i];
				if (xCoord[i] > maxX) maxX = xCoord[i];
				if (yCoord[i] > maxY) maxY = yCoord[i];
				if (zCoord[i] > maxZ) maxZ = zCoord[i];
			}
			m_texts[pos].MinPosition = new Point3D(minX, minY, minZ);
			m_texts[pos].MaxPosition = new Point3D(maxX, maxY, maxZ);
			m_texts[pos].Position = new Point3D(0.5f * (minX + maxX), 0.5f * (minY + maxY), maxZ);

			UpdateSettings();
		}

		public void Add(Text3D text)
		{
			m_texts.Add(text);
		}

		public void Clear()
		{
			m_texts.Clear();
		}

		public void GetSettings()
		{
			try
			{
				ObjectSettings objSettings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
				ExternalSettings externalSettings = objSettings.GetExternalSettings(ViewerId);
				if (externalSettings == null)
					return;
				if (m_SettingsPath.Equals(string.Empty))
				{
					return;
				}
				PropertyTable objStyle = externalSettings.Value.GetByPath(@"/Style");
				PropertyTable tmp = (PropertyTable)objStyle[m_SettingsPath];
				if (tmp == null)
					return;
			
				PropertyTable objGeneral = (PropertyTable)objSettings.Value[@"/General"];
				PropertyTable info = (PropertyTable)objGeneral[@"/General/Info"];

				if (tmp.PropertyValues.ContainsKey(StringKey.FontSize))
					m_textSize = 0.003 * (float)tmp[StringKey.FontSize];
				if (tmp.PropertyValues.ContainsKey(StringKey.FontColor))
					m_textColor = new ColorGL((Color)tmp[StringKey.FontColor]);
				if (tmp.PropertyValues.ContainsKey(StringKey.Font))
				{
					View3D view3D = View3D.GetByGuid(ViewerId);

					object oFont = tmp[StringKey.Font];
					FontFamily fontFamily = (FontFamily)oFont;
					// This reads the first label's font, so at least one label must exist when a
					// font setting is present.
					Font3D font =  m_texts[0].Font;
					FontStyle fontStyle = FontStyle.Regular;
					if (tmp.PropertyValues.ContainsKey(StringKey.FontStyle))
					{
						fontStyle = (FontStyle)tmp[StringKey.FontStyle];
					}
					// The font is rebuilt only when the family or style changes, and the view's
					// rendering context is made current before the font manager is asked for it.
					if (font.FontName != fontFamily.Name || font.Style != fontStyle)
					{
					    view3D.RenderingContext.MakeCurrent();
						Font3D newfont = view3D.FontManager.GetFont(fontFamily.Name, 0f, true, fontStyle);

						foreach (Text3D text in m_texts)
						{
							text.Font = newfont;
						}
					}
				}

				if (tmp.PropertyValues.ContainsKey(StringKey.ShowLabelOption))
					Visible = (bool)tmp[StringKey.ShowLabelOption];
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				throw;
			}
		}
		public override void UpdateSettings()
		{
			GetSettings();
		}

		public override void SetWorldMinPoint(Point3D worldMin)
		{
			// A null point is ignored; otherwise a copy is stored and every label gets the point
			// too.
			if (worldMin == null) return;
			at = new Point3D(worldMin);
			for (int i = 0; i < m_texts.Count; i++) m_texts[i].SetWorldMinPoint(worldMin);
		}

		public override void Draw()
		{
			if (!Visible) return;
			View3D view3D = View3D.GetByGuid(ViewerId);

			// Text scale is half the sum of the graph's x and y extents: with extents 100 and 200
			// this gives 150, and a text size of 0.03 draws at 4.5.
			double textSizeComp = 0.5 * (view3D.graph.MaxPoint.X - view3D.graph.MinPoint.X + view3D.graph.MaxPoint.Y - view3D.graph.MinPoint.Y);
			foreach (Text3D text in m_texts)
			{
				text.Color = new Point3D(m_textColor.Colors);
				text.Size = (float)(m_textSize * textSizeComp);

				text.Draw();
			}
		}

		public override void Dispose()
		{
			// Finished makes a second call do nothing; after disposal the list is null.
			if (Finished == true) return;

			if (m_texts != null)
			{
				m_texts.Clear();
				m_texts = null;
			}

			Finished = true;
		}
	}
}
