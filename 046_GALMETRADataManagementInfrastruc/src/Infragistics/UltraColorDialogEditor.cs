using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Infragistics
{
    /// <summary>
    /// Property-grid editor for Color values: opens UltraColorDialog seeded with the current
    /// colour and paints a swatch beside the value. Cancel returns the value unchanged.
    /// </summary>
    public class UltraColorDialogEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var dialog = new UltraColorDialog { StartPosition = FormStartPosition.CenterParent })
            {
                if (value is Color color)
                {
                    dialog.Color = color;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.Color;
                }
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is Color color)
            {
                using (var brush = new SolidBrush(color))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }
    }
}
