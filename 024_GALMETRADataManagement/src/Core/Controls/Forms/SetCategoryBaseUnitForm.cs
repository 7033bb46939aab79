/*
 * Asks the user which of a category's units becomes its base unit. The constructor lists the
 * category's units by short name. When the dialog closes with OK, the FormClosing handler sets
 * Base = 1 on the chosen unit's row, sets that unit as the category's BaseUnit and reloads the
 * unit manager. Afterwards the caller checks HasBaseUnitDefined to learn whether a base unit is
 * now set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    /// <summary>
    /// Asks which of a category's units is its base unit, when the category has units but none is
    /// the base yet. The choice is stored (Base = 1), set on the caller's category and the unit
    /// manager reloaded.
    /// </summary>
    public class SetCategoryBaseUnitForm : BaseForm
    {
        private readonly ListBox listBoxUnits;
        /// <summary>
        /// This is the same category object the caller passed in, so setting its BaseUnit here is
        /// visible to the caller.
        /// </summary>
        private readonly UnitCategory m_unitCategory;

        /// <summary>
        /// True once the category has a base unit.
        /// </summary>
        public bool HasBaseUnitDefined
        {
            get { return m_unitCategory.BaseUnit != null; }
        }

        public SetCategoryBaseUnitForm(ref UnitCategory unitCategory)
        {
            // A null category is refused at once, before any control reads its Name or Units.
            m_unitCategory = unitCategory ?? throw new ArgumentNullException(nameof(unitCategory));

            Text = "Set Base Unit";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 260);

            var label = new Label { Bounds = new Rectangle(8, 8, 284, 32), Text = string.Format("The category {0} has no base unit. Select the unit the others are converted from:", unitCategory.Name) };
            // The items are the unit objects themselves, shown by ShortName, so the closing
            // handler gets the unit back from SelectedItem.
            listBoxUnits = new ListBox { Bounds = new Rectangle(8, 44, 284, 172), DisplayMember = nameof(IUnitItem.ShortName) };
            foreach (IUnitItem unit in unitCategory.Units)
            {
                listBoxUnits.Items.Add(unit);
            }
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(136, 226, 75, 25) };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(217, 226, 75, 25) };
            Controls.AddRange(new Control[] { label, listBoxUnits, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // The work runs while the form is closing rather than on the OK click, so it can keep
            // the dialog open by setting e.Cancel.
            FormClosing += SetCategoryBaseUnitForm_FormClosing;
        }

        private void SetCategoryBaseUnitForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel or the close box skips every check and saves nothing.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            try
            {
                var unit = listBoxUnits.SelectedItem as IUnitItem;
                if (unit == null)
                {
                    Messaging.ShowWarningMessage("Select the base unit.");
                    // With no unit picked, the close is cancelled and the dialog stays open.
                    e.Cancel = true;
                    return;
                }

                // Only the Base field of the row whose Id matches the picked unit is updated.
                Query query = Query.Update(new[] { KnownFields.Unit.Base }, new object[] { 1 }).Where(Condition.Equal(KnownFields.Unit.Id, unit.UnitId));
                // The category and the unit manager change only when at least one row was updated.
                // If none was, the dialog still closes and HasBaseUnitDefined stays false.
                if (CoreServices.QueryExecuter.ExecuteNonQuery(query) > 0)
                {
                    // The caller's category object gets the base unit too.
                    m_unitCategory.BaseUnit = unit;
                    UnitManagerExtensions.Reload();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                // A failed update keeps the dialog open so the user can try again or cancel.
                e.Cancel = true;
            }
        }
    }
}
