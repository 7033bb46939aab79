using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Projection.Design
{
    /// <summary>
    /// A dialog that picks a coordinate system (and the unit of its coordinates) with a
    /// ProjectionSelector; OK only once both are chosen.
    /// </summary>
    public class ProjectionSelectorForm : Form
    {
        private readonly ProjectionSelector projectionSelector = new ProjectionSelector { Dock = DockStyle.Fill };

        public ProjectionSelectorForm()
        {
            Text = "Coordinate System";
            ClientSize = new Size(460, 160);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) =>
            {
                if (projectionSelector.ValidateSelection())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(projectionSelector);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The coordinate system shown when the dialog opens, and the one chosen.</summary>
        public ICoordinateSystem SelectedCoordinateSystem
        {
            get { return projectionSelector.SelectedCoordinateSystem; }
            set { projectionSelector.SetDefaults(value, true); }
        }

        /// <summary>The unit chosen for the coordinates.</summary>
        public GALMETRA.Common.IUnitItem SelectedUnit => projectionSelector.SelectedUnit;
    }
}
