/*
 * Settings page where each well-profile setting is a combo box, kept in m_boxes under the same
 * name as its interface property. The constructor creates the boxes as label and box pairs, and a
 * table box reloads the field lists of the boxes named after it whenever its text changes. The
 * presenter receives this view, is asked to fill it when the page loads, and saves from it in
 * SaveChanges. Values are read and written only through the properties of
 * IWellProfileSettingsView. Candidate lists come in through write-only properties, and an empty
 * box reads as null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    /// <summary>
    /// Project settings page of the well profiles: for each kind of data (lithology,
    /// hydrogeology, drilling, casing, screen, filling, water level, model) the table it is read
    /// from, chosen among the tables that fit, and its fields.
    /// </summary>
    public class WellProfileSettingsView : SettingsControl, IWellProfileSettingsView
    {
        private readonly WellProfileSettingsPresenter m_presenter;
        /// <summary>
        /// Two columns, so each label and its box share a row as controls are added in order.
        /// </summary>
        private readonly TableLayoutPanel m_layout = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        /// <summary>
        /// Keys are the names passed to AddBox; Get, Set and Fill throw for an unknown key.
        /// </summary>
        private readonly Dictionary<string, ComboBox> m_boxes = new Dictionary<string, ComboBox>();
        /// <summary>
        /// Set only after OnViewReady, so a page that was never shown saves nothing.
        /// </summary>
        private bool m_loaded;

        public WellProfileSettingsView()
        {
            Controls.Add(m_layout);
            // Each table box lists its candidates; the field boxes under it list that table's fields.
            AddBox("LithologyTable", "Lithology table", "LithologyDescription");
            AddBox("LithologyDescription", "Lithology description", null);
            AddBox("HydrogeologyTable", "Hydrogeology table", "HydrogeologyDescription");
            AddBox("HydrogeologyDescription", "Hydrogeology description", null);
            AddBox("DrillingTable", "Drilling table", "DrillingMethod", "DrillingInclination", "DrillingAzimuth");
            AddBox("DrillingMethod", "Drilling method", null);
            AddBox("DrillingInclination", "Drilling inclination", null);
            AddBox("DrillingAzimuth", "Drilling azimuth", null);
            // No table box controls this box; its two choices are added below.
            AddBox("TrueVerticalDepthMethod", "True vertical depth method", null);
            AddBox("CasingTable", "Casing table", "CasingMaterial");
            AddBox("CasingMaterial", "Casing material", null);
            AddBox("ScreenTable", "Screen table", "ScreenType");
            AddBox("ScreenType", "Screen type", null);
            AddBox("FillingTable", "Filling table", "FillingMaterial");
            AddBox("FillingMaterial", "Filling material", null);
            AddBox("WaterLevelTable", "Water level table", "WaterLevelType", "WaterLevelDepth");
            AddBox("WaterLevelType", "Water level type", null);
            AddBox("WaterLevelDepth", "Water level depth", null);
            // Shares its candidate list with the lithology table.
            AddBox("ModelTable", "Model table", "ModelLayerType");
            AddBox("ModelLayerType", "Model layer type", null);
            m_boxes["TrueVerticalDepthMethod"].Items.AddRange(new object[] { TrueVerticalDepthMethods.Mining, TrueVerticalDepthMethods.OilAndGas });

            // The presenter is built after all boxes exist.
            m_presenter = new WellProfileSettingsPresenter(BaseServices.TemplateService.Template, WellProfileService.Instance) { View = this };
            Load += (s, e) =>
            {
                m_presenter.OnViewReady();
                m_loaded = true;
            };
        }

        public override string Key => "WellProfileSettings";

        public override string Text { get; set; } = "Well Profiles";

        private void AddBox(string name, string caption, params string[] fieldBoxes)
        {
            // DropDown style lets the user type a name that is not in the list; the text, not the
            // selected item, is what is read.
            var box = new ComboBox() { Name = "comboBox" + name, Width = 200, DropDownStyle = ComboBoxStyle.DropDown };
            m_boxes[name] = box;
            m_layout.Controls.Add(new Label() { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            m_layout.Controls.Add(box);
            // AddBox(..., null) passes a null array rather than an array holding null, so both
            // checks are needed to skip boxes without dependent fields.
            if (fieldBoxes != null && fieldBoxes.Length > 0 && fieldBoxes[0] != null)
            {
                // Runs on every change, including each typed character, and reloads the lists from
                // the presenter each time.
                box.TextChanged += (s, e) =>
                {
                    foreach (string field in fieldBoxes)
                    {
                        ComboBox fieldBox = m_boxes[field];
                        // The current text is kept and put back after the items change, so a
                        // chosen field survives even when the new table lacks it.
                        string current = fieldBox.Text;
                        fieldBox.Items.Clear();
                        // Inclination, azimuth and water level depth list numeric fields; all the
                        // others list string fields.
                        List<string> fields = field == "WaterLevelDepth" || field == "DrillingInclination" || field == "DrillingAzimuth"
                            ? m_presenter.GetDoubleFields(box.Text) : m_presenter.GetStringFields(box.Text);
                        fieldBox.Items.AddRange(fields.ToArray());
                        fieldBox.Text = current;
                    }
                };
            }
        }

        /// <summary>
        /// Blank or whitespace text reads as null, so "  " is stored as no setting.
        /// </summary>
        private string Get(string name) => string.IsNullOrWhiteSpace(m_boxes[name].Text) ? null : m_boxes[name].Text;

        /// <summary>
        /// Null shows as an empty box.
        /// </summary>
        private void Set(string name, string value) => m_boxes[name].Text = value ?? string.Empty;

        private void Fill(string name, List<string> candidates)
        {
            // Kept so that replacing the candidates does not lose a value already set.
            string current = m_boxes[name].Text;
            m_boxes[name].Items.Clear();
            m_boxes[name].Items.AddRange(candidates.ToArray());
            m_boxes[name].Text = current;
        }

        public override bool SaveChanges()
        {
            // Always reports success; before the first load nothing is written.
            if (m_loaded)
            {
                m_presenter.SaveSettings();
            }
            return true;
        }

        #region IWellProfileSettingsView

        /// <summary>
        /// The model table is chosen from the same tables as the lithology table.
        /// </summary>
        public List<string> LithologyTableCandidates { set { Fill("LithologyTable", value); Fill("ModelTable", value); } }
        public List<string> HydrogeologyTableCandidates { set { Fill("HydrogeologyTable", value); } }
        public List<string> DrillingTableCandidates { set { Fill("DrillingTable", value); } }
        public List<string> CasingTableCandidates { set { Fill("CasingTable", value); } }
        public List<string> ScreenTableCandidates { set { Fill("ScreenTable", value); } }
        public List<string> FillingTableCandidates { set { Fill("FillingTable", value); } }
        public List<string> WaterLevelTableCandidates { set { Fill("WaterLevelTable", value); } }

        /// <summary>
        /// Each property reads and writes the box of the same name through Get and Set.
        /// </summary>
        public string LithologyTable { get => Get("LithologyTable"); set => Set("LithologyTable", value); }
        public string LithologyDescription { get => Get("LithologyDescription"); set => Set("LithologyDescription", value); }
        public string HydrogeologyTable { get => Get("HydrogeologyTable"); set => Set("HydrogeologyTable", value); }
        public string HydrogeologyDescription { get => Get("HydrogeologyDescription"); set => Set("HydrogeologyDescription", value); }
        public string DrillingTable { get => Get("DrillingTable"); set => Set("DrillingTable", value); }
        public string DrillingMethod { get => Get("DrillingMethod"); set => Set("DrillingMethod", value); }
        public string DrillingInclination { get => Get("DrillingInclination"); set => Set("DrillingInclination", value); }
        public string DrillingAzimuth { get => Get("DrillingAzimuth"); set => Set("DrillingAzimuth", value); }
        public string TrueVerticalDepthMethod { get => Get("TrueVerticalDepthMethod"); set => Set("TrueVerticalDepthMethod", value); }
        public string CasingTable { get => Get("CasingTable"); set => Set("CasingTable", value); }
        public string CasingMaterial { get => Get("CasingMaterial"); set => Set("CasingMaterial", value); }
        public string ScreenTable { get => Get("ScreenTable"); set => Set("ScreenTable", value); }
        public string ScreenType { get => Get("ScreenType"); set => Set("ScreenType", value); }
        public string FillingTable { get => Get("FillingTable"); set => Set("FillingTable", value); }
        public string FillingMaterial { get => Get("FillingMaterial"); set => Set("FillingMaterial", value); }
        public string WaterLevelTable { get => Get("WaterLevelTable"); set => Set("WaterLevelTable", value); }
        public string WaterLevelType { get => Get("WaterLevelType"); set => Set("WaterLevelType", value); }
        public string WaterLevelDepth { get => Get("WaterLevelDepth"); set => Set("WaterLevelDepth", value); }
        public string ModelTable { get => Get("ModelTable"); set => Set("ModelTable", value); }
        public string ModelLayerType { get => Get("ModelLayerType"); set => Set("ModelLayerType", value); }

        #endregion
    }
}
