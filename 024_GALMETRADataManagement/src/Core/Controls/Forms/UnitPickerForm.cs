using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    /// <summary>
    /// Dialog around the UnitPicker: opens on the given category (category 3 when null), and returns
    /// the unit chosen with OK or a double-click. Set the options before showing it.
    /// </summary>
    public class UnitPickerForm : BaseForm
    {
        private readonly UnitPicker unitPicker;
        private readonly Button buttonOk;
        private readonly Button buttonCancel;

        public UnitPickerForm(UnitCategory category)
        {
            Text = "Select Unit";
            ClientSize = new Size(300, 400);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            unitPicker = new UnitPicker { DefaultCategory = category, Location = new Point(12, 12), Size = new Size(276, 343) };
            unitPicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            unitPicker.UnitSelected += UnitPicker_UnitSelected;
            unitPicker.UnitDoubleClicked += UnitPicker_UnitDoubleClicked;
            buttonOk = new Button { Text = "OK", Location = new Point(132, 365), Size = new Size(75, 25), Enabled = false };
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Click += ButtonOk_Click;
            buttonCancel = new Button { Text = "Cancel", Location = new Point(213, 365), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(unitPicker);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        /// <summary>
        /// Keeps the picker on the category given to the constructor.
        /// </summary>
        public bool LockCategory
        {
            get { return unitPicker.LockCategory; }
            set { unitPicker.LockCategory = value; }
        }

        /// <summary>
        /// Offers a "None" unit first, with UnitId -1.
        /// </summary>
        public bool AddEmptyUnitOption
        {
            get { return unitPicker.AddEmptyUnitOption; }
            set { unitPicker.AddEmptyUnitOption = value; }
        }

        /// <summary>
        /// Lists the units that are hidden elsewhere too.
        /// </summary>
        public bool ShowGhostUnits
        {
            get { return unitPicker.ShowGhostUnits; }
            set { unitPicker.ShowGhostUnits = value; }
        }

        /// <summary>
        /// The chosen unit; null when none is selected.
        /// </summary>
        public IUnitItem SelectedUnit
        {
            get { return unitPicker.SelectedItem; }
        }

        private void UnitPicker_UnitSelected(object sender, UnitEventArgs e)
        {
            buttonOk.Enabled = e.UnitItem != null;
        }

        private void UnitPicker_UnitDoubleClicked(object sender, UnitEventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedUnit == null)
                {
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
