/*
 * Runs a three-step import sequence. The constructor builds the data-file, edit-mapping and
 * import-data forms, gives each the shared EnvSettings, and then initialises the settings'
 * data-source reader. ImportData shows the forms modally in array order and moves back or forward
 * according to the result each form reports. It stops on Cancel or when the index leaves the
 * array. The forms share state only through the EnvSettings object, whose DatabaseChanged flag is
 * cleared before the sequence starts and returned at the end.
 */
using System;
using System.Windows.Forms;

namespace Velroren.MONDTS
{
    class DTSImportManager: IDisposable
    {
        private bool m_bDisposed;
        private EnvSettings m_settings;
        private FormDataFile m_frmDS;
        private FormImportData m_frmImport;
        private FormEditMapping m_frmEM;
        private INavigateForm[] m_vForms;
        /// <summary>
        /// -1 means no sequence is running; ImportData sets it to 0 before showing the first form.
        /// </summary>
        private int m_nCurrentFormIndex = -1;

        public DTSImportManager(EnvSettings settings)
        {
            try
            {
                m_settings = settings;

                m_frmDS = new FormDataFile();
                m_frmImport = new FormImportData();
                m_frmEM = new FormEditMapping();

                // The array index is the display order: data file at 0, mapping at 1, import at 2.
                // The order of the assignments below does not matter, only the indexes.
                m_vForms = new INavigateForm[3];

                m_vForms[1] = m_frmEM;
                m_vForms[0] = m_frmDS;
                m_vForms[2] = m_frmImport;

                m_frmEM.Init(m_settings);
                m_frmDS.Init(m_settings);
                m_frmImport.Init(m_settings);

                // Failures here go to a message box instead of being thrown, so the caller still
                // receives the object even if a form or the reader failed to initialise.
                InitDSReader();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        ~DTSImportManager()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.m_bDisposed)
            {
                if (disposing)
                {
                    m_frmDS.Dispose();
                    m_frmImport.Dispose();
                }
            }
            this.m_bDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool ImportData()
        {
            m_settings.DatabaseChanged = false;

            m_nCurrentFormIndex = 0; // first forms to display
            bool bEnd = true;

            try
            {
                while (bEnd)
                {
                    // Previous on the first form gives -1, and Next on the last form gives 3. Both
                    // fail this check and end the loop, so finishing the import form ends the
                    // sequence.
                    if (IsFormIndexValid(m_nCurrentFormIndex))
                    {
                        (m_vForms[m_nCurrentFormIndex] as Form).ShowDialog();

                        switch (m_vForms[m_nCurrentFormIndex].GetResult())
                        {
                            case NavigationResult.Previous:
                                m_nCurrentFormIndex--; ;
                                break;
                            case NavigationResult.Next:
                                m_nCurrentFormIndex++;
                                break;
                            case NavigationResult.Cancel:
                                bEnd = false;
                                break;
                            // Any other result leaves the index unchanged, so the same form is
                            // shown again on the next pass.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        bEnd = false;
                    }
                }

            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(ex.Message);
            }

            // Returns whatever the forms left in DatabaseChanged, which is false if none of them
            // set it.
            return m_settings.DatabaseChanged;
        }

        private bool IsFormIndexValid(int index)
        {
            return ((index >= 0) && (index < m_vForms.Length));
        }

        private void InitDSReader()
        {
            try
            {
                // Reader initialisation errors are shown to the user and not thrown, so
                // construction still completes.
                m_settings.DSReader.Init();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.ShowInformationMessage(ex.Message);
            }
        }
    }
}
