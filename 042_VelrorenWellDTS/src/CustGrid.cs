using System.Windows.Forms;
using System.Drawing;
using GALMETRA.Common.WinForms;

namespace Velroren.WellDTS
{
	public enum GridColumnType{
        /// <summary>
        /// Text is the default column type.
        /// </summary>
        Text = 0,
        ComboBox
    }	
	/// <summary>
	/// Setting bHandled to true is how a handler signals that it has drawn the cell itself.
	/// </summary>
	public delegate void PaintCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled);
	public delegate void TextBoxColumnPaint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, string strColName, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled);
    public delegate void ComboValueChanged(int changingRow, object newValue);
	public delegate void ComboEdit(int nRow, string strColName);
    public delegate void ComboDropDown(int nRow, int nCol);
	public delegate void ColWidthChanged(int nCol);
}
