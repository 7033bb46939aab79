/*
 * Builds three named color templates once, in the constructor, and exposes them through
 * ColorTemplates, a list sorted by template name. The getter hands out the stored list itself, so
 * changes made by callers are seen by every later reader.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Services
{
    [Service]
    public class RenderService
    {
        //Dictionary of CategoryName,ColorTemplate
        private SortedList<string, ColorTemplate> m_colorTemplates;

        /// <summary>
        /// Constructor for RenderService
        /// </summary>
        public RenderService()
        {
            // Once the constructor returns, ColorTemplates is non-null and holds the three
            // entries.
            InitColorTemplates();
        }

        #region RenderService Properties

        /// <summary>
        /// Dictionary of color templates.
        /// </summary>
        public SortedList<string, ColorTemplate> ColorTemplates
        {
            get
            {
                return m_colorTemplates;
            }
        }
        #endregion

        /// <summary>
        /// Sets up all color templates by CategoryName
        /// </summary>
        private void InitColorTemplates()
        {

            // Used as the alpha argument of Color.FromArgb, so every color below is fully opaque.
            int trans = 255;

            // Eight colors, shared by the Elevation and Default templates.
            Color[] m_elevationColors = {
                    Color.FromArgb(trans, 8, 8, 255), Color.FromArgb(trans, 40, 149, 246), 
                    Color.FromArgb(trans, 64, 255, 208), Color.FromArgb(trans, 64, 255, 83), 
                    Color.FromArgb(trans, 118, 255, 15), Color.FromArgb(trans, 227, 255, 3), 
                    Color.FromArgb(trans, 255, 146, 0), Color.FromArgb(trans, 255, 0, 0)};

            // Thirty colors, used only by the Zones template.
            Color[] m_TecplotColors = {
                    Color.FromArgb(trans, 255,255,255),
                    Color.FromArgb(trans, 0,0,127),
                    Color.FromArgb(trans, 0,127,0),
                    Color.FromArgb(trans, 0,127,127),
                    Color.FromArgb(trans, 127,0,0),
                    Color.FromArgb(trans, 127,0,127),
                    Color.FromArgb(trans, 127,127,0),
                    Color.FromArgb(trans, 192,192,192),
                    Color.FromArgb(trans, 127,127,127),
                    Color.FromArgb(trans, 0,0,255),
                    Color.FromArgb(trans, 0,255,0),
                    Color.FromArgb(trans, 0,255,255),
                    Color.FromArgb(trans, 255,0,0),
                    Color.FromArgb(trans, 255,0,255),
                    Color.FromArgb(trans, 255,255,0),
                    Color.FromArgb(trans, 192,192,192),
                    Color.FromArgb(trans, 64,64,192),
                    Color.FromArgb(trans, 64,192,64),
                    Color.FromArgb(trans, 64,192,192),
                    Color.FromArgb(trans, 192,64,64),
                    Color.FromArgb(trans, 192,64,192),
                    Color.FromArgb(trans, 192,192,64),
                    Color.FromArgb(trans, 224,224,224),
                    Color.FromArgb(trans, 192,192,192),
                    Color.FromArgb(trans, 127,127,255),
                    Color.FromArgb(trans, 127,255,127),
                    Color.FromArgb(trans, 127,255,255),
                    Color.FromArgb(trans, 255,127,127),
                    Color.FromArgb(trans, 255,127,255),
                    Color.FromArgb(trans, 255,255,127)};

            // Templates are stored under their Name. Assigning through the indexer replaces an
            // entry with the same name instead of throwing, and the sorted list returns the
            // entries in name order: Default, Elevation, Zones.
            m_colorTemplates = new SortedList<string, ColorTemplate>();
            ColorTemplate ct = new ColorTemplate("Elevation", ColorTemplate.ColorTemplateType.Stretched, m_elevationColors);
            m_colorTemplates[ct.Name] = ct;
            // Default is built from the same array object as Elevation and uses the same Stretched
            // type, so the two templates start with identical colors.
            ColorTemplate ct3 = new ColorTemplate("Default", ColorTemplate.ColorTemplateType.Stretched, m_elevationColors);
            m_colorTemplates[ct3.Name] = ct3;
            // Zones also uses the Stretched type, here over the thirty-color array.
            ColorTemplate ct2 = new ColorTemplate("Zones", ColorTemplate.ColorTemplateType.Stretched, m_TecplotColors);
            m_colorTemplates[ct2.Name] = ct2;
        }
    }
}
