using System;
using COORDUTILITYLib;

namespace Velroren.WellDTS
{
  /// <summary>
  /// Runs the import wizard by showing its forms in order. It owns the four forms and disposes
  /// them.
  /// </summary>
  internal class DTSImportManager : IDisposable
  {
    private bool m_bDisposed = false;
    private EnvSettings		m_settings;
    private PackageDS     m_pkgDS;

    private FormDataSource    m_frmDS;
    private FormFieldMapping  m_frmField;
    private FormCoord         m_frmCoord;
    private FormPreview       m_frmPreview;

    // Forms array are to keep a list of forms to navigate though.
    // Each form need to implement the INavigateForm interface.
    private INavigateForm[]   m_vForms; 
    private int               m_nCurrentFormIndex = -1;  // This indicate the current form index in the array.
  
    // Constructor
    public DTSImportManager(EnvSettings settings)
    {  
      m_settings = settings;
      // Reads m_settings, so it must follow the assignment above. The result decides whether the
      // coordinate step is in the navigation path.
      bool bRealWorldCoord = IsCurProjectInRealWorldCoordSys();
      try
      {
        m_frmDS = new FormDataSource();
        m_frmField = new FormFieldMapping(); 
        m_frmCoord = new FormCoord(); 
        m_frmPreview = new FormPreview();

        // Create the forms array.
        // This is to make it easy to insert new form into the 
        // navigation path later. Note: only need to maintain
        // this form list, other codes not involved.
        // NOTE: VERY IMPORTANT, THE SEQUENCE IN THIS FORM TABLE
        // DO NOT CHANGE THE ORDER OF ANY OF THESE FORM UNLESS YOU
        // KNOW WHAT YOU ARE DOING!!
        //******************************************************
 
        if (bRealWorldCoord)
        {
          m_vForms = new INavigateForm[]{m_frmDS, m_frmField, m_frmCoord, m_frmPreview};
        }
        else
        {
          // The coordinate form is still created and initialized here, but it is never shown.
          m_vForms = new INavigateForm[]{m_frmDS, m_frmField, m_frmPreview};
        }
        
        // Create PackageDS
        m_pkgDS = new PackageDS();
        m_pkgDS.Init(m_settings);

        // Initialize the forms.
        m_frmDS.Init(m_settings, m_pkgDS);
        m_frmField.Init(m_settings);
        m_frmCoord.Init(m_settings);
        m_frmPreview.Init(m_settings,m_pkgDS);
 
        // Initialize DataSourcereader1
        InitDSReader();
      }
      catch (Exception e)
      {
        // The error is shown and not rethrown. Any forms not created yet stay null, which Dispose
        // allows for.
        GALMETRA.Common.Messaging.ShowErrorMessage(e.Message);
        // With no forms in the navigation path, ImportData shows nothing.
        m_vForms = new INavigateForm[0];
      }
    }
    // Destructor
    ~DTSImportManager()
    {
      // Passes false so the forms are not touched during finalization.
      Dispose(false);
    }
    protected virtual void Dispose(bool disposing)
    {
      if (m_bDisposed == false)
      {
        if (disposing)
        {
          if (m_frmDS != null)
          {
            m_frmDS.Dispose();
            m_frmDS = null;
          }
          if (m_frmField != null)
          {
            m_frmField.Dispose();
            m_frmField = null;
          }
          if (m_frmCoord != null)
          {
            m_frmCoord.Dispose();
            m_frmCoord = null;
          }
          if (m_frmPreview != null)
          {
            m_frmPreview.Dispose();
            m_frmPreview = null;
          }
        }
      }
      // Set on both paths, so a second Dispose does nothing.
      m_bDisposed = true;
    }

