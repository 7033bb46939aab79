/*
 * Shows a list of ValidationLog entries in a grid and lets the user choose what to do with each
 * entry that needs action before the import goes on. On load, the logs are bound to the grid and
 * counted by type for the legend labels. Each time a row's choice cell is activated,
 * BeforeCellActivate builds a dropdown whose options match that row's action type. After each
 * change, SetContinueButtonState re-reads the logs to decide whether Continue may be used. A row
 * whose ValidationData holds a DataTable gets a button that opens FormShowTable with those rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public partial class FormShowLogBox : Form
    {
        /// <summary>
        /// Key of the single value list kept in the grid layout. It is removed and built again each
        /// time a choice cell is activated, because all rows share one UserSelection column.
        /// </summary>
        private const string ValueListUserActionOptions = "userActionOptions";
        /// <summary>
        /// May be null, in which case the Help button does nothing.
        /// </summary>
        private IHelpProvider m_helpProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormShowLogBox"/> class.
        /// </summary>
        /// <param name="helpProvider">The help provider.</param>
        public FormShowLogBox(IHelpProvider helpProvider)
        {
            InitializeComponent();

            this.m_helpProvider = helpProvider;
        }



        /// <summary>
        /// Gets or sets the columns hidden.
        /// </summary>
        /// <value>The columns hidden.</value>
        public string[] ColumnsHidden { get; set; }

        /// <summary>
        /// Gets or sets the validation log.
        /// </summary>
        /// <value>The validation log.</value>
        public IList<ValidationLog> ValidationLogs { get; set; }

        /// <summary>
        /// Caption given to the window on load.
        /// </summary>
        public string FormTitle { get; set; }

        /// <summary>
        /// Caption passed on to the FormShowTable window opened from the data button.
        /// </summary>
        public string FormDetailsTitle { get; set; }

        /// <summary>
        /// Enables Continue only when no stop condition is left in ValidationLogs.
        /// </summary>
        private void SetContinueButtonState()
        {
            // Commits any pending grid edit to the bound logs first; otherwise a dropdown choice
            // still being edited would not yet be visible to the check below.
            this.ultraGridLogs.UpdateData();

            this.buttonContinue.Enabled = !CheckIfLogContainsStopErrors();
        }

        /// <summary>
        /// Returns true on the first log that is an error, or a warning whose user selection is
        /// still Select. For example, a warning answered with Append no longer blocks, but any
        /// error always does.
        /// </summary>
        private bool CheckIfLogContainsStopErrors()
        {
            foreach (ValidationLog log in ValidationLogs)
            {
                if (log.ValidationResultType == ValidationResultType.Error || (log.ValidationResultType == ValidationResultType.Warning && log.ValidationUserSelection == ValidationUserSelection.Select))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts logs for the legend: warnings go to questions, errors to errors and information
        /// to information. Any other result type is not counted. For example, two errors, one
        /// warning and three information logs give errors = 2, questions = 1 and information = 3.
        /// </summary>
        private void GetNumberOfRecordsByType(out int errors, out int information, out int questions)
        {
            errors = 0;
            information = 0;
            questions = 0;

            foreach (ValidationLog log in ValidationLogs)
            {
                if (log.ValidationResultType == ValidationResultType.Warning)
                {
                    questions = questions + 1;
                    continue;
                }

                if (log.ValidationResultType == ValidationResultType.Error)
                {
                    errors = errors + 1;
                    continue;
                }

                if (log.ValidationResultType == ValidationResultType.Information)
                {
                    information = information + 1;
                }
            }
        }

        #region Handles

        /// <summary>
        /// ValidationLogs must be set before the form is shown. The foreach loops throw on null,
        /// and that error is reported by the catch block.
        /// </summary>
        private void FormShowLogBox_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = this.FormTitle;

                // Binding the list fires InitializeLayout and then InitializeRow for the rows, so
                // the columns are configured before the count step below.
                this.ultraGridLogs.DataSource = this.ValidationLogs;
                this.ultraGridLogs.Visible = true;

                SetContinueButtonState();

                int errors, information, questions;

                GetNumberOfRecordsByType(out errors, out information, out questions);

                // The resource strings are format patterns that take the count as argument {0}.
                this.labelInfo.Text = string.Format(Properties.Resources.labelInformation, information);
                this.labelErrors.Text = string.Format(Properties.Resources.labelErrors, errors);
                this.labelQuestions.Text = string.Format(Properties.Resources.labelQuestions,questions);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Sets up the grid layout, and relies on GridColumn indexes matching the order of the
        /// bound columns.
        /// </summary>
        private void UltraGridLogs_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

                e.Layout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
                // Only UserSelection is left editable; the text columns are set to NoEdit below,
                // and deleting rows is turned off.
                e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;

                Infragistics.Win.UltraWinGrid.UltraGridBand band = e.Layout.Bands[0];


                band.Columns[GridColumn.LogIcon].Width = 50;
                band.Columns[GridColumn.LogIcon].CellAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
                band.Columns[GridColumn.LogIcon].CellAppearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
                band.Columns[GridColumn.LogIcon].Header.Caption = Properties.Resources.gridHeaderResults;

                band.Columns[GridColumn.Description].Width = 300;
                band.Columns[GridColumn.Description].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                band.Columns[GridColumn.Description].Header.Caption = Properties.Resources.gridHeaderValidation;
                band.Columns[GridColumn.Description].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                band.Columns[GridColumn.Result].Width = 300;
                band.Columns[GridColumn.Result].CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                band.Columns[GridColumn.Result].Header.Caption = Properties.Resources.gridHeaderLog;
                band.Columns[GridColumn.Result].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                // These columns stay bound so the handlers can read their values, but the user
                // does not see them.
                band.Columns[GridColumn.ResultType].Hidden = true;
                band.Columns[GridColumn.ActionRequiredType].Hidden = true;
                band.Columns[GridColumn.ActionRequiredType].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                band.Columns[GridColumn.ValidationData].Hidden = true;
                band.Columns[GridColumn.ColumnTag].Hidden = true;
                band.Columns[GridColumn.ColumnTag2].Hidden = true;

                band.Columns[GridColumn.UserSelection].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                band.Columns[GridColumn.UserSelection].Header.Caption = Properties.Resources.gridHeaderUserAction;

                // Adds an unbound button column after the bound ones, which GridColumn.Data
                // addresses by index. It starts hidden and is shown by InitializeRow as soon as
                // any row carries a DataTable.
                Infragistics.Win.UltraWinGrid.UltraGridColumn imgColumn = band.Columns.Add("seeData", Properties.Resources.gridHeaderData);
                imgColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
                imgColumn.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
                imgColumn.CellButtonAppearance.ForeColor = Color.Blue;
                imgColumn.CellButtonAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
                imgColumn.CellButtonAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                imgColumn.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
                imgColumn.Hidden = true;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Opens a modal table view for one row's ValidationData and disposes it when closed. Rows
        /// without a DataTable open nothing.
        /// </summary>
        private void LoadFormShowData(int rowIndex)
        {
            var data = this.ultraGridLogs.Rows[rowIndex].Cells[GridColumn.ValidationData].Value as DataTable;

            if (data == null)
            {
                return;
            }

            using (FormShowTable formShowData = new FormShowTable())
            {
                // The hidden-column keys and the details title are passed through unchanged from
                // this form's properties.
                formShowData.ColumnsHidden = this.ColumnsHidden;
                formShowData.Table = data;
                formShowData.Title = this.FormDetailsTitle;
                formShowData.ShowDialog();
            }
        }

        /// <summary>
        /// Runs for each row as it is bound or refreshed, styling the row from its own action type
        /// and data.
        /// </summary>
        private void UltraGridLogs_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            try
            {
                var validationAction = e.Row.Cells[GridColumn.ActionRequiredType].Value;

                // Rows that need no action get white text in the choice cell, so their Select
                // value does not stand out.
                if (validationAction == null || Convert.ToInt32(validationAction).Equals((int)ValidationLogActionRequiredType.NoUserActionNeeded) || Convert.ToInt32(validationAction).Equals((int)ValidationLogActionRequiredType.NoUserActionNeeded))
                {
                    e.Row.Cells[GridColumn.UserSelection].Appearance.ForeColor = Color.White;
                }
                else
                {
                    e.Row.Cells[GridColumn.UserSelection].Appearance.ForeColor = Color.Black;
                }

                // Rows without a DataTable show a plain edit cell instead of a button. Once any
                // row has data, the whole column becomes visible and is not hidden again.
                if (!(e.Row.Cells[GridColumn.ValidationData].Value is DataTable))
                {
                    e.Row.Cells[GridColumn.Data].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
                }
                else
                {
                    e.Row.Cells[GridColumn.Data].Value = Properties.Resources.SeeData;
                    e.Row.Cells[GridColumn.Data].Column.Hidden = false;
                }

                // The Continue state is checked again after each row, so that it matches the logs
                // once binding is done.
                SetContinueButtonState();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Before the choice cell of a row is entered, this builds the dropdown that fits that row.
        /// A null action type leaves the cell as it is.
        /// </summary>
        private void UltraGridLogs_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Index == GridColumn.UserSelection)
                {
                    var validationAction = e.Cell.Row.Cells[GridColumn.ActionRequiredType].Value;

                    if (validationAction == null)
                    {
                        return;
                    }
                    var type = (ValidationLogActionRequiredType)validationAction;

                    // The cell is locked first, and only the action types handled below unlock it.
                    // Any other type therefore leaves the cell read-only.
                    e.Cell.Row.Cells[GridColumn.UserSelection].Activation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;

                    var band = e.Cell.Band;

                    // Only one list with this key may exist, so the previous row's list is dropped
                    // before a new one is added.
                    if (band.Layout.ValueLists.Exists(ValueListUserActionOptions))
                    {
                        band.Layout.ValueLists.Remove(ValueListUserActionOptions);
                    }

                    // Each branch starts with a blank Select entry, so an unanswered row shows no
                    // text and still counts as unresolved in CheckIfLogContainsStopErrors. For
                    // example, UserConfirmationRequired offers only blank and Agreed.
                    if (type == ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject ||
                        type == ValidationLogActionRequiredType.ListItem_AppendOrReject)
                    {
                        var list = e.Cell.Band.Layout.ValueLists.Add(ValueListUserActionOptions);
                        list.ValueListItems.Add(ValidationUserSelection.Select, string.Empty);
                        list.ValueListItems.Add(ValidationUserSelection.Append,
                            Properties.Resources.dropdownOptionAppend);
                        list.ValueListItems.Add(ValidationUserSelection.Reject,
                            Properties.Resources.dropdownOptionReject);
                        band.Columns[GridColumn.UserSelection].ValueList = band.Layout.ValueLists[ValueListUserActionOptions];
                        e.Cell.Row.Cells[GridColumn.UserSelection].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                    else if (type == ValidationLogActionRequiredType.UserConfirmationRequired)
                    {
                        var list = e.Cell.Band.Layout.ValueLists.Add(ValueListUserActionOptions);
                        list.ValueListItems.Add(ValidationUserSelection.Select, string.Empty);
                        list.ValueListItems.Add(ValidationUserSelection.Agreed,
                            Properties.Resources.UserConfirmation);
                        band.Columns[GridColumn.UserSelection].ValueList = band.Layout.ValueLists[ValueListUserActionOptions];
                        e.Cell.Row.Cells[GridColumn.UserSelection].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                    else if (type == ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject)
                    {
                        var list = e.Cell.Band.Layout.ValueLists.Add(ValueListUserActionOptions);
                        list.ValueListItems.Add(ValidationUserSelection.Select, string.Empty);
                        list.ValueListItems.Add(ValidationUserSelection.Replace,
                            Properties.Resources.dropdownOptionUpdate);
                        list.ValueListItems.Add(ValidationUserSelection.Reject,
                            Properties.Resources.dropdownOptionReject);
                        band.Columns[GridColumn.UserSelection].ValueList = band.Layout.ValueLists[ValueListUserActionOptions];
                        e.Cell.Row.Cells[GridColumn.UserSelection].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                    else if (type == ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors ||
                        type == ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors)
                    {
                        var list = e.Cell.Band.Layout.ValueLists.Add(ValueListUserActionOptions);
                        list.ValueListItems.Add(ValidationUserSelection.Select, string.Empty);
                        list.ValueListItems.Add(ValidationUserSelection.Reject,
                            Properties.Resources.dropdownOptionReject);
                        band.Columns[GridColumn.UserSelection].ValueList = band.Layout.ValueLists[ValueListUserActionOptions];
                        e.Cell.Row.Cells[GridColumn.UserSelection].Activation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// When a choice changes, the Continue state is updated, and the text is recoloured white
        /// or black according to whether the cell is locked.
        /// </summary>
        private void UltraGridLogs_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Index == GridColumn.UserSelection)
                {
                    this.SetContinueButtonState();

                    if (e.Cell.Row.Cells[GridColumn.UserSelection].Activation == Infragistics.Win.UltraWinGrid.Activation.NoEdit)
                    {
                        e.Cell.Appearance.ForeColor = Color.White;
                    }
                    else
                    {
                        e.Cell.Appearance.ForeColor = Color.Black;
                    }

                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }



        }

        /// <summary>
        /// Drops any pending edit on the active row. The button's Cancel dialog result then closes
        /// the form.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.ultraGridLogs.ActiveRow != null)
                {
                    this.ultraGridLogs.ActiveRow.CancelUpdate();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Continue carries the OK dialog result, so the form would close on click. Setting None
        /// keeps the form open while a stop condition remains.
        /// </summary>
        private void ButtonContinue_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckIfLogContainsStopErrors())
                {
                    this.DialogResult = DialogResult.None;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.m_helpProvider != null)
                {
                    this.m_helpProvider.ShowHelpTopic(this, "import_data.htm");
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Deactivates the cell once its dropdown closes, so that a later click activates it again
        /// and passes through BeforeCellActivate.
        /// </summary>
        private void UltraGridLogs_AfterCellListCloseUp(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                e.Cell.Activated = false;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Only the data button column raises this event, and its row index selects the log whose
        /// table is shown.
        /// </summary>
        private void UltraGridLogs_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                this.LoadFormShowData(e.Cell.Row.Index);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #endregion
        
        #region GridColumn

        /// <summary>
        /// Fixed grid column positions. They must follow the order of the ValidationLog columns the
        /// grid builds, plus the added button column at the end.
        /// </summary>
        private class GridColumn
        {
            #region Fields

            public const int LogIcon = 0;
            public const  int Description = 1;
            public const int Result = 2;
            public const int ResultType = 3;
            public const int ActionRequiredType = 4;
            public const int ValidationData = 5;
            public const int UserSelection = 6;
            public const int ColumnTag = 7;
            public const int ColumnTag2 = 8;
            public const int Data = 9;

            #endregion
        }

        #endregion
    }
}
