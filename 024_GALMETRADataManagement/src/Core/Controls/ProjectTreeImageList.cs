/*
 * Holds one lazily created, process-wide ImageList that every project tree node takes its images
 * from, with the folder image preloaded under FolderImageKey.
 */
using System.Windows.Forms;

using GALMETRA.DataManagement.Core.Properties;

namespace GALMETRA.DataManagement.Core.Controls
{
    public class ProjectTreeImageList
    {
        public const string FolderImageKey = "FolderImage";
        private static ImageList m_imageList;

        public static ImageList.ImageCollection Images
        {
            get
            {
                // Built on first access only; later callers get the same collection, so images
                // added to it stay available to every tree.
                if (m_imageList == null)
                {
                    m_imageList = new ImageList();
                    m_imageList.ColorDepth = ColorDepth.Depth32Bit;
                    m_imageList.Images.Add(ProjectTreeImageList.FolderImageKey, Resources.folder_16);
                }
                return m_imageList.Images;
            }
        }
    }
}
