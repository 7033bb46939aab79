/*
 * Lists the given parameters by their Name, optionally below a leading "None" text entry, and
 * closes with OK on a double-click or the OK button. After the dialog closes,
 * GetSelectedParameters returns the IParameter items still selected. The "None" entry is a plain
 * string, so it is filtered out and choosing it yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    /// <summary>
    /// Picks columns of a plot's query (QueryParameter) as plot parameters: several when
    /// MultiSelect, else one; with allowNone, a "None" entry picks nothing.
    /// </summary>
    public class QueryParameterPickerForm : Form
    {
        /// <summary>
        /// Starts in extended multi-selection, so MultiSelect reads true until it is set false.
        /// </summary>
        private readonly ListBox listBoxParameters = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended };

        public QueryParameterPickerForm(List<IParameter> parameters, bool allowNone)
        {
            Text = Resources.Parameters;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(280, 320);

            listBoxParameters.DisplayMember = "Name";
            // The "None" entry is added first so it sits at the top; it is not an IParameter.
            if (allowNone)
                listBoxParameters.Items.Add(Resources.None);
            foreach (var parameter in parameters)
                listBoxParameters.Items.Add(parameter);
            // A double-click closes with OK only when something is selected. The OK button itself
            // closes with OK even when nothing is.
            listBoxParameters.DoubleClick += (s, e) => { if (listBoxParameters.SelectedItem != null) DialogResult = DialogResult.OK; };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // The panel flows right to left, so Cancel, added first, sits at the far right with OK
            // to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(listBoxParameters);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool MultiSelect
        {
            // Any mode other than One counts as multi-select.
            get { return listBoxParameters.SelectionMode != SelectionMode.One; }
            set { listBoxParameters.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        /// <summary>
        /// The chosen columns, in list order; empty when none (or "None") is chosen.
        /// </summary>
        public List<IParameter> GetSelectedParameters()
        {
            // OfType drops the "None" string; with nothing selected the list is empty.
            return listBoxParameters.SelectedItems.OfType<IParameter>().ToList();
        }
    }
}
