/*
 * Runs the database and XML work behind the lab quality module. The template methods read, insert,
 * update and delete rows of the template table, always filtered to the current project, and
 * MakeQAQCTemplateData summarises those templates as XML in the temporary folder. The query-based
 * methods re-execute the saved query named by QueryName to produce a column schema, headers and
 * column-major data. The reference methods export the reference-method table as XML, rebuild it
 * row by row, and check that the project's method and chemical settings point at fields with
 * lists.
 */
using System.Xml;
using System.Data;

using GALMETRA.DataManagement.Data;

using GALMETRA.DataManagement.Core.Services;

using GALMETRA.DataManagement.Infrastructure.Library;

using GALMETRA.DataManagement.QAQCModule.Data;
using GALMETRA.DataManagement.QAQCModule.Constants;
namespace GALMETRA.DataManagement.QAQCModule
{
    public class QAQCSQLRunner
    {
        /// <summary>
        /// Stored in the template type column. Members count up from 1, so LabQualityType is 2, and
        /// that is the only value written here.
        /// </summary>
        private enum QualityTemplateTypes
        {
            DataQualityType = 1
            ,
            LabQualityType
            ,
            WaterQualityType
        }
        /// <summary>
        /// Saved-query name read by GetQuerySource; it is null until QueryName is set.
        /// </summary>
        private string m_query_name = null;

        public QAQCSQLRunner()
        { }


        #region Templates
        /// <summary>
        /// Returns the current project's template names in the order the query returns them. A
        /// project with no templates yields an empty array, and a DBNull name becomes an empty
        /// string through ToString.
        /// </summary>
        public string[] GetTemplates()
        {
            Query query = ((Query)Query.Select(KnownFields.QAQCTemplate.Name))
                            .Where(Condition.Equal(KnownFields.QAQCTemplate.Project
                                                   , Core.Services.CoreServices.Project.CurrentProject.Id));

            DataTable data = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);


            string[] template_names = new string[data.Rows.Count];

            for (int i = 0; i < data.Rows.Count; i++)
            {
                string template_name = data.Rows[i][Structure.QAQCTemplate.Name].ToString();

                template_names[i] = template_name;

            }

            return template_names;
        }

        /// <summary>
        /// Returns the XML of the template matching both project and name. If no row matches,
        /// indexing Rows[0] throws; if names are duplicated, the first row returned wins.
        /// </summary>
        public string GetXMLTemplate(string template_name)
        {

            string template_xml = string.Empty;

            Query query = ((Query)Query.Select(KnownFields.QAQCTemplate.Template))
                           .Where(Condition.Equal(KnownFields.QAQCTemplate.Project
                                                  , Core.Services.CoreServices.Project.CurrentProject.Id),
                              Condition.Equal(KnownFields.QAQCTemplate.Name, template_name));

            DataTable data = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);


            template_xml = data.Rows[0][Structure.QAQCTemplate.Template].ToString();



