using System;
using System.Globalization;
using super = GALMETRA.V3D.Backbone;
using System.Drawing;
using GALMETRA.V3D.Backbone;

using PropertyTable = GALMETRA.V3D.Backbone.PropertyTable;
using StringKey = GALMETRA.V3D.Backbone.Utility.StringKey;
using System.Linq;
using GALMETRA.V3D.Backbone.Services;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Holds the color table settings for one attribute; the attribute key, template flag, range
    /// and color table are always replaced together by ChangeAttributeAndProjectTemplate.
    /// </summary>
    public class ColorSettings3D
    {
        private PropertyTable m_colorSetting;
        private string m_currAttribute;

        /// <summary>
        /// Returns the settings. This is the settings used in a TIN, but grid also uses Minimum and Maximum.
        /// </summary>
        public PropertyTable ColorTableSettings
        {
            get
            {
                return m_colorSetting;
            }
        }

        /// <summary>
        /// This is the AttributeKey  used in the Grid or TIN.
        /// When changed, the object will abandon a custom template, switch to the default template
        /// and reset the minimum and maximum.
        /// </summary>
        public string AttributeKey
        {
            get { return m_currAttribute; }
            set { ChangeAttributeKey(value); }
        }

        public Color[] ColorTable
        {
            get { return (Color[])m_colorSetting[StringKey.ColorTable]; }
        }

        public float[] Positions
        {
            get { return (float[])m_colorSetting[StringKey.PositionArray]; }
        }

        public bool ProjectTemplate
        {
            get { return (bool)m_colorSetting[StringKey.GlobalTemplate]; }
            set { ChangeProjectTemplate(value); }
        }
        public double MinimumValue
        {
            get { return (double)m_colorSetting[StringKey.Minimum]; }
        }
        public double MaximumValue
        {
            get { return (double)m_colorSetting[StringKey.Maximum]; }
        }

        private void ChangeAttributeKey(string attrKey)
        {
            // Setting the same key again keeps the current range and colors instead of resetting
            // them to the default template.
            if (attrKey == m_currAttribute)
                return;
            ChangeAttributeAndProjectTemplate(attrKey, ProjectTemplate);
        }

        private void ChangeProjectTemplate(bool newValue)
        {
            // The getter casts the stored value to bool, so GlobalTemplate must be present in the
            // table before this runs.
            if (newValue == ProjectTemplate)
                return;
            ChangeAttributeAndProjectTemplate(m_currAttribute, newValue);
        }

        /// <summary>
        /// changes attributekey and projecttemplate value at the same time in one atomic operation
        /// </summary>
        /// <param name="attrKey"></param>
        /// <param name="projectTemplate"></param>
        private void ChangeAttributeAndProjectTemplate(string attrKey, bool projectTemplate)
        {
            Color[] colorTable;
            float[] positions;

            string test = "zone";
            // A null attrKey throws here; checkTin is computed but not used further in this
            // method.
            bool checkTin = attrKey.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains(test.ToUpper(System.Globalization.CultureInfo.InvariantCulture));

            var colorTemplates = ServiceManager.Services.RenderService.ColorTemplates;
            // Colors and positions come from the same "Default" template, so both arrays share one
            // key order and length.
            colorTable = colorTemplates["Default"].ColorTable.Values.ToArray();
            positions = colorTemplates["Default"].ColorTable.Keys.ToArray();

            // The projectTemplate argument is stored as the template flag.
            m_colorSetting[StringKey.GlobalTemplate] = projectTemplate;
            // Minimum and maximum are both set to 1.0E+35, which the code uses as the value after
            // a reset.
            m_colorSetting[StringKey.Minimum] = GALMETRA.V3D.Settings.SettingsColor.NotDefined;
            m_colorSetting[StringKey.Maximum] = GALMETRA.V3D.Settings.SettingsColor.NotDefined;

            // Stored both in the field and in the table so AttributeKey and the table entry stay
            // in step.
            m_currAttribute = attrKey;
            m_colorSetting[StringKey.AttributeKey] = attrKey;
            m_colorSetting[StringKey.PositionArray] = positions;
            m_colorSetting[StringKey.ColorTable] = colorTable;
        }
    }
}
