/*
 * Keeps a project's parameter records in step with the exposed fields of the station, sample and
 * result tables, and deletes single parameters together with their analyses.
 * CreateRequiredTableParameters compares the distinct parameter short names of one type with the
 * table's exposed field names, ignoring case. When no parameters of that type exist it creates one
 * for each exposed field; otherwise a mapping dialog lets the user delete, rename or add fields,
 * and parameters are then created for any fields still lacking one. EnforceRequiredParameters runs
 * the sample pass, reloads the project if fields were added, then opens parameter settings if a
 * required parameter is unset. It also resolves where the master chemical list file lives.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Infragistics.Win.SupportDialogs;

using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    using Data = GALMETRA.DataManagement.Data;

    internal class FormsParameterService : GALMETRA.DataManagement.Core.Services.DataService, IFormsParameterService
    {
        #region IFormsParameterService Members
        public string MasterChemicalListDefaultName
        {
            get
            {
                return "ChemicalsList.dmt";
            }
        }

        public string MasterChemicalListDefaultPath
        {
            get
            {
                return Path.Combine(Application.StartupPath, this.MasterChemicalListDefaultName);
            }
        }

        /// <summary>
        /// Uses the user-configured path only when a file exists there; otherwise it falls back to
        /// the default name beside the application executable, without checking that this file
        /// exists.
        /// </summary>
        public string MasterChemicalListPath
        {
            get
            {
                if (File.Exists(GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.MasterChemicalsDatabasePath))
                {
                    return GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.MasterChemicalsDatabasePath;
                }
                else
                {
                    return this.MasterChemicalListDefaultPath;
                }
            }
        }

        /// <summary>
        /// These three public methods differ only in the table and parameter type they pass; result
        /// parameters are matched against the SampleAnalysis table.
        /// </summary>
        public bool CreateRequiredStationParameters(out bool structureChanged)
        {
            return this.CreateRequiredTableParameters(GALMETRA.DataManagement.Core.Data.KnownTables.Station, ParameterType.Station, out structureChanged);
        }

        public bool CreateRequiredSampleParameters(out bool structureChanged)
        {
            return this.CreateRequiredTableParameters(GALMETRA.DataManagement.Core.Data.KnownTables.Sample, ParameterType.Sample, out structureChanged);
        }

        public bool CreateRequiredResultParameters(out bool structureChanged)
        {
            return this.CreateRequiredTableParameters(GALMETRA.DataManagement.Core.Data.KnownTables.SampleAnalysis, ParameterType.Result, out structureChanged);
        }

        /// <summary>
        /// Returns false only when the user cancels the mapping dialog. structureChanged is set
        /// only when new fields were added to the table, which means the caller has to reload the
        /// project before the table can be used.
        /// </summary>
        bool CreateRequiredTableParameters(Data.Table table, ParameterType parameterType, out bool structureChanged)
        {
            structureChanged = false;
            var query = Data.Query.SelectDistinct(Core.Data.KnownFields.Parameter.ShortName).Where(
                    Data.Condition.Equal(Core.Data.KnownFields.Parameter.Type, (int)parameterType)
               );
            var dataTable = base.ExecuteDataTable(query);
            
            // An empty result means this type has no parameters yet, so every exposed field gets
            // one and no dialog is shown.
            if (dataTable?.Rows.Count == 0)
            {
                // We must be creating this table for the first time, so the parameter table should be empty too - add required parameters.
                foreach (Data.Field field in table.Fields)
                {
                    if (field.Exposed)
                    {
                        int? unitId;
                        unitId = null;
                        // A UnitId of zero or less counts as having no unit, so null is passed
                        // instead.
                        if (field.UnitId > 0)
                        {
                            unitId = field.UnitId;
                        }
                        GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.CreateNewParameter(field.Name, field.Alias, field.Description, null, unitId, (int)parameterType, field.DisplayFormat, null, null, null, null, false, null);
                    }
                }
            }
            else
            {
                var paramsInDatabase = dataTable.AsEnumerable().Select(r => r[0].ToString()).ToList();
                var paramsInTable = table.Fields.Where(f => f.Exposed).Select(f => f.Name).ToList();
                // Both differences ignore case under the current culture. For example, if the
                // database holds "pH" and "TDS" and the table exposes "PH" and "Temp", then
                // paramsNotInTable is ["TDS"] and paramsNotInDatabase is ["Temp"].
                var paramsNotInTable = paramsInDatabase.Except(paramsInTable, StringComparer.CurrentCultureIgnoreCase).ToList();
                var paramsNotInDatabase = paramsInTable.Except(paramsInDatabase, StringComparer.CurrentCultureIgnoreCase).ToList();
                
                // The dialog appears only when the database holds parameters with no matching
                // field. If fields merely lack parameters, execution goes straight to creating
                // them below.
                if (paramsNotInTable.Count > 0)
                {
                    using (ParameterFieldMapping pForm = new ParameterFieldMapping(table.Alias, paramsNotInTable,paramsNotInDatabase))
                    {
                        // Cancelling returns before anything is written, so structureChanged stays
                        // false.
                        if (pForm.ShowDialog() != DialogResult.OK)
                        {
                            return false;
                        }

                        if (pForm.ParametersToBeDeleted?.Count > 0)
                        {                            
                            // The delete is limited to the current parameter type, so a parameter
                            // with the same short name but another type is not touched.
                            var deleteParamQuery = Data.Query.DeleteFrom(GALMETRA.DataManagement.Core.Data.KnownTables.Parameter)
                                .Where(
                                Data.Condition.And(Data.Condition.In(Core.Data.KnownFields.Parameter.ShortName, pForm.ParametersToBeDeleted),
                                 Data.Condition.Equal(Core.Data.KnownFields.Parameter.Type, (int)parameterType)));
                            base.ExecuteNonQuery(deleteParamQuery);
                        }

                        if (pForm.FieldsToBeAdded?.Count > 0)
                        {
                            foreach (string fieldName in pForm.FieldsToBeAdded)
                            {
                                // Each field the user asks for is added as a string field and
                                // saved to the template, which is what makes structureChanged
                                // true.
                                var field = table.AddNewField(fieldName, GALMETRA.DataManagement.Data.DataType.String);
                                GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.AddField(field, true);
                            }
                            structureChanged = true;
                        }
                        if (pForm.MappedParameters?.Count > 0)
                        {
                            foreach (MappingParameterField mparam in pForm.MappedParameters)
                            {
                                if (!string.IsNullOrWhiteSpace(mparam.FieldName))
                                {
                                    // Renaming the parameter's short name to the chosen field name
                                    // links the existing parameter to that field. Mappings with a
                                    // blank field name are skipped and keep their old name.
                                    var updateParamQuery = Data.Query.Update(Core.Data.KnownFields.Parameter.ShortName, mparam.FieldName)
                                        .Where(
                                        Data.Condition.And(Data.Condition.Equal(Core.Data.KnownFields.Parameter.ShortName, mparam.Parameter),
                                          Data.Condition.Equal(Core.Data.KnownFields.Parameter.Type, (int)parameterType)));
                                    base.ExecuteNonQuery(updateParamQuery);

                                }
                            }
                        }  
                    }

                    // When no fields were added, the lists are rebuilt from the database, because
                    // deletions and renames may now cover fields that were missing before. When
                    // fields were added, the list from before the dialog is used.
                    if (!structureChanged)
                    {
                        query = Data.Query.SelectDistinct(Core.Data.KnownFields.Parameter.ShortName).Where(
                            Data.Condition.Equal(Core.Data.KnownFields.Parameter.Type, (int)parameterType)
                        );
                        dataTable = base.ExecuteDataTable(query);
                        paramsInDatabase = dataTable.AsEnumerable().Select(r => r[0].ToString()).ToList();
                        paramsInTable = table.Fields.Where(f => f.Exposed).Select(f => f.Name).ToList();
                        paramsNotInDatabase = paramsInTable.Except(paramsInDatabase, StringComparer.CurrentCultureIgnoreCase).ToList();
                    }
                }

                if (paramsNotInDatabase.Count > 0)
                {
                    foreach (var fieldName in paramsNotInDatabase)
                    {
                        // The field is looked up by name. Every name here comes from this table's
                        // exposed fields.
                        var field = table[fieldName];
                        int? unitId;
                        unitId = null;
                        if (field.UnitId > 0)
                        {
                            unitId = field.UnitId;
                        }
                        GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.CreateNewParameter(field.Name, field.Alias, field.Description, null, unitId, (int)parameterType, field.DisplayFormat, null, null, null, null, false, null);
                    }
                }
                
            }
            return true;
        }

        /// <summary>
        /// Counts the analyses that reference the parameter, and uses that count to pick which
        /// prompt to show. The count is queried even when prompts are off.
        /// </summary>
        public bool DeleteParameter(IParameter parameter, bool showPrompts)
        {
            var query = Data.Query.Select(Data.Function.Count(Core.Data.KnownFields.SampleAnalysis.Id)).Where(
                    Data.Condition.Equal(Core.Data.KnownFields.SampleAnalysis.ParameterId, parameter.Id));
            int count = Convert.ToInt32(base.ExecuteScalar(query));
            if (showPrompts)
            {
                DialogResult ans = DialogResult.None;
                if (count > 0)
                {

                    // This prompt is used when analyses exist, since deleting the parameter also
                    // removes its analyses.
                    ans = Messaging.ShowYesNoMessage(Properties.Resources.ConfirmDeleteAnalyses, false);
                }
                else
                {
                    ans = Messaging.ShowYesNoMessage(Properties.Resources.ConfirmDeleteParameter, false);
                }
                // Any answer other than Yes, including closing the message, leaves the data
                // unchanged and returns false.
                if (ans != DialogResult.Yes)
                {
                    return false;
                }
            }
            // The analyses are deleted before the parameter row, so that no analysis is left
            // referring to a parameter that has been removed.
            query = Data.Query.DeleteFrom(GALMETRA.DataManagement.Core.Data.KnownTables.SampleAnalysis).Where(
                Data.Condition.Equal(Core.Data.KnownFields.SampleAnalysis.ParameterId, parameter.Id)
                );
            base.ExecuteNonQuery(query);

            query = Data.Query.DeleteFrom(GALMETRA.DataManagement.Core.Data.KnownTables.Parameter).Where(
                Data.Condition.Equal(Core.Data.KnownFields.Parameter.Id, parameter.Id)
                );
            base.ExecuteNonQuery(query);

            return true;
        }

        public bool EnforceRequiredParameters()
        {
            // Without the chemistry feature there is nothing to enforce, so the check counts as
            // passed.
            if (!GALMETRA.DataManagement.Core.Licensing.Instance.ChemistryFeatureAvailable())
            {
                return true;
            }

            
            bool result;
            bool structureChanged;
            // Only sample parameters are reconciled here. The call goes through
            // ChemistryServices.Parameter rather than this instance.
            result = ChemistryServices.Parameter.CreateRequiredSampleParameters(out structureChanged);
            // A structure change takes precedence over the result. The user is told, the project
            // is reloaded, and false is returned so the caller stops working with the outdated
            // table.
            if (structureChanged)
            {
                Messaging.ShowInformationMessage(Properties.Resources.MessageTemplateChangedReloadProject);
                GALMETRA.DataManagement.Core.Services.CoreServices.Project.ReloadProject();
                return false;
            }
            else
            {
                if (!result)
                {
                    return false;
                }
            }

            bool allSet = true;
            // A null entry counts as a required parameter that has not been assigned. One null is
            // enough to make the settings step below necessary.
            foreach (var param in KnownParameters.GetRequiredParameters())
            {
                if (param == null)
                {
                    allSet = false;
                    break;
                }
            }

            if (allSet)
            {
                return true;
            }

            // Opens the parameter settings page so the user can assign the missing parameters. The
            // list is then fetched again, and if any entry is still null the method returns false.
            GALMETRA.DataManagement.Core.Services.CoreServices.Project.ShowSettings(Constants.ProjectSettings.ParameterSettings);

            foreach (var param in KnownParameters.GetRequiredParameters())
            {
                if (param == null)
                {
                    return false;
                }
            }
            
            return true;
        }

        #endregion
    }
}
