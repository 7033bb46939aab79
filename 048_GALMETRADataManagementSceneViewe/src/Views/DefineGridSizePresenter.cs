/*
 * Provides the checks and arithmetic behind a grid-size view: it reads bounds, counts and cell
 * sizes through the IDefineGridSize View and returns results or messages without writing back to
 * the view. Cell width and height come from dividing an extent by a column or row count, and the
 * Recalculate methods go the other way, turning a fixed cell size into a whole number of cells and
 * a snapped maximum. HasValidGridSize gathers every problem into one error text and one warning
 * text so the caller can show them together. CellSize is an immutable width and height pair
 * returned by CalculateCellSize.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    using GALMETRA.DataManagement.Core;
    using System;
    using GALMETRA.DataManagement.Infrastructure.Interface;
    using System.Text;
    using GALMETRA.DataManagement.Core.Services;

    /// <summary>
    /// Presenter for Define Grid Size
    /// </summary>
    public class DefineGridSizePresenter : Presenter<IDefineGridSize>
    {
        /// <summary>
        /// Upper bound on columns times rows times layers; exceeding it is an error in
        /// IsValidNumberOfCells but only a warning in HasValidGridSize.
        /// </summary>
        public const int MAX_N_CELLS = 1000000;

        #region Exposed methods

        #region Presenter overriden

        /// <summary>
        /// Performs actions when the view is ready.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Performs operations to be performed when the window is closed
        /// </summary>
        public override void OnCloseView()
        {
            base.OnCloseView();
        }

        #endregion

        public double CalculateCellWidth(double gridWidth, int cols)
        {
            // Zero or negative counts are rejected here rather than allowed to produce an infinite
            // or negative width from the division below.
            if (cols <= 0)
            {
                throw new ArgumentException(string.Format(Properties.Resources.RowShouldBeGreaterThanZero, cols));
            }

            // For example, a width of 100 over 8 columns gives 12.5.
            return gridWidth / cols;
        }

        public double CalculateCellHeight(double gridHeight, int rows)
        {
            // Zero or negative row counts throw rather than yield an infinite or negative height.
            if (rows <= 0)
            {
                throw new ArgumentException(string.Format(Properties.Resources.RowShouldBeGreaterThanZero, rows));
            }

            return gridHeight / rows;
        }

        /// <summary>
        /// Returns true if a value for minimum in the X axis is smaller than a value for a maximum value for
        /// the X axis; otherwise, returns false.
        /// </summary>
        public bool IsXminMaxValid
        {
            get
            {
                return View.MinX < View.MaxX;
            }
        }

        /// <summary>
        /// Returns true if a value for minimum in the Y axis is smaller than a value for a maximum value for
        /// the Y axis; otherwise, returns false.
        /// </summary>
        public bool IsYminMaxValid
        {
            get
            {
                try
                {
                    // If reading either View value throws, the property reports false instead of
                    // passing the exception on.
                    return View.MinY < View.MaxY;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true if the number of cells is below the limits, otherwise it returns false
        /// </summary>
        public bool IsValidNumberOfCells()
        {
            // The product is computed in int arithmetic from the three View counts and compared
            // inclusively, so exactly 1000000 cells is still valid.
            return View.NumberOfColumns * View.NumberOfRows * View.NumberOfLayers <= MAX_N_CELLS;
        }

        /// <summary>
        /// Keeps MinX fixed and the cell width exact by rounding the column count up and moving
        /// MaxX outward to fit whole cells.
        /// </summary>
        public void RecalculateXMaxValue(double cellWidth, out int newColumnCount, out double newMaxX)
        {
            var oldColumnCount = View.NumberOfColumns;
            newColumnCount = View.NumberOfColumns;
            var oldMaxX = View.MaxX;
            newMaxX = View.MaxX;

            try
            {
                // Starts from OriginalMaxX rather than the current MaxX, so repeated calls do not
                // push the maximum further each time; e.g. MinX 0, OriginalMaxX 10, width 3 gives
                // ceil(3.33) = 4 columns.
                newColumnCount = (int)Math.Ceiling((View.OriginalMaxX - View.MinX) / cellWidth);
                // Continuing the example, 3 * 4 + 0 gives a new MaxX of 12, which is at least
                // OriginalMaxX.
                newMaxX = cellWidth * newColumnCount + View.MinX;
            }
            catch
            {
                // If reading the View throws, the out values are set back to the current count and
                // maximum before the exception is rethrown.
                newColumnCount = oldColumnCount;
                newMaxX = oldMaxX;
                throw;
            }
        }

        /// <summary>
        /// Same procedure as RecalculateXMaxValue on the Y axis: rows are rounded up from
        /// OriginalMaxY minus MinY, and MaxY becomes MinY plus rows times height.
        /// </summary>
        public void RecalculateYMaxValue(double cellHeight, out int newRowCount, out double newMaxY)
        {
            var oldRowCount = View.NumberOfRows;
            newRowCount = View.NumberOfRows;
            var oldMaxY = View.MaxY;
            newMaxY = View.MaxY;

            try
            {
                newRowCount = (int)Math.Ceiling((View.OriginalMaxY - View.MinY) / cellHeight);
                newMaxY = cellHeight * newRowCount + View.MinY;
            }
            catch
            {
                newRowCount = oldRowCount;
                newMaxY = oldMaxY;
                throw;
            }
        }

        /// <summary>
        /// Returns false only when at least one error line was collected; an oversized grid alone
        /// fills warningMsg but still returns true.
        /// </summary>
        public bool HasValidGridSize(out string errorMsg, out string warningMsg)
        {
            errorMsg = "";
            warningMsg = "";
            var sbError = new StringBuilder();
            var sbWarning = new StringBuilder();
            
            //Number of cells
            try
            {
                if (View.NumberOfRows * View.NumberOfColumns * View.NumberOfLayers > MAX_N_CELLS)
                {
                    // The message is formatted with rows times columns, without the layer count
                    // used in the test above.
                    sbWarning.AppendLine(string.Format(Properties.Resources.GridTooBigWarning, View.NumberOfRows * View.NumberOfColumns));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the View getters becomes an error line, so one bad field does
                // not stop the remaining checks.
                sbError.AppendLine(ex.Message);
            }

            //X and Y min and max
            try
            {
                if (View.MinX >= View.MaxX || View.MinY >= View.MaxY)
                {
                    sbError.AppendLine(string.Format(Properties.Resources.MinShouldBeLessThanMax));
                }
            }
            catch (Exception ex)
            {
                // Overflow and format failures get the same friendly message as an inverted range;
                // any other exception contributes its own text.
                if (ex is OverflowException || ex is FormatException)
                {
                    sbError.AppendLine(string.Format(Properties.Resources.MinShouldBeLessThanMax));
                }
                else
                {
                    sbError.AppendLine(ex.Message);
                }
            }

            //Cell height
            try
            {
                if (View.CellHeight <= 0)
                {
                    sbError.AppendLine(string.Format(Properties.Resources.InvalidCellSize, View.CellHeight));
                }
            }
            catch (Exception ex)
            {
                if (ex is OverflowException || ex is FormatException)
                {
                    // When the value itself could not be read, the message is formatted with an
                    // empty string in place of the size.
                    sbError.AppendLine(string.Format(Properties.Resources.InvalidCellSize, string.Empty));
                }
                else
                {
                    sbError.AppendLine(ex.Message);
                }
            }

            //Cell width
            try
            {
                if (View.CellWidth <= 0)
                {
                    sbError.AppendLine(string.Format(Properties.Resources.InvalidCellSize, View.CellWidth));
                }
            }
            catch (Exception ex)
            {
                if (ex is OverflowException || ex is FormatException)
                {
                    sbError.AppendLine(string.Format(Properties.Resources.InvalidCellSize, string.Empty));
                }
                else
                {
                    sbError.AppendLine(ex.Message);
                }
            }

            // Both outputs start as empty strings and are replaced only when something was
            // appended, so callers can test them for emptiness.
            if (sbWarning.Length > 0)
            {
                warningMsg = sbWarning.ToString();
            }

            if (sbError.Length > 0)
            {
                errorMsg = sbError.ToString();
                return false;
            }

            return true;
        }

        public CellSize CalculateCellSize(double gridWidth, double gridHeight, int cols, int rows)
        {
            // Unlike CalculateCellWidth and CalculateCellHeight there is no count check, so a zero
            // count gives an infinite or NaN size instead of an exception.
            var cellWidth = gridWidth / cols;
            var cellHeight = gridHeight / rows;
            return new CellSize(cellWidth, cellHeight);
        }
        #endregion
    }

    /// <summary>
    /// Immutable pair of cell dimensions fixed at construction.
    /// </summary>
    public class CellSize
    {
        private readonly double m_width;
        private readonly double m_height;

        public CellSize(double width, double height)
        {
            this.m_width = width;
            this.m_height = height;
        }

        public double Width
        {
            get { return this.m_width; }
        }

        public double Height
        {
            get { return this.m_height; }
        }
    }
}
