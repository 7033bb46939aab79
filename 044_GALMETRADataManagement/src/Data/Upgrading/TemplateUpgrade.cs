/*
 * Compares a current database template with a target template and plans the changes that turn the
 * current one into the target. BuildUpgrade stores both templates and then calls AutoMap, which
 * scores every selected target table against every current table and pairs them greedily into
 * TableUpgrade entries. Build then walks the target tables in reference order and decides, field
 * by field, whether to add, modify or rename, using the pairs AutoMap stored. Modifying a field
 * spreads outward: foreign, unique and primary keys that touch it are queued for removal, and
 * fields on the other end of its foreign keys are modified as well. Callers read the resulting
 * table upgrades and key lists afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Internal;

namespace GALMETRA.DataManagement.Data.Upgrading
{
    public class TemplateUpgrade
    {
        /// <summary>
        /// Minimum score from GetTableMapScore that AutoMap needs before it pairs a target table
        /// with a current table. BuildUpgrade runs AutoMap with the default of 0.6, so a threshold
        /// set later only takes effect if AutoMap runs again.
        /// </summary>
        double m_mapThreshold = 0.6;
        ITemplate m_targetStructure;
        ITemplate m_currentStructure;
        List<TableUpgrade> m_tableUpgrades;
        /// <summary>
        /// When true, AutoMap, GetTableMapScore and Build consider only target tables and fields
        /// marked Required.
        /// </summary>
        bool m_upgradeRequirementsOnly;

        public ITemplate TargetStructure { get { return m_targetStructure; } }
        /// <summary>
        /// Returns the live list, so changes a caller makes to it change the plan itself.
        /// </summary>
        public List<ForeignKey> ForeignKeysToRemove { get => m_fksToRemove; }
        public List<UniqueKey> UniqueKeysToRemove { get => m_uksToRemove; }
        /// <summary>
        /// ToList builds a new list from the dictionary values on every call, so adding to or
        /// removing from the returned list leaves the queued removals unchanged.
        /// </summary>
        public List<PrimaryKey> PrimaryKeysToRemove { get => m_pksToRemove.Values.ToList(); }
        public List<PrimaryKey> PrimaryKeysToAdd { get => m_pksToAdd.Values.ToList(); }
        public List<ForeignKey> ForeignKeysToAdd { get => m_fksToAdd; }
        public List<UniqueKey> UniqueKeysToAdd { get => m_uksToAdd; }
        /// <summary>
        /// Creates one unmapped TableUpgrade per target table and runs no scoring; mapping has to
        /// be done separately.
        /// </summary>
        private TemplateUpgrade(ITemplate actualStructure, ITemplate targetStructure) : this(actualStructure, targetStructure, false)
        { }

        List<ForeignKey> m_fksToRemove = new List<ForeignKey>();
        List<UniqueKey> m_uksToRemove = new List<UniqueKey>();
        /// <summary>
        /// Keyed by table name, so each table gets at most one primary key removal and one
        /// addition; the first ModifyField call for a table decides which keys are stored.
        /// </summary>
        Dictionary<string, PrimaryKey> m_pksToRemove = new Dictionary<string, PrimaryKey>();
        Dictionary<string, PrimaryKey> m_pksToAdd = new Dictionary<string, PrimaryKey>();
        List<ForeignKey> m_fksToAdd = new List<ForeignKey>();
        List<UniqueKey> m_uksToAdd = new List<UniqueKey>();

        private TemplateUpgrade(ITemplate actualStructure, ITemplate targetStructure, bool onlyUpgradeRequirements)
        {
            m_targetStructure = targetStructure;

            m_currentStructure = actualStructure;
            m_tableUpgrades = new List<TableUpgrade>();

            m_upgradeRequirementsOnly = onlyUpgradeRequirements;
            foreach (Table right in targetStructure.Tables)
                m_tableUpgrades.Add(new TableUpgrade(right, onlyUpgradeRequirements));
        }

        /// <summary>
        /// Used by BuildUpgrade, which assigns both templates right after this constructor returns.
        /// Until then they are null, and AutoMap or Build would fail.
        /// </summary>
        private TemplateUpgrade(bool onlyUpgradeRequirements)
        {
            m_tableUpgrades = new List<TableUpgrade>();

            m_upgradeRequirementsOnly = onlyUpgradeRequirements;
        }

        public List<TableUpgrade> TableUpgrades { get { return m_tableUpgrades; } }

        /// <summary>
        /// True when any foreign or unique key change is queued or any table upgrade reports
        /// pending work. Primary key dictionaries are not consulted here.
        /// </summary>
        public bool UpgradeRequired
        {
            get
            {
                if (m_fksToAdd.Count > 0 || m_uksToAdd.Count > 0 || m_fksToRemove.Count > 0 || m_uksToRemove.Count > 0) return true;

                foreach (TableUpgrade tu in m_tableUpgrades)
                {
                    if (tu.UpgradeRequired) return true;
                }
                return false;
            }
        }

        public double MapThreshold
        {
            get { return m_mapThreshold; }
            // Clamps the value into the range 0 to 1; for example, 1.4 is stored as 1 and -0.2 as
            // 0.
            set
            {
                m_mapThreshold = value;
                if (m_mapThreshold > 1) m_mapThreshold = 1;
                if (m_mapThreshold < 0) m_mapThreshold = 0;
            }
        }

        public static TemplateUpgrade BuildUpgrade(ITemplate actualStructure, ITemplate targetStructure)
        {
            return TemplateUpgrade.BuildUpgrade(actualStructure, targetStructure, false);
        }

        /// <summary>
        /// AutoMap has to run before Build, because Build looks up each target table's upgrade from
        /// the list AutoMap fills.
        /// </summary>
        public static TemplateUpgrade BuildUpgrade(ITemplate actualStructure, ITemplate targetStructure, bool onlyUpgradeRequirements)
        {
            TemplateUpgrade upgrade = new TemplateUpgrade(onlyUpgradeRequirements);

            upgrade.m_targetStructure = targetStructure;
            upgrade.m_currentStructure = actualStructure;

            upgrade.AutoMap();
            upgrade.Build();

            return upgrade;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        /// </summary>
        public void PurgeTablesWithoutModifications()
        {
            for (int i = m_tableUpgrades.Count - 1; i >= 0; i--)
            {
                if (!m_tableUpgrades[i].UpgradeRequired)
                    m_tableUpgrades.RemoveAt(i);
            }
        }

        public Table GetTableMatch(ITemplate templateToSearch, Table tableToMatch)
        {
            return GetTableMatch(templateToSearch, tableToMatch, false);
        }

        /// <summary>
        /// With searchAllTables, the result is the first table whose name equals the wanted name
        /// exactly (case-sensitive) and which shares at least one compatible field with no
        /// incompatible ones; otherwise null. Without it, an exact name match from GetTableByName
        /// is returned whatever its fields are, and mapping hints are tried only after that, each
        /// needing a positive FieldsMatch.
        /// </summary>
        public Table GetTableMatch(ITemplate templateToSearch, Table tableToMatch, bool searchAllTables)
        {

            if (searchAllTables)
            {
                Table bestMatch = null;

                foreach (Table t in templateToSearch.Tables)
                {
                    // bestMatch only moves to tables with a positive field match. A same-named
                    // table with no compatible fields therefore never ends the loop, and the
                    // method returns null.
                    if (FieldsMatch(t, tableToMatch) > 0) bestMatch = t;
                    if (bestMatch != null && bestMatch.Name.Equals(tableToMatch.Name)) return t;
                }
                return null;
            }

            Table match = null;

            match = templateToSearch.GetTableByName(tableToMatch.Name);
            if (match != null) return match;

            foreach (string altName in tableToMatch.MappingHints)
            {
                match = templateToSearch.GetTableByName(altName);
                if (match != null && FieldsMatch(match, tableToMatch) > 0) return match;
            }

            return null;
        }

        /// <summary>
        /// Counts the target fields found in the source table, by name first and then by each
        /// mapping hint, whose type the source type supersedes or can convert to. Any found field
        /// with an incompatible type makes the whole result 0. Example: target fields A and B both
        /// found with compatible types gives 2; if B is found but incompatible, the result is 0. A
        /// field can count more than once if several of its hints match.
        /// </summary>
        int FieldsMatch(Table sourceTable, Table targetTable)
        {
            int matching = 0;
            foreach (Field targetField in targetTable.Fields)
            {
                Field matchingField = null;
                matchingField = sourceTable.GetFieldByName(targetField.Name);
                if (matchingField != null)
                {
                    if (matchingField.DataType.Supersedes(targetField.DataType) || matchingField.DataType.Convertible(targetField.DataType))
                        matching++;
                    else
                        return 0;
                }
                else
                {
                    foreach (string altFName in targetField.MappingHints)
                    {
                        matchingField = sourceTable.GetFieldByName(altFName);
                        if (matchingField != null)
                        {
                            if (matchingField.DataType.Supersedes(targetField.DataType) || matchingField.DataType.Convertible(targetField.DataType))
                                matching++;
                            else
                                return 0;
                        }
                    }
                }
            }
            return matching;
        }


        /// <summary>
        /// Greedy one-to-one pairing. Target tables are handled in dictionary order, and each takes
        /// the highest-scoring current table that no earlier target has claimed, so an earlier
        /// target can take a table that a later one would have scored higher.
        /// </summary>
        public void AutoMap()
        {
            Dictionary<Table, Dictionary<Table, double>> mappingTable = new Dictionary<Table, Dictionary<Table, double>>();
            foreach (Table target in m_targetStructure.Tables)
            {
                if (!m_upgradeRequirementsOnly || target.Required)
                {
                    Dictionary<Table, double> targetDictionary = new Dictionary<Table, double>();
                    mappingTable.Add(target, targetDictionary);
                    foreach (Table mappable in m_currentStructure.Tables)
                    {
                        double score = GetTableMapScore(target, mappable, m_upgradeRequirementsOnly);
                        targetDictionary.Add(mappable, score);
                    }
                }
            }

            List<Table> mappedSourceTables = new List<Table>();

            // Throws away any upgrades built earlier, such as those from the three-argument
            // constructor, so only this run's pairs are kept.
            m_tableUpgrades.Clear();

            foreach (Table tTarg in mappingTable.Keys)
            {
                Table bestMatch = null;
                // Starting below zero lets a table with score 0 become bestMatch. It is still
                // rejected by the threshold check unless the threshold is 0.
                double bestScore = -1;

                foreach (KeyValuePair<Table, double> kp in mappingTable[tTarg])
                {
                    if (!mappedSourceTables.Contains(kp.Key))
                    {
                        if (kp.Value > bestScore)
                        {
                            bestScore = kp.Value;
                            bestMatch = kp.Key;
                        }
                    }
                }

                // Below the threshold, the target table gets an upgrade with no MapTo, and the
                // candidate source table stays free for later targets.
                if (bestMatch == null || bestScore < m_mapThreshold)
                {
                    m_tableUpgrades.Add(new TableUpgrade(tTarg, m_upgradeRequirementsOnly));

                }
                else if (bestScore >= m_mapThreshold)
                {
                    TableUpgrade tU = new TableUpgrade(tTarg, m_upgradeRequirementsOnly);
                    tU.MapTo(bestMatch);
                    m_tableUpgrades.Add(tU);
                    mappedSourceTables.Add(bestMatch);
                }
            }
        }

        /// <summary>
        /// The name match sets a base score: 1 for the same name, 0.75 for the alias, 0.5 for a
        /// mapping hint on the name, 0.25 for a hint on the alias, and 0 for no match, which
        /// returns at once. For each target field, the best positive field score among source
        /// fields not yet used is added. The sum is divided by the number of mapped fields plus
        /// one, plus one more if any field had no match. Example: exact name with three fields
        /// scoring 1 each gives 4/4 = 1; if one field is missing, (1+2)/(2+1+1) = 0.75.
        /// </summary>
        public static double GetTableMapScore(Table targetTable, Table mappableTable, bool upgradeRequirementsOnly)
        {
            double finalScore = 0;

            if (string.Compare(targetTable.Name, mappableTable.Name, true) == 0)
            {
                finalScore = 1;
            }
            else if (string.Compare(targetTable.Name, mappableTable.Alias, true) == 0)
            {
                finalScore = .75;
            }
            else if (CollectionContainsString(targetTable.MappingHints, mappableTable.Name))
            {
                finalScore = .5;
            }
            else if (CollectionContainsString(targetTable.MappingHints, mappableTable.Alias))
            {
                finalScore = .25;
            }
            else
                return 0;

            List<Field> mappedFields = new List<Field>();

            bool fieldMissing = false;
            foreach (Field f in targetTable.Fields)
            {
                if (!upgradeRequirementsOnly || f.Required)
                {
                    double fScore = 0;
                    // Starts at 0, so only source fields with a positive score can be mapped to
                    // this target field.
                    double bestfScore = 0;
                    Field bestMappedField = null;

                    foreach (Field mF in mappableTable.Fields)
                    {
                        if (!mappedFields.Contains(mF))
                        {
                            fScore = TableUpgrade.GetFieldMapScore(f, mF);
                            if (fScore > bestfScore)
                            {
                                bestfScore = fScore;
                                bestMappedField = mF;
                            }
                        }
                    }

                    if (bestMappedField != null)
                    {
                        finalScore += bestfScore;

                        mappedFields.Add(bestMappedField);
                    }
                    else
                    {
                        fieldMissing = true;
                    }
                }
            }
            // Missing fields add at most one to the divisor, however many fields are missing.
            int n = mappedFields.Count + 1 + (fieldMissing ? 1 : 0);
            return (finalScore / n);
        }

        /// <summary>
        /// Tables come in TablesOrderedByReferences order, so a table's fields and keys are looked
        /// at in that order. ModifyReferencedFields can change tables other than the one being
        /// processed.
        /// </summary>
        public void Build()
        {
            foreach (Table tTarg in m_targetStructure.TablesOrderedByReferences())
            {
                if (tTarg.Required || !m_upgradeRequirementsOnly)
                {
                    TableUpgrade tu = GetUpgradeForTable(tTarg);
                    Table newTable = tu.MappedTable;

                    // A table mapped to an existing one is altered in place. Otherwise the table
                    // is created, as the comment below describes.
                    if (newTable != TableUpgrade.CreateTable)
                    {
                        if (!newTable.Name.Equals(tTarg.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            tu.RenameTable(tTarg.Name);
                        }
                        foreach (FieldUpgrade fu in tu.FieldUpgrades)
                        {
                            Field oldField = fu.MappedField;
                            Field newField = fu.NewField;

                            // The current table has no field for this target field, so the field
                            // is added.
                            if (oldField == FieldUpgrade.CreateField)
                            {
                                Logger.LogVerbose(String.Format("  Modifying table {0}: Missing field - {1}", tTarg, newField));

                                tu.AddField(newField);
                            }
                            else
                            {
                                // A field marked as having a flexible data type takes the target
                                // type directly on the current field object when the two types are
                                // convertible. The checks below then see the two types as equal.
                                if (oldField != null && oldField.FlexibleDataType && oldField.DataType != newField.DataType && oldField.DataType.Convertible(newField.DataType))
                                    oldField.DataType = newField.DataType;

                                // Same type, or a wider current type: the structure is compared,
                                // and a string size change is also checked.
                                if (oldField != null && (oldField.DataType == newField.DataType || oldField.DataType.Supersedes(newField.DataType)))
                                {
                                    string compareError;

                                    if (!oldField.IsSimilar(newField, CompareType.StructureOnly, out compareError))
                                    {
                                        Logger.LogVerbose(String.Format("  Modifying field {0}: Structure does not match - {1}", oldField, compareError));
                                        ModifyField(tu, oldField, newField);
                                        ModifyReferencedFields(oldField, newField);
                                    }
                                    else
                                    {
                                        // A string size change is applied only when the new size
                                        // is 0, or when it grows from a positive old size.
                                        // Examples: old 50 and new 100 is modified; old 100 and
                                        // new 50 is left alone; old 0 and new 50 is left alone.
                                        if (oldField.DataType == DataType.String && oldField.Size != newField.Size)
                                        {
                                            if (newField.Size == 0 || (newField.Size > oldField.Size && oldField.Size > 0))
                                            {
                                                Logger.LogVerbose(String.Format("  Modifying field {0}: Data type or size does not match.", oldField));
                                                ModifyField(tu, oldField, newField);
                                                ModifyReferencedFields(oldField, newField);
                                            }
                                        }
                                    }
                                    // The rename check runs after any modification, and is
                                    // case-insensitive, so a change that only differs in case is
                                    // ignored.
                                    if (!oldField.Name.Equals(newField.Name, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        tu.RenameField(oldField, newField.Name);
                                    }
                                }
                                else if (oldField != null && oldField.DataType.Convertible(newField.DataType))
                                {
                                    Logger.LogVerbose(String.Format("  Modifying field {0}: Data type must be upgraded.", oldField));
                                    ModifyField(tu, oldField, newField);
                                    ModifyReferencedFields(oldField, newField);
                                }
                                else
                                {
                                    // The type is neither wider nor convertible. The mapping hints
                                    // are searched for a field in the current table with exactly
                                    // the target type, and the first one found is renamed to the
                                    // target name.
                                    bool foundAlt = false;
                                    foreach (string altFName in newField.MappingHints)
                                    {
                                        oldField = newTable.GetFieldByName(altFName);
                                        if (oldField != null && oldField.DataType == newField.DataType)
                                        {
                                            tu.RenameField(oldField, newField.Name);
                                            foundAlt = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Key differences are gathered after all field changes for this table have
                        // been planned.
                        AddMissingKeys(newTable, tTarg);
                    }
                    else
                    {
                        // create the table but rename the old one with the _legacy suffix
                        Table existingTable = m_currentStructure.GetTableByName(tTarg.Name);
                        // The rename goes through this target table's upgrade, freeing the name
                        // for the table that will be created.
                        if (existingTable != null)
                            tu.RenameTable(existingTable.Name + "_legacy");
                    }
                }
            }
        }

        /// <summary>
        /// The list always begins with the TableUpgrade.CreateTable entry. It is followed by every
        /// current table that no upgrade has as its MappedTable, compared by reference.
        /// </summary>
        public List<Table> GetUnmappedTables()
        {
            List<Table> curUnmappedTable = new List<Table>();
            curUnmappedTable.Add(TableUpgrade.CreateTable);
            bool foundMatch = false;

            foreach (Table curTable in m_currentStructure.Tables)
            {
                foundMatch = false;
                foreach (TableUpgrade tU in m_tableUpgrades)
                {
                    if (curTable == tU.MappedTable)
                    {
                        foundMatch = true;
                        break;
                    }
                }
                if (!foundMatch)
                    curUnmappedTable.Add(curTable);
            }
            return curUnmappedTable;
        }

        /// <summary>
        /// Foreign keys missing from the mapped table are queued for adding, unless they are
        /// already queued to add or an equal key is queued for removal. A key that exists but has
        /// different cascade rules gets the target's rules written onto it and is queued for
        /// removal. Missing unique keys are queued for adding; unique keys are never queued for
        /// removal here.
        /// </summary>
        void AddMissingKeys(Table mappedTable, Table targetTable)
        {
            bool found = false;
            ForeignKey foundForeignKey = null;
            foreach (ForeignKey fk in targetTable.ForeignKeys)
            {
                found = false;
                foreach (ForeignKey existingKey in mappedTable.ForeignKeys)
                {
                    if (fk.Equals(existingKey))
                    {
                        found = true;
                        foundForeignKey = existingKey;
                        break;
                    }
                }
                if (!found)
                {
                    // Skipping keys that already match a queued removal stops the same key from
                    // being listed in both lists by this method.
                    if (!m_fksToAdd.Contains(fk) && !ForeignKeyExistsInCollection(fk, m_fksToRemove))
                    {
                        Logger.LogVerbose("  Modify table " + mappedTable.Name + ": Foreign key to " + fk.ReferencedTable.Name + " is missing.");
                        m_fksToAdd.Add(fk);
                    }
                }
                else if (fk.CascadeOnDelete != foundForeignKey.CascadeOnDelete || fk.CascadeOnUpdate != foundForeignKey.CascadeOnUpdate)
                {
                    // This changes the current template's key object itself, so any later reader
                    // of that key sees the target's cascade rules.
                    foundForeignKey.CascadeOnDelete = fk.CascadeOnDelete;
                    foundForeignKey.CascadeOnUpdate = fk.CascadeOnUpdate;
                    if (!m_fksToRemove.Contains(foundForeignKey))
                    {
                        Logger.LogVerbose("  Modify table " + mappedTable.Name + ": Foreign key to " + fk.ReferencedTable.Name + " cascade rules do not match.");
                        m_fksToRemove.Add(foundForeignKey);
                    }
                }
            }
            foreach (UniqueKey uk in targetTable.UniqueKeys)
            {
                found = false;
                foreach (UniqueKey existingKey in mappedTable.UniqueKeys)
                {
                    if (uk.Equals(existingKey))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found && !m_uksToAdd.Contains(uk))
                {
                    m_uksToAdd.Add(uk);
                }
            }
        }

        /// <summary>
        /// Linear scan that compares with ForeignKey.Equals, returning at the first match.
        /// </summary>
        bool ForeignKeyExistsInCollection(ForeignKey fk, List<ForeignKey> fkList)
        {
            foreach (ForeignKey existingKey in fkList)
            {
                if (fk.Equals(existingKey))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Queues the target field's change, then queues for removal every key that depends on the
        /// current field. That means foreign keys it references or is referenced by, and unique
        /// keys that include it.
        /// </summary>
        void ModifyField(TableUpgrade tableUpgrade, Field mappedField, Field targetField)
        {
            tableUpgrade.ModifyField(targetField);

            // Iterates over an array copy, so the loop does not depend on the live collection
            // staying unchanged.
            foreach (ForeignKey fk in mappedField.References.ToArray())
            {
                if (!m_fksToRemove.Contains(fk))
                {
                    Logger.LogVerbose("  Removing foreign key from " + fk.ReferencingTable.Name + " to " + fk.ReferencedTable.Name + ": Field " + mappedField.Name + " must be modified.");
                    m_fksToRemove.Add(fk);
                }
            }
            foreach (ForeignKey fk in mappedField.ForeignKeys.ToArray())
            {
                if (!m_fksToRemove.Contains(fk))
                {
                    Logger.LogVerbose("  Removing foreign key from " + fk.ReferencingTable.Name + " to " + fk.ReferencedTable.Name + ": Field " + mappedField.Name + " must be modified.");
                    m_fksToRemove.Add(fk);
                }
            }

            foreach (UniqueKey uk in mappedField.UniqueKeys.ToArray())
            {
                if (!m_uksToRemove.Contains(uk))
                {
                    m_uksToRemove.Add(uk);
                }
            }

            // Changing any primary-key field drops foreign keys on all primary key fields of the
            // table, in both directions. The whole primary key is then removed and recreated from
            // the target table's definition.
            if (mappedField.PartOfPrimaryKey)
            {
                foreach (Field f in mappedField.Table.PrimaryKeyFields)
                {
                    foreach (ForeignKey fk in f.ForeignKeys)
                    {
                        if (!m_fksToRemove.Contains(fk))
                        {
                            Logger.LogVerbose("  Removing foreign key from " + fk.ReferencingTable.Name + " to " + fk.ReferencedTable.Name + ": Field " + f.Name + " is part of a the primary key which must be modified.");
                            m_fksToRemove.Add(fk);
                        }
                    }
                    foreach (ForeignKey fk in f.References)
                    {
                        if (!m_fksToRemove.Contains(fk))
                        {
                            Logger.LogVerbose("  Removing foreign key from " + fk.ReferencingTable.Name + " to " + fk.ReferencedTable.Name + ": Field " + f.Name + " is part of a the primary key which must be modified.");
                            m_fksToRemove.Add(fk);
                        }
                    }
                }
                // The old key is built from the current table and the new key from the target
                // table. Both dictionaries are keyed by the target table's name.
                PrimaryKey oldPrimaryKey = new PrimaryKey(mappedField.Table, mappedField.Table.PrimaryKeyName, mappedField.Table.PrimaryKeyFields.ToList());
                PrimaryKey newPrimaryKey = new PrimaryKey(targetField.Table, targetField.Table.PrimaryKeyName, targetField.Table.PrimaryKeyFields.ToList());

                Logger.LogVerbose("  Removing primary key from " + mappedField.Table.Name + ": Field " + mappedField.Name + " must be modified.");
                if (!m_pksToRemove.ContainsKey(newPrimaryKey.Table.Name))
                    m_pksToRemove.Add(newPrimaryKey.Table.Name, oldPrimaryKey);

                if (!m_pksToAdd.ContainsKey(newPrimaryKey.Table.Name))
                    m_pksToAdd.Add(newPrimaryKey.Table.Name, newPrimaryKey);
            }
        }

        /// <summary>
        /// Keeps both ends of each foreign key matching after a field change. The first loop
        /// handles keys where the field is on the referencing side and adjusts the referenced
        /// field; the second handles keys that point at the field and adjusts the referencing
        /// field. ReferencedFields and ReferencingFields are indexed together, so they are expected
        /// to have the same length.
        /// </summary>
        void ModifyReferencedFields(Field mappedField, Field targetField)
        {
            foreach (ForeignKey fk in mappedField.ForeignKeys)
            {
                for (int i = 0; i < fk.ReferencedFields.Count; i++)
                {
                    if (fk.ReferencingFields[i] == mappedField)
                    {
                        // Looks up the target version of the referenced table. If the target
                        // template has none, the current table is added to it so that the change
                        // has somewhere to go.
                        Table refT = GetTableMatch(m_targetStructure, fk.ReferencedTable, true);
                        if (refT == null)
                        {
                            refT = m_targetStructure.AddNewTable(fk.ReferencedTable);
                        }

                        TableUpgrade tu = GetUpgradeForTable(fk.ReferencedTable, refT);

                        string compareError;

                        // The field in the target table with the referenced field's name takes on
                        // the target field's type and size, and that change is then planned.
                        if (!fk.ReferencedFields[i].IsSimilar(mappedField, CompareType.StructureAndRelationships, out compareError))
                        {
                            Logger.LogVerbose(String.Format("  Modifying field {0}: Structure does not match referencing field in foreign key {1} - {2}", mappedField.Name, fk, compareError));

                            Field modField = refT.GetFieldByName(fk.ReferencedFields[i].Name);
                            modField.DataType = targetField.DataType;
                            modField.Size = targetField.Size;
                            ModifyField(tu, fk.ReferencedFields[i], modField);

                            // GetUpgradeForTable can return an upgrade that is not in the list
                            // yet; adding it here makes sure this change is part of the plan.
                            if (!m_tableUpgrades.Contains(tu))
                                m_tableUpgrades.Add(tu);
                        }
                    }
                }
            }

            foreach (ForeignKey fk in mappedField.References)
            {
                for (int i = 0; i < fk.ReferencedFields.Count; i++)
                {
                    if (fk.ReferencedFields[i] == mappedField)
                    {
                        Table refT = GetTableMatch(m_targetStructure, fk.ReferencingTable, true);
                        if (refT == null)
                        {
                            refT = m_targetStructure.AddNewTable(fk.ReferencingTable);
                        }

                        TableUpgrade tu = GetUpgradeForTable(fk.ReferencingTable, refT);

                        // Only the data type is compared on this side. A size-only difference does
                        // not lead to a modification of the referencing field.
                        if (fk.ReferencingFields[i].DataType != targetField.DataType)
                        {
                            Logger.LogVerbose(String.Format("  Modifying field {0}: Data type does not match referencing field in foreign key {1}", mappedField.Name, fk));

                            Field modField = refT.GetFieldByName(fk.ReferencingFields[i].Name);
                            modField.DataType = targetField.DataType;
                            modField.Size = targetField.Size;

                            ModifyField(tu, fk.ReferencingFields[i], modField);

                            if (!m_tableUpgrades.Contains(tu))
                                m_tableUpgrades.Add(tu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the upgrade whose NewTable is the given target table, without giving a current
        /// table to map a new one to.
        /// </summary>
        TableUpgrade GetUpgradeForTable(Table targetTable)
        {
            return GetUpgradeForTable(null, targetTable);
        }

        /// <summary>
        /// Finds the upgrade whose NewTable is this exact target object, compared by reference. If
        /// there is none, it builds a new one, mapped to actualTable when that is given. A new
        /// upgrade is not added to TableUpgrades here; callers that need it listed add it
        /// themselves.
        /// </summary>
        TableUpgrade GetUpgradeForTable(Table actualTable, Table targetTable)
        {
            TableUpgrade tu = null;
            foreach (TableUpgrade mtU in this.TableUpgrades)
            {
                if (mtU.NewTable == targetTable)
                {
                    tu = mtU;
                    break;
                }
            }

            if (tu == null)
            {
                tu = new TableUpgrade(targetTable, m_upgradeRequirementsOnly);
                if (actualTable != null)
                    tu.MapTo(actualTable);
            }
            return tu;
        }

        /// <summary>
        /// Case-insensitive comparison using the invariant culture, returning at the first match.
        /// </summary>
        static bool CollectionContainsString(List<string> collection, string targetString)
        {
            foreach (string s in collection)
            {
                if (s.Equals(targetString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
