/*
 * Reads and writes chemistry parameter definitions and parameter groups in the project database,
 * building its queries with the Query/Condition builder and mapping the rows into Parameter and
 * ParameterGroup objects. Fixed groups such as measured, ions or standards are rebuilt in code on
 * every request, and their members come from GetParameterGroupTable, which chooses a filter from
 * the group type. User groups are stored in the ParameterGroup table, with their members in
 * ParameterGroupParameters. Save and DeleteGroup change those tables and then raise
 * ParameterGroupListUpdatedListUpdated. Automatic groups hold an AutoField/AutoValue pair and gain
 * every parameter analysed in samples whose matching column holds that value. Most read paths pass
 * through DataRowToParameter, which resolves units through UnitManager or the projection service.
 */
namespace GALMETRA.DataManagement.Chemistry.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.ComponentModel;

    using GALMETRA.Common;
    using GALMETRA.DataManagement.Chemistry.Constants;
    using GALMETRA.DataManagement.Chemistry.Data;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;

    using GALMETRA.DataManagement.Core.Properties;

    using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;

    using GALMETRA.DataManagement.Core.Units;
    
    /// <summary>
    /// Builds on DataService, whose ExecuteDataTable, ExecuteNonQuery, ExecuteScalar and
    /// transaction calls every method here relies on. Apart from the projection service and the
    /// event's subscribers, no state is kept between calls, so each group or parameter handed out
    /// is built again from the database.
    /// </summary>
    public class ParameterService : DataService, IParameterService
    {
        /// <summary>
        /// Read only in DataRowToParameter, where station X and Y parameters take the unit of the
        /// current projected coordinate system instead of the unit found from their stored unit id.
        /// </summary>
        private IProjectionService _projectionService;

        /// <summary>
        /// The projection service is kept for the life of the service and is only read later, when
        /// station X and Y rows are mapped.
        /// </summary>
        public ParameterService(IDatabaseAccessor databaseAccessor, IProjectionService projectionService)
            : base(databaseAccessor)
        {
            this._projectionService = projectionService;
        }

        /// <summary>
        /// Raised with empty EventArgs after Save and after DeleteGroup so that listeners can
        /// refresh their group lists; UpdateAutoGroup raises it only when told to commit, because
        /// it then goes through Save.
        /// </summary>
        public event EventHandler ParameterGroupListUpdatedListUpdated;

        /// <summary>
        /// Gets field definitions for the "Stations" table.
        /// </summary>
        private List<string> StationFields =>
            GALMETRA.DataManagement.Core.Data.KnownTables.Station.Fields.Select(oo => oo.Name).ToList();

        /// <summary>
        /// Gets field definitions for the "Samples" table.
        /// </summary>
        private List<string> SampleFields =>
            GALMETRA.DataManagement.Core.Data.KnownTables.Sample.Fields.Select(oo => oo.Name).ToList();

        /// <summary>
        /// Convert Data.Table to BindingList.Parameters
        /// </summary>
        /// <param name="parameters">Table of Parameters and options</param>
        /// <returns></returns>
        private BindingList<IParameter> ConvertToParameterList(DataTable parameters)
        {
            // Starts as an empty list, so a null table yields an empty BindingList rather than
            // null and callers can bind the result directly.
            List<IParameter> tempParameterCollection = new List<IParameter>();
            if (parameters == null)
            {
                return new BindingList<IParameter>(tempParameterCollection);
            }
            
            // Makes one parameter per row, in the order the query returned them; a row marked
            // deleted still adds a Parameter that holds only default values, as DataRowToParameter
            // returns it unfilled.
            foreach (DataRow row in parameters.Rows)
            {
                IParameter tempParameter = this.DataRowToParameter(row);
                tempParameterCollection.Add(tempParameter);
            }

            return new BindingList<IParameter>(tempParameterCollection);
        }

        /// <summary>
        /// GetParameterGroupTable adds no filter for the AllParameters type, so this group holds
        /// every row of the Parameter table, joined with its natural range and unit short name.
        /// </summary>
        private ParameterGroup AllParametersGroup()
        {
            ParameterGroup allParametersGroup = new ParameterGroup();
            allParametersGroup.Id = ParameterGroupFixedIds.AllParameters;
            allParametersGroup.GroupType = ParameterGroupType.AllParameters;
            allParametersGroup.GroupName = Resources.AllParametersGroupName;
            // CategoryID 7 and OrderID 0 are set the same way on every fixed group built by the
            // methods below; FieldParametersGroup leaves both at the ParameterGroup defaults.
            allParametersGroup.CategoryID = 7;
            allParametersGroup.OrderID = 0;
            // The lambda captures this group variable, so each later reload replaces the same
            // group's collection with a fresh query result for its type rather than building a new
            // group.
            allParametersGroup.ReloadAction = () =>
            {
                allParametersGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(allParametersGroup));
            };
            // ReloadParameterCollection is called before the group is returned, so building the
            // group already runs the member query once.
            allParametersGroup.ReloadParameterCollection();
            return allParametersGroup;
        }

        /// <summary>
        /// Members are Parameter rows whose Type column equals 0, as chosen by the Measured branch
        /// of GetParameterGroupTable.
        /// </summary>
        private ParameterGroup MeasuredParametersGroup()
        {
            ParameterGroup measuredParametersGroup = new ParameterGroup();
            measuredParametersGroup.Id = ParameterGroupFixedIds.Measured;
            measuredParametersGroup.GroupType = ParameterGroupType.Measured;
            measuredParametersGroup.GroupName = Resources.MeasuredParametersGroupName;
            measuredParametersGroup.CategoryID = 7;
            measuredParametersGroup.OrderID = 0;
            measuredParametersGroup.ReloadAction = () =>
            {
                measuredParametersGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(measuredParametersGroup));
            };
            measuredParametersGroup.ReloadParameterCollection();
            return measuredParametersGroup;
        }

        /// <summary>
        /// Members are Parameter rows whose Type column equals 3, as chosen by the Modeled branch
        /// of GetParameterGroupTable.
        /// </summary>
        private ParameterGroup ModeledParametersGroup()
        {
            ParameterGroup modeledParametersGroup = new ParameterGroup();
            modeledParametersGroup.Id = ParameterGroupFixedIds.Modeled;
            modeledParametersGroup.GroupType = ParameterGroupType.Modeled;
            modeledParametersGroup.GroupName = Resources.ModeledParametersGroupName;
            modeledParametersGroup.CategoryID = 7;
            modeledParametersGroup.OrderID = 0;
            modeledParametersGroup.ReloadAction = () =>
            {
                modeledParametersGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(modeledParametersGroup));
            };
            modeledParametersGroup.ReloadParameterCollection();
            return modeledParametersGroup;
        }

        /// <summary>
        /// Members are type 0 parameters that appear at least once as a parameter id in
        /// SampleAnalysis; GetAllUnmeasuredParameters returns the rest of the type 0 parameters.
        /// </summary>
        private ParameterGroup AnalyzedParametersGroup()
        {
            ParameterGroup analyzedGroup = new ParameterGroup();
            analyzedGroup.Id = ParameterGroupFixedIds.Analyzed;
            analyzedGroup.GroupType = ParameterGroupType.Analyzed;
            analyzedGroup.GroupName = Resources.AnalyzedParametersGroupName;
            analyzedGroup.CategoryID = 7;
            analyzedGroup.OrderID = 0;
            analyzedGroup.ReloadAction = () =>
            {
                analyzedGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(analyzedGroup));
            };
            analyzedGroup.ReloadParameterCollection();
            return analyzedGroup;
        }

        /// <summary>
        /// Members are type 0 parameters with a valency above zero; with the rows
        /// CreateRequiredMeasuredParameters writes, Na (valency 1) is a member, while Cl (-1) and
        /// SiO2 (0) are not.
        /// </summary>
        private ParameterGroup CationsParametersGroup()
        {
            ParameterGroup pGroup = new ParameterGroup();
            pGroup.Id = ParameterGroupFixedIds.Cations;
            pGroup.GroupType = ParameterGroupType.Cations;
            pGroup.GroupName = Resources.CationsGroupName;
            pGroup.CategoryID = 7;
            pGroup.OrderID = 0;
            pGroup.ReloadAction = () =>
                {
                    pGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(pGroup));
                };
            pGroup.ReloadParameterCollection();
            return pGroup;
        }

        /// <summary>
        /// Members are type 0 parameters with a negative valency, for example SO4 at -2 or HCO3 at
        /// -1.
        /// </summary>
        private ParameterGroup AnionsParametersGroup()
        {
            ParameterGroup pGroup = new ParameterGroup();
            pGroup.Id = ParameterGroupFixedIds.Anions;
            pGroup.GroupType = ParameterGroupType.Anions;
            pGroup.GroupName = Resources.AnionsGroupName;
            pGroup.CategoryID = 7;
            pGroup.OrderID = 0;
            pGroup.ReloadAction = () =>
                {
                    pGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(pGroup));
                };
            pGroup.ReloadParameterCollection();
            return pGroup;
        }

        /// <summary>
        /// Members are type 0 parameters with a nonzero valency, so this group is the union of the
        /// cation and anion groups; a valency of exactly 0, as for SiO2, keeps a parameter out of
        /// all three.
        /// </summary>
        private ParameterGroup IonsParametersGroup()
        {
            ParameterGroup pGroup = new ParameterGroup();
            pGroup.Id = ParameterGroupFixedIds.Ions;
            pGroup.GroupType = ParameterGroupType.Ions;
            pGroup.GroupName = Resources.IonsGroupName;
            pGroup.CategoryID = 7;
            pGroup.OrderID = 0;
            pGroup.ReloadAction = () =>
                {
                    pGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(pGroup));
                };
            pGroup.ReloadParameterCollection();
            return pGroup;
        }

        /// <summary>
        /// Unlike the other fixed groups, the members come from
        /// KnownParameters.GetRequiredParameters and not from a query here; the Required branch of
        /// GetParameterGroupTable, which filters on ParameterNames.Required, is not used by this
        /// group.
        /// </summary>
        private ParameterGroup RequiredParametersGroup()
        {
            ParameterGroup requiredParametersGroup = new ParameterGroup();
            requiredParametersGroup.Id = ParameterGroupFixedIds.Required;
            requiredParametersGroup.GroupType = ParameterGroupType.Required;
            requiredParametersGroup.GroupName = Resources.RequiredGroupName;
            requiredParametersGroup.CategoryID = 7;
            requiredParametersGroup.OrderID = 0;
            // The collection is filled directly and ReloadParameterCollection is never called, so
            // the reload action only matters when a caller asks for a reload later.
            requiredParametersGroup.ParameterCollection = new BindingList<IParameter>(
                KnownParameters.GetRequiredParameters());
            requiredParametersGroup.ReloadAction = () =>
            {
                requiredParametersGroup.ParameterCollection = new BindingList<IParameter>(
                    KnownParameters.GetRequiredParameters());
            };

            return requiredParametersGroup;
        }

        /// <summary>
        /// Members are the parameters referenced by at least one WaterQualityStandardItem row, as
        /// chosen by the Standards branch of GetParameterGroupTable.
        /// </summary>
        private ParameterGroup StandardParametersGroup()
        {
            ParameterGroup standardParametersGroup = new ParameterGroup();
            standardParametersGroup.Id = ParameterGroupFixedIds.Standard;
            standardParametersGroup.GroupType = ParameterGroupType.Standards;
            standardParametersGroup.GroupName = Resources.StandardGroupName;
            standardParametersGroup.CategoryID = 7;
            standardParametersGroup.OrderID = 0;
            standardParametersGroup.ReloadAction = () =>
            {
                standardParametersGroup.ParameterCollection = this.ConvertToParameterList(
                    this.GetParameterGroupTable(standardParametersGroup));
            };
            standardParametersGroup.ReloadParameterCollection();

            return standardParametersGroup;
        }

        /// <summary>
        /// No ReloadAction is set; the members are the currently active functions from
        /// Functions.Instance, each added as a parameter, and GetParametersByType hands out this
        /// same collection for the Calculated type.
        /// </summary>
        private ParameterGroup CalculatedParametersGroup()
        {
            ParameterGroup calculatedParametersGroup = new ParameterGroup();
            calculatedParametersGroup.Id = ParameterGroupFixedIds.Calculated;
            calculatedParametersGroup.GroupType = ParameterGroupType.Calculated;
            calculatedParametersGroup.GroupName = Resources.CalculatedParametersGroupName;
            calculatedParametersGroup.CategoryID = 7;

            calculatedParametersGroup.OrderID = 0;
            calculatedParametersGroup.ParameterCollection = new BindingList<IParameter>();
            // Each call takes a new snapshot of the active functions, so functions switched on or
            // off later only show up in a group built after the change.
            foreach (var function in Functions.Instance.GetActiveFunctions())
            {
                calculatedParametersGroup.ParameterCollection.Add(function);
            }

            return calculatedParametersGroup;
        }

        /// <summary>
        /// Members are parameters whose IsCalculatable flag is true, whatever their type.
        /// </summary>
        private ParameterGroup UserCalculatedParametersGroup()
        {
            ParameterGroup userCalculatedParametersGroup = new ParameterGroup();
            userCalculatedParametersGroup.Id = ParameterGroupFixedIds.UserCalculated;
            userCalculatedParametersGroup.GroupType = ParameterGroupType.UserCalculated;
            userCalculatedParametersGroup.GroupName = Resources.UserCalculatedParametersGroupName;
            userCalculatedParametersGroup.CategoryID = 7;
            userCalculatedParametersGroup.OrderID = 0;
            // The empty collection is replaced by the reload below; it only guarantees that
            // ParameterCollection is never null while the action is being set.
            userCalculatedParametersGroup.ParameterCollection = new BindingList<IParameter>();
            userCalculatedParametersGroup.ReloadAction = () =>
            {
                userCalculatedParametersGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(userCalculatedParametersGroup));
            };
            userCalculatedParametersGroup.ReloadParameterCollection();
            return userCalculatedParametersGroup;
        }

        /// <summary>
        /// Returns the highest Id in ParameterGroup; AddGroup calls it inside its transaction right
        /// after inserting, to learn the id of the new row; for example, with stored ids 2, 5 and 9
        /// it returns 9.
        /// </summary>
        private int GetLastParameterGroupId()
        {
            Query query = Query.Select(Function.Max(KnownFields.ParameterGroup.Id));
            var scalarValue = this.ExecuteScalar(query);

            // You expect at least one record
            if (scalarValue == null || scalarValue == DBNull.Value)
            {
                // MAX over an empty table yields null or DBNull, and in that case 1 is returned as
                // the fallback.
                return 1;
            }
            
            // Convert.ToInt32 copes with whatever numeric type the provider returns for the
            // aggregate.
            return Convert.ToInt32(scalarValue);
        }

        /// <summary>
        /// Inserts the group row and then its membership rows inside one transaction; if anything
        /// throws, both are rolled back and the exception is passed on, so a failed membership
        /// insert also removes the new group row.
        /// </summary>
        private void AddGroup(ParameterGroup group)
        {
            try
            {
                this.BeginTransaction();
                Field[] fields = new Field[]
                {
                    KnownFields.ParameterGroup.Name,
                    KnownFields.ParameterGroup.AutoField,
                    KnownFields.ParameterGroup.AutoValue
                };

                Object[] values = new Object[]
                {
                    group.GroupName,                    
                    group.AutoField,
                    group.AutoValue
                };

                Query query = Query.Insert(fields, values);
                // Membership is written only when the insert reports an affected row; the group's
                // Id is replaced with the maximum id first, so InsertParameters links its rows to
                // the group just added.
                if (this.ExecuteNonQuery(query) > 0)
                {
                    group.Id = this.GetLastParameterGroupId();
                    this.InsertParameters(group);
                }

                this.CommitTransaction();
            }
            catch (Exception)
            {
                // Rolls back before rethrowing; the bare throw keeps the original stack trace for
                // the caller.
                this.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Rewrites the name and auto columns of the row with this Id, then replaces the membership
        /// as a whole; for example, a group stored with three members and saved with two has three
        /// rows deleted and two inserted.
        /// </summary>
        private void UpdateGroup(ParameterGroup group)
        {
            try
            {
                Field[] fields = new Field[]
                {
                       KnownFields.ParameterGroup.Name,
                       KnownFields.ParameterGroup.AutoField,
                       KnownFields.ParameterGroup.AutoValue
                };

                Object[] values = new Object[]
                {
                        group.GroupName,
                        group.AutoField,
                        group.AutoValue
                };

                // Update group name
                this.BeginTransaction();
                // The field and value arrays are built before the transaction starts, while the
                // update, delete and reinsert all run inside it, so a failed reinsert leaves the
                // earlier membership in place after rollback.
                var query = Query.Update(fields, values).Where(Condition.Equal(KnownFields.ParameterGroup.Id, group.Id));
                this.ExecuteNonQuery(query);

                // Update group items
                // simply delete items and reinsert
                this.ExecuteNonQuery(
                    Query.DeleteFrom(KnownTables.ParameterGroupParameters).Where(Condition.Equal(KnownFields.ParameterGroupParameters.GroupId, group.Id)));
                // Must run after the delete, or the new rows would sit next to the old ones and
                // members would be doubled.
                this.InsertParameters(group);

                this.CommitTransaction();
            }
            catch (Exception)
            {
                this.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// An Id of -1 marks a group that has never been stored; any other Id is treated as an
        /// existing row and updated. The event is raised only when the add or update returns
        /// without throwing.
        /// </summary>
        public void Save(ParameterGroup group)
        {
            // A new group
            if (group.Id == -1)
            {
                this.AddGroup(group);
            }
            else
            {
                this.UpdateGroup(group);
            }

            // The event fires once per Save, including each automatic group saved by
            // UpdateAllAutoGroups.
            this.ParameterGroupListUpdatedListUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Only ParameterCollection is set; Id and the names keep the ParameterGroup defaults, and
        /// Save treats the group as new only when its Id is -1.
        /// </summary>
        public ParameterGroup NewGroup()
        {
            return new ParameterGroup()
            {
                ParameterCollection = new BindingList<IParameter>()
            };
        }

        /// <summary>
        /// Matches AutoField against field.Name and AutoValue against value; if several rows match,
        /// only the first one returned is used, and null means that no automatic group exists for
        /// the pair.
        /// </summary>
        public ParameterGroup GetAutoGroup(Field field, string value)
        {
            Query queryGroup = Query.SelectAllFrom(KnownTables.ParameterGroup).Where(
                Condition.Equal(KnownFields.ParameterGroup.AutoField, field.Name),
                Condition.Equal(KnownFields.ParameterGroup.AutoValue, value));
            DataTable dataTableGroup = this.ExecuteDataTable(queryGroup);
            if (dataTableGroup.Rows.Count == 0)
            {
                return null;
            }

            // DataRowToParameterGroup also loads the stored members, so the returned group already
            // holds its saved parameters.
            return this.DataRowToParameterGroup(dataTableGroup.Rows[0]);
        }

        /// <summary>
        /// Adds to the group every parameter analysed in SampleAnalysis rows whose AutoField column
        /// equals AutoValue; a blank AutoField leaves the group untouched. Parameters are only ever
        /// added here, never removed.
        /// </summary>
        public void UpdateAutoGroup(ParameterGroup parameterGroup, bool commit)
        {
            if (parameterGroup.AutoField == null || string.IsNullOrWhiteSpace(parameterGroup.AutoField))
            {
                return;
            }

            // The column to compare is looked up by name on the SampleAnalysis table, so AutoField
            // must name one of its columns for the query to work.
            Query queryParameters = Query
                .SelectDistinct(KnownFields.SampleAnalysis.ParameterId)
                .Where(Condition.Equal(KnownTables.SampleAnalysis[parameterGroup.AutoField], parameterGroup.AutoValue));

            DataTable dataTableParameters = this.ExecuteDataTable(queryParameters);
            foreach (DataRow row in dataTableParameters.Rows)
            {
                // Each id is loaded with GetParameter(int), which builds a new instance, so
                // whether Contains recognises an existing member depends on how the parameter type
                // defines equality; for example, with analyses for parameters 4 and 7 and a group
                // already holding 4, only 7 should be added.
                IParameter parameter = this.GetParameter(Convert.ToInt32(row[0]));
                if (parameterGroup.ParameterCollection.Contains(parameter) == false)
                {
                    parameterGroup.ParameterCollection.Add(parameter);
                }
            }

            // With commit false the additions stay only in memory; with true they go through Save,
            // which rewrites the stored membership and raises the update event.
            if (commit)
            {
                this.Save(parameterGroup);
            }
        }

        /// <summary>
        /// Takes every group whose AutoField and AutoValue are both non-null, rebuilds it from its
        /// row together with its stored members, extends it and saves it, so N automatic groups
        /// cause N saves and N events.
        /// </summary>
        public void UpdateAllAutoGroups()
        {
            Query queryAutoGroups = Query.SelectAllFrom(KnownTables.ParameterGroup).Where(Condition.NotNull(KnownFields.ParameterGroup.AutoField), Condition.NotNull(KnownFields.ParameterGroup.AutoValue));
            DataTable dataTableGroup = this.ExecuteDataTable(queryAutoGroups);
            foreach (DataRow rowGroup in dataTableGroup.Rows)
            {
                ParameterGroup parameterGroup = this.DataRowToParameterGroup(rowGroup);
                if (parameterGroup != null)
                {
                    this.UpdateAutoGroup(parameterGroup, true);
                }
            }
        }

        /// <summary>
        /// Deletes the membership rows before the group row, so that no ParameterGroupParameters
        /// row is left pointing at the removed id, and then raises the update event.
        /// </summary>
        public void DeleteGroup(int groupId)
        {
            this.ExecuteNonQuery(Query.DeleteFrom(KnownTables.ParameterGroupParameters).Where(Condition.Equal(KnownFields.ParameterGroupParameters.GroupId, groupId)));
            this.ExecuteNonQuery(Query.DeleteFrom(KnownTables.ParameterGroup).Where(Condition.Equal(KnownFields.ParameterGroup.Id, groupId)));
            this.ParameterGroupListUpdatedListUpdated?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Each flag set in groups adds one group, built fresh and usually with its own query; for
        /// example, Cations | Anions returns two groups, cations first. The User flag adds one
        /// group for each ParameterGroup row, automatic groups included.
        /// </summary>
        public List<ParameterGroup> GetParametersGroupList(
            ParameterGroupType groups = ParameterGroupType.All)
        {
            List<ParameterGroup> parameterGroups = new List<ParameterGroup>();

            // DO NOT ADD "All Parameters". Add it to the bottom at the end of this 
            // method. Otherwise, it will show up in alphabetical order.

            // Add predefined group "Analyzed Parameters"
            if (groups.HasFlag(ParameterGroupType.Analyzed))
            {
                parameterGroups.Add(this.AnalyzedParametersGroup());
            }

            // Add predefined group "Measured Parameters"
            if (groups.HasFlag(ParameterGroupType.Measured))
            {
                parameterGroups.Add(this.MeasuredParametersGroup());
            }

            // Add predefined group "Modeled Parameters"
            if (groups.HasFlag(ParameterGroupType.Modeled))
            {
                parameterGroups.Add(this.ModeledParametersGroup());
            }

            // Add predefined Cations group
            if (groups.HasFlag(ParameterGroupType.Cations))
            {
                parameterGroups.Add(this.CationsParametersGroup());
            }

            // Add predefined Anions group
            if (groups.HasFlag(ParameterGroupType.Anions))
            {
                parameterGroups.Add(this.AnionsParametersGroup());
            }

            // Add predefined Ions group
            if (groups.HasFlag(ParameterGroupType.Ions))
            {
                parameterGroups.Add(this.IonsParametersGroup());
            }

            // Add predefined Calculated group
            if (groups.HasFlag(ParameterGroupType.Calculated))
            {
                parameterGroups.Add(this.CalculatedParametersGroup());
            }

            // Add predefined Required group
            if (groups.HasFlag(ParameterGroupType.Required))
            {
                parameterGroups.Add(this.RequiredParametersGroup());
            }

            // Add predefined Standards group
            if (groups.HasFlag(ParameterGroupType.Standards))
            {
                parameterGroups.Add(this.StandardParametersGroup());
            }

            // Add predefined User Functions group
            if (groups.HasFlag(ParameterGroupType.UserCalculated))
            {
                parameterGroups.Add(this.UserCalculatedParametersGroup());
            }

            // Add user defined groups
            if (groups.HasFlag(ParameterGroupType.User))
            {
                // User groups are appended in whatever order the table returns them, since no
                // ordering is asked for.
                Query queryAll = Query.SelectAllFrom(KnownTables.ParameterGroup);
                DataTable dataTableAll = this.ExecuteDataTable(queryAll);
                foreach (DataRow row in dataTableAll.Rows)
                {
                    parameterGroups.Add(this.DataRowToParameterGroup(row));
                }
            }

            // The sample, station and result fields, each as one group.
            if (groups.HasFlag(ParameterGroupType.Sample))
            {
                // The field groups use the fixed ids -20, -21 and -22 and literal names rather
                // than resource strings; their members come from the delegate passed in, which is
                // called again on every reload.
                parameterGroups.Add(this.FieldParametersGroup(ParameterGroupType.Sample, "Sample fields", -20, this.GetSampleParameters));
            }
            if (groups.HasFlag(ParameterGroupType.Station))
            {
                parameterGroups.Add(this.FieldParametersGroup(ParameterGroupType.Station, "Station fields", -21, this.GetStationParameters));
            }
            if (groups.HasFlag(ParameterGroupType.Result))
            {
                parameterGroups.Add(this.FieldParametersGroup(ParameterGroupType.Result, "Result fields", -22, this.GetResultParameters));
            }

            // DO NOT REMOVE THIS, put this one as the last item. Otherwise it will show up
            // in alphabetical order (tested).
            if (groups.HasFlag(ParameterGroupType.AllParameters))
            {
                parameterGroups.Add(this.AllParametersGroup());
            }

            return parameterGroups;
        }

        /// <summary>
        /// Generic builder for groups whose members come from a delegate; the delegate's list is
        /// wrapped in a new BindingList on each reload, and CategoryID and OrderID are left unset.
        /// </summary>
        private ParameterGroup FieldParametersGroup(ParameterGroupType type, string name, int id, Func<IList<IParameter>> parameters)
        {
            ParameterGroup group = new ParameterGroup { Id = id, GroupType = type, GroupName = name };
            group.ReloadAction = () => group.ParameterCollection = new BindingList<IParameter>(parameters());
            group.ReloadParameterCollection();
            return group;
        }

        /// <summary>
        /// Reads Name, AutoField, AutoValue and ID by column name; AutoField and AutoValue stay
        /// unset when the column is DBNull, which is how UpdateAutoGroup recognises a group that is
        /// not automatic.
        /// </summary>
        private ParameterGroup DataRowToParameterGroup(DataRow row)
        {
            ParameterGroup parameterGroup = new ParameterGroup();
            parameterGroup.GroupName = row["Name"].ToString();

            if (row["AutoField"] != DBNull.Value)
            {
                parameterGroup.AutoField = row["AutoField"].ToString();
            }

            if (row["AutoValue"] != DBNull.Value)
            {
                parameterGroup.AutoValue = row["AutoValue"].ToString();
            }

            parameterGroup.Id = Convert.ToInt32(row["ID"]);
            // GroupType is not assigned here, so which branch of GetParameterGroupTable this
            // reload takes depends on the default type of a new ParameterGroup; the User branch is
            // the one that filters by membership.
            parameterGroup.ReloadAction = () =>
                {
                    parameterGroup.ParameterCollection = this.ConvertToParameterList(this.GetParameterGroupTable(parameterGroup));
                };
            parameterGroup.ReloadParameterCollection();
            return parameterGroup;
        }

        public DataTable GetParameterGroupTable(ParameterGroup group)
        {
            // Subquery of natural ranges only, meaning rows with a nonzero IsNatural; it is joined
            // below so that every parameter row gains Max and Min columns, which
            // DataRowToParameter reads as the natural range.
            Query querySelectParameterRanges = Query.Select(KnownFields.ParameterRanges.Max, KnownFields.ParameterRanges.Min, KnownFields.ParameterRanges.ParameterId).Where(
                Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, new Constant(0)));
            // Left joins keep parameters that have no natural range or no unit; for those rows
            // Max, Min and unitshortname come back as DBNull. The alias gives the unit column a
            // known name for the reorder at the end.
            Query queryParameter = Query.SelectAllFrom(KnownTables.Parameter)
                .Select(querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.Max], querySelectParameterRanges[KnownFields.ParameterRanges.Min])
                .Select(KnownFields.Unit.ShortName.As("unitshortname"))
                .LeftJoin(KnownFields.Parameter.Id, querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.ParameterId])
                .LeftJoin(KnownTables.Parameter, KnownTables.Unit, Condition.Equal(KnownFields.Parameter.UnitId, KnownFields.Unit.Id));
            // Each group type adds its own filter; types with no branch, AllParameters, Sample,
            // Station and Result among them, fall through with no condition and return every
            // parameter.
            if (group.GroupType == ParameterGroupType.Measured)
            {
                queryParameter.Where(Condition.Equal(KnownFields.Parameter.Type, 0));
            }
            else if (group.GroupType == ParameterGroupType.Modeled)
            {
                queryParameter.Where(Condition.Equal(KnownFields.Parameter.Type, 3));
            }
            else if (group.GroupType == ParameterGroupType.UserCalculated)
            {
                // Only the IsCalculatable flag is tested, so a calculatable parameter of any type
                // qualifies.
                queryParameter.Where(Condition.Equal(KnownFields.Parameter.IsCalculatable, true));
            }
            else if (group.GroupType == ParameterGroupType.Analyzed)
            {
                // Both conditions are passed in one Where call: type 0 and at least one
                // SampleAnalysis row, which makes Analyzed a subset of Measured.
                queryParameter.Where(
                    Condition.Equal(KnownFields.Parameter.Type, 0),
                    Condition.In(KnownFields.Parameter.Id, Query.SelectDistinct(KnownFields.SampleAnalysis.ParameterId)));
            }
            else if (group.GroupType == ParameterGroupType.Cations)
            {
                // Valency decides the sign test, with cations above zero, anions below and ions
                // anything but zero; all three also require type 0.
                queryParameter.Where(
                    Condition.Equal(KnownFields.Parameter.Type, 0),
                    Condition.Greater(KnownFields.Parameter.Valency, 0));
            }
            else if (group.GroupType == ParameterGroupType.Anions)
            {
                queryParameter.Where(
                     Condition.Equal(KnownFields.Parameter.Type, 0),
                     Condition.Less(KnownFields.Parameter.Valency, 0));
            }
            else if (group.GroupType == ParameterGroupType.Ions)
            {
                queryParameter.Where(
                    Condition.Equal(KnownFields.Parameter.Type, 0),
                    Condition.NotEqual(KnownFields.Parameter.Valency, 0));
            }
            else if (group.GroupType == ParameterGroupType.Calculated)
            {
                // Replaces the whole query with the active rows of the Function table and returns
                // early under the name SYS_Function, before the column reorder further down.
                queryParameter = Query.SelectAllFrom(KnownTables.Function).Where(
                   Condition.Equal(KnownFields.Function.Active, 1));
                DataTable table = this.ExecuteDataTable(queryParameter);
                table.TableName = "SYS_Function";
                return table;
            }
            else if (group.GroupType == ParameterGroupType.Standards)
            {
                // Any parameter referenced by at least one standard item qualifies, however many
                // standards use it.
                queryParameter.Where(Condition.In(
                    KnownFields.Parameter.Id,
                    Query.SelectDistinct(KnownFields.WaterQualityStandardItem.ParameterId.As("StandardParameter"))));
            }
            else if (group.GroupType == ParameterGroupType.Required)
            {
                // Compares the Key column with the names in ParameterNames.Required, each boxed to
                // object to form the IN list.
                queryParameter.Where(Condition.In(KnownFields.Parameter.Key, GALMETRA.DataManagement.Chemistry.Data.ParameterNames.Required.Select(el => (object)el).ToList()));
            }
            else if (group.GroupType == ParameterGroupType.User)
            {
                // Members are read from ParameterGroupParameters for group.Id; the result comes
                // back in database order, not in the order in which members were added.
                Query queryParametersGroupParameter = Query.Select(
                    KnownFields.ParameterGroupParameters.ParameterId).Where(Condition.Equal(
                                                KnownFields.ParameterGroupParameters.GroupId, group.Id));
                queryParameter.Where(Condition.In(KnownFields.Parameter.Id, queryParametersGroupParameter));
            }

            DataTable result = this.ExecuteDataTable(queryParameter);
            result.TableName = "Parameter";

            // Moves the joined unit short name to the last column so that the Parameter table's
            // own columns come first; every path that reaches this line selected the alias, so the
            // column is present.
            result.Columns["unitshortname"].SetOrdinal(result.Columns.Count - 1);
            return result;
        }

        /// <summary>
        /// Gets a list of all parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetAllParameters()
        {
            // Same natural-range subquery as GetParameterGroupTable, but with no unit join, so the
            // result has no unitshortname column.
            Query querySelectParameterRanges = Query.Select(KnownFields.ParameterRanges.Max, KnownFields.ParameterRanges.Min, KnownFields.ParameterRanges.ParameterId).Where(
                Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));
            
            Query queryParameters = Query.SelectAllFrom(KnownTables.Parameter)
                .Select(querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.Max], querySelectParameterRanges[KnownFields.ParameterRanges.Min])
                .LeftJoin(KnownFields.Parameter.Id, querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.ParameterId]);

            DataTable dataTable = this.ExecuteDataTable(queryParameters);

            // Wrapped by ConvertToParameterList, so the caller gets a BindingList and every
            // parameter has passed through DataRowToParameter.
            return this.ConvertToParameterList(dataTable);
        }

        /// <summary>
        /// Gets a list of unmeasured parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetAllUnmeasuredParameters()
        {
            // Type 0 parameters whose id never appears in SampleAnalysis; the natural ranges are
            // not joined, so NaturalMin and NaturalMax stay unset on these results.
            Query querySelect = Query
                .SelectAllFrom(KnownTables.Parameter)
                .Where(Condition.NotIn(
                        KnownFields.Parameter.Id,
                        Query.SelectDistinct(KnownFields.SampleAnalysis.ParameterId)),
                    Condition.Equal(KnownFields.Parameter.Type, 0));
            DataTable dataTable = this.ExecuteDataTable(querySelect);

            return this.ConvertToParameterList(dataTable);
        }

        /// <summary>
        /// Gets a list of sample parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetSampleParameters()
        {
            // GetParametersByType also keeps only short names that are fields of the Sample table
            // definition.
            return this.GetParametersByType(ParameterType.Sample);
        }

        /// <summary>
        /// Gets a list of result parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetResultParameters()
        {
            // Result parameters get no short-name narrowing, so every Parameter row of that type
            // is returned.
            return this.GetParametersByType(ParameterType.Result);
        }
        
        /// <summary>
        /// Gets a list of station parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetStationParameters()
        {
            // GetParametersByType also keeps only short names that are fields of the Station table
            // definition.
            return this.GetParametersByType(ParameterType.Station);
        }

        /// <summary>
        /// Gets a list of measured parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetMeasuredParameters()
        {
            return this.GetParametersByType(ParameterType.Measured);
        }

        /// <summary>
        /// Gets a list of modeled parameters.
        /// </summary>
        /// <returns>BindingList with parameter definition instances.</returns>
        public IList<IParameter> GetModeledParameters()
        {
            return this.GetParametersByType(ParameterType.Modeled);
        }

        public IList<IParameter> GetCalculatedParameters()
        {
            // Goes through GetParametersByType, which answers the Calculated type with the active
            // function list instead of Parameter rows.
            return this.GetParametersByType(ParameterType.Calculated);
        }


        /// <summary>
        /// Matches on short name, across all types unless one is given.
        /// </summary>
        public bool ParameterAlreadyExists(string shortName, int? type = null)
        {
            // For example, if "Na" is stored with type 0, then ("Na", 0) and ("Na", null) return
            // true and ("Na", 4) returns false.
            Query query = Query.Select(KnownFields.Parameter.Id)
                .Where(Condition.Equal(KnownFields.Parameter.ShortName, shortName));
            if (type.HasValue)
            {
                // The type test is added by a second Where call and only when a type is given,
                // which is how CreateNewParameter lets the same short name exist under different
                // types.
                query.Where(Condition.Equal(KnownFields.Parameter.Type, type.Value));
            }
            var result = this.ExecuteDataTable(query);
            // Only the number of rows matters, so duplicate short names within one type still
            // answer true.
            return result.Rows.Count > 0;
        }

        /// <summary>
        /// Gets a list of parameters by type.
        /// </summary>
        /// <param name="type">Parameter type.</param>
        /// <returns>BindingList with parameter definition instances.</returns>
        private IList<IParameter> GetParametersByType(ParameterType type)
        {
            // Natural ranges are joined as in the other parameter queries, so the mapped
            // parameters carry NaturalMin and NaturalMax when a natural range is stored.
            Query querySelectParameterRanges = Query.Select(KnownFields.ParameterRanges.Max, KnownFields.ParameterRanges.Min, KnownFields.ParameterRanges.ParameterId).Where(
                Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));

            Query queryParameters = Query.SelectAllFrom(KnownTables.Parameter)
                .Select(querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.Max], querySelectParameterRanges[KnownFields.ParameterRanges.Min])
                .LeftJoin(KnownFields.Parameter.Id, querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.ParameterId])
                .Where(Condition.Equal(KnownFields.Parameter.Type, (int)type));

            // Sample and Station parameters are narrowed to short names that are fields of the
            // matching table definition, so a stored parameter whose short name is no longer such
            // a field is left out.
            if (type == ParameterType.Sample)
            {
                queryParameters.Where(Condition.In(
                    KnownFields.Parameter.ShortName,
                    this.SampleFields));
            }
            else if (type == ParameterType.Station)
            {
                queryParameters.Where(Condition.In(
                    KnownFields.Parameter.ShortName,
                    this.StationFields));
            }
            else if (type == ParameterType.Calculated)
            {
                // The query built above is discarded, and the active functions of
                // CalculatedParametersGroup are returned; the Parameter table is not read for this
                // type.
                return this.CalculatedParametersGroup().ParameterCollection;
            }

            // A plain List is filled in query row order, unlike the BindingList that
            // ConvertToParameterList returns.
            IList<IParameter> result = new List<IParameter>();

            DataTable dataTable = this.ExecuteDataTable(queryParameters);
            foreach (DataRow row in dataTable.Rows)
            {
                result.Add(this.DataRowToParameter(row));
            }
            return result;
        }

        /// <summary>
        /// Maps each parameter id to its unit item, or to null when Unit_ID is DBNull; unlike
        /// DataRowToParameter, a unit id of 0 is passed to UnitManager and station X and Y get no
        /// projection unit here.
        /// </summary>
        public Dictionary<int, IUnitItem> GetAllParametersIdsAndUnits()
        {
            Dictionary<int, IUnitItem> result = new Dictionary<int, IUnitItem>();

            // A group used only to pick the unfiltered AllParameters branch of
            // GetParameterGroupTable; it is never stored or returned.
            ParameterGroup pg = new ParameterGroup();
            pg.GroupType = ParameterGroupType.AllParameters;
            DataTable parameters = this.GetParameterGroupTable(pg);

            foreach (DataRow dr in parameters.Rows)
            {

                IUnitItem unit = null;
                if (dr["Unit_ID"] != DBNull.Value)
                {
                    unit = UnitManager.GetUnitItem(Convert.ToInt32(dr["Unit_ID"]));
                }
                result.Add(Convert.ToInt32(dr["Id"]), unit);
            }

            return result;
        }
        
        /// <summary>
        /// Returns null at once for a null or blank name; otherwise it tries up to four lookups and
        /// returns the first hit. The default type limits the search to Measured, and
        /// ParameterType.All removes that limit.
        /// </summary>
        public IParameter GetParameter(string shortName, ParameterType type = ParameterType.Measured)
        {
            if (string.IsNullOrWhiteSpace(shortName))
            {
                return null;
            }

            // The order decides the result: Key, then Formula, ShortName and Name. For example,
            // "Na" as stored by CreateRequiredMeasuredParameters does not match the Key "KEY_Na"
            // but does match the Formula "Na", so the second query finds it.
            Field[] fields = new Field[] { KnownFields.Parameter.Key, KnownFields.Parameter.Formula, KnownFields.Parameter.ShortName, KnownFields.Parameter.Name };
            foreach (Field field in fields)
            {
                Query querySelectParameterRanges = Query.Select(KnownFields.ParameterRanges.Max, KnownFields.ParameterRanges.Min, KnownFields.ParameterRanges.ParameterId).Where(
                    Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));
                Query queryParameter = Query.SelectAllFrom(KnownTables.Parameter)
                    .Select(querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.Max], querySelectParameterRanges[KnownFields.ParameterRanges.Min])
                    .LeftJoin(KnownFields.Parameter.Id, querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.ParameterId])
                    .Where(Condition.Equal(field, shortName));
                // ParameterType.All looks through every type.
                if (type != ParameterType.All)
                {
                    queryParameter.Where(Condition.Equal(KnownFields.Parameter.Type, (int)type));
                }
                this.ParseQuery(queryParameter);
                DataTable parameters = this.ExecuteDataTable(queryParameter);

                // Only the first matching row is used; later fields are not tried once a match is
                // found.
                if (parameters.Rows.Count > 0)
                {
                    return this.DataRowToParameter(parameters.Rows[0]);
                }
            }

            return null;
        }

        /// <summary>
        /// Writes nine columns of the Parameter row with this Id and then brings its natural range
        /// row into line; the parameter's short name and type are not changed by this method.
        /// </summary>
        public void UpdateParameter(IParameter parameter)
        {
            int? unitId = parameter.Unit?.UnitId;
            // A unit id of -1, like a missing Unit, is stored as null, which DataRowToParameter
            // later reads back as no unit.
            if (unitId.HasValue && unitId.Value == -1)
            {
                unitId = null;
            }

            Field[] fields = new Field[]
                     {
                        KnownFields.Parameter.Name,
                        KnownFields.Parameter.Description,
                        KnownFields.Parameter.Formula,
                        KnownFields.Parameter.FormulaWeight,
                        KnownFields.Parameter.DisplayFormat,
                        KnownFields.Parameter.UnitId,
                        KnownFields.Parameter.CAS,
                        KnownFields.Parameter.Valency,
                        KnownFields.Parameter.IsCalculatable
                     };

            Object[] values = new Object[]
                     {
                        parameter.Name,
                        parameter.Description,
                        parameter.Formula,
                        parameter.FormulaWeight,
                        parameter.DisplayFormat,
                        unitId,
                        parameter.CASRegistryNumber,
                        parameter.Valency,
                        parameter.IsCalculatable,
                     };

            var query = Query.Update(fields, values).Where(Condition.Equal(KnownFields.Parameter.Id, parameter.Id));
            this.ExecuteNonQuery(query);

            // Natural ranges
            if (parameter.NaturalRangeDefined)
            {
                // Looks only at natural rows, those with a nonzero IsNatural, so other ranges
                // stored for the parameter are left alone by every branch below.
                query = Query.SelectAllFrom(KnownTables.ParameterRanges).Where(Condition.Equal(KnownFields.ParameterRanges.ParameterId, parameter.Id), Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));

                // Update natural range
                if (this.ExecuteDataTable(query).Rows.Count > 0)
                {
                    fields = new Field[]
                     {
                        KnownFields.ParameterRanges.Min,
                        KnownFields.ParameterRanges.Max
                     };

                    values = new Object[]
                     {
                        parameter.NaturalMin,
                        parameter.NaturalMax
                     };

                    // Updates the Min and Max of every natural row of this parameter, matched by
                    // the same two conditions as the lookup above.
                    query = Query.Update(fields, values).Where(Condition.Equal(KnownFields.ParameterRanges.ParameterId, parameter.Id), Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));
                    this.ExecuteNonQuery(query);
                }
                    // Insert natural range
                else
                {
                    fields = new Field[]
                     {
                            KnownFields.ParameterRanges.ParameterId,
                            KnownFields.ParameterRanges.ParameterType,
                            KnownFields.ParameterRanges.Min,
                            KnownFields.ParameterRanges.Max,
                            KnownFields.ParameterRanges.IsNatural,
                            KnownFields.ParameterRanges.Label
                     };

                    // IsNatural is written as 1, which satisfies the nonzero test the readers use;
                    // the parameter's type is stored as its integer value and the label comes from
                    // the resources.
                    values = new Object[]
                     {
                            parameter.Id,
                            (int)parameter.Type,
                            parameter.NaturalMin,
                            parameter.NaturalMax,
                            1,
                            Resources.NaturalRange
                     };

                    this.ExecuteNonQuery(Query.Insert(fields, values));
                }
            }
                // Remove natural range
            else
            {
                // When no natural range is defined, all natural rows of the parameter are deleted,
                // so clearing the range in the UI removes it from the database.
                query = Query.DeleteFrom(KnownTables.ParameterRanges).Where(Condition.Equal(KnownFields.ParameterRanges.ParameterId, parameter.Id), Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));
                this.ExecuteNonQuery(query);
            }
        }

        /// <summary>
        /// Does nothing for null or for parameters that are not Measured; otherwise it sets Type to
        /// Modeled and stores the given key. Only the database row changes, so the caller's object
        /// still reports Measured.
        /// </summary>
        public void ConvertMeasuredParameterToModeled(IParameter parameter, string key)
        {
            if (parameter == null || parameter.Type != ParameterType.Measured)
            {
                return;
            }

            var query = Query.Update(
                    new Field[] { KnownFields.Parameter.Type, KnownFields.Parameter.Key },
                    new object[] { ((int)ParameterType.Modeled), key })
                        .Where(Condition.Equal(KnownFields.Parameter.Id, parameter.Id));
            this.ExecuteNonQuery(query);
        }

        /// <summary>
        /// The name is used as both short name and name, with formula, weight, display format,
        /// solubility, valency and description left null; the full overload then stores the
        /// parameter with type 0 and not calculatable.
        /// </summary>
        public void CreateNewMeasuredParameter(string name, string CAS, IUnitItem unitItem)
        {
            this.CreateNewMeasuredParameter(
                name,
                name,
                null,
                null,
                null,
                CAS,
                unitItem,
                null,
                null,
                null);
        }

        /// <summary>
        /// Creates one parameter for each master entry through CreateNewParameter, so entries whose
        /// short name already exists under the same type are skipped; display format and solubility
        /// are stored as null.
        /// </summary>
        public void CreateNewParameters(List<MasterParameter> masterParameters)
        {
            // The mg/L category id is read once and used for every unit lookup by name in the
            // loop.
            int mgPerLCategoryId = ConcentrationUnits.mgPerL.CategoryId;
            foreach (MasterParameter masterParameter in masterParameters)
            {
                IUnitItem unitItem = masterParameter.Unit;
                if (unitItem == null && masterParameter.ParameterType != ParameterType.Modeled)
                {
                    // For modeled parameters, we do NOT want to add a base measurement unit. We want to modify it before we save it.
                    unitItem = UnitManager.GetUnitItem(mgPerLCategoryId, masterParameter.UnitName);
                }

                // A null unit item gives a null unit id, and the parameter is then stored without
                // a unit.
                this.CreateNewParameter(
                    masterParameter.Name,
                    masterParameter.DisplayName,
                    masterParameter.Description,
                    masterParameter.CASRegistryNumber,
                    unitItem?.UnitId,
                    (int)masterParameter.ParameterType,
                    null,
                    masterParameter.Formula,
                    masterParameter.FormulaWeight,
                    null,
                    masterParameter.Valency,
                    masterParameter.IsCalculatable,
                    masterParameter.Key);
            }
        }

        /// <summary>
        /// Stores a parameter with type 0, which the Measured group filters on, with IsCalculatable
        /// false and no key.
        /// </summary>
        public void CreateNewMeasuredParameter(
            string shortName, 
            string name, 
            string formula, 
            double? formulaWeight, 
            string displayFormat, 
            string CAS, 
            IUnitItem unitItem, 
            double? solubility,
            double? valency,
            string description)
        {
            int? unitItemId = null;
            if (unitItem != null)
            {
                unitItemId = unitItem.UnitId;
            }
            this.CreateNewParameter(shortName, name, description, CAS, unitItemId, 0, displayFormat, formula, formulaWeight, solubility, valency, false);
        }

        /// <summary>
        /// Same as CreateNewMeasuredParameter except that type 4 is stored instead of 0.
        /// </summary>
        public void CreateNewCalculatedParameter(string shortName, string name, string formula, double? formulaWeight, string displayFormat, string CAS, IUnitItem unitItem, double? solubility, double? valency, string description)
        {
            int? unitItemId = null;
            if (unitItem != null)
            {
                unitItemId = unitItem.UnitId;
            }

            this.CreateNewParameter(shortName, name, description, CAS, unitItemId, 4, displayFormat, formula, formulaWeight, solubility, valency, false);
        }

        public void CreateNewParameter(
            string shortName,
            string name,
            string description,
            string CAS,
            int? unitId,
            int type,
            string displayFormat,
            string formula,
            double? formulaWeight, 
            double? solubility,
            double? valency,
            bool calculatable,
            string key = null)
        {
            // A parameter whose short name already exists under the same type is skipped without
            // notice, whatever its other values. This makes seeding safe to repeat; a station's
            // Name does not keep the sample's Name from being made.
            if (this.ParameterAlreadyExists(shortName, type))
            {
                return;
            }

            // Columns and values below are matched by position, not by name, and the method's own
            // argument order differs from the column order; for example, solubility is the ninth
            // entry in both arrays here, but the tenth argument of the method.
            Field[] fields = new Field[]
                                 {
                                     KnownFields.Parameter.ShortName,
                                     KnownFields.Parameter.Name,
                                     KnownFields.Parameter.Formula,
                                     KnownFields.Parameter.Description,
                                     KnownFields.Parameter.CAS,
                                     KnownFields.Parameter.UnitId,
                                     KnownFields.Parameter.FormulaWeight,
                                     KnownFields.Parameter.Valency,
                                     KnownFields.Parameter.Solubility,
                                     KnownFields.Parameter.Type,
                                     KnownFields.Parameter.Key,
                                     KnownFields.Parameter.DisplayFormat,
                                     KnownFields.Parameter.IsCalculatable
                                 };
            // A missing unit id is stored as null in Unit_ID, which DataRowToParameter reads back
            // as no unit.
            Object unitIdObject = null;
            if (unitId.HasValue)
            {
                unitIdObject = unitId.Value;
            }

            this.ExecuteNonQuery(Query.Insert(fields, new object[]
                                                       {
                                                           shortName,
                                                           name,
                                                           formula,
                                                           description,
                                                           CAS,
                                                           unitIdObject,
                                                           formulaWeight,
                                                           valency,
                                                           solubility,
                                                           type,
                                                           key,
                                                           displayFormat,
                                                           calculatable
                                                       }));
        }

        /// <summary>
        /// Adds the required measured parameters that are not yet defined.
        /// </summary>
        public void CreateRequiredMeasuredParameters()
        {
            // Inserts each of the fourteen built-in parameters only when the matching
            // KnownParameters entry is null; ParameterAlreadyExists is not consulted. Each value
            // array lines up by position with these ten columns, ending with type and key.
            Field[] fields = new Field[]
                                 {
                                     KnownFields.Parameter.ShortName,
                                     KnownFields.Parameter.Name,
                                     KnownFields.Parameter.Formula,
                                     KnownFields.Parameter.Description,
                                     KnownFields.Parameter.CAS,
                                     KnownFields.Parameter.UnitId,
                                     KnownFields.Parameter.FormulaWeight,
                                     KnownFields.Parameter.Valency,
                                     KnownFields.Parameter.Type,
                                     KnownFields.Parameter.Key
                                 };

            // Add Temperature
            if (KnownParameters.Temperature == null)
            {
                // Traced against the columns: short name "Temperature", name "Temp", no formula, a
                // description, no CAS number, unit id 3301, formula weight 0, valency 0, type 0
                // and key "KEY_Temp". Every row in this method uses type 0.
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Temperature", "Temp", null, "Sampling Temperature", null, 3301, 0, 0, 0, "KEY_Temp" }));
            }

            // Add pH
            if (KnownParameters.pH_Field == null)
            {
                // The unit id is null here, so the parameter is stored with no unit and
                // DataRowToParameter leaves its Unit unset.
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "pH(field)", "pH_field", null, "-log10(H +)", null, null, 0, 0, 0, "KEY_pH_Field" }));
            }

            // Add Eh
            if (KnownParameters.Eh == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Eh", "Eh", null, "Oxidation Potential", null, 3201, 0, 0, 0, "KEY_Eh" }));
            }

            // Add Potassium
            if (KnownParameters.K == null)
            {
                // The valencies written here decide group membership: K with 1 falls into Cations
                // and Ions, Cl with -1 into Anions and Ions, and SiO2 with 0 into neither.
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "K", "K", "K", "Potassium", "07440-09-7", 601, 39.09830093, 1, 0, "KEY_K" }));
            }

            // Add Sodium
            if (KnownParameters.Na == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Na", "Na", "Na", "Sodium", "7440-23-5", 601, 22.98977089, 1, 0, "KEY_Na" }));
            }

            // Add Calcium
            if (KnownParameters.Ca == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Ca", "Ca", "Ca", "Calcium", "7440-70-2", 601, 40.07799911, 2, 0, "KEY_Ca" }));
            }

            // Add Magnesium
            if (KnownParameters.Mg == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Mg", "Mg", "Mg", "Magnesium", "7439-95-4", 601, 24.30500031, 2, 0, "KEY_Mg" }));
            }

            // Add Chloride
            if (KnownParameters.Cl == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "Cl", "Cl", "Cl", "Chloride", "16887-00-6", 601, 35.45270157, -1, 0, "KEY_Cl" }));
            }

            // Add Bicarbonate
            if (KnownParameters.HCO3 == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "HCO3", "HCO3", "HCO3", "Bicarbonate", "56240-83-6", 601, 61.01713943, -1, 0, "KEY_HCO3" }));
            }

            // Add Silica
            if (KnownParameters.SiO2 == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "SiO2", "Si", "SiO2", "Silica", "7631-86-9", 601, 60.08430099, 0, 0, "KEY_Si" }));
            }

            // Add Conductivity
            if (KnownParameters.Conductivity == null)
            {
                // Description and key are stored exactly as given; the key is what the Required
                // branch of GetParameterGroupTable and the Key-first lookup in
                // GetParameter(string) compare against.
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "El.Cond.", "Cond", null, "Electrical Conductivity at", null, 3100, 0, 0, 0, "KEY_EC_Field" }));
            }

            // Add TDS
            if (KnownParameters.TDS == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "TDS", "TDS", null, "Total Dissolved Solids", null, 601, 0, 0, 0, "KEY_TDS" }));
            }

            // Add Sulfate
            if (KnownParameters.SO4 == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "SO4", "SO4", "SO4", "Sulfate", "12772-98-4", 601, 96, -2, 0, "KEY_SO4" }));
            }

            // Add Carbonate
            if (KnownParameters.CO3 == null)
            {
                this.ExecuteNonQuery(Query.Insert(fields, new object[] { "CO3", "CO3", "CO3", "Carbonate", "12144-05-7", 601, 60.00920105, -2, 0, "KEY_CO3" }));
            }
        }

        /// <summary>
        /// Writes one ParameterGroupParameters row per member; a null group, or a group with no
        /// members, writes nothing. group.Id must already hold the stored id, which AddGroup sets
        /// just before calling.
        /// </summary>
        private void InsertParameters(ParameterGroup group)
        {
            if (group == null)
            {
                return;
            }

            // The -1 only fills the parameter slot until the loop overwrites it before the first
            // insert.
            Object[] values = new Object[] 
                                  {
                                      group.Id, 
                                      -1
                                  };
            Field[] fields = new Field[] 
                                 {
                                     KnownFields.ParameterGroupParameters.GroupId,
                                     KnownFields.ParameterGroupParameters.ParameterId
                                 };

            foreach (IParameter parameter in group.ParameterCollection)
            {
                // The same array is reused, with slot 1 overwritten and the insert run at once;
                // for example, group 12 with parameters 4 and 7 gives the rows (12, 4) and (12,
                // 7).
                values[1] = parameter.Id;
                Query query = Query.Insert(fields, values);
                this.ExecuteNonQuery(query);
            }
        }
        /// <summary>
        /// Get a single parameter.
        /// </summary>
        /// <param name="id">Parameter id.</param>
        /// <returns>Instance of the ParameterDefinition class.</returns>
        public IParameter GetParameter(int id)
        {
            // Joins the natural range like the other single-parameter queries; the unit is
            // resolved later in DataRowToParameter from Unit_ID, not by a join.
            Query querySelectParameterRanges = Query.Select(KnownFields.ParameterRanges.Max, KnownFields.ParameterRanges.Min, KnownFields.ParameterRanges.ParameterId).Where(
                Condition.NotEqual(KnownFields.ParameterRanges.IsNatural, 0));
            Query queryParameter = Query.SelectAllFrom(KnownTables.Parameter)
                .Select(querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.Max], querySelectParameterRanges[KnownFields.ParameterRanges.Min])
                .LeftJoin(KnownFields.Parameter.Id, querySelectParameterRanges, querySelectParameterRanges[KnownFields.ParameterRanges.ParameterId])
                .Where(Condition.Equal(KnownFields.Parameter.Id, id));
            DataTable parameter = this.ExecuteDataTable(queryParameter);

            // Null means no parameter has this id.
            if (parameter.Rows.Count == 0)
            {
                return null;
            }

            return this.DataRowToParameter(parameter.Rows[0]);
        }

        public IParameterGroup GetParameterGroup(int id)
        {
            // Negative ids are first compared with the fixed group ids, and a match builds that
            // fixed group afresh; any id that matches no case, negative or not, is looked up in
            // the ParameterGroup table.
            if (id < 0)
            {
                switch (id)
                {
                    case ParameterGroupFixedIds.AllParameters:
                        return this.AllParametersGroup();
                    case ParameterGroupFixedIds.Measured:
                        return this.MeasuredParametersGroup();
                    case ParameterGroupFixedIds.Calculated:
                        return this.CalculatedParametersGroup();
                    case ParameterGroupFixedIds.Cations:
                        return this.CationsParametersGroup();
                    case ParameterGroupFixedIds.Anions:
                        return this.AnionsParametersGroup();
                    case ParameterGroupFixedIds.Ions:
                        return this.IonsParametersGroup();
                    case ParameterGroupFixedIds.Required:
                        return this.RequiredParametersGroup();
                    case ParameterGroupFixedIds.Standard:
                        return this.StandardParametersGroup();
                    case ParameterGroupFixedIds.Analyzed:
                        return this.AnalyzedParametersGroup();
                    case ParameterGroupFixedIds.UserCalculated:
                        return this.UserCalculatedParametersGroup();
                    case ParameterGroupFixedIds.Modeled:
                        return this.ModeledParametersGroup();
                }
            }

            var query = Query.SelectAllFrom(KnownTables.ParameterGroup).Where(Condition.Equal(KnownFields.ParameterGroup.Id, id));
            DataTable group = this.ExecuteDataTable(query);

            // Null is returned when no stored group has the id.
            if (group.Rows.Count == 0)
            {
                return null;
            }

            return this.DataRowToParameterGroup(group.Rows[0]);
        }

        /// <summary>
        /// Create a Parameter object instance initialised from a data row.
        /// </summary>
        /// <param name="row">Data row.</param>
        /// <returns>Instance of the ParameterDefinition class.</returns>
        private IParameter DataRowToParameter(DataRow row)
        {
            Parameter parameter = new Parameter();
            // Reading the values of a deleted DataRow throws, so such rows return a Parameter that
            // holds only defaults.
            if (row.RowState == DataRowState.Deleted)
            {
                return parameter;
            }

            string shortName = row["ShortName"].ToString();

            parameter.Id = row.GetValueAsInteger("Id", -1);
            parameter.InternalName = row.GetValueAsString("ShortName", shortName);
            parameter.Formula = row.GetValueAsString("Formula", string.Empty);

            // A DBNull weight stays null, so a missing formula weight stays distinct from a stored
            // 0.
            if (row["FormulaWeight"] == DBNull.Value)
            {
                parameter.FormulaWeight = null;
            }
            else
            {
                parameter.FormulaWeight = row.GetValueAsDouble("FormulaWeight", 0.0);
            }

            parameter.Name = row.GetValueAsString("Name", string.Empty);
            parameter.Description = row.GetValueAsString("Description", string.Empty);
            parameter.CASRegistryNumber = row.GetValueAsString("CAS", string.Empty);
            parameter.UnitId = row.GetValueAsInteger("Unit_ID", 0);
            parameter.Valency = row.GetValueAsDouble("Valency", 0.0);
            parameter.DisplayFormat = row.GetValueAsString("DisplayFormat", string.Empty);
            // Type falls back to int.MinValue cast to the enum, so a row without a Type column
            // matches no type test below.
            parameter.Type = (ParameterType)row.GetValueAsInteger("Type", int.MinValue);
            parameter.IsCalculatable = (bool)row["IsCalculatable"];

            // try to assign unit if UnitId is assigned
            if (parameter.UnitId > 0)
            {
                if (parameter.Type == ParameterType.Station &&
                    (parameter.InternalName.Equals("X", StringComparison.InvariantCultureIgnoreCase) ||
                     parameter.InternalName.Equals("Y", StringComparison.InvariantCultureIgnoreCase)))
                {
                    parameter.Unit = this._projectionService.ProjectCoordinateSystem.Unit;
                }
                else
                {
                    parameter.Unit = UnitManager.GetUnitItem(parameter.UnitId.Value);
                }
            }

            // try to get natural range
            if (row.Table.Columns.Contains("Max")
                && row.Table.Columns.Contains("Min")
                && row["Max"] != DBNull.Value && row["Min"] != DBNull.Value)
            {
                double naturalMax = row.GetValueAsDouble("Max", double.MinValue);
                double naturalMin = row.GetValueAsDouble("Min", double.MinValue);
                parameter.NaturalMax = naturalMax;
                parameter.NaturalMin = naturalMin;
            }
            
            // Station and sample parameters whose short name is a field of the table definition
            // take their DisplayFormat from that definition, overriding the value read from the
            // row above.
            if (parameter.Type == ParameterType.Station
                && KnownTables.Station.ContainsFieldByOriginalName(parameter.InternalName))
            {
                parameter.DisplayFormat = KnownTables.Station[parameter.InternalName].DisplayFormat;
            }
            else if (parameter.Type == ParameterType.Sample
                && KnownTables.Sample.ContainsFieldByOriginalName(parameter.InternalName))
            {
                parameter.DisplayFormat = KnownTables.Sample[parameter.InternalName].DisplayFormat;
            }
            return parameter;
        }
    }
}
