/*
 * Lets a property grid pick an output file path through a modal save dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
    internal class UISaveDialog: UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            // Pairs of label and pattern; the first entry shows both .txt and .grd files together.
            String filter = "All Recognized Types|*.txt;*.grd|Text file (*.txt)|*.txt|Grid file (*.grd)|*.grd";
            saveFile.Filter = filter;
            // Cancelling leaves the value as it was, so the grid sees no change; only OK replaces
            // it with the chosen path.
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                obj = saveFile.FileName;
            }
            return obj;
        }
    }

}
