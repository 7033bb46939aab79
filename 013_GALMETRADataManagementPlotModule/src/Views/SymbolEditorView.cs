/*
 * Edits symbol groups. The toolbar combo picks a group, and the grid shows that group's symbol
 * rows as a DataTable from ChemicalServices.Symbols, while a property grid and a drawn preview
 * edit the active row. Switching groups first runs the save/discard/cancel prompt for the group
 * still loaded, then rebinds the grid. The grid's InitializeLayout then chooses a parameter type,
 * which decides the visible columns, range panels and generation options. Range generation, colour
 * changes and manual edits all change the bound table in place; row edits and renames reach the
 * service only through SaveChanges. Handlers share the loaded group index, the parameter type, the
 * pending rename flag and the distinct value count.
 */
using GALMETRA.DataManagement.Chemistry.Services;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.PlotModule.Views.SymbolEditor;
using GALMETRA.Common.WinForms.Controls;
using GALMETRA.DataManagement.PlotModule.Properties;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;

namespace GALMETRA.DataManagement.PlotModule.Views
{
    /// <summary>
    /// User control that closes only after its unsaved symbol rows or group rename are saved or
    /// discarded, through the ICanCloseView check.
    /// </summary>
    public class SymbolEditorView : UserControl, ICanCloseView
    {
        #region Fields

