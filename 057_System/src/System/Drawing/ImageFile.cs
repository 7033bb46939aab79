/*
 * Represents one image loaded from disk, together with its path and a display name, and owns that
 * Image until Dispose releases it. Instances come either from a known path, through the
 * constructor or LoadImage, or from the static helpers. Those helpers show an open-file dialog for
 * one image or for several. On a load failure they log the error, show it to the user through
 * Messaging and return null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms.Properties;

namespace System.Drawing
{
    public class ImageFile : IDisposable
    {
        /// <summary>
        /// Set from the file name, without folder or extension, whenever an image is loaded;
        /// callers may change it afterwards.
        /// </summary>
        public string Name { get; set; }
        public string FilePath { get; private set; }
        public Image Image { get; private set; }

        public ImageFile()
        {
        }
        public ImageFile(string filePath)
        {
            this.LoadImage(filePath);
        }

        public void LoadImage(string filePath)
        {
            try
            {
                FilePath = filePath;
                // Path and name are assigned before the image is read. If reading throws, they
                // already describe the new file while Image still holds the earlier image or null.
                Name = System.IO.Path.GetFileNameWithoutExtension(FilePath);
                // Image.FromFile keeps the file open for as long as the image lives, which is why
                // Dispose matters here.
                this.Image = System.Drawing.Image.FromFile(FilePath);
            }
            catch
            {
                throw;
            }
        }

        public static ImageFile LoadImage()
        {
            // The using block disposes the dialog when it exits, on every path.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Resources.ImageHelperFileFilter;
                ofd.Title = Resources.ImageHelperDialogTitle;

                // Cancelling the dialog falls through to the null return at the end.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ImageFile image = new ImageFile(ofd.FileName);
                        return image;
                    }
                    catch(Exception ex)
                    {
                        //  Handle the potential for the file being locked by a Network share.
                        string message = string.Format(Resources.ImageHelperNoAccess, ofd.FileName);
                        // The error is logged and shown here, so callers see only null and need no
                        // catch of their own.
                        Messaging.LogAndShowErrorMessage(ex, message);
                        return null;
                    }
                }
            }

            return null;
        }
        public static System.Collections.Generic.List<ImageFile> LoadBatchImage()
        {
            System.Collections.Generic.List<ImageFile> images = new System.Collections.Generic.List<ImageFile>();
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = Resources.ImageHelperFileFilter;
            ofd.Title = Resources.ImageHelperDialogTitle;
            ofd.Multiselect = true;

            // On cancel the empty list is returned. Once the user confirms, the first file that
            // fails stops the loop, and the whole call returns null instead of a partial list.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    foreach (string file in ofd.FileNames)
                    {
                        ImageFile image = new ImageFile(file);
                        images.Add(image);
                    }
                }
                catch (Exception ex)
                {
                    //  Handle the potential for the file being locked by a Network share.
                    string message = string.Format(Resources.ImageHelperNoAccess, ofd.FileName);
                    Messaging.LogAndShowErrorMessage(ex, message);
                    return null;
                }
            }

            return images;
        }
        public byte[] ToByteArray()
        {
            return ImageExtensions.ToByteArray(this.Image);
        }
        public void Dispose()
        {
            // Releases the image, and with it the file that Image.FromFile kept open.
            this.Image.Dispose();
        }
    }
}
