/*
 * Hosts a property grid that fills the control, shows whatever object SelectObject is given and
 * reports edits through three events. On each value change it raises the data-filter event when a
 * filter's Active or Value entry changes. It then passes axis max/min keys to PropertyGridAdapter
 * when an auto max/min entry changes, raises the general change event and refreshes the grid.
 * Pressing Delete in the grid raises the remove event with TaoDesignController's current plot
 * template name. Each event is stored in a private delegate field, which is invoked directly and
 * is null while no handler is attached.
 */
namespace telnetia.aoc.designer.controls {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Resources;
    using System.Reflection;
    using telnetia.aoc.designer.adapters;
    using telnetia.aoc.business;
    using telnetia.aoc.business.internacionalization;

    /// <summary>
    /// Summary description for SettingsViewer.
    /// </summary>
    public class SettingsViewer : System.Windows.Forms.UserControl {
        /// <summary>
        /// This field is public, so owners can reach the grid directly.
        /// </summary>
        public System.Windows.Forms.PropertyGrid propertySettings;
        public delegate void OnChangedPorpertyEvent( object s, System.Windows.Forms.PropertyValueChangedEventArgs e);
        public delegate void OnChangedDataFilterPropertyEvent(object filterPropertyChanged);
        public delegate void OnRemoveSelectPlotEvent(string PlotID);

        private OnChangedPorpertyEvent onChangedProperty;
        private OnChangedDataFilterPropertyEvent onChangedDataFilterProperty;
        private OnRemoveSelectPlotEvent removeSelectPlot;
        private System.ComponentModel.Container components = null;

        public SettingsViewer() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public event OnChangedPorpertyEvent OnChangedProperty {
            add {
                onChangedProperty += value;
            }

            remove {
                onChangedProperty -= value;
            }
        }

        public event OnChangedDataFilterPropertyEvent OnChangedDataFilterProperty {
            add {
                onChangedDataFilterProperty += value;
            }

            remove {
                onChangedDataFilterProperty -= value;
            }
        }

        /// <summary>
        /// This event's name is lowercase and it is stored in removeSelectPlot.
        /// </summary>
        public event OnRemoveSelectPlotEvent onRemoveSelectPlot {
            add {
                removeSelectPlot += value;
            }

            remove {
                removeSelectPlot -= value;
            }
        }

        private void InitializeComponent() {
            this.propertySettings = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertySettings
            // 
            this.propertySettings.CommandsVisibleIfAvailable = true;
            this.propertySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertySettings.LargeButtons = false;
            this.propertySettings.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertySettings.Location = new System.Drawing.Point(0, 0);
            this.propertySettings.Name = "propertySettings";
            this.propertySettings.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertySettings.Size = new System.Drawing.Size(232, 248);
            this.propertySettings.TabIndex = 0;
            this.propertySettings.Text = "propertyGrid1";
            this.propertySettings.Click += new EventHandler(propertySettings_Click);
            this.propertySettings.KeyDown += new System.Windows.Forms.KeyEventHandler(propertySettings_KeyDown);
            this.propertySettings.ToolbarVisible = false;
            this.propertySettings.ViewBackColor = System.Drawing.SystemColors.Window;
            this.propertySettings.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.propertySettings.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertySettings_PropertyValueChanged);
            // 
            // SettingsViewer
            // 
            this.Controls.Add(this.propertySettings);
            this.Name = "SettingsViewer";
            this.Size = new System.Drawing.Size(232, 248);
            this.ResumeLayout(false);

        }

