/*
 * Hosts the grid-definition inputs: extents, row and column counts, cell size, rotation and a cell
 * ratio threshold. Each input is bound to a NumericUpDown, and a DefineGridSizePresenter does the
 * calculations and validation. The presenter reaches back through the IDefineGridSize properties.
 * Each input's Enter handler saves its value in Tag, and its Leave handler returns early when the
 * value still matches. Otherwise the Leave handler recomputes the dependent values and raises
 * OnGridExtentsChanged, OnCellSizeChanged or OnRowColumnRotationFromConceptualChanged, and
 * CellSizeChanged for the row, column and cell-size inputs. OriginalMaxX and OriginalMaxY hold the
 * extent that row and column edits fall back to after a cell-size edit has moved the maximum.
 */
using System;
using System.Windows.Forms;
using GALMETRA.V3D.Interface;
using GALMETRA.DataManagement.SceneViewerModule.Properties;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class DefineGridSize : UserControl, IDefineGridSize
    {
        /// <summary>
        /// Created in the constructor and disposed in the designer's Dispose override, so it lives
        /// exactly as long as this control.
        /// </summary>
        private DefineGridSizePresenter _presenter;

        /// <summary>
        /// The designer's extent and size maximums are replaced with decimal.MaxValue, so any
        /// extent the presenter writes fits without ArgumentOutOfRangeException. The presenter gets
        /// its View before any property is read through it.
        /// </summary>
        public DefineGridSize()
        {            
            InitializeComponent();
            upDownGridMinX.Maximum = decimal.MaxValue;
            upDownGridMaxX.Maximum = decimal.MaxValue;
            upDownGridMinY.Maximum = decimal.MaxValue;
            upDownGridMaxY.Maximum = decimal.MaxValue;

            upDownGridWidth.Maximum = decimal.MaxValue;
            upDownGridHeight.Maximum = decimal.MaxValue;

            _presenter = new DefineGridSizePresenter();
            _presenter.View = ((IDefineGridSize)this);

            labelError.Text = string.Empty;
        }

        public event EventHandler CellSizeChanged;
        public event EventHandler OnCellSizeChanged;
        public event EventHandler OnGridExtentsChanged;
        public event EventHandler OnRowColumnRotationFromConceptualChanged;

        /// <summary>
        /// The presenter's OnViewReady runs before base.OnLoad, so it has filled the inputs before
        /// handlers of this control's Load event run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {   
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>
        /// The setter is private and is used only by InitializeControl. A value outside the
        /// control's range makes NumericUpDown throw.
        /// </summary>
        public double Rotation { 
            get
            {
                return Convert.ToDouble(upDownRotation.Value);
            }
            private set
            { 
                upDownRotation.Value =  Convert.ToDecimal(value);
            } 
        }
        
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer. The setter skips equal values and clamps
        /// anything below 1 to 1, which keeps inside the control's Minimum of 1 (0 becomes 1).
        /// </summary>
        public int NumberOfRows
        {
            get
            {
                return Convert.ToInt32(upDownGridRows.Value);
            }
            private set
            {
                if (upDownGridRows.Value ==(decimal) value)
                    return;

                if(value < 1)
                    upDownGridRows.Value = 1;
                else
                    upDownGridRows.Value = (decimal)value;
            }
        }

        /// <summary>
        /// The getter casts instead of converting, which truncates toward zero. The setter clamps
        /// like NumberOfRows, so -3 becomes 1.
        /// </summary>
        public int NumberOfColumns
        {
            get
            {
                return (int)upDownGridCols.Value;
            }
            private set
            {
                if (upDownGridCols.Value == (decimal)value)
                    return;

                if(value < 1 )
                    upDownGridCols.Value = 1;
                else
                    upDownGridCols.Value = (decimal)value;
            }
        }

        /// <summary>
        /// The control accepts 1 to 100000 with three decimals. A computed height outside that
        /// range throws here, and the Leave handlers catch and report it.
        /// </summary>
        public double CellHeight
        {
            get
            {
                return Convert.ToDouble(upDownCellHeight.Value);
            }
            set
            {
                upDownCellHeight.Value = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Same range and failure behaviour as CellHeight. CalculateCellWidth and
        /// RefreshGridExtents both write through this setter.
        /// </summary>
        public double CellWidth
        {
            get
            {
                return Convert.ToDouble(upDownCellWidth.Value);
            }
            set
            {
                upDownCellWidth.Value = Convert.ToDecimal(value);
            }
        }
        /// <summary>
        /// Backed by the ratio input's Visible flag, so no separate field exists. Control.Visible
        /// also reports false while any parent is hidden. The setter shows or hides the ratio input
        /// and its label together.
        /// </summary>
        public bool IsNumericalGrid
        {
            get { return numericUpDownCellMaxRatio.Visible; }
            private set
            {
                numericUpDownCellMaxRatio.Visible = value;
                labelCellMaxRatio.Visible = value;                
            }
        }        
        /// <summary>
        /// The ratio input takes 1 to 1000 with two decimals, and a value outside that range throws
        /// on set.
        /// </summary>
        public double MaxRatioThreshold
        {
            get { return Convert.ToDouble(numericUpDownCellMaxRatio.Value); }
            set { numericUpDownCellMaxRatio.Value = Convert.ToDecimal( value); }
        }

        /// <summary>
        /// The extent setters skip the write when the decimal value already matches, so repeated
        /// refreshes leave the control untouched.
        /// </summary>
        public double MinX
        {
            get
            {
                return Convert.ToDouble(upDownGridMinX.Value);
            }
            set
            {
                if (upDownGridMinX.Value == Convert.ToDecimal(value))
                    return;
                
                upDownGridMinX.Value = Convert.ToDecimal(value);
            }
        }

        public double MaxX
        {
            get
            {
                return Convert.ToDouble(upDownGridMaxX.Value);
            }
            set
            {
                if (upDownGridMaxX.Value == Convert.ToDecimal(value))
                    return;

                upDownGridMaxX.Value = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Remembered maximum X. It is set by InitializeControl and by edits of the max X input,
        /// and restored by UpDownGridCols_Leave before it recomputes cell width.
        /// </summary>
        public double OriginalMaxX { get; set; }
        public double MinY
        {
            get
            {
                return Convert.ToDouble(upDownGridMinY.Value);
            }
            set
            {
                if (upDownGridMinY.Value == Convert.ToDecimal(value))
                    return;

                upDownGridMinY.Value = Convert.ToDecimal(value);
            }
        }
        public double MaxY
        {
            get
            {
                return Convert.ToDouble(upDownGridMaxY.Value);
            }
            set
            {
                if (upDownGridMaxY.Value == Convert.ToDecimal(value))
                    return;

                upDownGridMaxY.Value = Convert.ToDecimal(value);
            }
        }
        /// <summary>
        /// Same role for Y: UpDownGridRows_Leave writes this back into MaxY, undoing a maximum
        /// moved by a cell-height edit.
        /// </summary>
        public double OriginalMaxY { get; set; }

        /// <summary>
        /// The getter reads only the min X input, while the setter changes all four extent inputs.
        /// The width and height inputs are not touched.
        /// </summary>
        public bool GridExtentsEnabled
        {
            get
            {
                return upDownGridMinX.Enabled;
            }
            set
            {
                upDownGridMinX.Enabled = value;
                upDownGridMaxX.Enabled = value;                
                upDownGridMinY.Enabled = value;
                upDownGridMaxY.Enabled = value;
            }
        }   
        /// <summary>
        /// Stored from InitializeControl only; nothing in this control reads it.
        /// </summary>
        public int NumberOfLayers { get; set; } = 1;
        /// <summary>
        /// The presenter divides the X extent among the columns. With MinX 0, MaxX 100 and 4
        /// columns it receives (100, 4).
        /// </summary>
        public void CalculateCellWidth()
        {
            CellWidth = _presenter.CalculateCellWidth(MaxX - MinX, NumberOfColumns);
        }

        public void CalculateCellHeight()
        {
            CellHeight = _presenter.CalculateCellHeight(MaxY - MinY, NumberOfRows);
        }
        /// <summary>
        /// Each span is written only when both bounding inputs have non-blank text. Width goes
        /// through Value, and height through Text formatted to three decimals: MaxY 12.5 and MinY 2
        /// give "10.500".
        /// </summary>
        public void CalculateGridHeightAndWidth()
        {
            if (!string.IsNullOrWhiteSpace(upDownGridMinX.Text) && !string.IsNullOrWhiteSpace(upDownGridMaxX.Text))
                upDownGridWidth.Value = Convert.ToDecimal(MaxX - MinX);

            if (!string.IsNullOrWhiteSpace(upDownGridMinY.Text) && !string.IsNullOrWhiteSpace(upDownGridMaxY.Text))
                upDownGridHeight.Text = string.Format("{0:F3}", MaxY - MinY);
        }

        /// <summary>
        /// An empty message clears the provider icon and the label. Focus moves only for a real
        /// message on a real control. A null control, as from the catch blocks, just sets the
        /// label.
        /// </summary>
        private void ErrorOccurred(Control control, string errorMessage)
        {
            if (control != null)
            {
                errorProvider1.SetError(control, errorMessage);
            }
            labelError.Text = errorMessage;

            if (control != null && !string.IsNullOrWhiteSpace(errorMessage))
                control.Focus();
        }

        public void InitializeControl(double rotation, int numberOfRows, int numberOfColumns,double xMin, double xMax,
            double yMin, double yMax, int numberOfLayers = 1)
        {
            // The numberOfLayers argument is passed on to the overload below, which stores it in
            // NumberOfLayers.
            InitializeControl(rotation, numberOfRows, numberOfColumns, xMin, xMax, yMin, yMax, null, numberOfLayers);
        }

        /// <summary>
        /// A null cellMaxRatio marks a non-numerical grid and hides the ratio input. The originals
        /// are captured right after the maxima. Derived width, height and cell sizes come last
        /// because they read every value set before them.
        /// </summary>
        public void InitializeControl(double rotation, int numberOfRows, int numberOfColumns, double xMin, double xMax,
            double yMin, double yMax, double? cellMaxRatio, int  numberOfLayers =1)
        {
            Rotation = rotation;
            NumberOfColumns = numberOfColumns;
            NumberOfRows = numberOfRows;
            MinX = xMin;
            MaxX = xMax;
            OriginalMaxX = xMax;

            MinY = yMin;
            MaxY = yMax;
            OriginalMaxY = yMax;
            IsNumericalGrid = cellMaxRatio.HasValue;
            if (IsNumericalGrid)
            {
               MaxRatioThreshold = cellMaxRatio.Value;
            }
            NumberOfLayers = numberOfLayers;

            CalculateGridHeightAndWidth();
            CalculateCellHeight();
            CalculateCellWidth();
        }

        /// <summary>
        /// Hides the whole rotation group, so Rotation keeps whatever value was last set.
        /// </summary>
        public void HideRotation()
        {
            groupBoxRotation.Visible = false;
        }

        /// <summary>
        /// Extent inputs are left alone here; GridExtentsEnabled controls those.
        /// </summary>
        public void EnableDisableGridSizeControls(bool enable)
        {
            upDownGridRows.Enabled = enable;
            upDownGridCols.Enabled = enable;
            upDownRotation.Enabled = enable;
            upDownCellHeight.Enabled = enable;
            upDownCellWidth.Enabled = enable;
            numericUpDownCellMaxRatio.Enabled = enable;            
        }

        /// <summary>
        /// Errors take precedence and are shown alone. Warnings are shown only when valid and
        /// non-blank. When both are empty, the label keeps its previous text.
        /// </summary>
        public bool HasValidGridSize(out string errors, out string warnings)
        {
            var isValid = _presenter.HasValidGridSize(out errors, out warnings);
            if (!isValid)
            {
                labelError.Text = errors;
                return isValid;
            }

            if (!string.IsNullOrWhiteSpace(warnings))
                labelError.Text = warnings;

            return isValid;
        }

        public void RefreshGridExtents(IMinMax minMax, int numberOfColumns, int numberOfRows)
        {
            RefreshGridExtents(minMax, numberOfColumns, numberOfRows, null);
        }

        /// <summary>
        /// A caller-supplied cellSize overrides the presenter's calculation from the new spans and
        /// counts. The originals are not updated here.
        /// </summary>
        public void RefreshGridExtents(IMinMax minMax, int numberOfColumns, int numberOfRows, CellSize cellSize)
        {
            NumberOfColumns = numberOfColumns;
            NumberOfRows = numberOfRows;
            MinX = minMax.GetMinX();
            MinY = minMax.GetMinY();
            MaxX = minMax.GetMaxX();
            MaxY = minMax.GetMaxY();


            double gridWidth = 0;
            double gridHeight = 0;

            gridWidth = MaxX - MinX;
            gridHeight = MaxY - MinY;

            upDownGridWidth.Text = string.Format("{0:F3}", gridWidth);
            upDownGridHeight.Text = string.Format("{0:F3}", gridHeight);

            if(cellSize == null)
                cellSize = _presenter.CalculateCellSize(gridWidth, gridHeight, NumberOfColumns, NumberOfRows);

            CellWidth = cellSize.Width;
            CellHeight = cellSize.Height;
        }

        /// <summary>
        /// Reassigning Text from Value commits what was typed before the comparison. Tag holds the
        /// value saved on Enter, so an unchanged count does nothing.
        /// </summary>
        private void UpDownGridRows_Leave(object sender, EventArgs e)
        {
            try
            {               
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();

                // The unboxing cast works because NumericUpDown_Enter stores a decimal.
                if (upDownGridRows.Tag != null && upDownGridRows.Value == (decimal)upDownGridRows.Tag)
                    return;

                ErrorOccurred(upDownGridRows, "");
                // The presenter checks the total cell count. The message reports rows × columns,
                // so 300 rows by 400 columns reports 120000.
                if (!_presenter.IsValidNumberOfCells())
                {
                    ErrorOccurred(upDownGridRows, string.Format(Resources.GridTooBigWarning, NumberOfRows * NumberOfColumns));
                    return; ;
                }

                if (NumberOfRows < 1)
                {
                    ErrorOccurred(upDownGridRows, Resources.MustBeNotSmallerThan1);
                    return;
                }

                // The maximum goes back to the remembered extent before the height is recomputed,
                // so an earlier cell-height edit does not leave the grid stretched.
                MaxY = OriginalMaxY;
                CalculateCellHeight();
                CalculateGridHeightAndWidth();
                // Numerical grids report an extents change; other grids report a row, column or
                // rotation change.
                if (IsNumericalGrid)
                    OnGridExtentsChanged?.Invoke(sender, e);
                else
                    OnRowColumnRotationFromConceptualChanged?.Invoke(sender, e);

                CellSizeChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                // Failures, including an out-of-range cell height, are logged and shown in the
                // label without moving focus.
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
            }

        }

        /// <summary>
        /// Mirrors UpDownGridRows_Leave for columns, restoring OriginalMaxX and recomputing cell
        /// width instead.
        /// </summary>
        private void UpDownGridCols_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();

                if (upDownGridCols.Tag != null && upDownGridCols.Value == (decimal)upDownGridCols.Tag)
                    return;

                ErrorOccurred(upDownGridCols, "");
                if (!_presenter.IsValidNumberOfCells())
                {
                    ErrorOccurred(upDownGridCols, string.Format(Resources.GridTooBigWarning, NumberOfRows * NumberOfColumns));
                    return;
                }

                if (NumberOfColumns < 1)
                {
                    ErrorOccurred(upDownGridRows, Resources.MustBeNotSmallerThan1);
                    return;
                }
                MaxX = OriginalMaxX;
                CalculateCellWidth();
                CalculateGridHeightAndWidth();
                if(IsNumericalGrid)
                    OnGridExtentsChanged?.Invoke(sender, e);
                else
                    OnRowColumnRotationFromConceptualChanged?.Invoke(sender, e);

                CellSizeChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
            }
        }

        /// <summary>
        /// Shared by the min X and max X inputs. Both error icons are cleared first, so a fixed
        /// range removes the previous message. The presenter's validity check reads the current
        /// inputs through the View.
        /// </summary>
        private void UpDownGridMinMaxX_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();
                var upDown = sender as NumericUpDown;
                if (upDown.Tag != null && upDown.Value == (decimal)upDown.Tag)
                    return;

                ErrorOccurred(upDownGridMinX, "");
                ErrorOccurred(upDownGridMaxX, "");

                if (!_presenter.IsXminMaxValid)
                {
                    ErrorOccurred(upDownGridMaxX, Resources.MinShouldBeLessThanMax);
                    return;
                }

                if (sender == upDownGridMaxX) //as there is no event for when config is changed, 
                    OriginalMaxX = MaxX;// variable is being reused, may require creating separate variable

                CalculateCellWidth();
                CalculateGridHeightAndWidth();
                OnGridExtentsChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
            }
        }

        /// <summary>
        /// Y counterpart of UpDownGridMinMaxX_Leave, wired to both the min Y and max Y inputs.
        /// </summary>
        private void UpDownGridMinMaxY_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();
                var upDown = sender as NumericUpDown;
                if (upDown.Tag != null && upDown.Value == (decimal)upDown.Tag)
                    return;

                ErrorOccurred(upDownGridMinY, "");
                ErrorOccurred(upDownGridMaxY, "");

                if (!_presenter.IsYminMaxValid)
                {
                    ErrorOccurred(upDownGridMaxY, Resources.MinShouldBeLessThanMax);
                    return;
                }
                //as there is no event for when config is changed, variable is being reused, may require creating separate variable
                if (sender == upDownGridMaxY)
                    OriginalMaxY = MaxY;
                CalculateCellHeight();
                CalculateGridHeightAndWidth();
                OnGridExtentsChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
            }

        }

        /// <summary>
        /// For numerical or unrotated grids, the presenter derives a row count and a new maximum Y
        /// from the cell height, so the extent snaps to whole cells. Rotated conceptual grids leave
        /// that to OnCellSizeChanged subscribers.
        /// </summary>
        private void UpDownCellHeight_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();
                if (upDownCellHeight.Tag != null && upDownCellHeight.Value == (decimal)upDownCellHeight.Tag)
                    return;

                ErrorOccurred(upDownCellHeight, "");
                if (IsNumericalGrid || Rotation == 0)
                {
                    _presenter.RecalculateYMaxValue(CellHeight, out int numberOfRows, out double yMaxValue);
                    NumberOfRows = numberOfRows;
                    // MaxY moves but OriginalMaxY does not, so a later row edit restores the
                    // original extent.
                    MaxY = yMaxValue;
                    CalculateGridHeightAndWidth();
                    OnGridExtentsChanged?.Invoke(sender, e);
                }
                else
                {
                    OnCellSizeChanged?.Invoke(sender, e);
                }
                CellSizeChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                // The catch block refocuses the input and puts back the value saved on Enter.
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
                upDownCellHeight.Focus();
                upDownCellHeight.Value = (decimal)upDownCellHeight?.Tag;
            }
        }

        /// <summary>
        /// Same flow as the cell-height handler. Here the derived column count and maximum X are
        /// written as text, bypassing the property setters and their equality checks.
        /// </summary>
        private void UpDownCellWidht_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();
                if (upDownCellWidth.Tag != null && upDownCellWidth.Value == (decimal)upDownCellWidth.Tag)
                    return;

                ErrorOccurred(upDownCellWidth, "");
                if (IsNumericalGrid || Rotation == 0)
                {
                    _presenter.RecalculateXMaxValue(CellWidth, out int numberOfColumns, out double xMaxValue);
                    upDownGridCols.Text = numberOfColumns.ToString();
                    upDownGridMaxX.Text = string.Format("{0:F3}", xMaxValue);
                    CalculateGridHeightAndWidth();
                    OnGridExtentsChanged?.Invoke(sender, e);
                }
                else
                {
                    OnCellSizeChanged?.Invoke(sender, e);
                }
                CellSizeChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
                upDownCellWidth.Focus();
                upDownCellWidth.Text = upDownCellWidth.Tag.ToString();
            }
        }

        /// <summary>
        /// No Tag comparison here, so every leave re-raises the change event. 0 and 360 are both
        /// accepted.
        /// </summary>
        private void UpDownRotation_Leave(object sender, EventArgs e)
        {
            try
            {
                (sender as NumericUpDown).Text = (sender as NumericUpDown).Value.ToString();
                ErrorOccurred(upDownRotation, "");
                if (Rotation < 0 || Rotation > 360)
                    ErrorOccurred(upDownRotation, Resources.HorizontalGridControl_InvalidRotationAngle);
                else if (IsNumericalGrid)
                    OnGridExtentsChanged?.Invoke(sender, e);
                else
                    OnRowColumnRotationFromConceptualChanged?.Invoke(sender, e);

            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
                ErrorOccurred(null, ex.Message);
            }
        }
        
        /// <summary>
        /// Only blank text is reported. Failures here go to LogAndShowErrorMessage rather than the
        /// label.
        /// </summary>
        private void numericUpDownCellMaxRatio_Leave(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(numericUpDownCellMaxRatio.Text))
                    ErrorOccurred(numericUpDownCellMaxRatio, Resources.EmptyCellMaxRatioThreshold);
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Enter, as '\r', is swallowed and moves focus forward in tab order. Hidden, disabled and
        /// Label controls are skipped until one fits or the search returns null.
        /// </summary>
        private void NumericUpDown_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    e.Handled = true;
                    var control = this.Parent.GetNextControl(sender as Control, true);
                    // Operator precedence groups this as (control != null && (hidden or disabled))
                    // or control is Label. A null result fails both parts and ends the loop.
                    while (control != null && (!control.Visible || !control.Enabled) || control is Label)
                    {
                        control = control.Parent.GetNextControl(control, true);
                    }
                    if (control != null)
                        control.Focus();
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Saves the value on entry as the baseline each Leave handler compares against. It
        /// overwrites any designer Tag, such as the rotation input's string.
        /// </summary>
        private void NumericUpDown_Enter(object sender, EventArgs e)
        {
            try
            {
                var upDown = sender as NumericUpDown;
                if (upDown == null)
                    return;

                upDown.Tag = upDown.Value;
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
