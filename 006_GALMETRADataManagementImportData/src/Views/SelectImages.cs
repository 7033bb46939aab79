/*
 * A wizard step that builds a list of image files, shows the selected one as a preview, and passes
 * the paths to later steps through the shared "ImagePathList" parameter when the step ends. Files
 * are added through a multi-select open dialog and removed one at a time. The step cannot finish
 * while the list is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using System.Collections.Generic;
using GALMETRA.DataManagement.ImportData.Properties;
using System.Linq;

namespace GALMETRA.DataManagement.ImportData.Views
{
    public partial class SelectImages : WizardUserControl, ISelectImages
    {
        SelectImagesPresenter _presenter;

        public SelectImages()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the resource title and filter replace the title
            // set in the designer.
            InitializeOpenFileDialog();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter is created on load, not in the constructor, and its View is set before
            // OnViewReady so the presenter can reach this control.
            _presenter = new SelectImagesPresenter();

            _presenter.View = this;
            _presenter.OnViewReady();

            base.OnLoad(e);
        }

        private void InitializeOpenFileDialog()
        {
            this.openFileDialogImages.Title = Resources.OpenDialogTitle;
            this.openFileDialogImages.Filter = Resources.OpenDialogFilterImageFiles;
            this.openFileDialogImages.CheckFileExists = true;
            this.openFileDialogImages.CheckPathExists = true;
            this.openFileDialogImages.Multiselect = true;
        }

        public override string Title
        {
            get { return labelSteps.Text; }
        }

        public override void UpdateView()
        {
            base.UpdateView();
        }

        /// <summary>
        /// Clears the shared list and refills it, so going through this step again does not add the
        /// paths twice. This assumes the wizard has already put a List&lt;string&gt; under
        /// "ImagePathList".
        /// </summary>
        public override void StartAction()
        {
            (this.Parameters["ImagePathList"] as List<string>).Clear();
            (this.Parameters["ImagePathList"] as List<string>).AddRange(listBoxFiles.Items.Cast<string>().ToList());

            FinishAction(true);
        }

        /// <summary>
        /// Blocks the wizard from moving on until at least one file is listed.
        /// </summary>
        public override bool PerformValidation()
        {
            if (this.listBoxFiles.Items.Count > 0)
                return true;

            Messaging.ShowWarningMessage(Resources.SelectFilesBeforeProceeding);
            return false;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult result = this.openFileDialogImages.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Files are added after any already listed, and the same file picked twice is
                    // listed twice.
                    foreach (string file in openFileDialogImages.FileNames)
                        listBoxFiles.Items.Add(file);

                    // Selecting the first item raises SelectedIndexChanged, which loads its
                    // preview.
                    if (listBoxFiles.Items.Count > 0)
                        listBoxFiles.SelectedIndex = 0;
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception, Resources.msgErrUableToLoadImage);
            }

        }

        private void listBoxFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.listBoxFiles.Items.Count > 0 && listBoxFiles.SelectedIndex >= 0)
                {
                    // LoadAsync loads the image in the background, so an unreadable file may not
                    // throw here.
                    pictureBoxImage.LoadAsync(listBoxFiles.SelectedItem.ToString());
                    pictureBoxImage.Refresh();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception, Resources.msgErrUableToLoadImage);
            }
        }

        private void buttonRemoveSelectedFile_Click(object sender, EventArgs e)
        {
            try
            {
                // Remvoe selected item from Image list.
                if (this.listBoxFiles.Items.Count > 0 && listBoxFiles.SelectedIndex >= 0)
                {
                    listBoxFiles.Items.RemoveAt(listBoxFiles.SelectedIndex);
                    // After a removal the selection goes back to the first item. When the list is
                    // empty the preview is cleared instead, because no selection change would
                    // clear it.
                    if (this.listBoxFiles.Items.Count > 0)
                        listBoxFiles.SelectedIndex = 0;
                    else
                    {
                        this.pictureBoxImage.Image = null;
                        this.pictureBoxImage.Refresh();
                    }
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }

        }

        private void checkBoxStretch_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Stretched mode fills the box; otherwise the image is centred at its own size.
                if (this.checkBoxStretch.Checked)
                    this.pictureBoxImage.SizeMode = PictureBoxSizeMode.StretchImage;
                else
                    this.pictureBoxImage.SizeMode = PictureBoxSizeMode.CenterImage;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        #region Windows Form Designer generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The presenter and designer components are disposed only on an explicit dispose.
            if (disposing)
            {
                if (_presenter != null)
                {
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
