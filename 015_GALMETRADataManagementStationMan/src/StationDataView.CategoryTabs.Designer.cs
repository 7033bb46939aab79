namespace GALMETRA.DataManagement.StationManager
{
    using System;
    using System.Windows.Forms;
    using global::Infragistics.Win.UltraWinGrid;

    partial class StationDataView
    {
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.GroupBox groupBoxDataCategory;
        private System.Windows.Forms.TabControl tabControlCategory;
        protected System.Windows.Forms.BindingNavigator bindingNavigatorPage;
        protected System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
        protected System.Windows.Forms.ToolStripSeparator separatorPaging;
        protected System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        protected System.Windows.Forms.ToolStripButton toolStripButtonSave;
        protected System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        protected System.Windows.Forms.ToolStripButton toolStripButtonColumnChooser;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExport;
        protected System.Windows.Forms.ToolStripButton toolStripButtonExportToExcel;
        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(this._presenter != null)
                    this._presenter.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        #endregion

        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label labelNoVisibleCategory;
        private System.Windows.Forms.CheckBox checkBoxMultilineTabs;
        private System.Windows.Forms.ToolStripLabel labelStationHeader;
        private System.Windows.Forms.ToolStripLabel labelSelectedStation;
        private System.Windows.Forms.ToolStripSeparator separatorStationName;
    }
}
