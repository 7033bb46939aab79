namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// A base class describing a scene object that has a physical file on disk.
    /// </summary>
    public abstract class FileBasedGeometry : SceneObject
    {
        /// <summary>
        /// Backing field on the file validity flag.
        /// </summary>
        private bool m_fileIsValid = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileBasedGeometry"/> class.
        /// </summary>
        /// <param name="sourceFilePath">The physical path to the shape file.</param>
        public FileBasedGeometry(string sourceFilePath)
        {
            // Existing files are stored as a full path, so relative input is resolved against the
            // current directory. A missing file keeps the text as given so the scene object can
            // still be created and the path corrected later.
            if (File.Exists(sourceFilePath))
            {
                FileInfo fi = new FileInfo(sourceFilePath);
                SourceFilePath = fi.FullName;
            }
            else
            {
                SourceFilePath = sourceFilePath;
            }
        }

        /// <summary>
        /// Gets or sets the physical source file path.
        /// </summary>
        [Browsable(false)]
        public string SourceFilePath { get; set; }

        /// <summary>
        /// Gets a value indicating the of the geometry source file is valid.
        /// </summary>
        /// <remarks>
        /// The actual file validation has to be implemented by the implementing class. The result of its checks
        /// should set an appropriate value in this flag.
        /// </remarks>
        [Browsable(false)]
        protected bool FileIsValid
        {
            get
            {
                return this.m_fileIsValid;
            }

            set
            {
                this.m_fileIsValid = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the geometry. This is the same as <see cref="SceneObject.Caption"/>. See
        /// <see cref="SceneObject.Caption"/> for more information.
        /// </summary>
        [Category("General")]
        [Browsable(true)]
        [DisplayName("Name")]
        public string Name
        {
            get
            {
                // Name is another view of Caption, so editing it in the property grid changes the
                // caption shown elsewhere.
                return this.Caption;
            }

            set
            {
                this.Caption = value;
            }
        }

        /// <summary>
        /// Gets or sets the path to the source file.
        /// </summary>
        /// <value>
        /// The full path to the source file.
        /// </value>
        [Category("General")]
        [Browsable(true)]
        [DisplayName("File path")]
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        public string FilePath
        {
            get
            {
                // FilePath is the browsable face of SourceFilePath, which is hidden from the grid.
                // Setting it does not change FileIsValid or reload anything here.
                return this.SourceFilePath;
            }

            set
            {
                this.SourceFilePath = value;
            }
        }

        /// <summary>
        /// Gets the proposed filter to show in the file selection dialog.
        /// </summary>
        [Browsable(false)]
        protected abstract string FileFilter
        {
            get;
        }

        /// <summary>
        /// Dynamically let the user select a file source fileName for the scene object.
        /// </summary>
        private class FileNameEditor : UITypeEditor
        {
            /// <summary>
            /// Overrides the <see cref="UITypeEditor.GetEditStyle(System.ComponentModel.ITypeDescriptorContext)"/>,
            /// defining the edit style the property fileName.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <returns>Returns UITypeEditorEditStyle.Modal.</returns>
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                // Without an instance to edit, the editor falls back to the base style, so the
                // grid shows no browse button.
                if (context == null || context.Instance == null)
                {
                    return base.GetEditStyle(context);
                }

                return UITypeEditorEditStyle.Modal;
            }

            /// <summary>
            /// Method to intercept when a property is being edited.
            /// </summary>
            /// <param name="context">The context of the editing control.</param>
            /// <param name="provider">The service provider.</param>
            /// <param name="value">The value being edited</param>
            /// <returns>Will return the updated value and update the scene object.</returns>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (context == null || context.Instance == null || provider == null)
                {
                    return value;
                }

                // FileFilter comes from the instance, which lets each derived geometry offer its
                // own file types in the dialog.
                FileBasedGeometry geometry = context.Instance as FileBasedGeometry;
                if (geometry == null)
                {
                    // No an instance of the object.. this is not good.
                    return value;
                }

                // The editor service is fetched but not used; the dialog is shown directly with
                // ShowDialog.
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = geometry.FileFilter;
                // CheckFileExists means OK can only return a path to an existing file.
                ofd.CheckFileExists = true;
                ofd.Multiselect = false;
                string newValue = string.Empty;

                using (ofd)
                {
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        newValue = ofd.FileName;
                    }
                    else
                    {
                        // On cancel the old value is returned unchanged, so the property keeps its
                        // previous path.
                        newValue = (string)value;
                    }
                }

                return newValue;
            }
        }
    }
}