            return template_xml;


        }



        /// <summary>
        /// Inserts a new lab-quality template when no row has this project and name. Otherwise it
        /// rewrites the XML of every matching row and leaves their type unchanged.
        /// </summary>
        public void SaveUpdateQAQCTemplate(string template_name, string template_xml)
        {
            int project_id = Core.Services.CoreServices.Project.CurrentProject.Id;
            Query query = ((Query)Query.SelectAllFrom(KnownTables.QAQCTemplate))
                        .Where(Condition.Equal(KnownFields.QAQCTemplate.Project,
                                               project_id),
                               Condition.Equal(KnownFields.QAQCTemplate.Name,
                                               template_name));

            DataTable tempData = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);

            int template_type = (int)QualityTemplateTypes.LabQualityType;

            Query update_query = null;

            if (tempData.Rows.Count == 0)
            {
                update_query = Query.Insert(
                                         new Field[]{ KnownFields.QAQCTemplate.Project,
                                                      KnownFields.QAQCTemplate.Name,
                                                      KnownFields.QAQCTemplate.Template,
                                                      KnownFields.QAQCTemplate.Type},

                                         new object[]{ project_id,
                                                       template_name,
                                                       template_xml,
                                                       template_type});
            }
            else
            {
                update_query = ((Query)Query.Update(
                                                     new Field[]{ KnownFields.QAQCTemplate.Template},
                                                     new object[]{ template_xml}))
                            .Where(Condition.Equal(KnownFields.QAQCTemplate.Project,
                                                   project_id),
                                   Condition.Equal(KnownFields.QAQCTemplate.Name,
                                                   template_name));
            }

            Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(update_query);
        }


        /// <summary>
        /// Removes all of the current project's rows with this name and raises no error when none
        /// match.
        /// </summary>
        public void DeleteTemplate(string template_name)
        {

            int project_id = Core.Services.CoreServices.Project.CurrentProject.Id;
            Query query = ((Query)Query.DeleteFrom(KnownTables.QAQCTemplate))
                        .Where(Condition.Equal(KnownFields.QAQCTemplate.Project,
                                               project_id),
                               Condition.Equal(KnownFields.QAQCTemplate.Name,
                                               template_name));


            Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(query);

        }


        /// <summary>
        /// Builds Root/Data with one tmp element per stored template and one Report child per Rule,
        /// then saves the result as QAQCTemplData.xml in the temporary folder.
        /// </summary>
        public void MakeQAQCTemplateData()
        {

            Query query = ((Query)Query.SelectAllFrom(KnownTables.QAQCTemplate))
                        .Where(Condition.Equal(KnownFields.QAQCTemplate.Project,
                                               Core.Services.CoreServices.Project.CurrentProject.Id));

            DataTable temp_data = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);



            XmlDocument tempDataXMLDoc = new XmlDocument();
            XmlDocument templateXMLDoc = new XmlDocument();
            // Only the document that parses stored template XML has its resolver set to null, so
            // external resources referenced by templates are not resolved.
            templateXMLDoc.XmlResolver = null;

            string xmlLoader = "<?xml version='1.0'?><Root/>";
            tempDataXMLDoc.LoadXml(xmlLoader);

            XmlElement rs_data = tempDataXMLDoc.CreateElement(XMLAttributes.Data);
            tempDataXMLDoc.DocumentElement.AppendChild(rs_data);

            for (int i = 0; i < temp_data.Rows.Count; i++)
            {
                string template_xml = temp_data.Rows[i][Structure.QAQCTemplate.Template].ToString();

                // One XmlDocument is reused and LoadXml replaces its contents for each row.
                // Malformed template XML throws out of the method before anything is saved.
                templateXMLDoc.LoadXml(template_xml);

                XmlElement template_element = templateXMLDoc.DocumentElement;

                // The name comes from the root element of the template XML, not from the table's
                // Name column; a missing attribute gives an empty string.
                string template_name = template_element.GetAttribute(
                                                        XMLAttributes.Name);

                XmlElement element_tmp = tempDataXMLDoc.CreateElement(XMLAttributes.TMP);
                rs_data.AppendChild(element_tmp);
                element_tmp.SetAttribute(XMLAttributes.Name, template_name);


                // A template with no rules still gets a tmp element, just with no Report children.
                XmlNodeList rules = template_element.SelectNodes("Rules/Rule");

                for (int j = 0; j < rules.Count; j++)
                {
                    string rule_id = ((XmlElement)rules.Item(j)).GetAttribute(
                                                                XMLAttributes.RuleID);



                    // Each Report's Name is the rule's RuleID, which is empty when the attribute
                    // is missing.
                    XmlElement r = tempDataXMLDoc.CreateElement(XMLAttributes.Report);
                    element_tmp.AppendChild(r);
                    r.SetAttribute(XMLAttributes.Name, rule_id);

                }

            }

            // Overwrites any earlier file of this name, and the path is joined with a literal
            // backslash.
            tempDataXMLDoc.Save(FilesAndFolders.TemporaryFolderPath + @"\QAQCTemplData.xml");

        }

        #endregion
        public string QueryName
        {
            set { this.m_query_name = value; }
        }

        /// <summary>
        /// Fetches the saved query by name. Each caller calls this again, so the query is executed
        /// once per caller.
        /// </summary>
        private Core.IQueryRecord GetQuerySource()
        {

            return BaseServices.Queries.GetQuery(this.m_query_name);
        }




        /// <summary>
        /// Returns a tmp element with one Field per result column, carrying its name, caption and a
        /// coarse type. Int32 and Double map to DOUBLE and String to STRING; every other type, such
        /// as Int64 or DateTime, maps to UNKNOWN.
        /// </summary>
        public string GetSerializedSchema()
        {
            GALMETRA.DataManagement.Core.IQueryRecord query =
                    GetQuerySource();

            DataTable tabRecords = BaseServices.Queries.ExecuteQuery(query);

            XmlDocument dataDoc = new XmlDocument();

            string xmlLoader = "<?xml version='1.0'?><tmp/>";
            dataDoc.LoadXml(xmlLoader);

            for (int columnIndex = 0; columnIndex < tabRecords.Columns.Count; columnIndex++)
            {
                string columnName = tabRecords.Columns[columnIndex].ColumnName;

                string fieldType = tabRecords.Columns[columnIndex].DataType.ToString();



                string dataType = string.Empty;

                // Type.ToString gives the full type name, which is why the comparison uses
                // System.Int32 rather than int.
                if (fieldType == "System.Int32" || fieldType == "System.Double")
                {
                    dataType = "DOUBLE";
                }
                else if (fieldType == "System.String")
                {
                    dataType = "STRING";
                }
                else
                {
                    dataType = "UNKNOWN";
                }




                XmlElement fieldElement = dataDoc.CreateElement("Field");
                dataDoc.DocumentElement.AppendChild(fieldElement);

                fieldElement.SetAttribute("Name", columnName);
                fieldElement.SetAttribute("DataType", dataType);
                fieldElement.SetAttribute("Caption", columnName);

            }

            return dataDoc.OuterXml;
        }

        /// <summary>
        /// Returns the column names in result order, matching the order GetTableData uses as long
        /// as the query returns the same columns both times.
        /// </summary>
        public object[] GetDataHeaders()
        {
            GALMETRA.DataManagement.Core.IQueryRecord query =
                        GetQuerySource();

            DataTable tabRecords = BaseServices.Queries.ExecuteQuery(query);

            object[] headers = new object[tabRecords.Columns.Count];
            int i = 0;
            foreach (DataColumn column in tabRecords.Columns)
            {
                headers[i] = column.ColumnName;
                i++;
            }



            return headers;
        }

        /// <summary>
        /// Transposes the result into column-major form, where element i is an object[] of every
        /// row's value in column i. For 2 columns and 3 rows it returns 2 arrays of 3 values each.
        /// DBNull values pass through unchanged.
        /// </summary>
        public object[] GetTableData()
        {
            GALMETRA.DataManagement.Core.IQueryRecord query =
                        GetQuerySource();

            DataTable tabRecords = BaseServices.Queries.ExecuteQuery(query);


            int rowCount = tabRecords.Rows.Count;

            int columnCount = tabRecords.Columns.Count;




            // Stages the per-column arrays; the same arrays are placed in recordSetObject and
            // returned.
            object[][] recordsetArray = new object[columnCount][];




            object[] recordSetObject = new object[columnCount];


            for (int i = 0; i < columnCount; i++)
            {
                recordsetArray[i] = new object[rowCount];

                for (int j = 0; j < recordsetArray[i].Length; j++)
                {
                    recordsetArray[i][j] = tabRecords.Rows[j][i];
                }

                recordSetObject[i] = recordsetArray[i];

            }

            return recordSetObject;
        }


        /// <summary>
        /// Writes tmp/rsdata with one zrow per reference-method row and saves it to
        /// QAQCReference.xml in the temporary folder. Each zrow carries trimmed method and chemical
        /// names, lowercase copies of them as _Key attributes, and the MDL and HoldingTime values.
        /// </summary>
        public void MakeQAQCReferencesData()
        {

            DataTable data = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable((Query)Query.SelectAllFrom(KnownTables.RefMethod));


            XmlDocument qaqc_referencesXMLDoc = new XmlDocument();

            string xmlLoader = "<?xml version='1.0'?><tmp/>";
            qaqc_referencesXMLDoc.LoadXml(xmlLoader);


            XmlElement rs_data = qaqc_referencesXMLDoc.CreateElement("rsdata");
            qaqc_referencesXMLDoc.DocumentElement.AppendChild(rs_data);


            // Sequential IDs follow row order, so row i gets i + 1 no matter what the table's ID
            // column holds.
            int id = 1;
            for (int i = 0; i < data.Rows.Count; i++)
            {

                string chemical_name = data.Rows[i][Structure.RefMethod.ChemicalName].ToString().Trim();

                string method_name = data.Rows[i][Structure.RefMethod.MethodName].ToString().Trim();

                string mdl = data.Rows[i][Structure.RefMethod.MDL].ToString().Trim();

                string ht = data.Rows[i][Structure.RefMethod.HoldingTime].ToString().Trim();

                // DBNull and blank values both reach here as empty strings after ToString and
                // Trim, so both are written as the text NULL.
                if (mdl == string.Empty)
                {
                    mdl = "NULL";
                }
                if (ht == string.Empty)
                {
                    ht = "NULL";
                }

                XmlElement element_row = qaqc_referencesXMLDoc.CreateElement("zrow");
                rs_data.AppendChild(element_row);

                element_row.SetAttribute("ID", id.ToString());

                element_row.SetAttribute(XMLAttributes.ATTR_TAG_MethodName, method_name);
                // ToLower without arguments uses the current culture.
                element_row.SetAttribute(XMLAttributes.ATTR_TAG_MethodName_Key, method_name.ToLower());

                element_row.SetAttribute(XMLAttributes.ATTR_TAG_ChemicalName, chemical_name);
                element_row.SetAttribute(XMLAttributes.ATTR_TAG_ChemicalName_Key, chemical_name.ToLower());

                element_row.SetAttribute(XMLAttributes.ATTR_TAG_MDL, mdl);

                element_row.SetAttribute(XMLAttributes.ATTR_TAG_HoldingTime, ht);



                id++;

            }


            qaqc_referencesXMLDoc.Save(FilesAndFolders.TemporaryFolderPath + @"\QAQCReference.xml");
        }


        /// <summary>
        /// Reads the current project's method and chemical field settings as strings. Both stay
        /// empty when the project row is missing, and DBNull values become empty strings.
        /// </summary>
        public void GetProjectReferences(out string methodFieldID,
                                            out string chemicalFieldID)
        {
            methodFieldID = string.Empty;
            chemicalFieldID = string.Empty;

            Query query = ((Query)Query.SelectAllFrom(Core.Data.KnownTables.Project))
                        .Where(Condition.Equal(Core.Data.KnownFields.Project.Id,
                                               Core.Services.CoreServices.Project.CurrentProject.Id));

            DataTable data = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);


            if (data.Rows.Count > 0)
            {
                methodFieldID = data.Rows[0][Core.Data.Structure.Projects.MethodName].ToString();
                chemicalFieldID = data.Rows[0][Core.Data.Structure.Projects.ChemicalName].ToString();
            }


        }



        /// <summary>
        /// Resolves each stored setting to a Field by numeric ID. A blank, non-numeric or unknown
        /// ID leaves that field null, and a null method field always gives false.
        /// </summary>
        public bool ProjectReferencesAreValid()
        {

            string selectedMethod = string.Empty;
            string selectedChemical = string.Empty;

            this.GetProjectReferences(out selectedMethod,
                                       out selectedChemical);


            Field methodField = null;
            if (string.IsNullOrWhiteSpace(selectedMethod) == false)
            {

                try
                {
                    // Any exception, from Convert.ToInt32 or from the lookup, is swallowed so that
                    // the field simply stays null.
                    methodField = BaseServices.TemplateService.GetFieldByID(System.Convert.ToInt32(selectedMethod));
                }
                catch
                {
                }

            }



            Field chemicalField = null;

            if (string.IsNullOrWhiteSpace(selectedChemical) == false)
            {
                try
                {
                    chemicalField = BaseServices.TemplateService.GetFieldByID(System.Convert.ToInt32(selectedChemical));
                }
                catch
                {
                }
            }



            // For example, a chemical field with a list plus a method field with a list returns
            // true, while the same chemical field with a blank method setting returns false.
            if ((chemicalField != null && chemicalField.ListId != null)
                ||
                chemicalField == Core.Data.KnownFields.Parameter.ShortName)
            {
                if (methodField != null)
                {
                    return (methodField.ListId != null);
                }
            }



            return false;
        }

        /// <summary>
        /// Stores the two settings on the current project's row, where GetProjectReferences reads
        /// them back; the first argument goes into the method column.
        /// </summary>
        public void SaveQAQCSettingsData(string model
                                          , string chemical)
        {

            Query query = ((Query)Query.Update(
                                               new Field[]{ Core.Data.KnownFields.Project.MethodName,
                                                            Core.Data.KnownFields.Project.ChemicalName},
                                               new object[]{ model,
                                                             chemical}))
                        .Where(Condition.Equal(Core.Data.KnownFields.Project.Id,
                                               Core.Services.CoreServices.Project.CurrentProject.Id));

            Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Deletes every row of the reference-method table, since no condition is added.
        /// </summary>
        public void DeleteRefTableData()
        {

            Query query = (Query)Query.DeleteFrom(KnownTables.RefMethod);
            Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }


        /// <summary>
        /// Inserts one reference row and leaves out the MDL or HoldingTime column when its trimmed
        /// value is empty, so those columns get whatever the database assigns to omitted columns.
        /// For example, mdl "0.5" with ht " " inserts ID, both names and MDL only. Values are
        /// stored untrimmed, and a null mdl or ht throws on Trim.
        /// </summary>
        public void SaveRefTableData(string id
                                      , string methodName
                                      , string chemicalName
                                      , string mdl
                                      , string ht)
        {
            Query query = null;

            if (mdl.Trim() != string.Empty && ht.Trim() == string.Empty)
            {
                query = Query.Insert(new Field[]{ KnownFields.RefMethod.Id,
                                                KnownFields.RefMethod.MethodName,
                                                KnownFields.RefMethod.ChemicalName,
                                                KnownFields.RefMethod.MDL},
                                             new object[]{ id,
                                                         methodName,
                                                        chemicalName,
                                                        mdl});
            }
            else if (mdl.Trim() == string.Empty && ht.Trim() != string.Empty)
            {
                query = Query.Insert(new Field[]{ KnownFields.RefMethod.Id,
                                                KnownFields.RefMethod.MethodName,
                                                KnownFields.RefMethod.ChemicalName,
                                                KnownFields.RefMethod.HoldingTime},
                                             new object[]{ id,
                                                         methodName,
                                                        chemicalName,
                                                        ht});
            }
            else if (mdl.Trim() == string.Empty && ht.Trim() == string.Empty)
            {
                query = Query.Insert(new Field[]{ KnownFields.RefMethod.Id,
                                                KnownFields.RefMethod.MethodName,
                                                KnownFields.RefMethod.ChemicalName},
                                             new object[]{ id,
                                                         methodName,
                                                        chemicalName});
            }
            else
            {
                query = Query.Insert(new Field[]{ KnownFields.RefMethod.Id,
                                                KnownFields.RefMethod.MethodName,
                                                KnownFields.RefMethod.ChemicalName,
                                                KnownFields.RefMethod.MDL,
                                                KnownFields.RefMethod.HoldingTime},
                                             new object[]{ id,
                                                         methodName,
                                                        chemicalName,
                                                        mdl,ht});
            }

            Core.Services.CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }


        /// <summary>
        /// retrieves the column names of the reference method table,
        /// leaving out the Project column
        /// </summary>
        public System.Collections.Generic.List<string> GetQAQCRefFields()
        {
            // Only the column names of the result are read; its rows are never used.
            System.Collections.Generic.List<string> retList = new System.Collections.Generic.List<string>();
            // GetTableSchema

            Query query = Query.SelectAllFrom(0, KnownTables.RefMethod);

            DataTable tableDT = Core.Services.CoreServices.QueryExecuter.ExecuteDataTable(query);



            for (int i = 0; i < tableDT.Columns.Count; i++)
            {
                string colName = tableDT.Columns[i].ColumnName;

                // The name is trimmed, but the match is case-sensitive, so a column named project
                // would still be kept.
                if (colName.Trim() == "Project") { continue; }

                retList.Add(colName);
            }

            return retList;
        }
    }
}
