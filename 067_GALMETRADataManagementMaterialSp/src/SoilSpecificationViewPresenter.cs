/*
 * Drives the soil specification editor. It keeps a cache of all soil lists and one active
 * specification being edited: its stored row, its editable item table, a pending name, and a flag
 * for an unsaved new specification. Most lookups first call ReloadAvailableSoilSpecifications and
 * then match lists by exact name to get their Id. Edits build up in the active item table until
 * SaveChanges adds or renames the list and commits the rows through ISoilService. It fires
 * ProjectSoilSpecificationChanged only when the saved list is the project's current one.
 */
namespace GALMETRA.DataManagement.MaterialSpecificationModule
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.VisualBasic.FileIO;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Infrastructure.Library.Design;
    using GALMETRA.DataManagement.MaterialSpecificationModule.Properties;

    public class SoilSpecificationViewPresenter : Presenter<ISoilSpecificationView>
    {
        #region Private Fields

        /// <summary>
        /// Soil list names from the last reload; replaced as a whole on each reload.
        /// </summary>
        List<string> m_listSpecificationNames = new List<string>();        
        /// <summary>
        /// All soil lists (Id, Name) from the last reload; DeleteSpecification reads it without
        /// reloading first.
        /// </summary>
        private DataTable m_soilSpecifications;
        /// <summary>
        /// Name the user has entered for the active specification; when it differs from the stored
        /// row's Name, it counts as a pending rename.
        /// </summary>
        private string m_newSpecificationName = "";
        /// <summary>
        /// Items of the specification picked through ExistingSpecificationChanged, kept apart from
        /// the active table.
        /// </summary>
        private DataTable m_dataTableExistingSoils;
        /// <summary>
        /// Editable items of the active specification; its row changes are what SaveChanges
        /// commits.
        /// </summary>
        private DataTable m_dataTableActiveSoils;
        private ISoilService m_soilService;
        /// <summary>
        /// Stored list row of the active specification; null when nothing is active and also when
        /// the active one is new and unsaved.
        /// </summary>
        private DataRow m_activeSpecification;
        private bool m_activeSpecificationIsNew;

        #endregion

        #region Public Properties

        public ISoilService SoilService
        {
            set { m_soilService = value; }
        }

        /// <summary>
        /// True while editing either a stored list or a new, unsaved one.
        /// </summary>
        public bool SpecificationActivated
        {
            get { return m_activeSpecification != null || ActiveSpecificationIsNew; }
        }

        public bool ActiveSpecificationIsNew
        {
            get { return m_activeSpecificationIsNew; }
            set { m_activeSpecificationIsNew = value; }
        }

        public DataTable ExistingSoilItems { get { return m_dataTableExistingSoils; } }

        public DataTable ActiveSoilItems { get { return m_dataTableActiveSoils; } }

        #endregion

        #region Presenter Overrides

        public override void OnViewReady()
        {
            base.OnViewReady();
            View.LoadProjectInformation();
        }

        #endregion 

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Reloads on every call, so the names reflect lists added or deleted since the last
        /// lookup.
        /// </summary>
        public List<string> GetSoilSpecificationNames()
        {
            ReloadAvailableSoilSpecifications();
            return m_listSpecificationNames;
        }

        /// <summary>
        /// Matches by ordinal comparison and loads the first matching list's items, with List_Id
        /// defaulting to -1 and Visible to true for rows added later. When no name matches, the
        /// previous table is left unchanged.
        /// </summary>
        public void ExistingSpecificationChanged(string specification)
        {
            ReloadAvailableSoilSpecifications();
            foreach (DataRow drSoilSpec in m_soilSpecifications.Rows)
            {
                if (string.Compare(drSoilSpec["Name"].ToString(), specification) == 0)
                {
                    m_dataTableExistingSoils = m_soilService.GetSoilListItems(int.Parse(drSoilSpec["Id"].ToString()));
                    m_dataTableExistingSoils.Columns["List_Id"].DefaultValue = -1;
                    m_dataTableExistingSoils.Columns["Visible"].DefaultValue = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the name from the first row of the project's list; an empty table throws rather
        /// than returning null.
        /// </summary>
        public string GetCurrentSoilSpecification()
        {
            DataTable projectSoilList = m_soilService.GetProjectSoilList();
            if (projectSoilList == null) { return null; }
            return projectSoilList.Rows[0]["Name"].ToString();
        }

        /// <summary>
        /// The loop does not stop at the first hit, so every list whose name matches exactly is
        /// made active in turn, and each one fires the change event.
        /// </summary>
        public void SetCurrentSoilSpecification(string specification)
        {
            ReloadAvailableSoilSpecifications();
            foreach (DataRow drSoilSpec in m_soilSpecifications.Rows)
            {
                if (string.Compare(drSoilSpec["Name"].ToString(), specification) == 0)
                {
                    int soilListId = int.Parse(drSoilSpec["Id"].ToString());
                    m_soilService.SetActiveSoilList(soilListId);
                }
            }
        }

        /// <summary>
        /// Loads the matching list's items with List_Id defaulting to that list's Id, so rows the
        /// user adds belong to it, and resets the pending name to the stored one. Unlike
        /// SetCurrentSoilSpecification, it leaves the project's list unchanged.
        /// </summary>
        public void SetActiveSpecification(string specification)
        {
            ReloadAvailableSoilSpecifications();
            foreach (DataRow drSoilSpec in m_soilSpecifications.Rows)
            {
                if (string.Compare(drSoilSpec["Name"].ToString(), specification) == 0)
                {
                    m_dataTableActiveSoils = m_soilService.GetSoilListItems(int.Parse(drSoilSpec["Id"].ToString()));
                    m_dataTableActiveSoils.Columns["List_Id"].DefaultValue = drSoilSpec["Id"];
                    m_dataTableActiveSoils.Columns["Visible"].DefaultValue = true;
                    m_activeSpecification = drSoilSpec;
                    m_newSpecificationName = specification;
                    ActiveSpecificationIsNew = false;
                }
            }
        }

        /// <summary>
        /// Case-insensitive match against eight fixed names, so 'usda' returns true and any other
        /// name returns false.
        /// </summary>
        public bool SpecificationIsStandard(string specification)
        {
            if (specification.Equals("USCS", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("USDA", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("DIN 4023", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("IAH", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("Compton", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("Geological_Survey_of_Canada", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("Dunham_Carbonate_Classification", StringComparison.InvariantCultureIgnoreCase)
                || specification.Equals("Shell_Standard", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Afterwards SpecificationActivated and ActiveSpecificationHasChanges both return false.
        /// </summary>
        public void ClearActivateSpecification()
        {
            m_newSpecificationName = string.Empty;
            m_dataTableActiveSoils = null;
            m_activeSpecification = null;
            m_activeSpecificationIsNew = false;
        }

        /// <summary>
        /// Checks in order: a new specification always counts as changed, then a pending rename,
        /// then, if a table is present, any added, modified or deleted rows. With no active table
        /// and no rename, it returns false.
        /// </summary>
        public bool ActiveSpecificationHasChanges()
        {
            if (ActiveSpecificationIsNew)
            {
                return true;
            }

            if (m_activeSpecification != null && m_activeSpecification["Name"].ToString() != m_newSpecificationName)
            {
                return true;
            }

            if (m_dataTableActiveSoils == null)
            {
                return false;
            }

            if (m_dataTableActiveSoils.GetChanges() != null)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Starts an unsaved specification from list -1's items; List_Id stays -1 until SaveChanges
        /// stamps the new id.
        /// </summary>
        public void CreateNewSoilSpecification()
        {
            m_dataTableActiveSoils = m_soilService.GetSoilListItems(-1);
            m_dataTableActiveSoils.Columns["List_Id"].DefaultValue = -1;
            m_dataTableActiveSoils.Columns["Visible"].DefaultValue = true;
            m_activeSpecification = null;
            ActiveSpecificationIsNew = true;
        }

        /// <summary>
        /// Matches against the list cache from the last reload, not a fresh one, and deletes only
        /// the first exact match.
        /// </summary>
        public void DeleteSpecification(string specification)
        {
            foreach (DataRow drSoilSpec in m_soilSpecifications.Rows)
            {
                if (string.Compare(drSoilSpec["Name"].ToString(), specification) == 0)
                {
                    m_soilService.DeleteSoilList(Convert.ToInt32(drSoilSpec["Id"]));

                    //it is the current active specification, so we need to re-initialise our data tables
                    if (specification == m_newSpecificationName)
                    {
                        m_activeSpecification = null;
                        
                        DataTable activeSoils = m_soilService.GetSoilListItems(-1);
                        activeSoils.Columns["List_Id"].DefaultValue = -1;
                        activeSoils.Columns["Visible"].DefaultValue = true;

                        foreach (DataRow drSoil in m_dataTableActiveSoils.Rows)
                        {
                            // Field access on a deleted row throws, so deleted rows are skipped.
                            if (drSoil.RowState == DataRowState.Deleted) continue;
                            DataRow newRow = activeSoils.Rows.Add();
                            newRow["Value"] = drSoil["Value"];
                            newRow["Image"] = drSoil["Image"];
                        }

                        m_dataTableActiveSoils = activeSoils;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Rolls the active table back to its last accepted state and restores the pending name
        /// from the stored row. Clearing the new flag means an unsaved new specification no longer
        /// counts as activated, and RejectChanges removes its added rows.
        /// </summary>
        public void DiscardChanges()
        {
            if (m_dataTableActiveSoils != null) 
            {
                m_dataTableActiveSoils.RejectChanges();
                if (m_activeSpecification != null)
                {
                    m_newSpecificationName = m_activeSpecification["Name"].ToString();
                }
                ActiveSpecificationIsNew = false;
            }
            ActiveSpecificationIsNew = false;
        }

        /// <summary>
        /// With no stored row, it adds the list and stamps the returned id into every row's
        /// List_Id; with a stored row, it renames only when the pending name differs. The rows are
        /// then committed and accepted, a newly added list is made active by name, and the project
        /// event fires only when the saved name equals the project's current list name, ignoring
        /// case.
        /// </summary>
        public void SaveChanges(string specificationName)
        {
            //invalid arguments
            if (string.IsNullOrWhiteSpace(specificationName))
            {
                throw new ArgumentException("Specification name cannot be empty");
            }

            //if the active specification is null, then we're creating a new one
            if (m_activeSpecification == null)
            {
                int id = m_soilService.AddSoilList(specificationName);
                ReloadAvailableSoilSpecifications();

                foreach (DataRow drDet in m_dataTableActiveSoils.Rows)
                {
                    drDet["List_Id"] = id;
                }
            }  
            //we're editing, which could just mean the name of the specification has changed
            else 
            {
                //just a name change
                if (m_activeSpecification["Name"].ToString() != m_newSpecificationName)
                {
                    // The rename uses the specificationName argument, not m_newSpecificationName.
                    m_soilService.RenameSoilList(int.Parse(m_activeSpecification["Id"].ToString()), specificationName);
                    ReloadAvailableSoilSpecifications();
                }
            }

            //save the changes
            m_soilService.SaveSoilListChanges(m_dataTableActiveSoils);
            // Accepting marks every row unchanged, so ActiveSpecificationHasChanges stops
            // reporting these edits.
            m_dataTableActiveSoils.AcceptChanges();
            ActiveSpecificationIsNew = false;

            //if the active specification is null, then we've just added a new one
            if (m_activeSpecification == null)
            {
                // Reloads and loads the new list by name, which sets its stored row and makes
                // List_Id default to its id for later rows.
                SetActiveSpecification(specificationName);
            }
            
            //if we're modifying the active specification, then let the other modules know.
            string currentSpecification = GetCurrentSoilSpecification();

            if (!(string.IsNullOrWhiteSpace(currentSpecification))
                && currentSpecification.Equals(specificationName, StringComparison.OrdinalIgnoreCase))
            {
                //raise the event to indicate the soil specification has changed!!!
                CoreServices.FireEvent(this, "ProjectSoilSpecificationChanged");
            }
        }

        public void ActiveSpecificationNameChanged(string specificationName)
        {
            // Only records the name; SaveChanges applies it, and ActiveSpecificationHasChanges
            // reports it until then.
            m_newSpecificationName = specificationName;
        }

        /// <summary>
        /// Clears and re-checks errors on every row. A non-deleted row with an empty Value gets an
        /// empty-name error; otherwise it gets a duplicate error when another non-deleted row has
        /// the same Value under exact, case-sensitive comparison. For example, 'Sand', 'Sand',
        /// 'sand' flags the first two. Returns false when there is no active table.
        /// </summary>
        public bool CheckListForErrors()
        {
            if (m_dataTableActiveSoils == null)
            {
                return false;
            }

            bool hasError = false;
            foreach (DataRow dr in m_dataTableActiveSoils.Rows)
            {
                // Errors are cleared even on deleted rows, so marks from an earlier check
                // disappear.
                dr.ClearErrors();

                if (dr.RowState != DataRowState.Deleted)
                {
                    //check for empty parameter name
                    if (dr["Value"].ToString().Equals(""))
                    {
                        dr.SetColumnError(m_dataTableActiveSoils.Columns["Value"], Resources.EmptySoilNameError);
                        hasError = true;
                    }
                    //check for duplicate parameter names
                    else
                    {
                        foreach (DataRow dr2 in m_dataTableActiveSoils.Rows)
                        {
                            if (dr2.RowState != DataRowState.Deleted)
                            {
                                if (dr2 != dr)
                                {
                                    if (dr["Value"].ToString().Equals(dr2["Value"].ToString()))
                                    {
                                        dr.SetColumnError(m_dataTableActiveSoils.Columns["Value"], Resources.DuplicateSoilNameError);
                                        hasError = true;
                                        // One duplicate is enough for this row; each row of a pair
                                        // is flagged on its own outer pass.
                                        break;
                                    }
                                } //not same row
                            } //dr is not flagged for deletion
                        } //foreach row
                    } //not empty string error
                } //dr is not deleted
            } //foreach row

            return hasError;
        }

        /// <summary>
        /// Compares without regard to case, unlike the exact matches used to pick a list by name,
        /// so 'sand' exists if 'Sand' does.
        /// </summary>
        public bool SpecificationExists(string specificationName)
        {
            ReloadAvailableSoilSpecifications();

            foreach (DataRow dr in m_soilSpecifications.Rows)
            {
                if (specificationName.Equals(dr["Name"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
                
        /// <summary>
        /// Loop through available specifications
        /// </summary>
        private void ReloadAvailableSoilSpecifications()
        {
            // Replaces both caches: the table serves Id lookups and the name list feeds
            // GetSoilSpecificationNames.
            m_soilSpecifications = m_soilService.GetSoilLists();
            m_listSpecificationNames = m_soilService.GetSoilListNames();
        }

        /// <summary>
        /// Re-enables the form and reloads project data when a project opens; OnProjectClosed
        /// disables and clears it.
        /// </summary>
        protected override void OnProjectOpened()
        {
            View.ControlsEnabled = true;
            View.LoadProjectInformation();
        }

        protected override void OnProjectClosed()
        {
            View.ControlsEnabled = false;
            View.ClearForm();
        }

        /// <summary>
        /// ThreadOption.Publisher runs the handler on the thread that fired the event, which
        /// includes fires from SaveChanges and from SoilService.SetActiveSoilList.
        /// </summary>
        [EventSubscription("ProjectSoilSpecificationChanged", ThreadOption.Publisher)]
        public void OnProjectMaterialSpecificationChanged(object sender, EventArgs e)
        {
            View.UpdateControls(true);
        }

        /// <summary>
        /// Reads a comma-delimited file into the active table. The first record goes to a mapping
        /// dialog, shown only when auto-mapping did not cover every column; cancelling returns
        /// false before any row is added. The mapped Value column is required, and the Image column
        /// is optional and Base64-decoded. When the mapper reports a header, the first record is
        /// skipped; otherwise it is imported too. Rows are added but not committed, so they count
        /// as changes until saved.
        /// </summary>
        public bool ImportCSV(string fileName)
        {
            TextFieldParser fieldParser = null;
            try
            {
                fieldParser = new TextFieldParser(fileName);

                fieldParser.TextFieldType = FieldType.Delimited;
                fieldParser.SetDelimiters(",");
                bool firstRow = true;
                int csvImageField = -1, csvValueField = -1;
                while (!fieldParser.EndOfData)
                {
                    string[] fields = fieldParser.ReadFields();
                    // Process each record in terms of mapping
                    if (firstRow == true)
                    {
                        // The mapper is disposed once its column indices are read, before any row
                        // is imported.
                        using (ValueListItemMapping mapper = new ValueListItemMapping(fields, ValueListItemMapping.ListType.MaterialSpecification))
                        {
							// require a Help event when user clicked "Question Mark"
							mapper.MappingHelpButtonClicked +=Map_MappingHelpButtonClicked;
                            if (!mapper.AutoMappedAll)
                            {
                                if (mapper.ShowDialog() != DialogResult.OK)
                                    return false;
                            }
                            csvValueField = mapper.CSVValueMappedField;                            
                            csvImageField = mapper.CSVImageMappedField;
                            firstRow = false;
                            if (mapper.CSVHasHeader)
                                continue;
                        }
                    }

					DataRow importRow = m_dataTableActiveSoils.NewRow();
                    // Checked for each row, so a missing Value mapping throws before the first row
                    // is added.
                    if (csvValueField <= -1)
                    { 
						throw new IndexOutOfRangeException("Value (Name) field is a required field and must be mapped in order to continue the import");
					}
					else
					{
						importRow["Value"] = fields[csvValueField];
						if (csvImageField >= 0 )
						{
							// Invalid Base64 throws FormatException, and rows imported before it
							// stay in the table.
							importRow["Image"] = Convert.FromBase64String(fields[csvImageField]);
						}
					}

                    m_dataTableActiveSoils.Rows.Add(importRow);
                }
                return true;
            }
            finally
            {
                // Closes the parser on every exit path, including the cancel return and
                // exceptions.
                if (fieldParser != null)
                {
                    fieldParser.Close();
                    fieldParser.Dispose();
                }
            }
        }

        private void Map_MappingHelpButtonClicked(object sender, EventArgs e)
        {
			// Help failures are logged and shown instead of propagating into the mapping dialog.
			try 
			{
                CoreServices.Help.ShowHelpTopic(null, "module_material_specification_editor.htm");
			}
			catch (Exception ex) 
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
        }
    }
}