        private void propertySettings_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e) {
          // The wait cursor is set on Parent, so this handler needs the control to sit inside a
          // parent.
          this.Parent.Cursor = Cursors.WaitCursor;

          string PlotSettingsDataFilterPropertyGridWrapperKey = "telnetia.aoc.designer.adapters.PlotSettingsPropertyGridWrapper.DataFilter.DisplayName";
          string PlotSettingsDataFilterPropertyGridWrapperKeyActive = "telnetia.aoc.designer.adapters.PlotSettingsDataFilterPropertyGridWrapper.Active.DisplayName";
          string PlotSettingsDataFilterPropertyGridWrapperKeyValue = "telnetia.aoc.designer.adapters.PlotSettingsDataFilterPropertyGridWrapper.Value.DisplayName";

          // Filter entries are matched by the display text loaded from this resource for the
          // current UI culture, so the comparison follows whatever label the grid shows.
          ResourceManager resources = new ResourceManager("telnetia.aoc.designer.adapters.ComponentProperties", Assembly.GetExecutingAssembly());
          string DataFilterKey = resources.GetString(PlotSettingsDataFilterPropertyGridWrapperKey);
          string DataFilterKeyActive = resources.GetString(PlotSettingsDataFilterPropertyGridWrapperKeyActive);
          string DataFilterKeyValue = resources.GetString(PlotSettingsDataFilterPropertyGridWrapperKeyValue);

          // The filter event fires only when the changed entry's parent is labelled with the
          // DataFilter text and the entry itself is Active or Value. It receives only the new
          // value.
          bool isChangingFilterValue = e.ChangedItem.Label.Equals(DataFilterKeyActive) || e.ChangedItem.Label.Equals(DataFilterKeyValue);

          if (e.ChangedItem.Parent.Label.Equals(DataFilterKey)) {
            if (isChangingFilterValue && onChangedDataFilterProperty != null) {
              onChangedDataFilterProperty(e.ChangedItem.Value);
            }
          }

          // The axis branch matches descriptor names rather than labels, so it does not depend on
          // culture.
          string memberName = e.ChangedItem.PropertyDescriptor.Name;

          // For example, if LeftAxis's AxisAutoMax becomes exactly "Yes", the plain axis wrapper's
          // AxisMaxValue key goes to SetReadOnlyProperties; any other value sends that key to
          // DeleteExistProperty. BottomAxis uses the date-time wrapper keys instead.
          if (memberName.Equals("AxisAutoMax")) {
            if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis")) {
              if (e.ChangedItem.Value.ToString().Equals("Yes")) {
                PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMaxValue");
              } else {
                PropertyGridAdapter.DeleteExistProperty("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMaxValue");
              }
            } else if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis")) {
              if (e.ChangedItem.Value.ToString().Equals("Yes")) {
                PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMaxValue");
              } else {
                PropertyGridAdapter.DeleteExistProperty("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMaxValue");
              }
            }
          } else if (memberName.Equals("AxisAutoMin")) {
            if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("LeftAxis")) {
              if (e.ChangedItem.Value.ToString().Equals("Yes")) {
                PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMinValue");
              } else {
                PropertyGridAdapter.DeleteExistProperty("telnetia.aoc.designer.adapters.PlotSettingsAxisPropertyGridWrapper.AxisMinValue");
              }
            } else if (e.ChangedItem.Parent.PropertyDescriptor.Name.Equals("BottomAxis")) {
              if (e.ChangedItem.Value.ToString().Equals("Yes")) {
                PropertyGridAdapter.SetReadOnlyProperties("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMinValue");
              } else {
                PropertyGridAdapter.DeleteExistProperty("telnetia.aoc.designer.adapters.PlotSettingsAxisWithDateTimeMinMaxValuePropertyGridWrapper.AxisMinValue");
              }
            }
          }

          // The general event is raised after the adapter calls, and the grid is refreshed after
          // its handlers have run.
          if (onChangedProperty != null) {
            onChangedProperty(s, e);
          }
          this.propertySettings.Refresh();
          this.Parent.Cursor = Cursors.Default;
        }

		public void SelectObject(object obj) {
            propertySettings.SelectedObject = obj;
		}

		public void RefreshProperties() {
			propertySettings.Refresh();
			propertySettings.Show();
		}

    private void propertySettings_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
      try {
        // Only a bare Delete matches, since KeyData includes modifiers, so Shift+Delete does
        // nothing. A template index of -1 means no plot is selected, which raises a warning and
        // stops.
        if (e.KeyData == Keys.Delete) {
          if (TaoDesignController.Instance.GetCurrentPlotTemplate() == -1) {
            MessagePublisher.publishWarning("viewer.taoPlotPage.NoSelectPlotViewToDelete");
            return;
          }
          if (removeSelectPlot != null) {
            removeSelectPlot(TaoDesignController.Instance.GetCurrentPlotTemplateName());
          }
        }
      } catch (Exception ex) {
        // Errors are published as messages instead of leaving the key handler.
        MessagePublisher.publishError(ex.Message, ex);
      }
    }

    private void propertySettings_Click(object sender, EventArgs e) {
      // Each click on the grid refreshes and shows it again.
      RefreshProperties();
    }
	}
}
