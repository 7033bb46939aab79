/*
 * Property grid editor that opens a modal file dialog to pick one text or grid file and returns
 * its path.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace GALMETRA.Interpolation.Adapters
{
	
	internal class UIOpenDialog : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
		{
			OpenFileDialog fileDialog;
			string filter;

			fileDialog=new OpenFileDialog();
			fileDialog.Multiselect=false;
			
			filter = "All Recognized Types|*.txt;*.grd|Text file (*.txt)|*.txt|Grid file (*.grd)|*.grd";
			fileDialog.Filter=filter;
			// If the dialog is cancelled, the incoming value is returned unchanged; the first
			// filter entry matches both .txt and .grd.
			if(fileDialog.ShowDialog()==DialogResult.OK){
				obj = fileDialog.FileName;
			}
			return obj;
		}
	}
}
