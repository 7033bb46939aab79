/*
 * Because GetPaintValueSupported returns true, the property grid calls PaintValue, which draws the
 * property's symbol style in a small square inside the value cell through DepthColumn.DrawSymbol;
 * editing itself is left to the base editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Shows a depth column's symbol beside its name in the property grid.
	/// </summary>
	class SymbolPropertyGridEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) { return true; }

		public override void PaintValue(PaintValueEventArgs e)
		{
			var brush = Brushes.Blue;
			var pen = Pens.Red;
			// A square of side Height - 3, set 4 pixels in and 1 down: a 20-pixel cell gives a 17
			// by 17 box.
			var bounds = new RectangleF(e.Bounds.Left + 4, e.Bounds.Top + 1, e.Bounds.Height - 3, e.Bounds.Height - 3);
			// The cast expects the edited value to be a SymbolStyle.
			DepthColumn.DrawSymbol(e.Graphics, bounds, (SymbolStyle)e.Value, brush, pen);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return base.EditValue(context, provider, value);
		}
	}
}
