/*
 * Lets the user either choose an existing station group from a StationGroupPicker, or name a new
 * group and have it created in the picker's selected folder. Two radio buttons switch between
 * these modes: in new mode the picker shows only folders and the name box becomes required. On OK
 * in new mode, the name is validated against the group names loaded at Load time, and the group is
 * created through BaseServices.Stations and kept in m_newStationGroup. SelectedStationGroup
 * returns that group in new mode and the picker's selection otherwise. Each handler catches any
 * exception and shows it, so none leaves the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core
{
    public class StationGroupPickerForm : BaseForm
    {
        /// <summary>
        /// Set only by ButtonOk_Click in new mode, and read by SelectedStationGroup while the new
        /// radio button is checked.
        /// </summary>
        private IStationGroup m_newStationGroup;
        private System.ComponentModel.IContainer components = null;

        private Button buttonOk;
        private Button buttonCancel;
        private StationGroupPicker stationGroupPicker;
        private SplitContainer splitContainer;
        private RadioButton radioButtonNew;
        private RadioButton radioButtonExisting;
        private Common.Controls.ValidatingTextBox validatingTextBoxName;

        public IStationGroup SelectedStationGroup
        {
            get
            {
                if (radioButtonNew.Checked)
                {
                    return m_newStationGroup;
                }
                else
                {
                    return stationGroupPicker.SelectedStationGroup;
                }
            }
        }

        /// <summary>
        /// Panel1 holds the radio buttons and the name box, so false hides them. The existing-group
        /// radio button starts checked, so the result then comes from the picker.
        /// </summary>
        public bool AllowNewStationGroup
        {
            set
            {
                splitContainer.Panel1Collapsed = !value;
            }
        }

        public bool ShowAllStationsGroup
        {
            get
            {
                return stationGroupPicker.ShowAllStationsGroup;
            }
            set
            {
                stationGroupPicker.ShowAllStationsGroup = value;
            }
        }

        public bool ShowDynamicStationGroups
        {
            get
            {
                return stationGroupPicker.ShowDynamicStationGroups;
            }
            set
            {
                stationGroupPicker.ShowDynamicStationGroups = value;
            }
        }

        public bool ShowStaticStationGroups
        {
            get
            {
                return stationGroupPicker.ShowStaticStationGroups;
            }
            set
            {
                stationGroupPicker.ShowStaticStationGroups = value;
            }
        }

        public StationGroupPickerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes with OK straight away, without the validation and creation done in
        /// ButtonOk_Click.
        /// </summary>
        private void StationGroupPicker_StationGroupActivated(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void StationGroupPicker_StationGroupSelected(object sender, EventArgs e)
        {
            try
            {
                // This only enables OK. RadioButtonNew_CheckedChanged disables it again when
                // leaving new mode with no group selected.
                buttonOk.Enabled = true;
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonNew.Checked)
                {
                    // ValidateChildren runs each child's validation, such as the required-name and
                    // restricted-name checks on the name box; on failure the return keeps the
                    // dialog open.
                    if (!ValidateChildren())
                    {
                        return;
                    }

                    // If creation throws, the catch shows the error and the dialog stays open,
                    // since Close is never reached.
                    m_newStationGroup = BaseServices.Stations.CreateNewStationGroup(validatingTextBoxName.Value, true, stationGroupPicker.SelectedFolder);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Runs both when the new radio button is checked and when it is unchecked, since checking
        /// one of the pair unchecks the other.
        /// </summary>
        private void RadioButtonNew_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Requiring the name only in new mode keeps ValidateChildren from blocking OK when
                // an existing group is picked.
                validatingTextBoxName.ValueRequired = radioButtonNew.Checked;
                stationGroupPicker.ShowFoldersOnly = radioButtonNew.Checked;

                if (radioButtonNew.Checked)
                {
                    buttonOk.Enabled = true;
                }
                else
                {
                    // Back in existing mode, OK is usable only if the picker already has a group
                    // selected.
                    buttonOk.Enabled = (stationGroupPicker.SelectedStationGroup != null);
                }
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void StationGroupPickerForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Putting the picker's group names in RestrictedValues makes the name box reject a
                // name that is already taken, as its RestrictedValueError text states.
                validatingTextBoxName.RestrictedValues.AddRange(stationGroupPicker.GetGroupNames());
            }
            catch
            (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StationGroupPickerForm));
            buttonOk = new Button();
            buttonCancel = new Button();
            splitContainer = new SplitContainer();
            validatingTextBoxName = new Common.Controls.ValidatingTextBox();
            radioButtonExisting = new RadioButton();
            radioButtonNew = new RadioButton();
            stationGroupPicker = new StationGroupPicker();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new System.EventHandler(ButtonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(ButtonCancel_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(splitContainer, "splitContainer");
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(validatingTextBoxName);
            splitContainer.Panel1.Controls.Add(radioButtonExisting);
            splitContainer.Panel1.Controls.Add(radioButtonNew);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(stationGroupPicker);
            // 
            // validatingTextBoxName
            // 
            validatingTextBoxName.AlphaNumeric = false;
            validatingTextBoxName.AlphaNumericValueError = "This value can only contain letters and number.";
            resources.ApplyResources(validatingTextBoxName, "validatingTextBoxName");
            validatingTextBoxName.AutoValidate = AutoValidate.EnableAllowFocusChange;
            validatingTextBoxName.Label = "Station group name";
            validatingTextBoxName.MaxLength = 32767;
            validatingTextBoxName.Name = "validatingTextBoxName";
            validatingTextBoxName.RestrictedValueError = "There is already a station group with this name.";
            validatingTextBoxName.Value = "";
            validatingTextBoxName.ValueRequired = false;
            validatingTextBoxName.ValueRequiredError = "A value is required for this field.";
            // 
            // radioButtonExisting
            // 
            resources.ApplyResources(radioButtonExisting, "radioButtonExisting");
            radioButtonExisting.Checked = true;
            radioButtonExisting.Name = "radioButtonExisting";
            radioButtonExisting.TabStop = true;
            radioButtonExisting.UseVisualStyleBackColor = true;
            // 
            // radioButtonNew
            // 
            resources.ApplyResources(radioButtonNew, "radioButtonNew");
            radioButtonNew.Name = "radioButtonNew";
            radioButtonNew.UseVisualStyleBackColor = true;
            radioButtonNew.CheckedChanged += new System.EventHandler(RadioButtonNew_CheckedChanged);
            // 
            // stationGroupPicker
            // 
            resources.ApplyResources(stationGroupPicker, "stationGroupPicker");
            stationGroupPicker.Name = "stationGroupPicker";
            stationGroupPicker.ShowAllStationsGroup = true;
            stationGroupPicker.ShowDynamicStationGroups = true;
            stationGroupPicker.ShowFoldersOnly = false;
            stationGroupPicker.ShowStaticStationGroups = true;
            stationGroupPicker.StationGroupSelected += new System.EventHandler(StationGroupPicker_StationGroupSelected);
            stationGroupPicker.StationGroupActivated += new System.EventHandler(StationGroupPicker_StationGroupActivated);
            // 
            // StationGroupPickerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Name = "StationGroupPickerForm";
            Load += new System.EventHandler(StationGroupPickerForm_Load);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
