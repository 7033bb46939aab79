/*
 * Checks and imports image files into a station-related image field that the user picks.
 * PromptUserForField stores the chosen field and table in m_selectedField and m_selectedTable.
 * IsValidFileName checks the image file names and fills m_stationIDs from them, and it also
 * removes bad files from the caller's list. ImportImagesPerFileName or ImportImagesOfStation then
 * passes matching station ID and file lists to AddImagesToStations. That method inserts or updates
 * one row per image, choosing by the station key that GetStationFK returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData.Properties;

namespace GALMETRA.DataManagement.ImportData.Views
{
    public class ConfigureImagesPresenter : Presenter<IConfigureImages>
    {
        /// <summary>
        /// Field chosen in the last accepted prompt; null until a prompt succeeds, and the import
        /// methods refuse to run while it is null.
        /// </summary>
        private Field m_selectedField;
        private Table m_selectedTable;
        /// <summary>
        /// Station IDs found by the last file-name check, in the same order as the files that
        /// remain; ImportImagesPerFileName depends on this order.
        /// </summary>
        private List<int> m_stationIDs;

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Returns the selected field as category name, a dot and the field's string form, or an
        /// empty string when the user cancels or picks a table that is not station-related. If the
        /// field is not an image field, or is a station-table field while per-station import is on,
        /// the method shows an error and calls itself again, so it keeps asking until the user
        /// makes a valid choice or cancels.
        /// </summary>
        public string PromptUserForField()
        {
            string fieldName = "";

            Field field = null;
            Field previousField = m_selectedField;
            Table previousTable = m_selectedTable;
            SelectTemplateObjectForm assignWaveStructuresForm = new SelectTemplateObjectForm(SelectTemplateObjectForm.TemplateSelectionMode.Field);

            if (assignWaveStructuresForm.ShowDialog() == DialogResult.OK)
                field = assignWaveStructuresForm.SelectedField;

            if (field != null)
            {
                // The field and table are stored before validation, and a rejected choice is
                // replaced by the previous selection before any re-prompt.
                m_selectedField = field;
                m_selectedTable = field.Table;

                if (!m_selectedTable.IsStationRelatedTable())
                {
                    // A table that is not station-related is rejected without a new prompt, so the
                    // caller gets an empty string.
                    Messaging.ShowInformationMessage(Resources.NotAStationRelatedTable);
                    m_selectedField = previousField;
                    m_selectedTable = previousTable;
                    return string.Empty;
                }

                fieldName = string.Format("{0}.{1}", m_selectedTable.Category.Name, m_selectedField);

                if (m_selectedField.DataType == DataType.Image)
                {
                    // A station table holds one row per station, so each image for a single
                    // station would update the same column and overwrite the last one; see the
                    // update branch in AddImagesToStations.
                    if (m_selectedTable.IsStationTable() && View.IsPerSelectedStation)
                    {
                        // only one image is per station is valid in this case
                        Messaging.ShowErrorMessage(string.Format(Resources.NotAvalidOption, m_selectedTable.Alias));
                        m_selectedField = previousField;
                        m_selectedTable = previousTable;

                        fieldName = PromptUserForField();
                    }
                    return fieldName;
                }

                Messaging.ShowErrorMessage(string.Format(Resources.NotAnImageField, m_selectedField.Alias));
                m_selectedField = previousField;
                m_selectedTable = previousTable;
                fieldName = PromptUserForField();
                return fieldName;
            }
            return string.Empty;
        }

        public bool TableContainsImageField(string tableName)
        {
            return true;
        }

        /// <summary>
        /// Checks file names only in per-image-name mode, where each file's name without extension
        /// names its station. `files` is pruned in place. In any other mode, or when neither ID nor
        /// name matching is on, the method returns true and leaves m_stationIDs unchanged.
        /// </summary>
        public bool IsValidFileName(ref List<string> files, out string errorMessage, IStationDisambiguator unambiguousStation)
        {
            errorMessage = string.Empty;

            if (!View.IsPerImageName)
                return true;

            if (View.IsImportUsingStationID)
            {
                return IsValidStationIDFileName(ref files, out errorMessage);
            }
            else if (View.IsImportUsingStationName)
                return IsValidStationNameFileName(ref files, unambiguousStation, out errorMessage);
            else
                return true;
        }

        /// <summary>
        /// Looks up each file name without extension as a station name through the disambiguator.
        /// For example, files A.jpg, X.png and B.jpg, where no station X exists, leave m_stationIDs
        /// as [idA, idB] and files as A.jpg and B.jpg, and the method returns false with X in the
        /// message.
        /// </summary>
        private bool IsValidStationNameFileName(ref List<string> files, IStationDisambiguator unambiguousStation, out string errorMessage)
        { 
            errorMessage = string.Empty;

            if (!View.IsPerImageName || !View.IsImportUsingStationName)
                return true;

            m_stationIDs = new List<int>();

            List<string> invalidNames = new List<string>(); ;

            foreach (string imageName in files)
            {
                string stationName = Path.GetFileNameWithoutExtension(imageName);

                IStation station = BaseServices.Stations.GetStationByName(stationName, unambiguousStation);

                // A station that is found but has an Id of zero or less counts as missing, the
                // same as a null result.
                if (station == null || station.Id <= 0)
                {
                    invalidNames.Add(stationName);
                    continue;
                }

                m_stationIDs.Add(station.Id);
            }

            if (invalidNames.Count > 0)
            {
                var names = string.Join("\n", invalidNames.ToArray());
                errorMessage = Resources.MissingStations + Environment.NewLine + Environment.NewLine + names; ;

                // Removes every file with that name without extension, including duplicates and
                // files with other extensions, so the remaining files stay lined up with
                // m_stationIDs.
                files.RemoveAll(file => invalidNames.Contains(Path.GetFileNameWithoutExtension(file)));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each file name without extension must parse as an int, so C:\img\42.jpg gives 42. Files
        /// that do not parse are reported and removed, using their full path.
        /// </summary>
        private bool IsValidStationIDFileName(ref List<string> files, out string errorMessage)
        {
            errorMessage = string.Empty;

            if (!View.IsPerImageName || !View.IsImportUsingStationID)
                return true;

            m_stationIDs = new List<int>();

            List<string> invalidNames = new List<string>(); ;

            foreach (string imageName in files)
            {
                // gather actual IDs
                int stationID;

                if (!int.TryParse(Path.GetFileNameWithoutExtension(imageName), out stationID))
                {
                    // The full path is stored, not the parsed name, because files.Remove below
                    // needs an exact match.
                    invalidNames.Add(imageName);
                    continue;
                }

                m_stationIDs.Add(stationID);
            }

            if (invalidNames.Count > 0)
            {
                string names = string.Join("\n", invalidNames);
                // The ID error message starts with an empty line, unlike the station-name message.
                errorMessage = errorMessage + Environment.NewLine;
                errorMessage = errorMessage + Resources.InvalidFilesStationID + Environment.NewLine + Environment.NewLine + names;

                foreach (var invalidName in invalidNames)
                {
                    files.Remove(invalidName);
                }
            }
            else // they are all int values, now check if they all exist as station
            {
                List<int> missingStationIDs;

                // Checks that the stations exist only when every name parsed. Missing IDs make the
                // check fail, but their files stay in the list.
                if (!BaseServices.Stations.StationsExist(m_stationIDs, out missingStationIDs))
                {
                    string missingIds = string.Join("\n", missingStationIDs);
                    errorMessage = errorMessage + Resources.MissingStations + Environment.NewLine + Environment.NewLine + missingIds;
                }
            }

            // The result depends only on whether any message was built.
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Needs a selected field, and needs m_stationIDs from an earlier IsValidFileName call so
        /// that stationIDs[i] belongs to files[i]. Throws an exception instead of showing a
        /// message.
        /// </summary>
        public bool ImportImagesPerFileName(List<string> files)
        {
            if (m_selectedTable == null || m_selectedField == null)
                throw new Exception(Resources.FieldNotSelected);

            Field stationFK = GetStationFK();

            AddImagesToStations(m_stationIDs, files, m_selectedTable, m_selectedField, stationFK);
            return true;
        }

        public bool IsStationTableSelected
        {
            get { return m_selectedTable.IsStationTable(); }
        }

        /// <summary>
        /// Repeats the one station ID once for each file, so 3 files for station 7 give [7, 7, 7].
        /// This lets AddImagesToStations pair them by index. A missing field shows a message and
        /// returns false instead of throwing.
        /// </summary>
        public bool ImportImagesOfStation(int stationID, List<string> files)
        {
            List<int> stationIDs = new List<int>();
            for (int i = 0; i < files.Count; i++)
                stationIDs.Add(stationID);

            if (m_selectedTable == null || m_selectedField == null)
            {
                Messaging.ShowInformationMessage(Resources.FieldNotSelected);
                return false;
            }

            Field stationFK = GetStationFK();

            AddImagesToStations(stationIDs, files, m_selectedTable, m_selectedField, stationFK);
            return true;
        }

        /// <summary>
        /// Converts each image to bytes with ImageConverter and runs one query for each image. With
        /// no station key it inserts the image on its own. For a station-related table it inserts a
        /// new row with the station ID and image. For the station table it updates the image in the
        /// station's existing row, so a later image for the same station replaces an earlier one.
        /// The loops that use a station key walk stationIDs and read files at the same index.
        /// </summary>
        private void AddImagesToStations(List<int> stationIDs, List<string> files, Table table, Field field, Field stationFK)
        {
            Query query;

            if (stationFK == null)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    // The using block disposes each loaded image after its query runs.
                    using (ImageFile fileImage = new ImageFile(files[i]))
                    {
                        ImageConverter converter = new ImageConverter();
                        byte[] bytA = (byte[])converter.ConvertTo(fileImage.Image, typeof(byte[]));
                        query = Query.Insert(new[] { field }, new object[] { bytA });
                        CoreServices.QueryExecuter.ExecuteNonQuery(query);
                    }
                }
            }
            else if (!table.IsStationTable())
            {
                for (int i = 0; i < stationIDs.Count; i++)
                {
                    using (ImageFile fileImage = new ImageFile(files[i]))
                    {
                        ImageConverter converter = new ImageConverter();
                        byte[] bytA = (byte[])converter.ConvertTo(fileImage.Image, typeof(byte[]));
                        query = Query.Insert(new[] { stationFK, field }, new object[] { stationIDs[i], bytA });
                        CoreServices.QueryExecuter.ExecuteNonQuery(query);
                    }
                }
            }
            else
            {
                for (int i = 0; i < stationIDs.Count; i++)
                {
                    using (ImageFile fileImage = new ImageFile(files[i]))
                    {
                        ImageConverter converter = new ImageConverter();
                        byte[] bytA = (byte[])converter.ConvertTo(fileImage.Image, typeof(byte[]));
                        query = ((Query)Query.Update(new[] { field }, new object[] { bytA })).Where(Condition.Equal(stationFK, stationIDs[i]));
                        CoreServices.QueryExecuter.ExecuteNonQuery(query);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the station key column: the known station Id for the station table itself, or the
        /// table's station ID field for a related table. Null means the insert branch with no
        /// station key.
        /// </summary>
        private Field GetStationFK()
        {
            Field result = null;

            if (m_selectedTable.IsStationTable())
            {
                result = KnownFields.Station.Id;
            }
            else if (m_selectedTable.IsStationRelatedTable())
            {
                result = m_selectedTable.GetStationIdField();
            }
            else
                result = null;

            return result;
        }
    }
}
