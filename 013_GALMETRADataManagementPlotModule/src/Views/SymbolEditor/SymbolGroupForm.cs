/*
 * Edits the symbol styling of every row of a caller-supplied DataTable as one group. On load, the
 * embedded symbol group control is seeded from the table: the first row gives the single and start
 * values, and the last row gives the end color and size values. Apply writes the control's
 * settings back into every row in place, then raises SymbolsUpdated. Fill, outline and
 * connection-line colors are each either one color or a linear ramp over row order; size always
 * ramps; thicknesses are shared and shape is optional. Cancel only sets the dialog result, so rows
 * written by earlier Apply clicks stay as written.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Views.SymbolEditor
{
    public partial class SymbolGroupForm : Form
    {
        /// <summary>
        /// Held by reference, so Apply changes the caller's rows directly; rows need the
        /// SymbolColor, OutlineColor, LineColor, SymbolSize, OutlineThickness, LineThickness and
        /// Shape columns read and written below.
        /// </summary>
        private DataTable m_symbols;

        public delegate void SymbolsUpdatedHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only after every row has been rewritten, with the form as sender and null event
        /// args, so handlers must not read e.
        /// </summary>
        public event SymbolsUpdatedHandler SymbolsUpdated;

        public SymbolGroupForm(DataTable group)
        {
            // No copy is taken; a null table makes Load leave the control at its designer
            // defaults.
            m_symbols = group;

            InitializeComponent();
        }

        /// <summary>
        /// Blends each ARGB channel linearly, truncating toward zero. Row i gets start + i/steps of
        /// the way, so with 4 rows (steps 3) and red 0 to 99 the rows get 0, 33, 66, 99.
        /// </summary>
        private Color GetSymbolRampColor(double i, double steps, Color start, Color end)
        {
            double aDiff = (end.A - start.A)/steps;
            double rDiff = (end.R - start.R)/steps;
            double gDiff = (end.G - start.G)/steps;
            double bDiff = (end.B - start.B)/steps;

            // SetSymbolsSettings never passes an i above steps, so each channel stays between its
            // two endpoint values and inside the 0 to 255 range FromArgb accepts.
            return Color.FromArgb(start.A + (int)(aDiff * i), 
                                  start.R + (int)(rDiff * i), 
                                  start.G + (int)(gDiff * i), 
                                  start.B + (int)(bDiff * i));
        }

        /// <summary>
        /// Convert.ToInt32 rounds halves to even: sizes 10 to 11 over 3 rows give 10, 10 (10.5),
        /// 11.
        /// </summary>
        private int GetSymbolRampSize(double i, double steps, int start, int end)
        {
            double sizeStart = start;
            double diff = end - start;

            return Convert.ToInt32(i * (diff / steps) + sizeStart);
        }

        private void SetSymbolsSettings()
        {
            double i = 0;
            // Ramp position is the row index over the row count less one, so row order decides who
            // gets the start color and the last row gets the end color.
            double steps = Math.Max(1, m_symbols.Rows.Count - 1);

            foreach (DataRow row in m_symbols.Rows)
            {
                Color c = symbolGroupControl.SingleFillColor;

                // Each of the three colors has its own single-or-ramp switch, so fill can ramp
                // while the outline stays one color.
                if (symbolGroupControl.UseFillSingleColor == false)
                {
                    c = GetSymbolRampColor(i, steps, symbolGroupControl.FromFillColor, symbolGroupControl.ToFillColor);
                }

                // Stored as the packed ARGB int, which Load turns back into a color by unboxing it
                // as int.
                row["SymbolColor"] = c.ToArgb();

                Color c2 = symbolGroupControl.SingleOutlineColor;

                if (symbolGroupControl.UseOutlineSingleColor == false)
                {
                    c2 = GetSymbolRampColor(i, steps, symbolGroupControl.FromOutlineColor, symbolGroupControl.ToOutlineColor);
                }

                row["OutlineColor"] = c2.ToArgb();

                Color c3 = symbolGroupControl.ConnectionLineColor;

                if (symbolGroupControl.UseConnectionLineSingleColor == false)
                {
                    c3 = GetSymbolRampColor(i, steps, symbolGroupControl.FromConnectionLineColor, symbolGroupControl.ToConnectionLineColor);
                }

                row["LineColor"] = c3.ToArgb();
                // Size has no single-value switch; equal start and end sizes give every row the
                // same size.
                row["SymbolSize"] = GetSymbolRampSize(i, steps, symbolGroupControl.SymbolSize, symbolGroupControl.SymbolSizeTo);
                row["OutlineThickness"] = symbolGroupControl.OutlineThickness;
                row["LineThickness"] = symbolGroupControl.ConnectingLineThickness;

                // When AssignSymbol is off, each row keeps its own shape.
                if (symbolGroupControl.AssignSymbol) row["Shape"] = symbolGroupControl.SymbolShape;

                i++;
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // No row is restored here; a modal form closes on this result.
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
	            Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonApply_Click(object sender, EventArgs e)
        {
            try
            {
                SetSymbolsSettings();

                // The form stays open after Apply, so settings can be applied and checked
                // repeatedly.
                SymbolsUpdated?.Invoke(this, null);
            }
            catch (Exception ex)
            {
	            Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void SymbolGroupForm_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_symbols != null)
                {
                    // An empty table leaves the designer defaults in place.
                    if (m_symbols.Rows.Count > 0)
                    {
                        DataRow firstRow = m_symbols.Rows[0];
                        DataRow lastRow = m_symbols.Rows[m_symbols.Rows.Count - 1];
                        // The direct int cast needs the column to hold Int32; any other type
                        // throws InvalidCastException, caught below, and the remaining fields keep
                        // their prior values.
                        symbolGroupControl.SingleFillColor = Color.FromArgb((int)firstRow["SymbolColor"]);
                        symbolGroupControl.FromFillColor = symbolGroupControl.SingleFillColor;
                        // With rows colored red, green, blue, start is red and end is blue, so
                        // applying a ramp makes the middle row a red-blue blend.
                        symbolGroupControl.ToFillColor = Color.FromArgb((int)lastRow["SymbolColor"]);
                        symbolGroupControl.SingleOutlineColor = Color.FromArgb((int)firstRow["OutlineColor"]);
                        symbolGroupControl.FromOutlineColor = symbolGroupControl.SingleOutlineColor;
                        symbolGroupControl.ToOutlineColor = Color.FromArgb((int)lastRow["OutlineColor"]);
                        symbolGroupControl.ConnectionLineColor = Color.FromArgb((int)firstRow["LineColor"]);
                        symbolGroupControl.FromConnectionLineColor = symbolGroupControl.ConnectionLineColor;
                        symbolGroupControl.ToConnectionLineColor = Color.FromArgb((int)lastRow["LineColor"]);
                        symbolGroupControl.SymbolSize = Convert.ToInt32(firstRow["SymbolSize"]);
                        symbolGroupControl.SymbolSizeTo = Convert.ToInt32(lastRow["SymbolSize"]);
                        // Shape and both thicknesses come from the first row only.
                        symbolGroupControl.SymbolShape = firstRow["Shape"].ToString();
                        symbolGroupControl.OutlineThickness = Convert.ToSingle(firstRow["OutlineThickness"]);
                        symbolGroupControl.ConnectingLineThickness = Convert.ToSingle(firstRow["LineThickness"]);
                        symbolGroupControl.ConnectingLineThickness = Convert.ToSingle(firstRow["LineThickness"]);
                    }
                }
            }
            catch (Exception ex)
            {
	            Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
