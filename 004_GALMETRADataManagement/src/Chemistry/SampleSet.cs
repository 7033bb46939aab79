/*
 * A sample set decides which samples belong to a group, using one of three sources: a stored
 * membership list, an XML query design, or a tree of ConditionGroup and SampleSetCondition nodes.
 * ToSampleQuery picks the source. For a condition tree, SampleSetConditionsToQuery first walks
 * every leaf condition to collect select columns, per-parameter SampleAnalysis aliases and
 * exceedance count subqueries. It then calls ApplyGroupConditions, which turns the tree into a
 * WHERE clause by looking up those columns in a dictionary shared between the two passes.
 * FromDataRow rebuilds a set from a row, reading the Design text as XML or as JSON. ConditionGroup
 * keeps each child's Parent link in step with its Parts list so the tree can be edited.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Querying;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry
{
    public class SampleSet : Core.IStationGroup
    {
        public int Id { get; set; }

        public int Project { get; set; }

        public int? FolderId { get; set; }

        public string Name { get; set; }

        public IQueryXML Design { get; set; }

        public string SQL { get; set; }

        public string Description { get; set; }

        public StationGroupType Type { get; set; } = StationGroupType.Static;

        public bool IsTemporary { get; set; }

        /// <summary>
        /// True when the root group has any top-level part or an XML design is attached; when
        /// false, membership comes from the stored SetSamples rows keyed by Id.
        /// </summary>
        public bool IsDesigned
        {
            get
            {
                return (RootCondition.Parts.Count > 0 || Design!=null);
            }
        }

        /// <summary>
        /// Only an XML design can be stale, so a set defined purely by its condition tree reports
        /// false even when SQL is blank.
        /// </summary>
        public bool IsStale
        {
            // do we have anything at all to check
            get
            {
                if (!IsDesigned || Design == null)
                    return false;
                // if the SQL is blank or we are flagged dynamic
                return string.IsNullOrWhiteSpace(SQL) || Design.HasChanges || Design.IsDynamic;
            }
        }

        /// <summary>
        /// Simply mirrors IsDesigned, so any set with conditions or an XML design counts as
        /// dynamic.
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                return IsDesigned;
            }
        }

        public bool IsStationGroup
        {
            get
            {
                return false;
            }
        }

        #region Dynamic Design Stuff
        public IStationGroup Clone()
        {
            // Copies Id, Name, FolderId and SQL, and takes deep copies of Design and the condition
            // tree; Project, Description, Type and IsTemporary keep their defaults in the copy.
            return new SampleSet() { Id = Id, Name = Name, FolderId = FolderId, SQL = SQL, Design = Design?.Clone(), RootCondition = (ConditionGroup)RootCondition.Clone() };
        }

        /// <summary>
        /// The root of the condition tree; its Parent stays null and it is only replaced by
        /// FromDataRow.
        /// </summary>
        public ConditionGroup RootCondition { get; private set; } = new ConditionGroup();

        public void AddCondition(IConditionPart condition)
        {
            RootCondition.Parts.Add(condition);
            // Setting Parent lets Remove and Ungroup walk back up from this condition later.
            condition.Parent = RootCondition;
        }


        /// <summary>
        /// An XML design wins over the condition tree when both are present, and the tree is only
        /// used when Design is null.
        /// </summary>
        public Query ToSampleQuery()
        {
            if (!IsDesigned)
            {
                return Query.SelectDistinct(KnownFields.SetSamples.SampleId).Where(Condition.Equal(KnownFields.SetSamples.SetId, this.Id));
            }
            if (Design != null)
            {
                return Design.ToQuery();
            }
            return SampleSetConditionsToQuery();
        }

        /// <summary>
        /// Wraps the sample query in an IN subquery so callers get the distinct stations that own
        /// at least one matching sample.
        /// </summary>
        public Query ToStationQuery()
        {
            var subquery = ToSampleQuery();

            return Query.SelectDistinct(KnownFields.Sample.StationId).Where(Condition.In(KnownFields.Sample.Id, subquery));
        }

        /// <summary>
        /// Runs in two passes: the loop below works over the flattened leaves to decide columns and
        /// joins, and ApplyGroupConditions afterwards rebuilds the AND/OR structure from the tree,
        /// using the columns registered here.
        /// </summary>
        private Query SampleSetConditionsToQuery()
        {
            var allConditions = new List<SampleSetCondition>();
            // Leaves are gathered depth-first, so nesting is lost at this point; only the WHERE
            // pass later uses the group structure.
            RootCondition.AddAllConditions(allConditions);

            #region select statement list

            var stationId = KnownFields.Station.Id.As("StationId");
            var sampleId = KnownFields.Sample.Id;
            // Sample id and the aliased station id are always the first two columns, ahead of any
            // parameter columns.
            var selectStatements = new List<IQueryField>() { sampleId, stationId };

            #endregion

            // aliasNumber holds one SampleAnalysis alias per parameter id, so several target
            // fields of the same parameter share a single join; aliasNameMapper maps lookup keys
            // to the select fields that GetCondition filters on; parameterJoins holds each
            // exceedance subquery with its count column.
            var aliasNumber = new Dictionary<int, TableAlias>();
            var aliasNameMapper = new Dictionary<string, IQueryField>();
            var parameterJoins = new Dictionary<Query, IQueryField>();

            bool joinResultTable = false;

            foreach (var queryCondition in allConditions)
            {
                if (queryCondition.Type == ConditionType.ParameterValue)
                {
                    if (queryCondition.Parameter.Type == ParameterType.Station)
                    {
                        // Station, Sample and Result parameters are fixed columns found by
                        // InternalName on the known tables; the Contains check stops two
                        // conditions on the same parameter from adding the column twice.
                        if (!selectStatements.Contains(KnownTables.Station[queryCondition.Parameter.InternalName]))
                        {
                            selectStatements.Add(KnownTables.Station[queryCondition.Parameter.InternalName]);
                        }
                    }
                    else if (queryCondition.Parameter.Type == ParameterType.Sample)
                    {
                        if (!selectStatements.Contains(KnownTables.Sample[queryCondition.Parameter.InternalName]))
                        {
                            selectStatements.Add(KnownTables.Sample[queryCondition.Parameter.InternalName]);
                        }
                    }
                    else if (queryCondition.Parameter.Type == ParameterType.Result)
                    {
                        if (!selectStatements.Contains(KnownTables.SampleAnalysis[queryCondition.Parameter.InternalName]))
                        {
                            selectStatements.Add(KnownTables.SampleAnalysis[queryCondition.Parameter.InternalName]);
                        }
                        // Result columns live in SampleAnalysis, so that table must be joined to
                        // Sample further down.
                        joinResultTable = true;
                    }
                    else
                    {
                        // The key joins ParameterId and TargetField with no separator, e.g.
                        // parameter 12 with field "Value" gives "12Value"; GetCondition builds the
                        // same key to find this column.
                        var uniqueKey = $"{queryCondition.ParameterId}{queryCondition.TargetField}";
                        // Don't create a new column if this parameter and field has an existing column
                        if (!aliasNameMapper.ContainsKey(uniqueKey))
                        {
                            // Create alias for joining the SampleAnalysis table Ex. (sample.Id = parameterSQL1.SampleId) 
                            TableAlias newAlias = null;
                            if (aliasNumber.ContainsKey(queryCondition.ParameterId))
                            {
                                newAlias = aliasNumber[queryCondition.ParameterId];
                            }
                            else
                            {
                                newAlias = new TableAlias(KnownTables.SampleAnalysis);
                                aliasNumber.Add(queryCondition.ParameterId, newAlias);
                            }
                            // Add alias plus alias mapping and select statement.  We only need to add one select statement for the column and all other conditions
                            // will use the same column
                            var aliasName = queryCondition.Parameter.InternalName;
                            // The aliased column is named after the parameter's InternalName and
                            // reads the chosen TargetField from this parameter's own
                            // SampleAnalysis alias.
                            var aliasField = newAlias[KnownTables.SampleAnalysis[queryCondition.TargetField]].As(aliasName);
                            selectStatements.Add(aliasField);
                            aliasNameMapper.Add(uniqueKey, aliasField);
                        }
                    }
                }
                else
                {
                    // For exceedance conditions, Value holds a standard id as text;
                    // Convert.ToInt32 throws on non-numeric text, and e.g. "3" gives the key
                    // "standard3".
                    int intGroupId = Convert.ToInt32(queryCondition.Value);
                    var subqueryField = $"standard{intGroupId}";
                    if (!aliasNameMapper.ContainsKey(subqueryField))
                    {
                        // create subquery for this exceedance and add it to the join list
                        // if the parameter is not set then just brute force, otherwise we have to join a slight more complex subquery
                        IQueryField aliasField = null;
                        Query subquery = null;
                        // An id below 1 means any standard, so the standard table is joined to
                        // count only results above the limit of an active standard (Active != 0).
                        if (intGroupId<1)
                        {
                            aliasField = Function.Count(KnownFields.SampleAnalysis.SampleId).As($"{queryCondition.Parameter?.InternalName}AnyExceendance");
                            // Ex. Select SampleAnalysis.SampleId,count(SampleAnalysis.SampleId) as AnyExceedance From SampleAnalysis Inner Join WaterQualityStandardItem On
                            // SampleAnalysis.ParameterId=WaterQualityStandardItem.ParameterId Inner Join WaterQualityStandard On
                            // WaterQualityStandardItem.StandardId=WaterQualityStandard.Id 
                            // Where  SampleAnalysis.Value>WaterQualityStandardItem.EffectiveUpperLimit and WaterQualityStandard.Active!=0 and ... group by SampleAnalysis.SampleId

                            subquery = Query.Select(KnownFields.SampleAnalysis.SampleId, aliasField).
                                InnerJoin(KnownTables.SampleAnalysis, KnownTables.WaterQualityStandardItem, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.WaterQualityStandardItem.ParameterId)).
                                InnerJoin(KnownTables.WaterQualityStandardItem, KnownTables.WaterQualityStandard, Condition.Equal(KnownFields.WaterQualityStandardItem.StandardId, KnownFields.WaterQualityStandard.Id)).
                                Where(Condition.Greater(KnownFields.SampleAnalysis.Value, KnownFields.WaterQualityStandardItem.EffectiveUpperLimit),
                                        Condition.NotEqual(KnownFields.WaterQualityStandard.Active, 0));
                        } else
                        {
                            // A positive id restricts the count to items of that single standard,
                            // so the WaterQualityStandard table is not needed.
                            aliasField = Function.Count(KnownFields.SampleAnalysis.SampleId).As($"{queryCondition.Parameter?.InternalName}{intGroupId}_Exceedance");
                            // Ex. Select SampleAnalysis.SampleId,count(SampleAnalysis.SampleId) as AnyExceedance From SampleAnalysis Inner Join WaterQualityStandardItem On
                            // SampleAnalysis.ParameterId=WaterQualityStandardItem.ParameterId  
                            // Where  SampleAnalysis.Value>WaterQualityStandardItem.EffectiveUpperLimit and WaterQualityStandardItem.StandardId=1 and ... group by SampleAnalysis.SampleId

                            subquery = Query.Select(KnownFields.SampleAnalysis.SampleId, aliasField).
                                InnerJoin(KnownTables.SampleAnalysis, KnownTables.WaterQualityStandardItem, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.WaterQualityStandardItem.ParameterId)).
                                Where(Condition.Greater(KnownFields.SampleAnalysis.Value, KnownFields.WaterQualityStandardItem.EffectiveUpperLimit),
                                        Condition.Equal(KnownFields.WaterQualityStandardItem.StandardId, intGroupId));
                        }
                        // A positive ParameterId narrows the count to that parameter; otherwise a
                        // nonzero GroupId narrows it to the ids in the parameter group; with
                        // neither, results of any parameter are counted.
                        if(queryCondition.ParameterId>0)
                        {
                            subquery.Where(Condition.Equal(KnownFields.SampleAnalysis.ParameterId, queryCondition.ParameterId));
                        } else if (queryCondition.GroupId!=0)
                        {
                            //Ex. Select SampleAnalysis.SampleId,count(SampleAnalysis.SampleId) as AnyExceedance From SampleAnalysis Inner Join WaterQualityStandardItem On
                            // SampleAnalysis.ParameterId=WaterQualityStandardItem.ParameterId  
                            // Where  SampleAnalysis.Value>WaterQualityStandardItem.EffectiveUpperLimit and WaterQualityStandardItem.StandardId=1 and 
                            // SampleAnalysis.ParameterId in (...) group by SampleAnalysis.SampleId

                            subquery.Where(Condition.In(KnownFields.SampleAnalysis.ParameterId, queryCondition.ParameterGroup.ParameterCollection.Select(p => (object)p.Id).ToArray()));
                        }
                        // The count field is reparented to the subquery so the outer WHERE can
                        // refer to it through the subquery; GetCondition later tests it with > 0.
                        aliasNameMapper.Add(subqueryField, subquery.Reparent(aliasField));
                        parameterJoins.Add(subquery, aliasField);
                    }

                }
            }

            // The collected columns form the outer select, and each exceedance subquery then adds
            // its count column.
            var sampleQuery = Query.Select(selectStatements.ToArray());
            // add any sample parameter sets to the query
            foreach(var join in parameterJoins.Keys)
            {
                    sampleQuery = sampleQuery.Select(join, parameterJoins[join]);
            }

            // Station joins Sample here, and the joins below chain off this statement so they
            // share its table set.
            var sampleJoinStmt = sampleQuery.InnerJoin(KnownTables.Station, KnownTables.Sample, Condition.Equal(KnownFields.Station.Id, KnownFields.Sample.StationId));
            if(joinResultTable)
            {
                sampleQuery.InnerJoin(KnownTables.Sample, KnownTables.SampleAnalysis, Condition.Equal(KnownFields.Sample.Id, KnownFields.SampleAnalysis.SampleId));
            }

            // Each parameter alias joins on sample id; its ParameterId filter is added at the end
            // of the WHERE clause.
            foreach (var alias in aliasNumber.Keys)
            {
                TableAlias tmpAlias = aliasNumber[alias];
                sampleJoinStmt = sampleJoinStmt.InnerJoin(KnownTables.Sample, tmpAlias.Alias, Condition.Equal(KnownFields.Sample.Id, tmpAlias[KnownFields.SampleAnalysis.SampleId]));
            }
            foreach (var col in parameterJoins.Keys)
            {
                // Each exceedance subquery is inner joined on sample id, so only samples that
                // appear in the subquery's output remain.
                sampleJoinStmt = sampleJoinStmt.InnerJoin(KnownFields.Sample.Id, col, col[KnownFields.SampleAnalysis.SampleId]);
            }
            // build out the where conditions
            var cond = ApplyGroupConditions(RootCondition, aliasNameMapper);
            if (cond != null)
            {
                sampleJoinStmt.Where(cond);
            }
            // Pins each alias to its own parameter id, so the alias column reads only that
            // parameter's analysis rows.
            foreach (var alias in aliasNumber.Keys)
            {
                // Any parameter conditions should be placed at the end of the where clause
                sampleJoinStmt.Where(Condition.Equal(aliasNumber[alias][KnownFields.SampleAnalysis.ParameterId], alias));
            }

            // Wraps the whole statement as a subquery and selects only the sample id, which is the
            // single column ToSampleQuery callers expect.
            return Query.SelectFromSubQuery(sampleJoinStmt, sampleJoinStmt[KnownFields.Sample.Id]);
        }

        /// <summary>
        /// The first part starts a list; each later part with AndStatement true joins the current
        /// list, and one with false closes it and starts a new one; lists are ANDed inside and ORed
        /// together, so AND binds tighter. E.g. A, B(and), C(or), D(and) gives (A AND B) OR (C AND
        /// D). The first part's own flag is not read, and the group needs at least one part.
        /// </summary>
        private Condition ApplyGroupConditions(ConditionGroup g, Dictionary<string, IQueryField> parameterFields)
        {
            var allConditionParts = g.Parts.ToArray();
            var groupedConditions = new List<List<Condition>>();
            var topCondition = GetCondition(allConditionParts[0], parameterFields);
            // If the first part cannot be resolved, the whole group yields null and the caller
            // adds no clause for it.
            if (topCondition == null)
            {
                //something went wrong here.
                return null;
            }
            List<Condition> andCondition = new List<Condition>() { topCondition };

            for (var i = 1; i < allConditionParts.Length; i++)
            {
                if (allConditionParts[i].AndStatement)
                {
                    andCondition.Add(GetCondition(allConditionParts[i], parameterFields));
                }
                else
                {
                    groupedConditions.Add(andCondition);
                    andCondition = new List<Condition>() { GetCondition(allConditionParts[i], parameterFields) };
                }
            }
            // With no OR break, the result is the single condition or one AND of the list, with no
            // OR wrapper.
            if (groupedConditions.Count == 0)
            {
                if (andCondition.Count == 1)
                {
                    return andCondition[0];
                }
                return Condition.And(andCondition.ToArray());
            }
            // The list still open after the loop is the last OR branch and must be appended before
            // combining.
            groupedConditions.Add(andCondition);

            var orParts = new List<Condition>();
            foreach (var list in groupedConditions)
            {
                // This shouldn't happen, but never say never
                if (list.Count == 0)
                    continue;

                if (list.Count == 1)
                {
                    orParts.Add(list[0]);
                }
                else
                {
                    orParts.Add(Condition.And(list.ToArray()));
                }

            }
            return Condition.Or(orParts.ToArray());
        }

        /// <summary>
        /// Nested groups recurse into ApplyGroupConditions; leaves become comparisons on a column,
        /// and anything unresolved returns null.
        /// </summary>
        private Condition GetCondition(IConditionPart part, Dictionary<string, IQueryField> parameterFields)
        {
            if (part is ConditionGroup)
            {
                return ApplyGroupConditions((ConditionGroup)part, parameterFields);
            }
            else if (part is SampleSetCondition)
            {
                // create our where clause.  Basically this converts each SampleSetCondition to a Condition.
                var sampleCondition = (SampleSetCondition)part;
                // check for and exceedence conditions, otherwise just convert parameters to where clause
                if (sampleCondition.Type == ConditionType.ParameterValue)
                {
                    // check for EQ/NE, LT/GT, Date, and numeric data
                    var uniqueKey = $"{sampleCondition.ParameterId}{sampleCondition.TargetField}";
                    // if its a fixed parameter then cache it now, otherwise figure out later
                    if (sampleCondition.Parameter.Type == ParameterType.Station)
                    {
                        return GetCondition(KnownTables.Station[sampleCondition.Parameter.InternalName], sampleCondition.Operator, sampleCondition.Value);
                    }
                    else if (sampleCondition.Parameter.Type == ParameterType.Sample)
                    {
                        return GetCondition(KnownTables.Sample[sampleCondition.Parameter.InternalName], sampleCondition.Operator, sampleCondition.Value);
                    }
                    else if (sampleCondition.Parameter.Type == ParameterType.Result)
                    {
                        return GetCondition(KnownTables.SampleAnalysis[sampleCondition.Parameter.InternalName], sampleCondition.Operator, sampleCondition.Value);
                    }
                    else if (parameterFields.ContainsKey(uniqueKey))
                    {
                        return GetCondition(parameterFields[uniqueKey], sampleCondition.Operator, sampleCondition.Value);
                    }
                }
                else
                {
                    // Assuming SampleAnalysis.Value is greater than value for the chosen standard
                    return GetCondition(parameterFields["standard" + sampleCondition.Value], ">", "0");
                }
            }

            return null;
        }

        /// <summary>
        /// For binary operators the text value is parsed according to the field's data type, taken
        /// from the field itself or, when it is not a Field, from its BaseField; with no field at
        /// all it is parsed as a double. Dates go through DateTime.Parse with the current culture,
        /// and unparsable text throws FormatException. When Operators.IsUnary reports the operator
        /// unary, the string is passed unchanged.
        /// </summary>
        private Condition GetCondition(IQueryField field, string op, string value)
        {
            object tmpValue = value;
            // if the operator has a value, cast accordingly
            if (!Operators.IsUnary(op))
            {
                var dataElement = field as Field;
                if (dataElement == null)
                {
                    dataElement = field.BaseField;
                }

                if (dataElement != null)
                {
                    if (dataElement.DataType.IsDateAndOrTime())
                    {
                        tmpValue = DateTime.Parse(value);
                    }
                    else if (dataElement.DataType.IsNumeric())
                    {
                        tmpValue = Double.Parse(value);
                    }
                }
                else
                {
                    tmpValue = Double.Parse(value);
                }
            }

            // build our condition
            if (op.Equals("="))
            {
                return Condition.Equal(field, tmpValue);
            }
            if (op.Equals("!="))
            {
                return Condition.NotEqual(field, tmpValue);
            }
            if (op.Equals(">"))
            {
                return Condition.Greater(field, tmpValue);
            }
            if (op.Equals("<"))
            {
                return Condition.Less(field, tmpValue);
            }
            if (op.Equals(">="))
            {
                return Condition.GreaterOrEqual(field, tmpValue);
            }
            if (op.Equals("<="))
            {
                return Condition.LessOrEqual(field, tmpValue);
            }
            // The pattern operators build LIKE wildcards around the value, e.g. StartsWith "Well"
            // gives "Well%" and Contains "Cl" gives "%Cl%".
            if (op.Equals("StartsWith"))
            {
                return Condition.Like(field, tmpValue + "%");
            }
            if (op.Equals("EndsWith"))
            {
                return Condition.Like(field, "%" + tmpValue);
            }
            if (op.Equals("Contains"))
            {
                return Condition.Like(field, "%" + tmpValue + "%");
            }
            if (op.Equals("DoesNotContain"))
            {
                return Condition.NotLike(field, "%" + tmpValue + "%");
            }
            if (op.Equals("IsNull"))
            {
                return Condition.Null(field);
            }
            if (op.Equals("IsNotNull"))
            {
                return Condition.NotNull(field);
            }
            throw new ArgumentException("Undefined operator '" + op + "'");
        }
        #endregion

        /// <summary>
        /// Only the XML design is cleared; the condition tree stays, so IsDesigned can still be
        /// true afterwards.
        /// </summary>
        public void  DeleteDesign()
        {
            Design = null;
        }

        #region Factory from DataRow

        /// <summary>
        /// Missing columns fall back to Id -1, an empty Name and an empty SQL; Project and
        /// Description are not read from the row. Design text starting with "&lt;" is treated as
        /// XML, and any other non-blank text as JSON for the condition tree.
        /// </summary>
        public static IStationGroup FromDataRow(DataRow row, int projectId, ITemplate template, IStationService stationService)
        {
            var set = new SampleSet();
            set.Id = row.GetValueAsInteger("Id", -1);
            set.Name = row.GetValueAsString("Name", "");
            set.FolderId = row.GetValueAsNullableInteger("Folder_Id");
            set.SQL = row.GetValueAsString("SQL", "");
            var designString = row.GetValueAsString("Design", "");
            if (!string.IsNullOrWhiteSpace(designString))
            {
                try
                {
                    if (designString.StartsWith("<"))
                    {
                        set.Design = new QueryXML(projectId, template, stationService);
                        set.Design.SetXmlString(designString);
                        // The XML design is told to return distinct sample ids, matching what
                        // ToSampleQuery callers expect.
                        set.Design.DistinctField = KnownFields.Sample.Id;
                    }
                    else
                    {
                            try
                            {
                                // TypeNameHandling.All makes the JSON carry concrete type names,
                                // which the serializer needs because Parts is typed as an
                                // interface; Reparent then restores the Parent links, which are
                                // not serialized.
                                set.RootCondition = JsonConvert.DeserializeObject<ConditionGroup>(designString, new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All });
                            set.RootCondition.Reparent();
                            }
                            catch (JsonSerializationException)
                            {
                                // This is here to handle the initial sample set conditions prior to the nested/grouped query implementation.
                                set.RootCondition.Parts.AddRange(JsonConvert.DeserializeObject<List<SampleSetCondition>>(designString));
                                // Fix null fields, default replacement.
                                foreach (var condition in set.RootCondition.Parts)
                                {
                                    // Text that is not a serialized group is read as a flat list
                                    // of conditions added straight to the root, with a blank
                                    // TargetField defaulting to "Value" as Reparent does.
                                    var sampleCondition = condition as SampleSetCondition;
                                    if (sampleCondition != null && string.IsNullOrWhiteSpace(sampleCondition.TargetField))
                                    {
                                        sampleCondition.TargetField = "Value";
                                    }
                                }
                            }
                        
                    }
                }
                catch (Exception ex)
                {
                    // Any parse failure is logged and not rethrown, so the set is returned with
                    // whatever design was read before the error.
                    Logger.LogException(ex);
                }
            }
            return set;
        }

        #endregion

    }

    /// <summary>
    /// A node in the condition tree; the order of Parts matters because ApplyGroupConditions splits
    /// it into OR branches at each part whose AndStatement is false.
    /// </summary>
    public class ConditionGroup : IConditionPart
    {
        /// <summary>
        /// Excluded from JSON to avoid a reference cycle between parent and child; Reparent
        /// rebuilds it after deserialization.
        /// </summary>
        [JsonIgnore]
        public ConditionGroup Parent { get; set; }

        public List<IConditionPart> Parts { get; private set; } = new List<IConditionPart>();

        public void Clear()
        {
            this.Parts.Clear();
        }

        /// <summary>
        /// The new group is appended at the end and returned empty, so the caller must fill it
        /// before its AndStatement is read.
        /// </summary>
        public ConditionGroup AddNewGroup()
        {
            var newGroup = new ConditionGroup() { Parent = this };
            Parts.Add(newGroup);
            return newGroup;
        }

        /// <summary>
        /// Moves each child to the end of the parent's list rather than to this group's position,
        /// then detaches the group; the root has no Parent and so cannot be ungrouped.
        /// </summary>
        public void Ungroup()
        {
            foreach (var condition in Parts)
            {
                Parent.Parts.Add(condition);
                condition.Parent = Parent;
            }
            Parent.Parts.Remove(this);
        }

        public void AddCondition(IConditionPart condition)
        {
            condition.Parent = this;
            Parts.Add(condition);
        }

        /// <summary>
        /// A group has no flag of its own and delegates to its first child, so reading or setting
        /// it on an empty group throws from First().
        /// </summary>
        public bool AndStatement
        {
            get
            {
                return Parts.First().AndStatement;// Interesting, a group will not know if it is an Or until the internal state is updated.
            }
            set
            {
                Parts.First().AndStatement=value; // Set the internal statement of the first item so that he group will be "And" or "Or" as a whole.
            }
        }

        /// <summary>
        /// Checks direct children first, then recurses into each child; removal from a subgroup
        /// returns at once, so this list is never enumerated again after being changed.
        /// </summary>
        public bool Remove(IConditionPart partToRemove)
        {
            if (Parts.Contains(partToRemove))
            {
                partToRemove.Parent = null;
                Parts.Remove(partToRemove);
                return true;
            }
            else
            {
                foreach (var part in Parts)
                {
                    if (part.Remove(partToRemove))
                    {
                        // subgroup is empty so default back down to the Or state
                        if (part.Parts.Count == 1)
                        {
                            var tmpPart = part.Parts[0];
                            part.Remove(tmpPart);
                            part.Parent.AddCondition(tmpPart);
                        }
                        // is any group left, if not, get rid of it
                        if (part.Parts.Count == 0)
                            Parts.Remove(part);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends leaf conditions in depth-first order, skipping group nodes themselves; the
        /// caller supplies and owns the list.
        /// </summary>
        public void AddAllConditions(List<SampleSetCondition> collection)
        {
            foreach (var part in Parts)
            {
                var condition = part as SampleSetCondition;
                if (condition != null)
                {
                    collection.Add(condition);
                }
                else
                {
                    var group = part as ConditionGroup;
                    if (group!=null)
                    {
                        group.AddAllConditions(collection);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the whole tree after deserialization, pointing each part at its owning group and
        /// giving blank TargetFields the default "Value".
        /// </summary>
        public void Reparent()
        {
            foreach (var part in Parts)
            {
                var sampleCondition = part as SampleSetCondition;
                // Fix null fields, default replacement.
                if (sampleCondition != null && string.IsNullOrWhiteSpace(sampleCondition.TargetField))
                {
                    sampleCondition.TargetField = "Value";
                }
                part.Parent = this;
                var subGroup = part as ConditionGroup;
                if (subGroup!=null)
                {
                    subGroup.Reparent();
                }
            }
        }

        /// <summary>
        /// Deep copy: each child is cloned and attached through AddCondition so the copied Parent
        /// links point into the new tree, and the clone itself has no Parent.
        /// </summary>
        public IConditionPart Clone()
        {
            var clone = new ConditionGroup();
            foreach (var part in Parts)
            {
                clone.AddCondition(part.Clone());
            }
            return clone;
        }
    }
}
