namespace System.Drawing
{
    /// <summary>
    /// Asks the user for image files: the list editor's image items. The dialogs, the loading
    /// and the error handling are ImageFile's.
    /// </summary>
    public static class ImageLoader
    {
        /// <summary>
        /// Null when cancelled or when the file cannot be read.
        /// </summary>
        public static ImageFile PromptForImage()
        {
            return ImageFile.LoadImage();
        }

        /// <summary>
        /// Empty when cancelled; null when one of the files cannot be read.
        /// </summary>
        public static Collections.Generic.List<ImageFile> PromptForImages()
        {
            return ImageFile.LoadBatchImage();
        }
    }
}
