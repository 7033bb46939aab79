using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ProjectManager.Properties;
using Size = System.Drawing.Size;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Implements the wizard step that installs the project and shows the progress of the installation.
    /// </summary>
    public partial class InstallingProjectView : Core.WizardUserControl, IInstallingProjectView
    {

        #region Members

        /// <summary>
        /// Presenter class that supports this view.
        /// </summary>
        private InstallingProjectViewPresenter _presenter;

        /// <summary>
        /// Flag indicates whether this wizard is used to import an existing project
        /// </summary>
        private readonly bool m_importAQC;

        #endregion


        #region Properties


        /// <summary>
        /// Gets the current settings.
        /// </summary>
        /// <value>The settings.</value>
        public NewProjectSettings Settings
        {
            get
            {
                // Returns null when the key is missing or the stored value is not a
                // NewProjectSettings.
                if (Parameters.ContainsKey("ProjectSettings"))
                {
                    return Parameters["ProjectSettings"] as NewProjectSettings;
                }

                return null;
            }
        }

        #endregion

        #region Constructor

        public InstallingProjectView(bool importAQC)
        {
            InitializeComponent();

            _presenter = new InstallingProjectViewPresenter();
            _presenter.View = this;
            m_importAQC = importAQC;
            if (Core.Product.CurrentProduct != null)
            {
                // With no current product, or no 256x256 32-bit image in its icon, the animation
                // control keeps no image.
                bouncingImageControl.Image = ExtractImageFromIcon(Core.Product.CurrentProduct.Icon);
            }
        }
        #endregion

        #region overriden methods

        /// <summary>
        /// Initializes the installer, must be called after construction on GUI thread !
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The presenter is told first, so handlers of the Load event raised by base.OnLoad
            // find it ready.
            _presenter.OnViewReady();

            base.OnLoad(e);
        }

        #endregion

        #region Implementation of IInstallingProjectView

        /// <summary>
        /// Updates the progress of the installer.
        /// </summary>
        /// <param name="message">New progress information.</param>
        public void UpdateProgress(string message)
        {
            labelDetails.Text = message;
            progressBar.Visible = true;

            //Start the image animation
            bouncingImageControl.Start();
            bouncingImageControl.Visible = true;
        }

        /// <summary>
        /// Sets the wizard to complete mode if needed.
        /// </summary>
        public void FinishAction(bool success)
        {
            if (!success)
            {
                // On success the start message set in StartAction stays in place.
                labelMessage.Text = Resources.CreateProjectFailedMessage;
            }
            progressBar.Visible = false;

            //Stop the image animation
            bouncingImageControl.Visible = false;
            bouncingImageControl.Stop();

            base.FinishAction(success);
        }

        /// <summary>
        /// Get the image from the Multipole icon file
        /// </summary>
        /// <param name="icoIcon"></param>
        /// <returns></returns>
        private Bitmap ExtractImageFromIcon(Icon icoIcon)
        {
            Bitmap bmpPng = null;
            try
            {
                byte[] iconBytes = null;
                using (MemoryStream stream = new MemoryStream())
                {
                    icoIcon.Save(stream);
                    iconBytes = stream.ToArray();
                }

                //Read number of icon variants
                int numberOfIconVariants = BitConverter.ToInt16(iconBytes, 4);

                //Treat each icon as a seperate image
                //(indexed from 0 in the iconBytes byte array)
                for (int i = 0; i < numberOfIconVariants; i++)
                {
                    // Entry i starts at 6 + 16 * i, so the third entry (i = 2) starts at byte 38.
                    // Its width is byte 38, its height byte 39 and its bit count the two bytes at
                    // 44.
                    byte width = iconBytes[6 + (16 * i) + 0];
                    byte height = iconBytes[6 + (16 * i) + 1];
                    int bitDepth = BitConverter.ToInt16(iconBytes, 6 + (16 * i) + 6);

                    //A width and height of 0 means 256
                    if (width == 0 && height == 0 && bitDepth == 32)
                    {
                        // Bytes 8 and 12 of the entry hold the image's length in bytes and its
                        // offset from the start of the icon data.
                        int bytesInImage = BitConverter.ToInt32(iconBytes, 6 + (16 * i) + 8);
                        int imageOffset = BitConverter.ToInt32(iconBytes, 6 + (16 * i) + 12);
                        //Copy the bytes from the main array
                        MemoryStream pngStream = new MemoryStream();
                        BinaryWriter pngBinaryWriter = new BinaryWriter(pngStream);
                        pngBinaryWriter.Write(iconBytes, imageOffset, bytesInImage);
                        pngStream.Seek(0, SeekOrigin.Begin);
                        // Only the first 256x256 32-bit image is decoded. If the icon has no such
                        // image, the method returns null.
                        bmpPng = new Bitmap(pngStream);

                        //We're done - no need to continue looping.
                        break;
                    }
                }
            }
            catch
            {
                // Any failure, including a malformed header, yields null instead of an exception,
                // so construction still succeeds without an image.
                return null;
            }
            return bmpPng;
        }

        /// <summary>
        /// Return the title of controller, overriden by subclasses.
        /// </summary>
        /// <value></value>
        public override string Title
        {
            get
            {
                // The same view serves both creating and importing a project, and only the title
                // differs.
                if (m_importAQC)
                {
                    return Resources.ImportProject;
                }
                else
                {
                    return Resources.CreateProjectWizardTitle;
                }
            }
        }

        /// <summary>
        /// Start the action when the wizard start.
        /// </summary>
        public override void StartAction()
        {
            // The progress bar is shown before the installation starts. UpdateProgress and
            // FinishAction later switch it on and off.
            progressBar.Visible = true;
            labelMessage.Text = Resources.CreateProjectStartMessage;

            _presenter.InstallProject();
        }

        /// <summary>
        /// Update the view data when needed.
        /// </summary>
        public override void UpdateView()
        {
            _presenter.Project = Parameters["Project"] as ProjectFile;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    // The presenter is disposed together with the designer components.
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }
        #endregion
    }
}
