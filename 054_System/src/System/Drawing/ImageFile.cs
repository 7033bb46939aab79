using System.Drawing;

namespace System.Drawing
{
  /// <summary>
  /// A wrapper class for an image object whose source comes from a file.
  /// </summary>
  public class ImageFile : IDisposable
  {
    /// <summary>
    /// The name of the image file without the extension.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The full path to the file.
    /// </summary>
    public string FilePath { get; private set; }

    /// <summary>
    /// The image object that was created from a file.
    /// </summary>
    public Image Image { get; private set; }

    public ImageFile() { }

    /// <summary>
    /// Loads the image immediately. Any load failure is thrown from the constructor.
    /// </summary>
    public ImageFile(string filePath)
    {
      LoadImage(filePath);
    }

    /// <summary>
    /// Loads an image object from the specified file path.
    /// </summary>
    /// <param name="filePath">The full path to the image file.</param>
    public void LoadImage(string filePath)
    {
      try
      {
        // FilePath and Name are assigned before the load, so they stay set even if Image.FromFile
        // throws.
        FilePath = filePath;
        Name = IO.Path.GetFileNameWithoutExtension(FilePath);
        Image = Image.FromFile(FilePath);
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// Returns null when the dialog is cancelled. It also returns null when the load fails,
    /// after the error has been logged and shown.
    /// </summary>
    /// <remarks>Kept from the copy in 057 (GALMETRA.Common.WinForms), which this class replaces.</remarks>
    public static ImageFile LoadImage()
    {
      using (Windows.Forms.OpenFileDialog ofd = new Windows.Forms.OpenFileDialog())
      {
        ofd.Filter = GALMETRA.Common.Properties.Resources.ImageHelperFileFilter;
        ofd.Title = GALMETRA.Common.Properties.Resources.ImageHelperDialogTitle;

        if (ofd.ShowDialog() == Windows.Forms.DialogResult.OK)
        {
          try
          {
            return new ImageFile(ofd.FileName);
          }
          catch (Exception ex)
          {
            //  Handle the potential for the file being locked by a Network share.
            string message = string.Format(GALMETRA.Common.Properties.Resources.ImageHelperNoAccess, ofd.FileName);
            GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex, message);
            return null;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns an empty list on cancel. If any selected file fails to load, the whole batch
    /// returns null.
    /// </summary>
    /// <remarks>Kept from the copy in 057 (GALMETRA.Common.WinForms), which this class replaces.</remarks>
    public static Collections.Generic.List<ImageFile> LoadBatchImage()
    {
      Collections.Generic.List<ImageFile> images = new Collections.Generic.List<ImageFile>();
      Windows.Forms.OpenFileDialog ofd = new Windows.Forms.OpenFileDialog();
      ofd.Filter = GALMETRA.Common.Properties.Resources.ImageHelperFileFilter;
      ofd.Title = GALMETRA.Common.Properties.Resources.ImageHelperDialogTitle;
      ofd.Multiselect = true;

      if (ofd.ShowDialog() == Windows.Forms.DialogResult.OK)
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
          string message = string.Format(GALMETRA.Common.Properties.Resources.ImageHelperNoAccess, ofd.FileName);
          GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex, message);
          return null;
        }
      }

      return images;
    }

    /// <summary>
    /// Converts the Image object into an array of bytes.
    /// </summary>
    /// <returns>An array of bytes.</returns>
    public byte[] ToByteArray()
    {
      // Throws if no image has been loaded yet.
      return Image.ToByteArray();
    }

    /// <summary>
    /// Disposes only the image. The instance keeps its reference, so Image is not set to null after
    /// disposal.
    /// </summary>
    public void Dispose()
    {
      if (this.Image != null)
        this.Image.Dispose();
    }
  }
}
