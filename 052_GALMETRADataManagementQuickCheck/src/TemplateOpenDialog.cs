using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.QuickChecker
{
    /// <summary>
    /// Class implementing the dialog for Selecting a Template and data excel file for Quick Checks
    /// </summary>
    public partial class TemplateOpenDialog : Form
	{
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateOpenDialog()
		{
			this.InitializeComponent();
            // Set after InitializeComponent so it overrides the filter loaded from resources.
            this.openFileDialog.Filter = Properties.Resources.EDDTemplateFilter;
            this.Text = Properties.Resources.NewDialogTitle;
            this.groupBoxData.Visible = true;
		}
        #endregion

        #region Handler Code

        #region Control Event Handlers
        /// <summary>
        /// Event handler for when the type of data source has changed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">event arguments</param>
        private void radioButtonType_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Both radio buttons share this handler, so the state is always derived from the
				// Excel button.
				this.textBoxExcel.Enabled = this.radioButtonExcel.Checked;
				this.buttonBrowseExcel.Enabled = this.radioButtonExcel.Checked;
				if( this.radioButtonManual.Checked )
				{
					// Clearing the path means ExcelFileName never returns a stale Excel path after
					// switching to manual entry.
					this.textBoxExcel.Text = "";
				}
			}
			catch( System.Exception ex )
			{
				Common.Messaging.LogAndShowErrorMessage( ex );
			}
		}

        /// <summary>
        /// OK button click method
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Any user specified arguments</param>
        private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Problems are collected so that template and data file errors are shown together
				// in one message.
				StringBuilder message = new StringBuilder();
				FileValidation validateFile = IsValidFile( textBoxTemplateFile.Text );
				if( validateFile == FileValidation.Null )
				{
					message.AppendLine( Properties.Resources.SelectFile );
				}
				else if( validateFile == FileValidation.Invalid )
				{
					message.AppendLine( string.Format( Properties.Resources.NotValidFile, textBoxTemplateFile.Text ) );
				}

				// The data file is checked only when Excel is selected and the template is not a
				// quick checker file; in manual mode the Excel box is ignored.
				if ( !QuickCheckerFile.IsQuickCheckerFile( textBoxTemplateFile.Text ) && this.radioButtonExcel.Checked )
				{
					// It is OK if selected data file is empty if we are opening a quick checker
					FileValidation excelValidate = IsValidFile( this.textBoxExcel.Text );
					if( excelValidate == FileValidation.Null )
					{
						message.AppendLine( Properties.Resources.SelectExcelFile );
					}
					else if( excelValidate == FileValidation.Invalid )
					{
						message.AppendLine( string.Format( Properties.Resources.NotValidExcelFile, this.textBoxExcel.Text ) );
					}
				}

				if( message.Length > 0 )
				{
					// The OK button's own DialogResult is applied to the form before this Click
					// handler runs, so resetting it to None here keeps the dialog open for the
					// user to correct the choices.
					this.DialogResult = DialogResult.None;
					Common.Messaging.ShowInformationMessage( message.ToString() );
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch( System.Exception ex )
			{
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
		}

        /// <summary>
        /// Browse for Template file button click method
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Any user specified arguments</param>
        private void buttonBrowseTemplate_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A missing default folder is skipped, leaving the dialog's previous or system
                // directory.
                if (!string.IsNullOrWhiteSpace(this.DefaultTemplatePath)
                    && Directory.Exists(this.DefaultTemplatePath))
                {
                    this.openFileDialog.InitialDirectory = this.DefaultTemplatePath;
                }

                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxTemplateFile.Text = this.openFileDialog.FileName;
                }
            }
            catch (System.Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Browse for data excel file button click method
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Any user specified arguments</param>
        private void buttonBrowseExcel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A separate dialog keeps the template dialog's filter and folder unchanged.
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Multiselect = false;
				openFileDialog.Title = Properties.Resources.SelectExcelFile;
				openFileDialog.Filter = Properties.Resources.OpenExcelFilter;
				if( openFileDialog . ShowDialog() == DialogResult.OK )
				{
					this.textBoxExcel.Text = openFileDialog.FileName;
				}
			}
			catch( System.Exception ex )
			{
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
		}
        #endregion

        #region Miscellaneous Methods
        /// <summary>
        /// Checks whether the passed string represents a valid file
        /// </summary>
        /// <param name="fileName">Filename as a string</param>
        /// <returns>The validation result for the file</returns>
        private static FileValidation IsValidFile( string fileName )
        {
            // Blank or whitespace-only text counts as no selection, not as a missing file.
            if( string.IsNullOrWhiteSpace( fileName ) )
			{
				return FileValidation.Null;
			}
			// File.Exists also returns false for directories and unreadable paths.
			if( !System.IO.File.Exists( fileName ) )
			{
				return FileValidation.Invalid;
			}
			return FileValidation.Valid;
		}
        #endregion

        #endregion
    }
}
