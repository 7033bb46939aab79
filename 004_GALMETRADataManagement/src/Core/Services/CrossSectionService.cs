/*
 * Reads, renames and deletes cross sections stored as rows of the XSection table for the current
 * project, and holds an optional viewer service for other code to use. Rows with a Data value
 * become in-database cross sections, and other rows become file-backed ones that keep their Path
 * column. Renaming and deleting also act on the file of a file-backed section. Every rename or
 * delete raises CrossSectionsModified so listeners can refresh, and FireCrossSectionsModified
 * raises it on demand for changes made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    internal class CrossSectionService : DataService, ICrossSectionService
    {
        /// <summary>
        /// Null until RegisterViewerService is called, which is exactly what ViewerAvailable
        /// reports.
        /// </summary>
        private ICrossSectionViewerService m_viewerService;

        public event EventHandler CrossSectionsModified;

        public bool ViewerAvailable
        {
            get { return m_viewerService != null; }
        }

        public ICrossSectionViewerService ViewerService
        {
            get { return this.m_viewerService; }
        }

        public CrossSectionService(IDatabaseAccessor queryExecuter)
            : base(queryExecuter)
        {
        }

        /// <summary>
        /// Only names within the current ProjectId count, so the same name in another project
        /// returns false; a row whose id reads as empty text is not counted as a match.
        /// </summary>
        public bool CrossSectionNameAlreadyExists(string name)
        {
            Table table = this.Template.GetTableByName("XSection");

            Field nameField = table["Name"];
            Field projectField = table["Project"];

            Query query = Query.SelectAllFrom(table)
                .Where(Condition.Equal(nameField, name), Condition.Equal(projectField, this.ProjectId));

            System.Data.DataTable results = this.ExecuteDataTable(query);
            if ((results != null && results.Rows.Count > 0 && results.Rows[0]["id"].ToString() != ""))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void DeleteCrossSection(ICrossSection crossSection)
        {
            if (crossSection == null)
            {
                return;
            }

            // Rows in xsection_layer that refer to the section are deleted before the XSection row
            // itself, so no layer rows are left pointing at a removed id.
            Table sub_table = this.Template.GetTableByName("xsection_layer");
            Field subField = sub_table["XSection"];
            Query subQuery = Query.DeleteFrom(sub_table).Where(Condition.Equal(subField, crossSection.Id));
            this.ExecuteNonQuery(subQuery);

            Table table = this.Template.GetTableByName("XSection");
            Field idfield = table["id"];
            Query query = Query.DeleteFrom(table).Where(Condition.Equal(idfield, crossSection.Id));

            this.ExecuteNonQuery(query);

            // For file-backed sections the file at FullPath is removed after the rows; a missing
            // file is skipped rather than raising an error.
            if (crossSection is ICrossSectionFile)
            {
                if (File.Exists((crossSection as ICrossSectionFile).FullPath))
                {
                    File.Delete((crossSection as ICrossSectionFile).FullPath);
                }
            }

            if (this.CrossSectionsModified != null)
            {
                this.CrossSectionsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// The query filters on id only, not on project, and the loop returns on the first row, so
        /// at most one item comes back; null means no row matched.
        /// </summary>
        public ICrossSection GetCrossSection(int crossSectionId)
        {
            Table table = this.Template.GetTableByName("XSection");

            Field idfield = table["id"];

            Query query = Query.SelectAllFrom(table).Where(Condition.Equal(idfield, crossSectionId));
            

            System.Data.DataTable results = this.ExecuteDataTable(query);

            foreach (System.Data.DataRow row in results.Rows)
            {
                CrossSection item = null;

                // A non-null Data column selects an in-database CrossSection; otherwise the row is
                // read as a CrossSectionFile with its Path, which this variable can hold because
                // CrossSectionFile derives from CrossSection.
                if (row["Data"] != null && row["Data"] != DBNull.Value)
                {
                    item = new CrossSection();
                }
                else
                {
                    item = new CrossSectionFile() { Path = row["Path"].ToString() };
                }

                item.Id = Convert.ToInt32(row["ID"]);
                item.ProjectId = Convert.ToInt32(row["Project"]);
                item.Name = row["Name"].ToString();
                // DBNull converts to empty text, so a null database value also ends up as a null
                // FolderId.
                if (string.IsNullOrEmpty(row["FolderID"].ToString()))
                {
                    item.FolderId = null;
                }
                else
                {
                    item.FolderId = Convert.ToInt32(row["FolderID"]);
                }
                return item;
            }
            return null;
        }

        /// <summary>
        /// Applies the same row mapping as GetCrossSection to every row of the current project; a
        /// project with no sections yields an empty list, not null.
        /// </summary>
        public List<ICrossSection> GetCrossSections()
        {
            List<ICrossSection> returnSections = new List<ICrossSection>();
            Table table = this.Template.GetTableByName("XSection");
            Field projectField = table["Project"];
            Query query = Query.SelectAllFrom(table).Where(Condition.Equal(projectField, this.ProjectId));

            System.Data.DataTable results = this.ExecuteDataTable(query);

            foreach (System.Data.DataRow row in results.Rows)
            {
                CrossSection item = null;

                if (row["Data"] != null && row["Data"] != DBNull.Value)
                {
                    item = new CrossSection();
                }
                else
                {
                    item = new CrossSectionFile() { Path = row["Path"].ToString() };
                }

                item.Id = Convert.ToInt32(row["ID"]);
                item.ProjectId = Convert.ToInt32(row["Project"]);
                item.Name = row["Name"].ToString();
                if (string.IsNullOrEmpty(row["FolderID"].ToString()))
                {
                    item.FolderId = null;
                }
                else
                {
                    item.FolderId = Convert.ToInt32(row["FolderID"]);
                }
                returnSections.Add(item);
            }

            return returnSections;
        }

        /// <summary>
        /// Reads all of the project's rows and filters by folder in memory, so sections with no
        /// folder never match; every row is built as a CrossSectionFile with its Path, whatever its
        /// Data column holds.
        /// </summary>
        public List<ICrossSection> GetCrossSections(int folderId)
        {
            List<ICrossSection> returnSections = new List<ICrossSection>();

            Table table = this.Template.GetTableByName("XSection");
            Field projectField = table["Project"];
            Query query = Query.SelectAllFrom(table).Where(Condition.Equal(projectField, this.ProjectId));

            System.Data.DataTable results = this.ExecuteDataTable(query);

            foreach (System.Data.DataRow row in results.Rows)
            {
                CrossSectionFile item = new CrossSectionFile();
                item.Id = Convert.ToInt32(row["ID"]);
                item.ProjectId = Convert.ToInt32(row["Project"]);
                item.Name = row["Name"].ToString();
                item.Path = row["Path"].ToString();

                if (string.IsNullOrEmpty(row["FolderID"].ToString()))
                {
                    item.FolderId = null;
                }
                else
                {
                    item.FolderId = Convert.ToInt32(row["FolderID"]);
                }

                if (item.FolderId != null && item.FolderId == folderId)
                {
                    returnSections.Add(item);
                }

            }
            return returnSections;
        }

        public void RenameCrossSection(ICrossSection crossSectionFile, string newName)
        {
            // A section not yet saved has no row to update, so the call returns without renaming,
            // moving a file or raising the event.
            if (crossSectionFile.IsNew) { return; }

            Table table = this.Template.GetTableByName("XSection");

            if (crossSectionFile is ICrossSectionFile)
            {
                string crossSectionsDirectory = BaseServices.Projects.CurrentProject.ProjectFolderPath;

                // The stored path may contain the $(cur_prj) token, which is replaced by the
                // current project's folder; the file name is the section name plus .vcp, so
                // renaming A to B in folder F moves F\A.vcp to F\B.vcp.
                string csPath = (crossSectionFile as ICrossSectionFile).Path.Replace("$(cur_prj)", crossSectionsDirectory);
                // The file is moved before the database row is renamed. If the move throws, the
                // row keeps the old name.
                File.Move(System.IO.Path.Combine(csPath, crossSectionFile.Name) + ".vcp", System.IO.Path.Combine(csPath, newName) + ".vcp");
            }

            Query query = Query.Update(table["Name"], newName).Where(Condition.Equal(table["id"], crossSectionFile.Id));
            this.ExecuteNonQuery(query);

            if (this.CrossSectionsModified != null)
            {
                this.CrossSectionsModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// A later call replaces the viewer registered before it; passing null makes
        /// ViewerAvailable false.
        /// </summary>
        public void RegisterViewerService(ICrossSectionViewerService service)
        {
            m_viewerService = service;
        }

        /// <summary>
        /// Lets callers announce cross section changes made outside this service; with no
        /// subscribers it does nothing.
        /// </summary>
        public void FireCrossSectionsModified()
        {
            if (this.CrossSectionsModified != null)
            {
                this.CrossSectionsModified(this, new EventArgs());
            }
        }
    }
}