    // This version permit going back to data source form at
    // preview process and clear out the previous preview data.
    public void ImportData()
    {
        // Start at the first form
        m_nCurrentFormIndex = 0;

        NavigationResult navResult;
        bool bNavContinue = true;
        bool bNavForward = true;  // this indicate which direction the forms 
        // array should go while navigate through the
        // form.
        // If there has any change on the form, set the 
        // following form's flag, NeedUpdateGui, to true
        for (int i = 0; i < m_vForms.Length; i++)
        {
            // Every form rebuilds its GUI the first time it is shown.
            m_vForms[i].NeedUpdateGui = true;
        }

        try
        {
            while (bNavContinue)
            {
                if (IsFormIndexValid(m_nCurrentFormIndex))
                {
                    // Let the form call down for us.
                    if (m_vForms[m_nCurrentFormIndex].VoteOnShow() == false)
                    {
                        // if not allow to show, move to the next/previous form.
                        if (bNavForward)
                        { m_nCurrentFormIndex = m_nCurrentFormIndex + 1; }
                        else
                        { m_nCurrentFormIndex = m_nCurrentFormIndex - 1; }

                        // Goes back to the index check. A form that declines to show is skipped in
                        // the direction of travel, and skipping past either end stops the wizard.
                        continue;
                    }

                    ((System.Windows.Forms.Form)m_vForms[m_nCurrentFormIndex]).ShowDialog();   // Note: DATASOURCE have limitation. Check there.

                    // Form close, now look at the result
                    navResult = m_vForms[m_nCurrentFormIndex].GetResult();

                    // check if the current form has any change, and notify
                    // the following forms to update their GUI before shown up
                    // NOTE: The back button on each form will also trigger DataChanged to true
                    // because the back action will clear preview package data
                    // We need to clear out the later forms. (If user back to the 1st form from preview form)
                    if (m_vForms[m_nCurrentFormIndex].DataChanged)
                    {
                        // Only forms after the current one are flagged. Earlier forms keep their
                        // GUI.
                        int i = m_nCurrentFormIndex + 1;
                        for (; i < m_vForms.Length; i++)
                        {
                            m_vForms[i].NeedUpdateGui = true;
                        }
                    }
                    switch (navResult)
                    {
                        case NavigationResult.Previous:
                            m_nCurrentFormIndex--;
                            // Makes declined forms skip backwards while the user is moving back.
                            bNavForward = false;  // Navigate back from form at index nCurrentForm-1
                            break;
                        case NavigationResult.Next:
                            m_nCurrentFormIndex++;
                            bNavForward = true;
                            break;
                        case NavigationResult.Cancel:
                            bNavContinue = false;
                            break;
                        // Any other result leaves the index unchanged, so the same form is shown
                        // again.
                        default:
                            break;
                    }
                }
                else
                {
                    // Previous on the first form gives -1 and Next on the last gives Length. For
                    // example, with three forms, Next on the preview gives 3, which ends the loop.
                    bNavContinue = false;  // We are out of range. (left out).
                }
            }
        }
        catch
        {
            // We can't really do anything here but let the client
            // cleanup.
        }
    }

    private bool IsFormIndexValid(int index)
    {
      return (index >= 0 && index < m_vForms.Length);
    }
    //*****************************************
    //** Implementation Codes
    //*****************************************
    private void InitDSReader()
    {
      // The LAS reader of the type library (LASDATAREADERLib's CoLASDataReader) is this part's
      // LASFileReader, which implements the custom-data reader interface.
      CUSTDATAREADERLib.ICustDataReader tempDSReader = new LASFileReader() as CUSTDATAREADERLib.ICustDataReader;
      m_settings.DSReader.Init(tempDSReader);
    }

    //******************************************
    //** Private methods
    //******************************************

    private bool IsCurProjectInRealWorldCoordSys()
    {
      bool bRealWorldCoord = false;
      int nCRSType = m_settings.ZALNEVEXCoordType;
      switch (nCRSType)
      {
        case (int)COORDSYSTYPE.cstProjCRS:
        case (int)COORDSYSTYPE.cstGeogCRS:
        case (int)COORDSYSTYPE.cstGRSCRS:
        case (int)COORDSYSTYPE.cstTempGRSCRS:
          // Only these four types count as real-world. Any other value leaves the coordinate form
          // out of the path.
          bRealWorldCoord = true;
          break;

        default:
          break;
      }
      return bRealWorldCoord;
    }
    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      // Already disposed, so the finalizer does not need to run.
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
