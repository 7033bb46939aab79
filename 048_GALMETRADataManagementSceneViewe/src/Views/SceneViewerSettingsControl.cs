/*
 * Settings page that loads the driver and virtual-grid options from the application settings into
 * its controls and writes them back. The constructor fills the controls through ApplySettingsToUI
 * once InitializeComponent has created them. SaveChanges persists the values and pushes the
 * surface quality into Defaults. ResetToDefault restores the stored defaults and reloads the
 * controls.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.Common;
using GALMETRA.V3D.Backbone;
using GALMETRA.DataManagement.Core.Controls.UserControls;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class SceneViewerSettingsControl : SettingsControl
    {
        #region Constructors and Destructor

        public SceneViewerSettingsControl()
        {
            InitializeComponent();

            ApplySettingsToUI();
        }

        #endregion 

        #region Properties

        public override string Text
        {
            get { return 
                Resources.SceneViewerModuleName; }
        }

        public override string Key
        {
            get { return "Explore3DViewSettings"; }
        }
        #endregion 

        #region Methods

        /// <summary>
        /// Returns true after saving, or false after logging and showing any exception; the quality
        /// becomes Int32.MaxValue when the virtual grid is turned off.
        /// </summary>
        public override bool SaveChanges()
        {
            try
            {
                Properties.Settings.Default.UseMsDriver = radioButtonUseMsDriver.Checked;
                Properties.Settings.Default.UseVirtualGrid = checkBoxUseVirtualGrid.Checked;
                // The NumericUpDown range of 2..10000 keeps this conversion within Int32.
                Properties.Settings.Default.VirtualGridQuality = Convert.ToInt32(numericUpDownQuality.Value);
                Properties.Settings.Default.Save();

                if(Settings.Default.UseVirtualGrid)
                {
                    Defaults.SetCurrentSurfaceQuality(Settings.Default.VirtualGridQuality);
                }
                else
                {
                    Defaults.SetCurrentSurfaceQuality(Int32.MaxValue);
                }

                return true;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            return false;
        }

        public override void ResetToDefault()
        {
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.Save();
            ApplySettingsToUI();
        }

        private void ApplySettingsToUI()
        {
            // Apply settings
            radioButtonUseHardDriver.Checked = !Settings.Default.UseMsDriver;
            radioButtonUseMsDriver.Checked = Settings.Default.UseMsDriver;
            checkBoxUseVirtualGrid.Checked = Settings.Default.UseVirtualGrid;
            // A stored quality outside the control's 2..10000 range makes NumericUpDown throw
            // ArgumentOutOfRangeException, which the constructor does not catch.
            numericUpDownQuality.Value = Settings.Default.VirtualGridQuality;
        }

        #endregion 
    }
}
