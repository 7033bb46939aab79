/*
 * Shows a dialog where the user pairs column headers from an Excel template with source column
 * names, for a date column and for every line-chart series in the template. The constructor reads
 * the template's data sheet into m_allTargets, reads the chart sheet's line-chart series into
 * m_baseChartMappings by matching series names against those targets, and pre-fills source names
 * from matching pivot columns. It then binds a grid with one Date row followed by one row per
 * series. The row order is chart by chart, series by series. GenerateMappingTable,
 * ultraGrid_InitializeLayout, CheckAllMappingsCompleted and buttonOK_Click all walk the rows with
 * the same nested loop and depend on that order. On OK, the chosen targets and sources are written
 * back and exposed through BaseChartMappings and DateMapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using PrintReady.Util;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PrintReady.Forms
{
    /// <summary>
    /// Modal dialog whose results are read from BaseChartMappings and DateMapping after it closes
    /// with OK.
    /// </summary>
    public class ChartMappingForm : Form
    {
        /// <summary>
        /// These resource strings serve both as DataTable column names and as grid column keys, so
        /// the same field must be used in both places.
        /// </summary>
        private string LABEL = Properties.Resources.MappingType;
        private string TARGET = Properties.Resources.Target;
        private string SOURCE = Properties.Resources.Source;

        /// <summary>
        /// Positions at which the constructor inserts the three value lists;
        /// ultraGrid_InitializeLayout reads the lists back by these same positions.
        /// </summary>
        private const int ALL_TARGETS_LIST_INDEX = 0;
        private const int PIVOT_SOURCE_LIST_INDEX = 1;
        private const int DATA_SOURCE_LIST_INDEX = 2;

        /// <summary>
        /// Each wrapper's Index equals its position in this list, so a Target cell value can be
        /// parsed straight back into a list position.
        /// </summary>
        private List<MappingWrapper> m_allTargets;
        /// <summary>
        /// One entry per chart that matched at least one target; a ColumnMappings slot stays null
        /// when its series name matched no target.
        /// </summary>
        private ChartMapping[] m_baseChartMappings;
        /// <summary>
        /// Assigned only when OK passes validation.
        /// </summary>
        private ColumnMapping m_dateMapping;

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panelMapping;
        private UltraGrid ultraGrid;
        private System.ComponentModel.IContainer components = null;

        public ChartMapping[] BaseChartMappings { get => m_baseChartMappings; }
        public ColumnMapping DateMapping { get => m_dateMapping; }

        /// <summary>
        /// The order matters: GetAllTargetInfo must fill m_allTargets before
        /// SetChartMappingsTargetInfo matches series names against it, and source names are set
        /// last on the resulting mappings.
        /// </summary>
        public ChartMappingForm(List<string> pivotColumnNames,
                                List<string> dateColumnNames,
                                string excelTemplatePath,
                                string templateDataSheetName,
                                string templateChartSheetName)
        {
            InitializeComponent();

            GetAllTargetInfo(excelTemplatePath, templateDataSheetName);
            SetChartMappingsTargetInfo(excelTemplatePath, templateChartSheetName);
            SetChartMappingsSourceInfo(pivotColumnNames);

            var targetsList = new BindableValueList(m_allTargets, "", "Name", "Index", ultraGrid);
            var pivotSourceList = new ValueList();
            var dataSourceList = new ValueList();
            foreach (var s in pivotColumnNames) pivotSourceList.ValueListItems.Add(s);
            foreach (var s in dateColumnNames) dataSourceList.ValueListItems.Add(s);

            // The lists are inserted before DataSource is assigned, because binding raises
            // InitializeLayout, which reads them by index.
            ultraGrid.DisplayLayout.ValueLists.Insert(ALL_TARGETS_LIST_INDEX, targetsList);
            ultraGrid.DisplayLayout.ValueLists.Insert(PIVOT_SOURCE_LIST_INDEX, pivotSourceList);
            ultraGrid.DisplayLayout.ValueLists.Insert(DATA_SOURCE_LIST_INDEX, dataSourceList);

            System.Data.DataTable dataTable = GenerateMappingTable();
            ultraGrid.DataSource = dataTable;

            // The height of everything outside the grid, plus one row height per row, plus the
            // header height. Example: form 400, grid 300, 6 rows of 20 and a header of 25 give 100
            // + 120 + 25 = 245. The form is resized only if that value lies between MinimumSize
            // and MaximumSize. Rows[0] always exists because GenerateMappingTable always adds the
            // Date row.
            int panelContainerHeight = Size.Height - ultraGrid.Size.Height;
            int gridHeight = ultraGrid.Rows[0].Height * ultraGrid.Rows.Count + ultraGrid.DisplayLayout.Bands[0].Columns[0].Header.Height + panelContainerHeight;
            if (gridHeight <= MaximumSize.Height && gridHeight >= MinimumSize.Height)
                Size = new System.Drawing.Size(Size.Width, gridHeight);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // buttonOK has DialogResult.OK from the designer, so the result is reset first;
            // otherwise the form would close even when a mapping is still empty.
            DialogResult = DialogResult.None;
            if (!CheckAllMappingsCompleted()) return;

            //---first target is date header
            var rowNo = 0;
            // Row 0 is the Date row. Its Target cell holds the chosen wrapper's Index as text,
            // which is parsed back into a position in m_allTargets.
            m_dateMapping = (m_allTargets[int.Parse(ultraGrid.Rows[rowNo].Cells[TARGET].Value.ToString())]).Mapping;
            m_dateMapping.SourceName = ultraGrid.Rows[rowNo].Cells[SOURCE].Value.ToString();

            rowNo++;

            // Walks the chart rows in the same chart-then-series order in which
            // GenerateMappingTable created them, replacing each slot with the selected target's
            // mapping.
            for (int i = 0; i < m_baseChartMappings.Length; i++)
            {
                for (int j = 0; j < m_baseChartMappings[i].ColumnMappings.Length; j++)
                {
                    m_baseChartMappings[i].ColumnMappings[j] = (m_allTargets[int.Parse(ultraGrid.Rows[rowNo].Cells[TARGET].Value.ToString())]).Mapping;
                    m_baseChartMappings[i].ColumnMappings[j].SourceName = ultraGrid.Rows[rowNo].Cells[SOURCE].Value.ToString();
                    rowNo++;
                }
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enter either closes an open dropdown and commits the chosen value, or, when no dropdown
        /// is open, runs the same logic as the OK button. e.Handled keeps the grid from handling
        /// the key itself.
        /// </summary>
        private void ultraGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var ultraGrid = (UltraGrid)sender;
                e.Handled = true;
                if (ultraGrid.ActiveCell.DroppedDown)
                {
                    ultraGrid.ActiveCell.DroppedDown = false;
                    ultraGrid.UpdateData();
                }
                else
                {
                    buttonOK_Click(buttonOK, new EventArgs());
                }
            }
        }

        /// <summary>
        /// On the first entry into the grid, when no cell is active yet, editing starts on the Date
        /// row's Target cell.
        /// </summary>
        private void ultraGrid_Enter(object sender, EventArgs e)
        {
            var ultraGrid = (UltraGrid)sender;
            if (ultraGrid.ActiveCell == null)
            {
                ultraGrid.Rows[0].Cells[TARGET].Activate();
                ultraGrid.PerformAction(UltraGridAction.EnterEditMode);
            }
        }

        /// <summary>
        /// Configures the three columns and then pre-selects values. The Label column is read-only
        /// and skipped by Tab. The Target and Source columns are drop-down lists. Row 0's Source
        /// cell is overridden to offer the date list instead of the pivot list.
        /// </summary>
        private void ultraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            int index, rowNo = 0;
            ValueList targetValueList = ultraGrid.DisplayLayout.ValueLists[ALL_TARGETS_LIST_INDEX];
            ValueList pivotSourceValueList = ultraGrid.DisplayLayout.ValueLists[PIVOT_SOURCE_LIST_INDEX];
            ValueList dataSourceValueList = ultraGrid.DisplayLayout.ValueLists[DATA_SOURCE_LIST_INDEX];

            ultraGrid.DisplayLayout.Bands[0].Columns[LABEL].TabStop = false;
            ultraGrid.DisplayLayout.Bands[0].Columns[LABEL].CellActivation = Activation.NoEdit;

            ultraGrid.DisplayLayout.Bands[0].Columns[TARGET].TabStop = true;
            ultraGrid.DisplayLayout.Bands[0].Columns[TARGET].Style = ColumnStyle.DropDownList;
            ultraGrid.DisplayLayout.Bands[0].Columns[TARGET].ValueList = targetValueList;

            ultraGrid.DisplayLayout.Bands[0].Columns[SOURCE].TabStop = true;
            ultraGrid.DisplayLayout.Bands[0].Columns[SOURCE].Style = ColumnStyle.DropDownList;
            ultraGrid.DisplayLayout.Bands[0].Columns[SOURCE].ValueList = pivotSourceValueList;

            ultraGrid.Rows[rowNo].Cells[SOURCE].ValueList = dataSourceValueList;
            // With exactly one date column there is nothing to choose, so it is filled in
            // directly.
            if (dataSourceValueList.ValueListItems.Count == 1)
            {
                ultraGrid.Rows[rowNo].Cells[SOURCE].Value = dataSourceValueList.ValueListItems[0].DataValue;
            }

            foreach (UltraGridRow row in ultraGrid.Rows)
            {
                row.Cells[LABEL].Appearance.BackColor = System.Drawing.Color.LightGreen;
            }

            rowNo++;

            // For each series row, the stored target and source names are looked up
            // case-insensitively in the lists. A name that is not found, or a null slot (handled
            // by ?.), leaves the cell blank for the user to fill.
            for (int i = 0; i < m_baseChartMappings.Length; i++)
            {
                for (int j = 0; j < m_baseChartMappings[i].ColumnMappings.Length; j++)
                {
                    index = GetValueListIndex(targetValueList, m_baseChartMappings[i].ColumnMappings[j]?.TargetName);
                    if (index >= 0)
                    {
                        ultraGrid.Rows[rowNo].Cells[TARGET].Value = targetValueList.ValueListItems[index].DataValue;
                    }

                    index = GetValueListIndex(pivotSourceValueList, m_baseChartMappings[i].ColumnMappings[j]?.SourceName);
                    if (index >= 0)
                    {
                        ultraGrid.Rows[rowNo].Cells[SOURCE].Value = pivotSourceValueList.ValueListItems[index].DataValue;
                    }

                    rowNo++;
                }
            }
        }

        /// <summary>
        /// Checks rows in grid order, Target before Source. It returns false at the first empty
        /// cell, which CellMapped has already activated and dropped open.
        /// </summary>
        private bool CheckAllMappingsCompleted()
        {
            int rowNo = 0;
            if (!CellMapped(ultraGrid.Rows[rowNo].Cells[TARGET]) ||
                !CellMapped(ultraGrid.Rows[rowNo].Cells[SOURCE]))
            {
                return false;
            }

            rowNo++;

            for (int i = 0; i < m_baseChartMappings.Length; i++)
            {
                for (int j = 0; j < m_baseChartMappings[i].ColumnMappings.Length; j++)
                {
                    if (!CellMapped(ultraGrid.Rows[rowNo].Cells[TARGET]) ||
                        !CellMapped(ultraGrid.Rows[rowNo].Cells[SOURCE]))
                    {
                        return false;
                    }

                    rowNo++;
                }
            }

            return true;
        }

        /// <summary>
        /// Side effect on failure: focuses the empty cell and opens its dropdown so the user sees
        /// which mapping is missing.
        /// </summary>
        private bool CellMapped(UltraGridCell cell)
        {
            if (string.IsNullOrEmpty(cell.Text))
            {
                cell.Activate();
                cell.DroppedDown = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the position of the first item whose display text equals name, ignoring case
        /// under the current culture. It returns -1 for a null or empty name or when nothing
        /// matches.
        /// </summary>
        private int GetValueListIndex(ValueList valueList, string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;

            for (int i = 0; i < valueList.ValueListItems.Count; i++)
            {
                if (name.Equals(valueList.ValueListItems[i].DisplayText, StringComparison.CurrentCultureIgnoreCase))
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Every shared-string cell anywhere on the data sheet becomes a target, in row order and
        /// then left to right. Numeric or inline-text cells are skipped. The sheet name match is
        /// case-sensitive, and First throws InvalidOperationException when no sheet has that name.
        /// </summary>
        private void GetAllTargetInfo(string excelTemplatePath, string dataSheetName)
        {
            using (var spreadSheetDocument = SpreadsheetDocument.Open(excelTemplatePath, true))
            {
                var workbookPart = spreadSheetDocument.WorkbookPart;
                var sharedStringItems = workbookPart.SharedStringTablePart.SharedStringTable.Descendants<SharedStringItem>().ToArray();
                var worksheetId = workbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name.Value.Equals(dataSheetName)).First().Id;
                var worksheetPart = (WorksheetPart)workbookPart.GetPartById(worksheetId);
                var rows = worksheetPart.Worksheet.Descendants<Row>();

                m_allTargets = new List<MappingWrapper>();
                foreach (var row in rows)
                {
                    var cells = new List<Cell>(row.Descendants<Cell>());
                    for (int i = 0; i < cells.Count; i++)
                    {
                        if (cells[i].CellValue != null && cells[i].DataType != null && cells[i].DataType.HasValue && cells[i].DataType.Value == CellValues.SharedString)
                        {
                            var mapping = new ColumnMapping();
                            // A shared-string cell's value is an index into the workbook's shared
                            // string table; the target name is that item's text.
                            mapping.TargetName = sharedStringItems[int.Parse(cells[i].CellValue.Text)].Text.Text;
                            mapping.OriginalColumnNumber = ExcelUtil.GetColumnNumber(cells[i].CellReference);
                            // The index stored is the item's position in m_allTargets, and it
                            // becomes the dropdown's data value.
                            m_allTargets.Add(new MappingWrapper(mapping, m_allTargets.Count));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one ChartMapping per chart on the chart sheet, with one ColumnMapping slot per
        /// line-chart series. Each slot is filled with the first target whose name matches the
        /// series name, ignoring case.
        /// </summary>
        private void SetChartMappingsTargetInfo(string excelTemplatePath, string chartSheetName)
        {
            using (var spreadSheetDocument = SpreadsheetDocument.Open(excelTemplatePath, true))
            {
                var worksheetId = spreadSheetDocument.WorkbookPart.Workbook.Descendants<Sheet>().Where(s => s.Name.Value.Equals(chartSheetName)).First().Id;
                var worksheetPart = (WorksheetPart)spreadSheetDocument.WorkbookPart.GetPartById(worksheetId);

                // A chart sheet without drawings or charts returns with m_baseChartMappings left
                // empty.
                m_baseChartMappings = new ChartMapping[0];
                if (worksheetPart.DrawingsPart == null) return;
                if (!(worksheetPart.DrawingsPart.ChartParts.Count() > 0)) return;

                m_baseChartMappings = new ChartMapping[worksheetPart.DrawingsPart.ChartParts.Count()];
                int counter = 0;

                foreach (var chartPart in worksheetPart.DrawingsPart.ChartParts)
                {
                    // A chart part with no Chart element is skipped without advancing counter.
                    var chart = chartPart.ChartSpace.Descendants<DocumentFormat.OpenXml.Drawing.Charts.Chart>().FirstOrDefault();
                    if (chart == null) continue;

                    var chartMapping = new ChartMapping();
                    // Only line-chart series are counted, so a chart of any other type gets zero
                    // slots and is then dropped as unmatched.
                    chartMapping.ColumnMappings = new ColumnMapping[chart.Descendants<LineChartSeries>().Count()];

                    bool doesNotExist = true;
                    int columnMappingsCounter = 0;

                    foreach (var lineChartSeriesElement in chart.Descendants<LineChartSeries>())
                    {
                        // The series name comes from the first cached string point of the series
                        // text reference.
                        var numericValueElement = lineChartSeriesElement.SeriesText.StringReference.StringCache.Descendants<StringPoint>().First();
                        var targetName = numericValueElement.NumericValue.Text;
                        foreach (var targetMapping in m_allTargets)
                        {
                            if (targetMapping.Mapping.TargetName.Equals(targetName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                chartMapping.ColumnMappings[columnMappingsCounter] = targetMapping.Mapping;
                                doesNotExist = false;
                                break;
                            }
                        }

                        columnMappingsCounter++;
                    }

                    // When no series in this chart matched any target, the array shrinks by one
                    // and counter is decremented, so the next chart reuses this slot. Example:
                    // with 3 charts where the second matches nothing, the length goes from 3 to 2,
                    // counter goes 1, 0, 1, and the third chart is stored at index 1.
                    if (doesNotExist)
                    {
                        ChartMapping[] tempCharts = new ChartMapping[m_baseChartMappings.Length - 1];
                        for (int i = 0; i < counter; i++)
                            tempCharts[i] = m_baseChartMappings[i];

                        m_baseChartMappings = tempCharts;
                        counter--;
                    }
                    else
                        m_baseChartMappings[counter] = chartMapping;

                    counter++;
                }
            }
        }

        /// <summary>
        /// Pre-fills SourceName where a source column has the same name as the target, ignoring
        /// case. Because the loop does not stop at a match, the last matching name wins. Empty
        /// slots are skipped.
        /// </summary>
        private void SetChartMappingsSourceInfo(List<string> sourceColumnNames)
        {
            foreach (var baseChartMapping in m_baseChartMappings)
            {
                foreach (var columnMapping in baseChartMapping.ColumnMappings)
                {
                    if (columnMapping == null)
                    {
                        continue;
                    }

                    foreach (var name in sourceColumnNames)
                    {
                        if (name.Equals(columnMapping.TargetName, StringComparison.CurrentCultureIgnoreCase))
                            columnMapping.SourceName = name;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the grid rows: one "Date" row, then one row per series labelled with its 1-based
        /// chart number, with Target and Source left empty for ultraGrid_InitializeLayout to fill.
        /// Example: charts with 2 and 3 series give 1 + 2 + 3 = 6 rows labelled Date, Chart 1,
        /// Chart 1, Chart 2, Chart 2, Chart 2.
        /// </summary>
        private System.Data.DataTable GenerateMappingTable()
        {
            System.Data.DataTable dsMappingTable = new System.Data.DataTable();

            dsMappingTable.Columns.Add(LABEL, typeof(string));
            dsMappingTable.Columns.Add(TARGET, typeof(string));
            dsMappingTable.Columns.Add(SOURCE, typeof(string));

            DataRow newRow = dsMappingTable.NewRow();
            newRow[LABEL] = "Date";
            dsMappingTable.Rows.Add(newRow);

            for (int i = 0; i < m_baseChartMappings.Length; i++)
            {
                for (int j = 0; j < m_baseChartMappings[i].ColumnMappings.Length; j++)
                {
                    newRow = dsMappingTable.NewRow();
                    newRow[LABEL] = "Chart " + (i + 1).ToString();
                    dsMappingTable.Rows.Add(newRow);
                }
            }

            return dsMappingTable;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout loaded from resources. It sets buttonOK as AcceptButton with
        /// DialogResult.OK, sets buttonCancel as CancelButton, and wires the grid's
        /// InitializeLayout, Enter and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartMappingForm));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelMapping = new System.Windows.Forms.Panel();
            this.ultraGrid = new UltraGrid();
            this.panelButtons.SuspendLayout();
            this.panelMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // panelMapping
            // 
            this.panelMapping.Controls.Add(this.ultraGrid);
            resources.ApplyResources(this.panelMapping, "panelMapping");
            this.panelMapping.Name = "panelMapping";
            // 
            // ultraGrid
            // 
            appearance5.BackColor = SystemColors.Window;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.ultraGrid.DisplayLayout.Appearance = appearance5;
            this.ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            this.ultraGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
            appearance6.BorderColor = System.Drawing.Color.Silver;
            appearance6.TextTrimming = TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            this.ultraGrid.DisplayLayout.Override.CellAppearance = appearance6;
            this.ultraGrid.DisplayLayout.Override.CellPadding = 0;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance7, "appearance7");
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            appearance7.ForceApplyResources = "FontData|";
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "FontData|";
            this.ultraGrid.DisplayLayout.Override.RowAppearance = appearance8;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCell = SelectType.Single;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.ultraGrid.DisplayLayout.Override.SelectTypeGroupByRow = SelectType.None;
            this.ultraGrid.DisplayLayout.Override.SelectTypeRow = SelectType.None;
            this.ultraGrid.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGrid.DisplayLayout.RowSelectorImages.ActiveAndDataChangedImage")));
            this.ultraGrid.DisplayLayout.RowSelectorImages.DataChangedImage = ((System.Drawing.Image)(resources.GetObject("ultraGrid.DisplayLayout.RowSelectorImages.DataChangedImage")));
            this.ultraGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.ultraGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.ultraGrid.DisplayLayout.TabNavigation = TabNavigation.NextControlOnLastCell;
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new InitializeLayoutEventHandler(this.ultraGrid_InitializeLayout);
            this.ultraGrid.Enter += new EventHandler(this.ultraGrid_Enter);
            this.ultraGrid.KeyDown += new KeyEventHandler(this.ultraGrid_KeyDown);
            // 
            // ChartMappingForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelMapping);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.Name = "ChartMappingForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.panelButtons.ResumeLayout(false);
            this.panelMapping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Item type for the targets dropdown: Name supplies the text shown, Index the stored
        /// value, and Mapping the ColumnMapping handed back on OK.
        /// </summary>
        private class MappingWrapper
        {
            public string Name { get; set; }
            public int Index { get; set; }

            public ColumnMapping Mapping { get; set; }

            public MappingWrapper(ColumnMapping mapping, int index)
            {
                Name = mapping.TargetName;
                Mapping = mapping;
                Index = index;
            }

            /// <summary>
            /// Any object that cannot be cast to MappingWrapper compares unequal. Otherwise,
            /// equality needs the same index and name and the same column numbers and source name
            /// on the mapping.
            /// </summary>
            public override bool Equals(object obj)
            {
                MappingWrapper comparer;
                try
                {
                    comparer = (MappingWrapper)obj;
                }
                catch (Exception)
                {
                    return false;
                }

                return Index == comparer.Index &&
                    Name == comparer.Name &&
                    Mapping.OriginalColumnNumber == comparer.Mapping.OriginalColumnNumber &&
                    Mapping.NewColumnNumber == comparer.Mapping.NewColumnNumber &&
                    Mapping.SourceName == comparer.Mapping.SourceName;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
