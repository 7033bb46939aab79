// Stands in for the grid enumerations of Infragistics.Win.UltraWinGrid.
namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum AllowAddNew { Default, No, Yes, TemplateOnBottom, TemplateOnTop }
    public enum AllowColMoving { Default, NotAllowed }
    public enum AllowColSizing { Default, None, Free, Synchronized }
    public enum AllowColSwapping { Default, NotAllowed }
    public enum AllowGroupMoving { Default, NotAllowed }
    public enum AllowMultiCellOperation { Default, None, All }
    public enum AllowRowSummaries { Default, False }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum ButtonDisplayStyle { Default, Always }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
    public enum CellDisplayStyle { Default, FullEditorDisplay, PlainText }
    public enum ColumnDisplayOrder { SameAsGrid, Alphabetical, CategorizedAlphabeticallyByBand }
    public enum ColumnSizingArea { Default, EntireColumn }
    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, DropDownValidate, Button, Date, DateTime, Image, PictureAndText, Hyperlink, FormattedText }
    public enum ErrorType { Generic, Data, MultiCellOperation }
    public enum ExcludeFromColumnChooser { Default, True, False }
    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, NotLike, StartsWith, EndsWith, Contains, DoesNotContain }
    public enum FilterLogicalOperator { And, Or }
    public enum FilterUIType { Default, FilterRow }
    public enum FixedRowIndicator { Default, None, Button }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum LoadStyle { PreloadRows, LoadOnDemand }
    public enum MergedCellStyle { Default, Never, Always, OnlyWhenSorted, OnlyWhenCellsInSingleRow }
    public enum MultiCellOperation { Delete, Paste }
    public enum Nullable { Automatic, EmptyString }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum PropertyCategories { All, Override }
    public enum RowConnectorStyle { Default, None, Dotted, Dash }
    public enum RowLayoutStyle { None, GroupLayout }
    public enum RowSelectorHeaderStyle { Default, None, SeparateElement }
    public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Immediate }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum SortIndicator { None, Ascending, Descending }
    /// <summary>
    /// Only None is defined here. The library's SummaryDisplayAreas is a set of flags that name
    /// where summaries are shown.
    /// </summary>
    public enum SummaryDisplayAreas { None }
    public enum SupportDataErrorInfo { None, RowsAndCells }
    public enum TabNavigation { NextCell, NextControlOnLastCell }
    public enum TipStyle { Default, Show }
    public enum UltraComboStyle { DropDown, DropDownList }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum ViewStyleBand { Vertical, OutlookGroupBy }
    public enum UltraGridAction { ExitEditMode, EnterEditMode, ActivateCell, NextCell, NextCellByTab, AboveCell, BelowCell, CommitRow, CommitAndAddRow, AddNewRow, Copy, Cut, Paste }
    [System.Flags] public enum UltraGridState : long { None = 0, InEdit = 1, Cell = 2, Row = 4, RowDirty = 8, HasSelection = 16 }
}
