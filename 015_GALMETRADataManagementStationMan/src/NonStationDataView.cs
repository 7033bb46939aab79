/*
 * Station data view used for the non-station tab: it reports itself as that tab and keeps its
 * multi-line table preference in a user setting of its own.
 */
using Properties = GALMETRA.DataManagement.StationManager.Properties;
namespace GALMETRA.DataManagement.StationManager
{
	public class NonStationDataView : StationDataView
	{
		private System.ComponentModel.IContainer components;

		public override bool IsNonStationDataTab
		{
			get
			{
				return true;
			}
		}

		public override bool MultiLineTables
		{
			get
			{
				return Properties.Settings.Default.MultiLineNonStationTables;
			}
			set
			{
				// Saved on every assignment, so the choice is written to the user settings
				// immediately.
				Properties.Settings.Default.MultiLineNonStationTables = value;
				Properties.Settings.Default.Save();
			}
		}

		public NonStationDataView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Adds nothing to the base behaviour.
		/// </summary>
		public override void UpdateControls(bool enabled, bool projectClosing = false)
		{
			base.UpdateControls(enabled, projectClosing);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// NonStationDataView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "NonStationDataView";
			this.Size = new System.Drawing.Size(819, 458);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
