/*
 * Wraps a sample set picker in a modal dialog and keeps its OK button in step with the picker's
 * selection. The picker's selection event only turns OK on or off. The OK click and the picker's
 * activation event both go through Accept, which copies the selection into the form and closes it
 * with DialogResult.OK. The two filter properties only forward to the picker, so callers set them
 * before showing the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Dialog around the SampleSetPicker; returns the set or station group chosen with OK or a
    /// double-click. SelectedSampleSet stays null after Cancel.
    /// </summary>
    public class SampleSetPickerForm : BaseForm
    {
        private readonly SampleSetPicker sampleSetPicker = new SampleSetPicker();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();
        private IStationGroup m_selectedSampleSet;

        public SampleSetPickerForm()
        {
            // The literal is the caption used when the resource string is null.
            Text = Resources.SampleSets ?? "Sample Sets";
            ClientSize = new Size(320, 420);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            sampleSetPicker.SetBounds(12, 12, 296, 363);
            sampleSetPicker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // OK is enabled only while the picker holds a selection, yet Accept checks again
            // because activation reaches it without this button.
            sampleSetPicker.SampleSetSelected += (s, e) => buttonOk.Enabled = sampleSetPicker.SelectedSampleSet != null;
            sampleSetPicker.SampleSetActivated += (s, e) => Accept();
            buttonOk.Text = "OK";
            buttonOk.SetBounds(152, 385, 75, 25);
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Enabled = false;
            // buttonOk has no DialogResult of its own; Accept sets it, so the dialog closes only
            // through Accept.
            buttonOk.Click += (s, e) => Accept();
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(233, 385, 75, 25);
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Cancel closes through its DialogResult without touching m_selectedSampleSet, which
            // is how SelectedSampleSet stays null.
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.Add(sampleSetPicker);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
        }

        public bool IncludeStationGroups
        {
            get { return sampleSetPicker.IncludeStationGroups; }
            set { sampleSetPicker.IncludeStationGroups = value; }
        }

        public SampleSetTypes SampleSetType
        {
            get { return sampleSetPicker.SampleSetType; }
            set { sampleSetPicker.SampleSetType = value; }
        }

        public IStationGroup SelectedSampleSet
        {
            get { return m_selectedSampleSet; }
        }

        private void Accept()
        {
            try
            {
                // With nothing selected the dialog stays open and nothing is stored.
                if (sampleSetPicker.SelectedSampleSet == null)
                {
                    return;
                }
                // The selection is copied here, before closing, so SelectedSampleSet keeps it
                // after the picker is disposed with the form.
                m_selectedSampleSet = sampleSetPicker.SelectedSampleSet;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failure is logged and shown, and the dialog stays open.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
