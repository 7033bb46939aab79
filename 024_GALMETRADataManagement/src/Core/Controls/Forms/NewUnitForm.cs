using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    /// <summary>
    /// Form for the new unit.
    /// </summary>
    public partial class NewUnitForm : Form
    {
        public IUnitItem NewUnit { get; private set; }
        private List<IUnitItem> m_existingUnits;
        // is this the base unit for the unit category
        private bool m_isBaseUnit;
        private UnitCategory m_unitCategory;

        public NewUnitForm(UnitCategory unitCategory, bool baseUnit = false)
        {
            InitializeComponent();
            m_unitCategory = unitCategory ?? throw new ArgumentNullException(nameof(unitCategory), "unit category cannot be null");
            m_isBaseUnit = baseUnit;
        }

        /// <summary>
        /// Saves the new unit.
        /// </summary>
        private void SaveNewUnit()
        {
            if (CoreServices.Project.CurrentProject == null)
            {
                // Because there isn't a database for the units to be stored in, just create a simple object that has been initialised with the appropriate 
                // values. If a user selects this unit isn't stored in a database it cannot be used as the unit saved with data as id value of -1 which is invalid.
                // Don't save the unit so that a prompt can be shown stating how to add new unit.
                NewUnit = new UnitItem
                {
                    UnitId = -1,
                    ShortName = validatingTextBoxShortName.Value,
                    Name = string.IsNullOrWhiteSpace(validatingTextBoxDisplayName.Value) ? validatingTextBoxShortName.Value : validatingTextBoxDisplayName.Value,
                    Multiplier = Convert.ToDouble(validatingTextBoxMultiplier.Value),
                    Offset = string.IsNullOrWhiteSpace(validatingTextBoxOffSet.Value) ? 0d : Convert.ToDouble(validatingTextBoxOffSet.Value),
                    CategoryId = m_unitCategory.CategoryId
                };
                return;
            }
            var fields = new[] {
                KnownFields.Unit.ShortName,
                KnownFields.Unit.Name,
                KnownFields.Unit.Multiplier,
                KnownFields.Unit.Offset,
                KnownFields.Unit.CategoryId,
                KnownFields.Unit.Default,
                KnownFields.Unit.Base,
            };

            // Flag 1 marks the new unit as the category's base unit. That happens when the form
            // was opened for the base unit, or when the category has neither a base unit nor any
            // units, so the first unit becomes the base. Otherwise the flag is 0.
            int baseUnitIndex = !m_isBaseUnit && (m_unitCategory.BaseUnit != null || m_unitCategory.Units.Count != 0) ? 0 : 1;

            var values = new object[] {
                validatingTextBoxShortName.Value,
                string.IsNullOrWhiteSpace(validatingTextBoxDisplayName.Value) ? validatingTextBoxShortName.Value : validatingTextBoxDisplayName.Value,
                string.IsNullOrWhiteSpace(validatingTextBoxMultiplier.Value) ? 1d : Convert.ToDouble(validatingTextBoxMultiplier.Value),
                string.IsNullOrWhiteSpace(validatingTextBoxOffSet.Value) ? 0d : Convert.ToDouble(validatingTextBoxOffSet.Value),
                m_unitCategory.CategoryId,
                0, // not default unit
                baseUnitIndex // This will be used by the unit manager for the unit category to determine if this unit is the base unit for the category
            };

            // Insert unit into units table.
            Query query = Query.Insert(fields, values);

            int rowsAffected = CoreServices.QueryExecuter.ExecuteNonQuery(query);

            // Reload the unit manager as the unit has been inserted into the db
            if (rowsAffected > 0)
            {
                // The reload happens only when the insert actually wrote a row.
                UnitManagerExtensions.Reload();
            }

            // Get the new unit
            NewUnit = UnitManager.GetUnitByName(validatingTextBoxShortName.Value);
        }

        private void NewUnitForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel, and Close() called from Load on a modal dialog, both leave DialogResult
                // other than OK, so nothing is validated or saved and NewUnit stays null.
                if (DialogResult != DialogResult.OK) return;
                if (ValidateChildren())
                {
                    SaveNewUnit();
                }
                else
                {
                    // Keeps the dialog open so the user can correct the invalid fields.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NewUnitForm_Load(object sender, EventArgs e)
        {
            try
            {
                comboBoxCategory.Text = m_unitCategory.Name;
                comboBoxCategory.Enabled = false;

                // No base unit defined
                if (!m_isBaseUnit && m_unitCategory.BaseUnit == null && m_unitCategory.Units.Count > 0)
                {
                    using (SetCategoryBaseUnitForm setCategoryBaseUnit = new SetCategoryBaseUnitForm(ref m_unitCategory))
                    {
                        if (setCategoryBaseUnit.ShowDialog() != DialogResult.OK)
                        {
                            Close();
                            return;
                        }

                        if (!setCategoryBaseUnit.HasBaseUnitDefined)
                        {
                            Close();
                            return;
                        }
                    }
                }

                labelBaseUnit.Visible = !m_isBaseUnit;
                // The base unit keeps the designer defaults of multiplier 1 and offset 0.
                validatingTextBoxMultiplier.Enabled = !m_isBaseUnit;
                validatingTextBoxOffSet.Enabled = !m_isBaseUnit;

                // Falls back to the short name when the display name is blank. It is null when the
                // category has no base unit yet.
                string baseUnitName = string.IsNullOrWhiteSpace(m_unitCategory.BaseUnit?.Name) ? m_unitCategory.BaseUnit?.ShortName : m_unitCategory.BaseUnit?.Name;
                labelBaseUnit.Text = string.Format(Properties.Resources.BaseUnit, baseUnitName);

                m_existingUnits = UnitManager.GetAllUnitItems();
                validatingTextBoxShortName.CustomValidations.Add(new UnitShortNameExists(m_existingUnits));

                validatingTextBoxMultiplier.CustomValidations.Add(new NumericValidator());
                validatingTextBoxOffSet.CustomValidations.Add(new NumericValidator());

            } catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
