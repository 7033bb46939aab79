/*
 * Lets a property grid edit a variogram list in a modal FrmVariogram window. The value must be an
 * IList, and EditValue returns that same list object, so any changes must be made to it in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using GALMETRA.Interpolation.Gui;

namespace GALMETRA.Interpolation.Adapters
{
    internal class UIEditvariogram : UITypeEditor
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
            FrmVariogram frm = new FrmVariogram((System.Collections.IList)obj);
            frm.ShowDialog();
            return obj;
        }
    }
}
