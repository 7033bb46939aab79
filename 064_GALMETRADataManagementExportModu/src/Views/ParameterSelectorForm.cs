/*
 * Hosts a ParameterSelector in a fixed-size dialog whose OK and Cancel buttons close it through
 * their DialogResult, so the caller shows it modally and checks the result. The Show* flags pass
 * straight through to the selector. When the form loads, the selector is asked to fill its lists.
 * The chosen parameters go in and come out through SelectedParameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Dialog around the ParameterSelector: the parameters picked on the left are gathered in the
    /// selected list, which opens with SelectedParameters and is read back from it after OK.
    /// </summary>
    public class ParameterSelectorForm : BaseForm
    {
        private readonly ParameterSelector parameterSelector = new ParameterSelector();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public ParameterSelectorForm()
        {
            Text = "Select Parameters";
            ClientSize = new Size(560, 460);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // The selector fills the area above the buttons and, anchored on all four sides, grows
            // with the form.
            parameterSelector.SetBounds(12, 12, 536, 403);
            parameterSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            buttonOk.Text = "OK";
            buttonOk.SetBounds(392, 425, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Setting DialogResult on the buttons closes the modal dialog without click handlers;
            // AcceptButton and CancelButton map Enter and Escape to them.
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(473, 425, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(parameterSelector);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        public bool ShowSampleParameters
        {
            get { return parameterSelector.ShowSampleParameters; }
            set { parameterSelector.ShowSampleParameters = value; }
        }

        /// <summary>
        /// Write-only: with no getter, the flag cannot be read back through the form.
        /// </summary>
        public bool ShowStationParameters
        {
            set { parameterSelector.ShowStationParameters = value; }
        }

        public bool ShowCalculatedParameters
        {
            get { return parameterSelector.ShowCalculatedParameters; }
            set { parameterSelector.ShowCalculatedParameters = value; }
        }

        /// <summary>
        /// The parameters in the selected list; a copy, so the caller's list is not changed.
        /// </summary>
        public List<IParameter> SelectedParameters
        {
            // ToList returns a new list on every read, so changes to it do not reach the selector.
            get { return parameterSelector.SelectedParameters.ToList(); }
            // A null value becomes an empty list, so the selector never receives null.
            set { parameterSelector.SelectedParameters = new BindingList<IParameter>(value ?? new List<IParameter>()); }
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs first, so Load handlers fire before the lists are filled; a loading
            // failure is logged and shown and the dialog stays open.
            base.OnLoad(e);
            try
            {
                parameterSelector.LoadParameterLists();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
