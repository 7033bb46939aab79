using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DotSpatial.Controls;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Saves the map as drawn to an image file (PNG, JPEG, BMP, TIFF or GIF), with a world file
    /// beside it when asked, so that the image can be placed back on a map.
    /// </summary>
    public class ExportMapForm : MapDialog
    {
        private readonly Map m_map;
        private readonly TextBox textBoxFile = new TextBox { Width = 300 };
        private readonly CheckBox checkBoxWorldFile = new CheckBox { Text = "Write a world file", AutoSize = true, Checked = true };

        public ExportMapForm(Map map)
            : base("Export Map to Image")
        {
            m_map = map;
            AddFileRow(null, textBoxFile, () => "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp|TIFF (*.tif)|*.tif|GIF (*.gif)|*.gif");
            AddRow(null, checkBoxWorldFile);
            AddButtons(Ok_Click);
        }

        public string FilePath
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        /// <summary>Writes the image (and world file) to FilePath; its extension picks the format.</summary>
        public void Export()
        {
            Bitmap image = m_map.BufferedImage;
            image.Save(FilePath, FormatOf(FilePath));
            if (checkBoxWorldFile.Checked)
            {
                // Pixel size in x, two rotations, pixel size in y (negative), centre of the top left pixel.
                double dx = m_map.ViewExtents.Width / image.Width;
                double dy = m_map.ViewExtents.Height / image.Height;
                string extension = Path.GetExtension(FilePath);
                string worldFile = Path.ChangeExtension(FilePath, "." + extension[1] + extension[extension.Length - 1] + "w");
                File.WriteAllLines(worldFile, new[]
                {
                    dx.ToString("R", CultureInfo.InvariantCulture), "0", "0", (-dy).ToString("R", CultureInfo.InvariantCulture),
                    (m_map.ViewExtents.MinX + dx / 2).ToString("R", CultureInfo.InvariantCulture),
                    (m_map.ViewExtents.MaxY - dy / 2).ToString("R", CultureInfo.InvariantCulture)
                });
            }
        }

        private static ImageFormat FormatOf(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return ImageFormat.Jpeg;
                case ".bmp": return ImageFormat.Bmp;
                case ".tif":
                case ".tiff": return ImageFormat.Tiff;
                case ".gif": return ImageFormat.Gif;
                default: return ImageFormat.Png;
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(FilePath))
                {
                    return;
                }
                Export();
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
