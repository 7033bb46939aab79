using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Shows the image of an image cell and lets the user load another file or clear it. OK
	/// returns the bytes in SelectedImage (null when cleared).
	/// </summary>
	public class ImageInputBox : Form
	{
		private readonly PictureBox pictureBox = new PictureBox();
		private readonly Button buttonLoad = new Button();
		private readonly Button buttonClear = new Button();
		private readonly Button buttonOk = new Button();
		private readonly Button buttonCancel = new Button();
		private byte[] m_image;

		public ImageInputBox()
		{
			Text = "Image";
			ClientSize = new Size(420, 340);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			ShowInTaskbar = false;

			pictureBox.SetBounds(8, 8, 404, 286);
			pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox.BorderStyle = BorderStyle.FixedSingle;
			AddButton(buttonLoad, "Load...", 8, AnchorStyles.Bottom | AnchorStyles.Left);
			AddButton(buttonClear, "Clear", 89, AnchorStyles.Bottom | AnchorStyles.Left);
			AddButton(buttonOk, "OK", 256, AnchorStyles.Bottom | AnchorStyles.Right);
			AddButton(buttonCancel, "Cancel", 337, AnchorStyles.Bottom | AnchorStyles.Right);
			Controls.Add(pictureBox);
			buttonOk.DialogResult = DialogResult.OK;
			buttonCancel.DialogResult = DialogResult.Cancel;
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;

			buttonLoad.Click += (s, e) =>
			{
				try
				{
					using (var dialog = new OpenFileDialog { Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*" })
					{
						if (dialog.ShowDialog(this) == DialogResult.OK)
							SelectedImage = File.ReadAllBytes(dialog.FileName);
					}
				}
				catch (Exception ex)
				{
					ex.LogAndShowErrorMessage();
				}
			};
			buttonClear.Click += (s, e) => SelectedImage = null;
		}

		private void AddButton(Button button, string text, int left, AnchorStyles anchor)
		{
			button.Text = text;
			button.SetBounds(left, 306, 75, 23);
			button.Anchor = anchor;
			Controls.Add(button);
		}

		/// <summary>
		/// Kept for the help topic of the dialog; this box has no help button.
		/// </summary>
		public string HelpTopicName { get; set; }

		/// <summary>
		/// The image file's bytes as stored in the cell, or null for no image.
		/// </summary>
		public byte[] SelectedImage
		{
			get { return m_image; }
			set
			{
				m_image = value;
				Image old = pictureBox.Image;
				pictureBox.Image = null;
				old?.Dispose();
				if (value != null)
				{
					try
					{
						using (var stream = new MemoryStream(value))
						using (var image = Image.FromStream(stream))
							pictureBox.Image = new Bitmap(image);
					}
					catch (ArgumentException)
					{
						// Bytes that are no picture are kept, just not shown.
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				pictureBox.Image?.Dispose();
			base.Dispose(disposing);
		}
	}
}