        /// <summary>
        /// Chosen in UltraGrid_InitializeLayout from the selected group's parameter. It decides
        /// which columns are hidden, whether data validates on save, how many symbols a reset would
        /// make and how ranges are created.
        /// </summary>
        private ParameterTypeBase m_parameterType;
        /// <summary>
        /// Combo index of the group whose symbols are bound to the grid, or -1 while none is
        /// loaded. Cancelling a group switch restores the combo to this index.
        /// </summary>
        private int m_currentSymbolGroupIndex = -1;
        /// <summary>
        /// Grid column that holds each row's rendered symbol image. It is stripped from the copy
        /// sent to the service on save.
        /// </summary>
        private const string PreviewColumn = "Preview";
        /// <summary>
        /// Group name as it was when the group was loaded or last saved. Choosing No in the commit
        /// prompt restores it if a rename is pending.
        /// </summary>
        private string m_originalGroupName = "";
        /// <summary>
        /// Set by a rename and cleared by save or discard. While set, HasChanges reports changes
        /// even when no row was edited.
        /// </summary>
        private bool m_groupNameChanged;
        /// <summary>
        /// Number of distinct values found for the group's parameter, filled while the layout
        /// initializes. It is shown in labelValueCount and passed to GetTargetSymbolCount.
        /// </summary>
        private int m_distinctCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Hooks the inner UltraGrid's events here, because the designer code wires only the
        /// toolbar, combo and property grid handlers.
        /// </summary>
        public SymbolEditorView() {
            InitializeComponent();
            dataManagementGrid.UltraGrid.AfterCellListCloseUp += UltraGrid_AfterCellListCloseUp;
            dataManagementGrid.UltraGrid.AfterRowActivate += UltraGrid_AfterRowActivate;
            dataManagementGrid.UltraGrid.CellListSelect += UltraGrid_CellListSelect;
            dataManagementGrid.UltraGrid.InitializeLayout += UltraGrid_InitializeLayout;
            dataManagementGrid.UltraGrid.AfterCellUpdate += UltraGrid_AfterCellUpdate;

            // ResizeAllColumns makes the columns share the grid width, so the hidden columns leave
            // no gap.
            dataManagementGrid.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Matches by Id rather than by reference, because the combo holds its own instances loaded
        /// in Reload. If no item matches, the selection stays as it is. A match raises
        /// SelectedIndexChanged, which can prompt to save the current group.
        /// </summary>
        public void SelectSymbolGroup(SymbolGroup group) {
            foreach (SymbolGroup g in comboBoxGroups.Items) {
                if (group.Id != g.Id)
                    continue;
                comboBoxGroups.SelectedItem = g;
                break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whatever the combo shows now. During a group switch this is already the new group, not
        /// the one whose rows fill the grid.
        /// </summary>
        private SymbolGroup ActiveSymbolGroup => comboBoxGroups.SelectedItem as SymbolGroup;

        /// <summary>
        /// The group whose rows are in the grid, looked up by the stored index. It returns null
        /// when the index is -1 or out of range. Saving and the commit prompt use it so they act on
        /// the loaded group even after the combo has moved on.
        /// </summary>
        private SymbolGroup LoadedSymbolGroup => m_currentSymbolGroupIndex >= 0 && m_currentSymbolGroupIndex < comboBoxGroups.Items.Count ? comboBoxGroups.Items[m_currentSymbolGroupIndex] as SymbolGroup : null;

        #endregion

        #region Private methods

        /// <summary>
        /// A pending rename counts as a change before the grid is looked at. Otherwise the open
        /// cell is committed and the bound DataTable is asked for changed rows. The result is true
        /// only when GetChanges returns at least one row.
        /// </summary>
        private bool HasChanges(UltraGrid grid) {
            if (m_groupNameChanged)
                return true;

            if (grid.DataSource == null)
                return false;

            // Leaves edit mode first so the value being typed is included in the change check.
            grid.PerformAction(UltraGridAction.ExitEditMode);

            // If the cell is still editing after ExitEditMode, its value could not be committed.
            // The check stops here rather than report a wrong answer.
            if (grid.ActiveCell != null && grid.ActiveCell.IsInEditMode)
                throw new InvalidGridDataException(@"Cannot check for changes while a cell is in edit mode with errors.");

            // Pushes pending grid edits into the DataTable, because GetChanges reads only the
            // table.
            grid.UpdateData();
            var rows = (grid.DataSource as DataTable).GetChanges();

            if (rows != null && rows.Rows.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Returns None when there is nothing to save and Cancel when the grid holds an invalid
        /// edit. Otherwise it returns the user's answer, with a failed save turned into Cancel.
        /// Callers treat Cancel as "stay where you are" and anything else as leave to proceed.
        /// </summary>
        private DialogResult AskUserToCommitChangesIfAny() {
            try {
                if (!HasChanges(dataManagementGrid.UltraGrid))
                    return DialogResult.None;
            }
            catch (InvalidGridDataException) {
                return DialogResult.Cancel;
            }

            // Names the loaded group, not the selected one, because on a group switch the combo
            // already shows the target group.
            var result = Messaging.ShowYesNoCancelMessage(String.Format(Properties.Resources.ConfirmSaveSymbols,LoadedSymbolGroup?.Name),false);

            if (result == DialogResult.Yes) {
                // A refused save, such as an empty grid or invalid data, becomes Cancel so the
                // caller does not discard the edits by moving on.
                if (!SaveChanges()) {
                    result = DialogResult.Cancel;
                }
            }
            else if (result == DialogResult.No) {
                // Discarding rolls the table back to its last accepted state; the Refresh after it
                // redraws the grid with the restored values.
                dataManagementGrid.RejectGridChanges();

                dataManagementGrid.UltraGrid.Refresh();

                // A rename lives only on the group object until saved. Discarding puts back the
                // stored name and makes the combo re-read its display text.
                if (m_groupNameChanged) {
                    LoadedSymbolGroup.Name = m_originalGroupName;
                    (comboBoxGroups.ComboBox.DataSource as BindingSource).ResetBindings(false);
                    m_groupNameChanged = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false without saving when no group is loaded, when the grid has no rows, or when
        /// the parameter type rejects the data. A pending rename is sent before the rows.
        /// Afterwards the grid is rebound from the service so it shows the stored state.
        /// </summary>
        private bool SaveChanges() {
            var symbolGroup = LoadedSymbolGroup;
            if (symbolGroup == null)
            {
                return false;
            }

            // Commits grid edits to the DataTable before the row count and validation read it.
            dataManagementGrid.UltraGrid.UpdateData();
            // A group needs at least one symbol, so an empty grid is refused with a message.
            if (dataManagementGrid.UltraGrid.Rows.Count <= 0)
            {
                Messaging.ShowErrorMessage(Properties.Resources.EnterAtleastOneSymbol);
                return false;
            }

            string text;
            var paraType = symbolGroup.Parameter;
            // IsDataValid can return a message in text. An empty or whitespace message makes the
            // save fail silently, with no dialog shown.
            if (paraType != null && !m_parameterType.IsDataValid(dataManagementGrid.UltraGrid.DataSource as DataTable, out text))
            {
                if (!string.IsNullOrWhiteSpace(text))
                    Messaging.ShowErrorMessage(text);

                return false;
            }

            if (m_groupNameChanged)
                ChemicalServices.Symbols.UpdateSymbolGroupName(symbolGroup, symbolGroup.Name);

            var table = dataManagementGrid.UltraGrid.DataSource as DataTable;
            // Works on a copy so the Preview image column can be removed for the service while the
            // grid keeps showing its previews.
            var copyTable = table.Copy();

            if (table.Columns.Contains(PreviewColumn))
            {
                copyTable.Columns.Remove(PreviewColumn);
            }

            ChemicalServices.Symbols.UpdateSymbols(symbolGroup, copyTable);
            // The name is now stored, so it becomes the new baseline for a later discard.
            m_groupNameChanged = false;
            m_originalGroupName = symbolGroup.Name;
            dataManagementGrid.UpdateGuiAfterSave();
            // Rebound from the project, so new rows carry the ids they were saved under: a later
            // delete or reset of the ranges then finds them.
            dataManagementGrid.UltraGrid.DataSource = ChemicalServices.Symbols.GetSymbolsByGroup(symbolGroup);
            // Each new DataSource brings fresh column settings, so Id is made read-only again
            // after every rebind in this file.
            dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].CellActivation = Activation.NoEdit;
            return true;
        }

        private void Reload() {
            Reload(null);
        }

        /// <summary>
        /// Rebuilds the combo list from the service and selects a group. It picks the group with
        /// the given Id, or the group flagged Active when none is given, or else the first item.
        /// Changing the selection raises SelectedIndexChanged, which loads that group's rows into
        /// the grid.
        /// </summary>
        private void Reload(SymbolGroup symbolGroup) {
            // A BindingList behind a BindingSource lets a rename refresh the combo text through
            // ResetBindings without reloading the list.
            var groups = new BindingList<SymbolGroup>(ChemicalServices.Symbols.GetGroups());
            var binding = new BindingSource();

            binding.DataSource = groups;
            comboBoxGroups.ComboBox.DataSource = binding;
            comboBoxGroups.ComboBox.DisplayMember = "Name";

            // The loop stops at the first match. With a null argument, the first Active group wins
            // if several are flagged.
            foreach (SymbolGroup group in comboBoxGroups.Items) {
                if (symbolGroup == null && group.Active) {
                    comboBoxGroups.SelectedItem = group;
                    break;
                }
                if (symbolGroup != null && group.Id == symbolGroup.Id) {
                    comboBoxGroups.SelectedItem = group;
                    break;
                }
            }

            // Falls back to the first group when none matched.
            if (comboBoxGroups.SelectedItem == null)
                comboBoxGroups.SelectedIndex = 0;

            dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].CellActivation = Activation.NoEdit;
        }

        /// <summary>
        /// Maps the parameter's field in the given table to a parameter type. Numeric fields give
        /// double, date or time fields give date, and anything else, including a field not found by
        /// its exact case-sensitive name, gives string.
        /// </summary>
        private ParameterTypeBase GetParameterType(SymbolGroup symbolGroup, Table table, string fieldName) {
            var field = table.Fields.Where(oo => oo.Name.Equals(fieldName)).FirstOrDefault();

            if (field == null) {
                return new ParameterTypeString();
            }

            if (field.IsNumeric()) {
                return new ParameterTypeDouble();
            }

            if (field.IsDateAndOrTime()) {
                return new ParameterTypeDate();
            }

            return new ParameterTypeString();
        }

        /// <summary>
        /// Builds a Symbol from a grid row. The colour columns are cast straight to int, so they
        /// must hold Int32 ARGB values, while the sizes and style go through Convert and accept any
        /// convertible number.
        /// </summary>
        private Symbol GetSymbol(DataRow dataRow) {
            return new Symbol {
                FillColor = Color.FromArgb((int)dataRow["SymbolColor"]),
                LineColor = Color.FromArgb((int)dataRow["LineColor"]),
                LineStyle = Convert.ToInt32(dataRow["LineStyle"]),
                LineThickness = Convert.ToSingle(dataRow["LineThickness"]),
                OutlineThickness = Convert.ToSingle(dataRow["OutlineThickness"]),
                Size = Convert.ToInt32(dataRow["SymbolSize"]),
                OutlineColor = Color.FromArgb((int)dataRow["OutlineColor"]),
                Shape = dataRow["Shape"].ToString()
            };
        }

        /// <summary>
        /// Draws a 200×100 preview of the active row's symbol and shows the row's editable
        /// properties in the property grid. With updateGridPreview set, it also writes the symbol
        /// image into the row's Preview cell. Row activation passes false so that merely selecting
        /// a row does not edit it. It needs an active row bound to a DataRowView.
        /// </summary>
        private void UpdatePreviewImage(bool updateGridPreview) {
            var view = dataManagementGrid.UltraGrid.ActiveRow.ListObject as DataRowView;
            propertyGrid.SelectedObject = ActiveSymbolGroup?.Parameter == null ? (object)new DisplaySymbol(view.Row) : new ParameterDisplaySymbol(view.Row);
            
            var symbol = GetSymbol(view.Row);

            var bmp = new Bitmap(200, 100);
            Image image;

            using (var g = Graphics.FromImage(bmp)) {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                //Draw a white background
                g.FillRectangle(Brushes.White, 0, 0, 200, 100);

                //Draw line connecting symbols
                var pen = new Pen(symbol.LineColor, symbol.LineThickness);
                // The stored integer is cast to the GDI+ DashStyle enum, so for example 0 gives a
                // solid line and 1 a dashed one.
                pen.DashStyle = (DashStyle)symbol.LineStyle;
                // The polyline runs from the bottom-left to the top-right corner. The symbol is
                // stamped on its three inner vertices below.
                g.DrawLines(pen, new[] { new Point(0, 100), new Point(50, 50), new Point(100, 80), new Point(150, 30), new Point(200, 0) });

                //Draw symbol
                image = symbol.GetImage();
                // Centers each stamp on its vertex using half the image width for both axes. For a
                // 16-pixel image, the offset is 8 and the first stamp lands at (42, 42).
                var offset = image.Width / 2;
                g.DrawImage(image, 50 - offset, 50 - offset);
                g.DrawImage(image, 100 - offset, 80 - offset);
                g.DrawImage(image, 150 - offset, 30 - offset);
            }

            pictureBoxPreview.Image = bmp;

            if (updateGridPreview)
                dataManagementGrid.UltraGrid.ActiveRow.Cells[PreviewColumn].Value = image;
        }

        #endregion

        #region ICanCloseView

        /// <summary>
        /// Any exception during the commit prompt is shown and keeps the view open, so a failed
        /// save never lets unsaved edits be closed away.
        /// </summary>
        public bool CanCloseView() {
            try {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel)
                    return false;
            }
            catch (Exception ex) {
                Messaging.ShowErrorMessage(ex);
                return false;
            }

            return true;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Builds the Label text when Value1 or Value2 changes, except for string parameter types.
        /// With both values, for example 10 and 20, the label becomes "10 - 20". The last row with
        /// only Value1 becomes " &gt; 10", and the first row with only Value2 becomes " &lt; 20".
        /// Other one-sided rows keep their label. Writing Label raises this event again, but the
        /// column check then returns early.
        /// </summary>
        private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e) {
            try {
                if (m_parameterType is ParameterTypeString) {
                    return;
                }

                if (!e.Cell.Column.Key.Equals("Value1", StringComparison.CurrentCultureIgnoreCase) && !e.Cell.Column.Key.Equals("Value2", StringComparison.CurrentCultureIgnoreCase)) {
                    return;
                }

                var value1 = e.Cell.Row.Cells["Value1"].Value;
                var value2 = e.Cell.Row.Cells["Value2"].Value;

                if (!string.IsNullOrWhiteSpace(value2?.ToString()) && !string.IsNullOrWhiteSpace(value1?.ToString())) {
                    e.Cell.Row.Cells["Label"].Value = string.Format("{0} - {1}", value1, value2);
                }
                else if (string.IsNullOrWhiteSpace(value2?.ToString()) && string.IsNullOrWhiteSpace(value1?.ToString())) {
                    // With both values blank, the same format yields just " - ".
                    e.Cell.Row.Cells["Label"].Value = string.Format("{0} - {1}", value1, value2);
                }
                else if (string.IsNullOrWhiteSpace(value2?.ToString()) && e.Cell.Row.Index == dataManagementGrid.UltraGrid.Rows.Count - 1) {
                    e.Cell.Row.Cells["Label"].Value = string.Format(" > {0}", value1);
                }
                else if (string.IsNullOrWhiteSpace(value1?.ToString()) && e.Cell.Row.Index == 0) {
                    e.Cell.Row.Cells["Label"].Value = string.Format(" < {0}", value2);
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs whenever the grid gets a new data source. It chooses m_parameterType for the
        /// selected group and then sets up the column order, visibility, range panels, option list,
        /// distinct count and default category count to match it.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            try {
                if (comboBoxGroups.SelectedItem == null) {
                    return;
                }
                e.Layout.Override.HeaderClickAction = HeaderClickAction.Select;

                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;

                // Starts as string, which stays the choice for any parameter type not handled
                // below. A group with no parameter gets the query type, and a calculated parameter
                // is treated as a double.
                m_parameterType = new ParameterTypeString();
                if (symbolGroup.Parameter == null) {
                    m_parameterType = new ParameterTypeQuery();
                }
                else if (symbolGroup.Parameter.Type == ParameterType.Calculated) {
                    m_parameterType = new ParameterTypeDouble();
                }
                else if (symbolGroup.Parameter?.Type == ParameterType.Sample) {
                    // Sample and station parameters take their type from the matching known
                    // table's field, found by the parameter's internal name.
                    m_parameterType = GetParameterType(symbolGroup, KnownTables.Sample, symbolGroup.Parameter.InternalName);
                }
                else if (symbolGroup.Parameter?.Type == ParameterType.Station) {
                    m_parameterType = GetParameterType(symbolGroup, KnownTables.Station, symbolGroup.Parameter.InternalName);
                }

                // Fixes the column order as Value1, Value2, Label, Preview, then Id, whatever the
                // table's own column order is.
                e.Layout.Bands[0].Columns["Value1"].Header.VisiblePosition = 0;
                e.Layout.Bands[0].Columns["Value2"].Header.VisiblePosition = 1;
                e.Layout.Bands[0].Columns["Label"].Header.VisiblePosition = 2;
                e.Layout.Bands[0].Columns[PreviewColumn].Header.VisiblePosition = 3;
                e.Layout.Bands[0].Columns["Id"].Header.VisiblePosition = 4;

                e.Layout.Bands[0].Columns[PreviewColumn].CellAppearance.TextHAlign = HAlign.Center;
                e.Layout.Bands[0].Columns[PreviewColumn].CellAppearance.TextVAlign = VAlign.Middle;

                // The parameter type decides which columns make sense, for example whether range
                // values apply. All others are hidden.
                foreach (var c in dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns) {
                    if (!m_parameterType.ShowColumn(c))
                        c.Hidden = true;
                }

                // The whole range panel is hidden for groups without a parameter. The date and
                // number sub-panels start hidden and one of them is shown below.
                panelNumericRange.Visible = symbolGroup.Parameter != null;
                comboBoxOptions.Items.Clear();
                panelDateRange.Visible = false;
                panelNumberRange.Visible = false;

                // Prepending the parameter name is offered only for numeric ranges, and category
                // generation is offered for every type except string.
                checkBoxPrepend.Visible = !(m_parameterType is ParameterTypeDate) && !(m_parameterType is ParameterTypeString);
                panelCategories.Visible = !(m_parameterType is ParameterTypeString);
                checkBoxManualRange.Visible = !(m_parameterType is ParameterTypeString);

                // Date parameters offer category, month, quarter, semester and year grouping, and
                // preset the date pickers from the group's actual date range.
                if (m_parameterType is ParameterTypeDate parameterTypeDate) {
                    comboBoxOptions.Items.AddRange(new[] { Resources.SymbolOptionCategory, Resources.SymbolOptionMonth, Resources.SymbolOptionQuarter, Resources.SymbolOptionSemester, Resources.SymbolOptionYear });
                    panelDateRange.Visible = true;

                    parameterTypeDate.GetDateRange(ActiveSymbolGroup, out var from, out var to, out m_distinctCount);
                    // A date below the editor's MinDate is not assigned, so the picker keeps its
                    // current value instead.
                    if (from >= dateTimeFrom.MinDate) {
                        dateTimeFrom.DateTime = from;
                    }

                    if (to >= dateTimeTo.MinDate) {
                        dateTimeTo.DateTime = to;
                    }
                }
                else if (m_parameterType is ParameterTypeDouble parameterTypeDouble) {
                    // Numeric parameters offer category, quantile and log splits, and preset the
                    // min/max entries from the group's value range.
                    comboBoxOptions.Items.AddRange(new[] { Resources.SymbolOptionCategory, Resources.SymbolOptionQuantile, Resources.SymbolOptionLog });

                    panelNumberRange.Visible = true;
                    parameterTypeDouble.GetRange(symbolGroup, out var from, out var to, out m_distinctCount);
                    entryMin.Value = from;
                    entryMax.Value = to;
                }
                else if (symbolGroup.Id != 1 && symbolGroup.Parameter != null && m_parameterType is ParameterTypeString parameterTypeString ) {
                    m_distinctCount = parameterTypeString.GetCount(ActiveSymbolGroup);
                }

                labelValueCount.Text = string.Format(Resources.NValues, m_distinctCount);

                // Lifts the designer's limit of 500 categories, so the limit now depends on the
                // parameter type's own checks.
                upDownCategories.Maximum = Decimal.MaxValue;

                if (dataManagementGrid.UltraGrid.Rows.Count > 0) {
                    // Defaults the category count to the row count, capped at 10. For example, 3
                    // rows give 3 and 25 rows give 10.
                    upDownCategories.Value = Math.Min(10, dataManagementGrid.UltraGrid.Rows.Count);
                }

                // Selecting the first option raises ComboBoxOptions_SelectedIndexChanged, which
                // sets up the category controls.
                if (comboBoxOptions.Items.Count > 0) {
                    comboBoxOptions.SelectedIndex = 0;
                }

                dataManagementGrid.UpdateStatusBar();
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Lets the shared grid formatter refresh the image shown in a cell after a value is picked
        /// from its drop-down list.
        /// </summary>
        private void UltraGrid_CellListSelect(object sender, CellEventArgs e) {
            try {
                UltraGridFormatter.UpdateListCellImage(e.Cell);
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// For colour cells, the picker's colour is read before ExitEditMode and written back to
        /// the cell after it, so the colour picked in the list is what the cell holds once the
        /// editor closes.
        /// </summary>
        private void UltraGrid_AfterCellListCloseUp(object sender, CellEventArgs e) {
            try {
                var colorBackup = Color.Black;

                if (e.Cell.Column.DataType == typeof(Color))
                    colorBackup = (e.Cell.EditorResolved as ColorPickerEditor).Color;

                dataManagementGrid.UltraGrid.PerformAction(UltraGridAction.ExitEditMode);

                if (e.Cell.Column.DataType == typeof(Color))
                    e.Cell.Value = colorBackup;
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Fills the property grid and redraws the preview for the newly active row. It returns
        /// early when that row has no DataRowView behind it. The Preview cell is left untouched.
        /// </summary>
        private void UltraGrid_AfterRowActivate(object sender, EventArgs e) {
            try {
                var view = dataManagementGrid.UltraGrid.ActiveRow.ListObject as DataRowView;
                if (view == null) {
                    return;
                }

                var symbolGroup = ActiveSymbolGroup;

                if (symbolGroup.Parameter == null) {
                    propertyGrid.SelectedObject = new DisplaySymbol(view.Row);
                }
                else {
                    propertyGrid.SelectedObject = new ParameterDisplaySymbol(view.Row);
                }

                UpdatePreviewImage(false);
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creating a parameter group is offered only when the chemistry feature is licensed.
        /// Reload then selects the group flagged Active.
        /// </summary>
        private void SymbolEditor_Load(object sender, EventArgs e) {
            try {
                buttonAddGroup.Visible = Licensing.Instance.ChemistryFeatureAvailable();
                Reload();
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs the commit prompt for the loaded group before switching. On Cancel the combo is
        /// moved back to the loaded index. Otherwise the grid is rebound to the new group's rows
        /// and the toolbar is set up for it.
        /// </summary>
        private void ComboBoxGroups_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (AskUserToCommitChangesIfAny() == DialogResult.Cancel) {
                    // The handler is detached while the old index is restored, so that restoring
                    // it does not run this prompt and reload again.
                    comboBoxGroups.SelectedIndexChanged -= ComboBoxGroups_SelectedIndexChanged;
                    comboBoxGroups.SelectedIndex = m_currentSymbolGroupIndex;
                    comboBoxGroups.SelectedIndexChanged += ComboBoxGroups_SelectedIndexChanged;
                    return;
                }

                // The grid is cleared and the loaded index reset before loading. If loading fails
                // below, LoadedSymbolGroup then returns null rather than the previous group.
                dataManagementGrid.UltraGrid.DataSource = null;
                m_currentSymbolGroupIndex = -1;
                if (comboBoxGroups.SelectedIndex < 0) {
                    return;
                }

                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;
                
                // Default groups cannot be renamed or deleted and cannot gain or lose symbols.
                // Only user-defined groups enable these buttons.
                var isUserDefined = !symbolGroup.IsDefault;
                buttonRenameSymbolGroup.Enabled = isUserDefined;
                buttonDeleteGroup.Enabled = isUserDefined;
                buttonAddSymbol.Enabled = isUserDefined;
                buttonDeleteSymbol.Enabled = isUserDefined;

                // Recorded before the rebind. Rebinding raises InitializeLayout, and later saves
                // use this index.
                m_currentSymbolGroupIndex = comboBoxGroups.SelectedIndex;
                dataManagementGrid.UltraGrid.DataSource = ChemicalServices.Symbols.GetSymbolsByGroup(symbolGroup);
                dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].CellActivation = Activation.NoEdit;

                m_originalGroupName = symbolGroup.Name;

                labelParameter.Visible = symbolGroup.Parameter != null;

                if (symbolGroup.Parameter != null) {
                    labelParameter.Text = string.Format(Resources.CreateSymbolsForParameter, symbolGroup.Parameter.Name);
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creates a parameter group through its dialog, then reloads the combo with that group
        /// selected. It generates ranges for it with the current range settings and saves them
        /// straight away, so the new group starts with symbols.
        /// </summary>
        private void ButtonAddGroup_Click(object sender, EventArgs e) {
            try {
                using (var newSymbolGroupForm = new NewSymbolGroupForm()) {
                    if (newSymbolGroupForm.ShowDialog() != DialogResult.OK) {
                        return;
                    }

                    Reload(newSymbolGroupForm.SymbolGroup);

                    ButtonResetCategories_Click(sender, e);

                    SaveChanges();
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Unsaved edits are settled first. Applying goes ahead unless the prompt was cancelled, so
        /// after a No the group is applied as last saved.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e) {
            try {
                if (!(comboBoxGroups.SelectedItem is SymbolGroup)) {
                    return;
                }

                if (AskUserToCommitChangesIfAny() != DialogResult.Cancel) {
                    ChemicalServices.Symbols.ApplySymbolGroup(comboBoxGroups.SelectedItem as SymbolGroup);
                }
            }
            catch (NotImplementedException ex) {
                Messaging.ShowWarningMessage(ex.Message);
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Edits in the property grid change the row directly, so the preview and the grid's
        /// Preview cell are both redrawn.
        /// </summary>
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            try {
                UpdatePreviewImage(true);
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The active group gets its own confirmation text. Once confirmed, the group is deleted in
        /// the service and the combo is reloaded, which selects the group then flagged Active.
        /// </summary>
        private void ButtonDeleteGroup_Click(object sender, EventArgs e) {
            try {
                if (comboBoxGroups.SelectedItem == null) {
                    return;
                }

                var group = comboBoxGroups.SelectedItem as SymbolGroup;
                var fmt = string.Format(Resources.DeleteSymbolGroupConfirmation, comboBoxGroups.Text);

                if (group.Active) {
                    fmt = string.Format(Resources.DeleteActiveSymbolGroupConfirmation, comboBoxGroups.Text);
                }

                if (Messaging.ShowYesNoMessage(fmt,false) != DialogResult.Yes) {
                    return;
                }

                ChemicalServices.Symbols.DeleteSymbolGroup(group);
                Reload();
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The colour dialog works on the bound table, so unsaved edits must be saved first;
        /// declining or a failed save aborts. Each time the dialog reports an update, the preview
        /// images are rebuilt, every row is highlighted as changed and the save warning is shown.
        /// </summary>
        private void ButtonGroupColors_Click(object sender, EventArgs e) {
            try {
                if (HasChanges(dataManagementGrid.UltraGrid)) {
                    if (Messaging.ShowYesNoMessage(Resources.PromptToSaveSymbolGroupChanges,false) != DialogResult.Yes) {
                        return;
                    }

                    if (!SaveChanges()) {
                        return;
                    }
                }

                if (dataManagementGrid.UltraGrid.DataSource == null) {
                    return;
                }

                using (var form = new SymbolGroupForm(dataManagementGrid.UltraGrid.DataSource as DataTable)) {
                    form.SymbolsUpdated += (o, s) => {
                        dataManagementGrid.UltraGrid.Refresh();
                        UpdatePreviewImage(false);

                        // Every row gets a new preview image from its possibly recoloured values,
                        // because the dialog changes the table but not the Preview column.
                        foreach (var row in dataManagementGrid.UltraGrid.Rows) {
                            
                            var rowData = (row.ListObject as DataRowView)?.Row;

                            if (rowData != null) {
                                var symbol = GetSymbol(rowData);
                                rowData[PreviewColumn] = symbol.GetImage();
                            }

                            // The pale yellow (255, 255, 128) is the mark used here for rows
                            // changed but not yet saved.
                            row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                        }
                        dataManagementGrid.ShowSaveWarning();
                    };
                    form.ShowDialog();
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Saves only when a group is selected; SaveChanges itself reports why it refused.
        /// </summary>
        private void ButtonSaveChangs_Click(object sender, EventArgs e) {
            try {
                if (comboBoxGroups.SelectedItem != null) {
                    SaveChanges();
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteSymbol_Click(object sender, EventArgs e) {
            try {
                if (dataManagementGrid.UltraGrid.Rows.Count <= 0) {
                    return;
                }

                if (Messaging.ShowYesNoMessage(Resources.DeleteSelectedValues,false) == DialogResult.Yes) {
                    // The grid's own delete prompt is turned off because the user has already
                    // confirmed above.
                    dataManagementGrid.UltraGrid.DeleteSelectedRows(false);
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds a row with random symbol settings to the selected group. It then activates and
        /// highlights that row. Nothing is stored until saved.
        /// </summary>
        private void ButtonAddSymbol_Click(object sender, EventArgs e) {
            try {
                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;
                if (symbolGroup == null) {
                    return;
                }

                var symbolTable = dataManagementGrid.UltraGrid.DataSource as DataTable;
                // More than 199 rows is refused, so a group holds at most 200 symbols.
                if (symbolTable.Rows.Count > 199)
                {
                    Messaging.ShowInformationMessage(Resources.MaxNumberOfSymbolsReached);
                    return;
                }

                // New rows have no Id until saved. After SaveChanges rebinds the grid, they carry
                // the Id they were stored under.
                symbolTable.Columns["Id"].AllowDBNull = true;
                var newRow = symbolTable.NewRow();
                var symbol = Symbol.Random();
                newRow["Id"] = DBNull.Value;
                newRow["SymbolColor"] = symbol.FillColor.ToArgb();
                newRow["Group_Id"] = symbolGroup.Id;
                newRow["LineColor"] = symbol.LineColor.ToArgb();
                newRow["LineStyle"] = symbol.LineStyle;
                newRow["LineThickness"] = symbol.LineThickness;
                newRow["OutlineColor"] = symbol.OutlineColor.ToArgb();
                newRow["OutlineThickness"] = symbol.OutlineThickness;
                newRow["Shape"] = symbol.Shape;
                newRow["SymbolSize"] = symbol.Size;
                newRow[PreviewColumn] = symbol.GetImage();
                symbolTable.Rows.Add(newRow);

                // The new row is last in the grid's row list. Activating it loads it into the
                // property grid and preview.
                dataManagementGrid.UltraGrid.ActiveRow = dataManagementGrid.UltraGrid.Rows[dataManagementGrid.UltraGrid.Rows.Count - 1];
                dataManagementGrid.UltraGrid.ActiveRow.Appearance.BackColor = Color.FromArgb(255, 255, 128);
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Regenerates the symbol rows from the range controls for the selected group. An Active
        /// group needs confirmation first, and so does a result of more than 50 symbols. The rows
        /// are rewritten in the bound table and highlighted; saving is still needed.
        /// </summary>
        private void ButtonResetCategories_Click(object sender, EventArgs e) {
            try {
                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;

                if (symbolGroup == null) {
                    return;
                }

                if (symbolGroup.Active && Messaging.ShowYesNoMessage(string.Format(Resources.ResetRangeConfirmation, comboBoxGroups.Text),false) != DialogResult.Yes) {
                    return;
                }

                // Zero categories means distinct values were chosen instead of a category count.
                var useCategories = radioButtonCategories.Checked ? Convert.ToInt32(upDownCategories.Value) : 0;

                // Min and Max come from the date pickers when the date panel is shown and from the
                // numeric entries otherwise. Option is the index into whichever option list
                // InitializeLayout filled.
                var settings = new RangeSettings {
                    Categories = useCategories,
                    Min = panelDateRange.Visible == true ? (object)dateTimeFrom.DateTime : entryMin.ValueAsDouble,
                    Max = panelDateRange.Visible == true ? (object)dateTimeTo.DateTime : entryMax.ValueAsDouble,
                    SpecifiedRange = checkBoxManualRange.Checked,
                    Option = comboBoxOptions.SelectedIndex
                };
                var symbolCount = m_parameterType.GetTargetSymbolCount(symbolGroup, m_distinctCount, settings);

                if (symbolCount > 50) {
                    if (Messaging.ShowYesNoMessage(Resources.ConfirmGenerateManySymbol,false) != DialogResult.Yes) {
                        return;
                    }
                }

                // The parameter name is passed as a label prefix only when the prepend box is
                // checked; otherwise null is passed.
                m_parameterType.CreateRanges(settings, dataManagementGrid.UltraGrid.DataSource as DataTable, comboBoxGroups.SelectedItem as SymbolGroup, checkBoxPrepend.Checked ? symbolGroup.Parameter?.Name : null);

                foreach (var row in dataManagementGrid.UltraGrid.Rows) {
                    row.Appearance.BackColor = Color.FromArgb(255, 255, 128);
                }

                dataManagementGrid.ShowSaveWarning();
                dataManagementGrid.UpdateStatusBar();
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Reloads the selected group's rows from the service unless the commit prompt is
        /// cancelled. Choosing Yes saves them first and No discards them.
        /// </summary>
        private void ButtonRefresh_Click(object sender, EventArgs e) {
            try {
                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;

                if (symbolGroup == null) {
                    return;
                }

                if (AskUserToCommitChangesIfAny() != DialogResult.Cancel) {
                    dataManagementGrid.UltraGrid.DataSource = ChemicalServices.Symbols.GetSymbolsByGroup(symbolGroup);
                    dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].CellActivation = Activation.NoEdit;
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxUseCategoriesNum_CheckedChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// The name is validated, required and limited to 100 characters. It is set on the group
        /// object and shown in the combo, but stored only by the next SaveChanges.
        /// </summary>
        private void ButtonRenameSymbolGroup_Click(object sender, EventArgs e) {
            try {
                var symbolGroup = comboBoxGroups.SelectedItem as SymbolGroup;

                if (symbolGroup == null) {
                    return;
                }

                using (var form = new InputBox(Resources.RenameSymbolGroup, Resources.NewName)) {
                    form.AddValidation(new SymbolGroupNameValidation(symbolGroup.Name));
                    form.ValueRequired = true;
                    form.TextMaxLength = 100;
                    form.Value = symbolGroup.Name;

                    if (form.ShowDialog() == DialogResult.OK) {
                        symbolGroup.Name = form.Value;
                        // Flagging the rename makes HasChanges report it, so switching groups or
                        // closing the view prompts to save it.
                        m_groupNameChanged = true;
                        (comboBoxGroups.ComboBox.DataSource as BindingSource).ResetBindings(false);
                    }
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// For date types, only the first option, category, uses a count. For numeric types, the
        /// first two options, category and quantile, use a count and allow a manual range. The
        /// third option, log, clears the manual range.
        /// </summary>
        private void ComboBoxOptions_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (panelDateRange.Visible == true) {
                    upDownCategories.Visible = comboBoxOptions.SelectedIndex == 0;
                }
                else {
                    upDownCategories.Visible = comboBoxOptions.SelectedIndex < 2;
                    checkBoxManualRange.Enabled = comboBoxOptions.SelectedIndex < 2;

                    if (comboBoxOptions.SelectedIndex == 2) {
                        checkBoxManualRange.Checked = false;
                    }
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creates a query-based group through its dialog and reloads the combo with that group
        /// selected.
        /// </summary>
        private void ButtonNewQueryGroup_Click(object sender, EventArgs e) {
            try {
                using (var newSymbolGroupForm = new QuerySymbolGroupForm()) {
                    if (newSymbolGroupForm.ShowDialog() != DialogResult.OK) {
                        return;
                    }

                    Reload(newSymbolGroupForm.NewGroup);
                }
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Choosing distinct values turns off the category count, options and manual range, and
        /// unchecks the manual range so its panels are disabled again.
        /// </summary>
        private void RadioButtonCategories_CheckedChanged(object sender, EventArgs e) {
            try {
                if (!radioButtonCategories.Checked) {
                    checkBoxManualRange.Checked = false;
                }

                upDownCategories.Enabled = radioButtonCategories.Checked;
                comboBoxOptions.Enabled = radioButtonCategories.Checked;
                checkBoxManualRange.Enabled = radioButtonCategories.Checked;
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// The min/max and date pickers can be edited only while a manual range is checked;
        /// otherwise generation uses the ranges filled in by InitializeLayout.
        /// </summary>
        private void CheckBoxManualRange_CheckedChanged(object sender, EventArgs e)
        {
            try {
                panelNumberRange.Enabled = checkBoxManualRange.Checked;
                panelDateRange.Enabled = checkBoxManualRange.Checked;
            }
            catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStripGroup;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        /// <summary>
        /// Holds the SymbolGroup list bound in Reload. Its selection drives which group is loaded.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox comboBoxGroups;
        private System.Windows.Forms.ToolStripButton buttonDeleteGroup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton buttonAddGroup;
        private System.Windows.Forms.ToolStripButton buttonApply;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelEditor;
        private System.Windows.Forms.PictureBox pictureBoxPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton buttonAddSymbol;
        private System.Windows.Forms.ToolStripButton buttonDeleteSymbol;
        private System.Windows.Forms.ToolStripButton buttonSaveChangs;
        private System.Windows.Forms.ToolStripButton buttonGroupColors;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Panel panelNumericRange;
        private System.Windows.Forms.NumericUpDown upDownCategories;
        /// <summary>
        /// Wraps the UltraGrid that shows the loaded group's rows and provides the reject,
        /// save-warning and status bar helpers used above.
        /// </summary>
        private GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid dataManagementGrid;
        private System.Windows.Forms.Button buttonResetNumCategories;
        private System.Windows.Forms.ToolStripButton ButtonRefresh;
        private System.Windows.Forms.ComboBox comboBoxOptions;
        private System.Windows.Forms.ToolStripButton buttonRenameSymbolGroup;
        private System.Windows.Forms.ToolStripButton buttonNewQueryGroup;
        private System.Windows.Forms.Label labelCyclingInfo;
        private System.Windows.Forms.CheckBox checkBoxPrepend;
        private System.Windows.Forms.Label labelParameter;
        private System.Windows.Forms.CheckBox checkBoxManualRange;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonDistinct;
        private System.Windows.Forms.RadioButton radioButtonCategories;
        private System.Windows.Forms.Panel panelDateRange;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dateTimeTo;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dateTimeFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelNumberRange;
        private System.Windows.Forms.Panel panelCategories;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelGenerate;
        private System.Windows.Forms.Label labelValueCount;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryMax;
        private GALMETRA.Common.WinForms.Controls.NumericEntry entryMin;

        /// <summary>
        /// Disposes the designer's component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the child controls from the resource file and wires the toolbar,
        /// combo, property grid and load handlers. The option items it adds are cleared and
        /// replaced when the grid layout initializes.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolEditorView));
            this.toolStripGroup = new System.Windows.Forms.ToolStrip();
            this.buttonAddGroup = new System.Windows.Forms.ToolStripButton();
            this.buttonNewQueryGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.comboBoxGroups = new System.Windows.Forms.ToolStripComboBox();
            this.buttonDeleteGroup = new System.Windows.Forms.ToolStripButton();
            this.buttonRenameSymbolGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonApply = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.dataManagementGrid = new GALMETRA.DataManagement.Core.Controls.UserControls.DataManagementGrid();
            this.panelNumericRange = new System.Windows.Forms.Panel();
            this.panelGenerate = new System.Windows.Forms.Panel();
            this.buttonResetNumCategories = new System.Windows.Forms.Button();
            this.checkBoxPrepend = new System.Windows.Forms.CheckBox();
            this.panelDateRange = new System.Windows.Forms.Panel();
            this.dateTimeTo = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.dateTimeFrom = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panelNumberRange = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxManualRange = new System.Windows.Forms.CheckBox();
            this.panelCategories = new System.Windows.Forms.Panel();
            this.upDownCategories = new System.Windows.Forms.NumericUpDown();
            this.comboBoxOptions = new System.Windows.Forms.ComboBox();
            this.radioButtonCategories = new System.Windows.Forms.RadioButton();
            this.radioButtonDistinct = new System.Windows.Forms.RadioButton();
            this.labelValueCount = new System.Windows.Forms.Label();
            this.labelParameter = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonAddSymbol = new System.Windows.Forms.ToolStripButton();
            this.buttonDeleteSymbol = new System.Windows.Forms.ToolStripButton();
            this.buttonSaveChangs = new System.Windows.Forms.ToolStripButton();
            this.ButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonGroupColors = new System.Windows.Forms.ToolStripButton();
            this.labelCyclingInfo = new System.Windows.Forms.Label();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.entryMin = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.entryMax = new GALMETRA.Common.WinForms.Controls.NumericEntry();
            this.toolStripGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelNumericRange.SuspendLayout();
            this.panelGenerate.SuspendLayout();
            this.panelDateRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeFrom)).BeginInit();
            this.panelNumberRange.SuspendLayout();
            this.panelCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCategories)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.panelEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripGroup
            // 
            this.toolStripGroup.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripGroup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddGroup,
            this.buttonNewQueryGroup,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.comboBoxGroups,
            this.buttonDeleteGroup,
            this.buttonRenameSymbolGroup,
            this.toolStripSeparator2,
            this.buttonApply});
            resources.ApplyResources(this.toolStripGroup, "toolStripGroup");
            this.toolStripGroup.Name = "toolStripGroup";
            // 
            // buttonAddGroup
            // 
            this.buttonAddGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddGroup.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.cube_molecule_new_16;
            resources.ApplyResources(this.buttonAddGroup, "buttonAddGroup");
            this.buttonAddGroup.Name = "buttonAddGroup";
            this.buttonAddGroup.Click += new System.EventHandler(this.ButtonAddGroup_Click);
            // 
            // buttonNewQueryGroup
            // 
            this.buttonNewQueryGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonNewQueryGroup.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.data_new_16;
            resources.ApplyResources(this.buttonNewQueryGroup, "buttonNewQueryGroup");
            this.buttonNewQueryGroup.Name = "buttonNewQueryGroup";
            this.buttonNewQueryGroup.Click += new System.EventHandler(this.ButtonNewQueryGroup_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // comboBoxGroups
            // 
            this.comboBoxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroups.Name = "comboBoxGroups";
            resources.ApplyResources(this.comboBoxGroups, "comboBoxGroups");
            this.comboBoxGroups.SelectedIndexChanged += new System.EventHandler(this.ComboBoxGroups_SelectedIndexChanged);
            // 
            // buttonDeleteGroup
            // 
            this.buttonDeleteGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteGroup.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteGroup, "buttonDeleteGroup");
            this.buttonDeleteGroup.Name = "buttonDeleteGroup";
            this.buttonDeleteGroup.Click += new System.EventHandler(this.ButtonDeleteGroup_Click);
            // 
            // buttonRenameSymbolGroup
            // 
            this.buttonRenameSymbolGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonRenameSymbolGroup.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.pencil_16;
            resources.ApplyResources(this.buttonRenameSymbolGroup, "buttonRenameSymbolGroup");
            this.buttonRenameSymbolGroup.Name = "buttonRenameSymbolGroup";
            this.buttonRenameSymbolGroup.Click += new System.EventHandler(this.ButtonRenameSymbolGroup_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // buttonApply
            // 
            this.buttonApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonApply.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.magic_wand_16;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.ButtonApply_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.dataManagementGrid);
            this.splitContainer.Panel1.Controls.Add(this.panelNumericRange);
            this.splitContainer.Panel1.Controls.Add(this.toolStrip);
            this.splitContainer.Panel1.Controls.Add(this.labelCyclingInfo);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelEditor);
            // 
            // dataManagementGrid
            // 
            this.dataManagementGrid.AllowAddNewRecord = true;
            this.dataManagementGrid.AllowRemoveRecord = true;
            this.dataManagementGrid.AllowShowHideColumns = true;
            this.dataManagementGrid.AskToIncludeHiddenColumns = true;
            this.dataManagementGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.dataManagementGrid.DataGroupName = "dataGroup";
            resources.ApplyResources(this.dataManagementGrid, "dataManagementGrid");
            this.dataManagementGrid.Name = "dataManagementGrid";
            this.dataManagementGrid.SelectedDataGroupName = "dataGroupName";
            this.dataManagementGrid.ShowDataGroupName = false;
            this.dataManagementGrid.StatusListener = null;
            this.dataManagementGrid.ToolStrip = null;
            // 
            // panelNumericRange
            // 
            resources.ApplyResources(this.panelNumericRange, "panelNumericRange");
            this.panelNumericRange.Controls.Add(this.panelGenerate);
            this.panelNumericRange.Controls.Add(this.checkBoxPrepend);
            this.panelNumericRange.Controls.Add(this.panelDateRange);
            this.panelNumericRange.Controls.Add(this.panelNumberRange);
            this.panelNumericRange.Controls.Add(this.checkBoxManualRange);
            this.panelNumericRange.Controls.Add(this.panelCategories);
            this.panelNumericRange.Controls.Add(this.labelValueCount);
            this.panelNumericRange.Controls.Add(this.labelParameter);
            this.panelNumericRange.Controls.Add(this.label6);
            this.panelNumericRange.Name = "panelNumericRange";
            // 
            // panelGenerate
            // 
            this.panelGenerate.Controls.Add(this.buttonResetNumCategories);
            resources.ApplyResources(this.panelGenerate, "panelGenerate");
            this.panelGenerate.Name = "panelGenerate";
            // 
            // buttonResetNumCategories
            // 
            resources.ApplyResources(this.buttonResetNumCategories, "buttonResetNumCategories");
            this.buttonResetNumCategories.Name = "buttonResetNumCategories";
            this.buttonResetNumCategories.UseVisualStyleBackColor = true;
            this.buttonResetNumCategories.Click += new System.EventHandler(this.ButtonResetCategories_Click);
            // 
            // checkBoxPrepend
            // 
            resources.ApplyResources(this.checkBoxPrepend, "checkBoxPrepend");
            this.checkBoxPrepend.Checked = true;
            this.checkBoxPrepend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPrepend.Name = "checkBoxPrepend";
            this.checkBoxPrepend.UseVisualStyleBackColor = true;
            // 
            // panelDateRange
            // 
            this.panelDateRange.Controls.Add(this.dateTimeTo);
            this.panelDateRange.Controls.Add(this.dateTimeFrom);
            this.panelDateRange.Controls.Add(this.label2);
            this.panelDateRange.Controls.Add(this.label5);
            resources.ApplyResources(this.panelDateRange, "panelDateRange");
            this.panelDateRange.Name = "panelDateRange";
            // 
            // dateTimeTo
            // 
            resources.ApplyResources(this.dateTimeTo, "dateTimeTo");
            this.dateTimeTo.Name = "dateTimeTo";
            // 
            // dateTimeFrom
            // 
            resources.ApplyResources(this.dateTimeFrom, "dateTimeFrom");
            this.dateTimeFrom.Name = "dateTimeFrom";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panelNumberRange
            // 
            this.panelNumberRange.Controls.Add(this.entryMax);
            this.panelNumberRange.Controls.Add(this.entryMin);
            this.panelNumberRange.Controls.Add(this.label3);
            this.panelNumberRange.Controls.Add(this.label4);
            resources.ApplyResources(this.panelNumberRange, "panelNumberRange");
            this.panelNumberRange.Name = "panelNumberRange";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxManualRange
            // 
            resources.ApplyResources(this.checkBoxManualRange, "checkBoxManualRange");
            this.checkBoxManualRange.Name = "checkBoxManualRange";
            this.checkBoxManualRange.UseVisualStyleBackColor = true;
            this.checkBoxManualRange.CheckedChanged += new System.EventHandler(this.CheckBoxManualRange_CheckedChanged);
            // 
            // panelCategories
            // 
            this.panelCategories.Controls.Add(this.upDownCategories);
            this.panelCategories.Controls.Add(this.comboBoxOptions);
            this.panelCategories.Controls.Add(this.radioButtonCategories);
            this.panelCategories.Controls.Add(this.radioButtonDistinct);
            resources.ApplyResources(this.panelCategories, "panelCategories");
            this.panelCategories.Name = "panelCategories";
            // 
            // upDownCategories
            // 
            resources.ApplyResources(this.upDownCategories, "upDownCategories");
            this.upDownCategories.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.upDownCategories.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownCategories.Name = "upDownCategories";
            this.upDownCategories.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // comboBoxOptions
            // 
            this.comboBoxOptions.AutoCompleteCustomSource.AddRange(new string[] {
            resources.GetString("comboBoxOptions.AutoCompleteCustomSource"),
            resources.GetString("comboBoxOptions.AutoCompleteCustomSource1"),
            resources.GetString("comboBoxOptions.AutoCompleteCustomSource2"),
            resources.GetString("comboBoxOptions.AutoCompleteCustomSource3"),
            resources.GetString("comboBoxOptions.AutoCompleteCustomSource4")});
            this.comboBoxOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOptions.FormattingEnabled = true;
            this.comboBoxOptions.Items.AddRange(new object[] {
            resources.GetString("comboBoxOptions.Items"),
            resources.GetString("comboBoxOptions.Items1"),
            resources.GetString("comboBoxOptions.Items2"),
            resources.GetString("comboBoxOptions.Items3"),
            resources.GetString("comboBoxOptions.Items4")});
            resources.ApplyResources(this.comboBoxOptions, "comboBoxOptions");
            this.comboBoxOptions.Name = "comboBoxOptions";
            this.comboBoxOptions.SelectedIndexChanged += new System.EventHandler(this.ComboBoxOptions_SelectedIndexChanged);
            // 
            // radioButtonCategories
            // 
            resources.ApplyResources(this.radioButtonCategories, "radioButtonCategories");
            this.radioButtonCategories.Checked = true;
            this.radioButtonCategories.Name = "radioButtonCategories";
            this.radioButtonCategories.TabStop = true;
            this.radioButtonCategories.UseVisualStyleBackColor = true;
            this.radioButtonCategories.CheckedChanged += new System.EventHandler(this.RadioButtonCategories_CheckedChanged);
            // 
            // radioButtonDistinct
            // 
            resources.ApplyResources(this.radioButtonDistinct, "radioButtonDistinct");
            this.radioButtonDistinct.Name = "radioButtonDistinct";
            this.radioButtonDistinct.UseVisualStyleBackColor = true;
            // 
            // labelValueCount
            // 
            resources.ApplyResources(this.labelValueCount, "labelValueCount");
            this.labelValueCount.Name = "labelValueCount";
            // 
            // labelParameter
            // 
            this.labelParameter.AutoEllipsis = true;
            resources.ApplyResources(this.labelParameter, "labelParameter");
            this.labelParameter.Name = "labelParameter";
            // 
            // label6
            // 
            this.label6.AutoEllipsis = true;
            this.label6.BackColor = System.Drawing.SystemColors.Control;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAddSymbol,
            this.buttonDeleteSymbol,
            this.buttonSaveChangs,
            this.ButtonRefresh,
            this.toolStripSeparator3,
            this.buttonGroupColors});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // buttonAddSymbol
            // 
            this.buttonAddSymbol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonAddSymbol.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.plus_16;
            resources.ApplyResources(this.buttonAddSymbol, "buttonAddSymbol");
            this.buttonAddSymbol.Name = "buttonAddSymbol";
            this.buttonAddSymbol.Click += new System.EventHandler(this.ButtonAddSymbol_Click);
            // 
            // buttonDeleteSymbol
            // 
            this.buttonDeleteSymbol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonDeleteSymbol.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.delete_16;
            resources.ApplyResources(this.buttonDeleteSymbol, "buttonDeleteSymbol");
            this.buttonDeleteSymbol.Name = "buttonDeleteSymbol";
            this.buttonDeleteSymbol.Click += new System.EventHandler(this.ButtonDeleteSymbol_Click);
            // 
            // buttonSaveChangs
            // 
            this.buttonSaveChangs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonSaveChangs.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.floppy_disk_16;
            resources.ApplyResources(this.buttonSaveChangs, "buttonSaveChangs");
            this.buttonSaveChangs.Name = "buttonSaveChangs";
            this.buttonSaveChangs.Click += new System.EventHandler(this.ButtonSaveChangs_Click);
            // 
            // ButtonRefresh
            // 
            this.ButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonRefresh.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.refresh_16;
            resources.ApplyResources(this.ButtonRefresh, "ButtonRefresh");
            this.ButtonRefresh.Name = "ButtonRefresh";
            this.ButtonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // buttonGroupColors
            // 
            this.buttonGroupColors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGroupColors.Image = global::GALMETRA.DataManagement.PlotModule.Properties.Resources.painters_palette_brush_16;
            resources.ApplyResources(this.buttonGroupColors, "buttonGroupColors");
            this.buttonGroupColors.Name = "buttonGroupColors";
            this.buttonGroupColors.Click += new System.EventHandler(this.ButtonGroupColors_Click);
            // 
            // labelCyclingInfo
            // 
            this.labelCyclingInfo.AutoEllipsis = true;
            resources.ApplyResources(this.labelCyclingInfo, "labelCyclingInfo");
            this.labelCyclingInfo.Name = "labelCyclingInfo";
            // 
            // panelEditor
            // 
            this.panelEditor.Controls.Add(this.propertyGrid);
            this.panelEditor.Controls.Add(this.pictureBoxPreview);
            this.panelEditor.Controls.Add(this.label1);
            resources.ApplyResources(this.panelEditor, "panelEditor");
            this.panelEditor.Name = "panelEditor";
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            // 
            // pictureBoxPreview
            // 
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // entryMin
            // 
            this.entryMin.IntegerOnly = false;
            resources.ApplyResources(this.entryMin, "entryMin");
            this.entryMin.Max = double.MaxValue;
            this.entryMin.Min = double.MinValue;
            this.entryMin.Name = "entryMin";
            this.entryMin.Nullable = false;
            // 
            // entryMax
            // 
            this.entryMax.IntegerOnly = false;
            resources.ApplyResources(this.entryMax, "entryMax");
            this.entryMax.Max = double.MaxValue;
            this.entryMax.Min = double.MinValue;
            this.entryMax.Name = "entryMax";
            this.entryMax.Nullable = false;
            // 
            // SymbolEditorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStripGroup);
            this.Name = "SymbolEditorView";
            this.Load += new System.EventHandler(this.SymbolEditor_Load);
            this.toolStripGroup.ResumeLayout(false);
            this.toolStripGroup.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelNumericRange.ResumeLayout(false);
            this.panelNumericRange.PerformLayout();
            this.panelGenerate.ResumeLayout(false);
            this.panelDateRange.ResumeLayout(false);
            this.panelDateRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeFrom)).EndInit();
            this.panelNumberRange.ResumeLayout(false);
            this.panelNumberRange.PerformLayout();
            this.panelCategories.ResumeLayout(false);
            this.panelCategories.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.upDownCategories)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelEditor.ResumeLayout(false);
            this.panelEditor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region SymbolGroupNameValidation

        /// <summary>
        /// Validates a new group name typed in the rename box.
        /// </summary>
        private class SymbolGroupNameValidation : TextBoxValidation {
            private readonly string m_currentGroupName;

            public SymbolGroupNameValidation(string currentGroupName) {
                m_currentGroupName = currentGroupName;
            }

            /// <summary>
            /// Keeping the current name in any letter case passes. Any other name fails with a
            /// message when the service reports that a group already uses it.
            /// </summary>
            public override bool ValidateData(TextBox textBox) {
                if (textBox.Text.Equals(m_currentGroupName, StringComparison.CurrentCultureIgnoreCase))
                    return true;

                if (ChemicalServices.Symbols.SymbolGroupNameAlreadyExists(textBox.Text)) {
                    ErrorMessage = Properties.Resources.SymbolGroupNameAlreadyExists;
                    return false;
                }

                return true;
            }
        }
        #endregion
    }
}
