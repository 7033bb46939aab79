/*
 * Lets the user view, replace or clear the bytes of an image. The caller sets SelectedImage before
 * ShowDialog, and the setter has ShowImage decode the bytes and put a bitmap copy in the picture
 * box. Browse reads a file, test-decodes it and assigns it through the same setter, while Clear
 * assigns null. OK and Cancel close the dialog through their DialogResult, and the caller then
 * reads SelectedImage. Each time the image changes, and again at Dispose, the bitmap the box holds
 * is disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Picks the image stored in an image cell: shows the current image, loads another from a file
    /// or clears it. SelectedImage holds the file's bytes as read (null when cleared).
    /// </summary>
    public class ImageInputBox : BaseForm
    {
        private readonly PictureBox pictureBoxImage;

        private string m_help_topic_name = string.Empty;

        /// <summary>
        /// Holds the bytes as given and never re-encodes them, so bytes that cannot be decoded are
        /// still returned unchanged.
        /// </summary>
        private byte[] m_selectedImage;

        /// <summary>
        /// Help topic name for this dialog box.
        /// </summary>
        public string HelpTopicName { set { m_help_topic_name = value; } }

        /// <summary>
        /// The image bytes; set before ShowDialog to show the current image.
        /// </summary>
        public byte[] SelectedImage
        {
            get { return m_selectedImage; }
            set
            {
                m_selectedImage = value;
                // Redraws on every assignment, null included, so the box always matches the field.
                ShowImage();
            }
        }

        public ImageInputBox()
        {
            Text = "Image";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 340);

            // Zoom keeps the image's aspect ratio, and anchoring to all four sides lets the box
            // grow with the sizable form.
            pictureBoxImage = new PictureBox
            {
                Bounds = new Rectangle(8, 8, 404, 284),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                BorderStyle = BorderStyle.FixedSingle,
                SizeMode = PictureBoxSizeMode.Zoom,
            };
            var buttonBrowse = new Button { Text = "Browse...", Bounds = new Rectangle(8, 304, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            var buttonClear = new Button { Text = "Clear", Bounds = new Rectangle(89, 304, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            var buttonHelp = new Button { Text = "Help", Bounds = new Rectangle(170, 304, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            // Setting DialogResult closes the modal dialog without a click handler; the caller
            // checks the result before trusting SelectedImage.
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(256, 304, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(337, 304, 75, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonBrowse.Click += buttonBrowse_Click;
            // Goes through the property rather than the field, so the old bitmap is disposed and
            // the box is blanked.
            buttonClear.Click += (sender, e) => SelectedImage = null;
            buttonHelp.Click += buttonHelp_Click;
            Controls.AddRange(new Control[] { pictureBoxImage, buttonBrowse, buttonClear, buttonHelp, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void ShowImage()
        {
            // The image is detached before it is disposed, so the box never paints a disposed
            // image.
            Image old = pictureBoxImage.Image;
            pictureBoxImage.Image = null;
            old?.Dispose();
            if (m_selectedImage == null)
            {
                return;
            }
            try
            {
                using (var stream = new MemoryStream(m_selectedImage))
                using (var image = Image.FromStream(stream))
                {
                    // A copy, so the picture does not depend on the stream staying open.
                    pictureBoxImage.Image = new Bitmap(image);
                }
            }
            catch (ArgumentException)
            {
                // Bytes that are no image leave the box blank; they are kept until replaced.
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new OpenFileDialog { Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files|*.*" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // If the read or the test decode throws, the catch below shows the error
                        // and the previous image stays selected.
                        byte[] bytes = File.ReadAllBytes(dialog.FileName);
                        // Checked before it is taken, so a file that is no image is refused.
                        using (var stream = new MemoryStream(bytes))
                        using (Image.FromStream(stream))
                        {
                        }
                        // Reached only after a successful decode; ShowImage then decodes the bytes
                        // again for display.
                        SelectedImage = bytes;
                    }
                }
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The cursor reset follows the catch, so it is restored even when showing help fails.
            Cursor = Cursors.WaitCursor;
            try
            {
                Services.CoreServices.Help.ShowHelpTopic(this, m_help_topic_name);
            }
            catch (Exception exception)
            {
                Common.Messaging.LogAndShowErrorMessage(exception);
            }
            Cursor = Cursors.Default;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This bitmap is the copy made by ShowImage, so the dialog owns it and must free
                // it here.
                pictureBoxImage.Image?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
