using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GALMETRA.DataManagement.Data.Upgrading
{
    /// <summary>
    /// Represents a table that has been upgraded to fit a new template
    /// </summary>
    public class TableUpgrade
    {
        // Represents a table that was not mapped to any existing table
        public static Table CreateTable = new Table("<Create>");

        // Represents a table that will remain in tact, but will be renamed
        public static Table RenamedTable = new Table("<Rename>");

        // Foundation for NewTable property
        private Table m_newTable;

        // Foundation for MappedTable property
        private Table m_mappedTable;

        // Foundation for FieldsToRename property
        private Dictionary<Field, string> m_fieldRenames;

        // Foundation for FieldsToModify property
        private List<Field> m_fieldModifications;

        // Foundation for FieldsToAdd property
        private List<Field> m_fieldsToAdd;

        // Foundation for NewName property
        private string m_newName;

        // A value indicating whether or not we are only upgrading the required fields of this table
        private bool m_upgradeRequirementsOnly;

        // A list of field upgrades that might be a part of this table upgrade.
        private List<FieldUpgrade> m_fieldUpgrades = new List<FieldUpgrade>();

        /// <summary>
        /// Creates a new TableUpgrade instance
        /// </summary>
        /// <param name="table">The template table that represents the new table after upgrading</param>
        public TableUpgrade(Table table, bool upgradeRequirementsOnly)
        {
            m_newTable = table;
            m_mappedTable = TableUpgrade.CreateTable;
            m_newName = table.Name;
            m_fieldRenames = new Dictionary<Field, string>();
            m_fieldModifications = new List<Field>();
            m_fieldsToAdd = new List<Field>();
            m_upgradeRequirementsOnly = upgradeRequirementsOnly;
            // Must run after m_newTable, m_mappedTable and m_upgradeRequirementsOnly are set,
            // because AutoMap reads all three.
            AutoMap();
        }

        /// <summary>
        /// Determines whether or not there are any changes in this table upgrade that should be made in an upgrade
        /// </summary>
        public bool UpgradeRequired
        {
            get
            {
                // The FieldsToAdd, FieldsToModify and FieldsToRename lists are filled only by
                // explicit calls; AutoMap results in FieldUpgrades do not count toward this check.
                if (TableToBeCreated || TableToBeRenamed || FieldsToAdd.Count > 0 || FieldsToModify.Count > 0 ||
                    FieldsToRename.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The table which represents the state of this table after updating
        /// </summary>
        [DisplayName("Required Table")]
        public Table NewTable
        {
            get
            {
                return m_newTable;
            }
        }

        /// <summary>
        /// The table which will be modified to fit the new table template when all of the fields in the TableUpgrade have
        /// been upgraded
        /// </summary>
        [DisplayName("Mapped Table")]
        public Table MappedTable
        {
            get
            {
                return m_mappedTable;
            }
            set
            {
                m_mappedTable = value;
                // Assigning a mapped table rebuilds FieldUpgrades and discards any manual MapTo or
                // UnMapField on fields.
                AutoMap();
            }
        }

        /// <summary>
        /// Gets a collection of the fields in the new table and the field that
        /// they map to in the source table if appicable
        /// </summary>
        public List<FieldUpgrade> FieldUpgrades
        {
            get
            {
                return m_fieldUpgrades;
            }
        }

        /// <summary>
        /// The name of this table after upgrading
        /// </summary>
        [DisplayName("New Table Name")]
        public string NewName
        {
            get
            {
                return m_newName;
            }
        }

        /// <summary>
        /// Sets whether or not this table is to be renamed
        /// </summary>
        /// <param name="newName"></param>
        public void RenameTable(string newName)
        {
            m_newName = newName;
        }

        /// <summary>
        /// Sets a field to be renamed
        /// </summary>
        /// <param name="field">The field to be renamed</param>
        public void RenameField(Field field, string newName)
        {
            // The first rename recorded for a field wins; later calls for the same field are
            // ignored.
            if (m_fieldRenames.ContainsKey(field))
                return;
            m_fieldRenames.Add(field, newName);
        }

        /// <summary>
        /// Sets whether or not a field datatype is to be changed
        /// </summary>
        /// <param name="field">The field to be modified</param>
        public void ModifyField(Field field)
        {
            if (m_fieldModifications.Contains(field))
                return;
            m_fieldModifications.Add(field);
        }

        /// <summary>
        /// Sets whether or not a field is to be added because it doesn't exist in the source table
        /// </summary>
        /// <param name="field"></param>
        public void AddField(Field field)
        {
            if (m_fieldsToAdd.Contains(field))
                return;
            m_fieldsToAdd.Add(field);
        }

        /// <summary>
        /// Indicates whether or not this TableUpgrade represents a table that is to be created because it hasn't been mapped
        /// </summary>
        [Browsable(false)]
        public bool TableToBeCreated
        {
            get
            {
                return (m_mappedTable == TableUpgrade.CreateTable);
            }
        }

        /// <summary>
        /// Indicates whether or not this TableUpgrade represents a table that is to be renamed to meet the template requirements
        /// </summary>
        [Browsable(false)]
        public bool TableToBeRenamed
        {
            get
            {
                // Compared case-insensitively, so changing only the case of a name is not treated
                // as a rename.
                return (!m_newTable.Name.Equals(m_newName, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Removes a table mapping and indicates that the new table will be created
        /// </summary>
        public void UnMapTable()
        {
            // Unlike MapTo, this does not rerun AutoMap, so FieldUpgrades keeps mappings to the
            // old table's fields.
            m_mappedTable = TableUpgrade.CreateTable;
        }

        /// <summary>
        /// The fields in the new template that don't exist in the source 
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<Field> FieldsToAdd
        {
            get
            {
                return m_fieldsToAdd.AsReadOnly();
            }
        }

        /// <summary>
        /// The fields to be renamed, with their new names
        /// </summary>
        [Browsable(false)]
        public Dictionary<Field, string> FieldsToRename
        {
            get
            {
                return m_fieldRenames;
            }
        }

        /// <summary>
        /// A list of fields whose datatype is to be changed
        /// </summary>
        [Browsable(false)]
        public ReadOnlyCollection<Field> FieldsToModify
        {
            get
            {
                return m_fieldModifications.AsReadOnly();
            }
        }

        /// <summary>
        /// Maps this TableUpgrade to a table in a source database to be upgraded
        /// </summary>
        /// <param name="table"></param>
        public void MapTo(Table table)
        {
            m_mappedTable = table;
            AutoMap();
        }

        /// <summary>
        /// Maps the fields in the new tempalte that match the fields in the source template
        /// </summary>
        public void AutoMap()
        {
            // Greedy matching in the new table's field order. Each source field can be claimed
            // once, so an earlier new field can take a source field that a later field would have
            // scored higher on.
            m_fieldUpgrades = new List<FieldUpgrade>();

            //Keep track of fields that have already been mapped.  If we map multiple new fields to a source field,
            //we might have issues.
            List<Field> mappedFields = new List<Field>();
            FieldUpgrade newUpgrade;
            foreach (Field newField in m_newTable.Fields)
            {
                if (!m_upgradeRequirementsOnly || newField.Required)
                {
                    newUpgrade = new FieldUpgrade(newField);
                    m_fieldUpgrades.Add(newUpgrade);
                    double mapScore = 0;
                    double bestscore = -1;
                    Field bestfield = null;
                    foreach (Field mappedField in m_mappedTable.Fields)
                    {
                        //If this field has already been mapped, skip it.
                        if (!mappedFields.Contains(mappedField))
                        {
                            mapScore = GetFieldMapScore(newField, mappedField);
                            // A strict greater-than keeps the first source field when scores tie.
                            if (mapScore > bestscore)
                            {
                                bestscore = mapScore;
                                bestfield = mappedField;
                            }
                        }
                    }
                    // A zero score means no name or hint match, or incompatible types, and the
                    // field stays mapped to create.
                    if (bestfield != null && bestscore > 0)
                    {
                        mappedFields.Add(bestfield);
                        newUpgrade.MapTo(bestfield);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether or not a certain string is contained within a collection
        /// </summary>
        /// <param name="collection">The collection in which to search for the string</param>
        /// <param name="targetString">The string to find</param>
        /// <returns>True if the collection contains the string</returns>
        private static bool CollectionContainsString(List<string> collection, string targetString)
        {
            foreach (string currentString in collection)
            {
                if (currentString.Equals(targetString, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A string stating what will be the result of performing this change
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (this.TableToBeCreated)
            {
                return "Create " + m_newTable.Name;
            }
            if (this.TableToBeRenamed)
            {
                return "Rename " + m_newTable.Name + " to " + m_newName;
            }
            if (this.FieldsToAdd.Count > 0)
            {
                return "Add fields to " + m_newTable.Name;
            }
            if (this.FieldsToModify.Count > 0)
            {
                return "Modify fields of " + m_newTable.Name;
            }
            if (this.FieldsToRename.Count > 0)
            {
                return "Rename fields of " + m_newTable.Name;
            }

            return "No modifications required for " + m_newTable.Name;
        }

        /// <summary>
        /// Calculates a numerical score of how well two fields match with one another
        /// </summary>
        /// <param name="targetField">The field that we want to find a match for</param>
        /// <param name="mappableField">A field in a source table, which may be a match</param>
        /// <returns></returns>
        public static double GetFieldMapScore(Field targetField, Field mappableField)
        {
            // Name match scores 1, alias 0.75, hint on name 0.5, hint on alias 0.25. The same type
            // multiplies by 0.9 and a convertible type by 0.8, then matching nullability and
            // default add 0.1. For example, an exact name with the same type and the same
            // requirements gives 1.0, and an alias with a convertible type gives 0.6.
            double mapScore = 0;
            if (string.Compare(targetField.Name, mappableField.Name, true) == 0)
            {
                mapScore = 1;
            }
            else if (string.Compare(targetField.Name, mappableField.Alias, true) == 0)
            {
                mapScore = .75;
            }
            else if (CollectionContainsString(targetField.MappingHints, mappableField.Name))
            {
                mapScore = .5;
            }
            else if (CollectionContainsString(targetField.MappingHints, mappableField.Alias))
            {
                mapScore = .25;
            }
            else
            {
                return 0;
            }

            //Decrease mapping score for different data types
            if (targetField.DataType == mappableField.DataType)
            {
                mapScore *= .9;
            }
            else if (mappableField.DataType.Supersedes(targetField.DataType) ||
                mappableField.DataType.Convertible(targetField.DataType))
            {
                mapScore *= .8;
            }
            else
            {
                return 0;
            }
            //Add a bit of score for same requirements
            if (targetField.Nullable == mappableField.Nullable && targetField.DefaultValue == mappableField.DefaultValue)
            {
                mapScore += .1;
            }
            return mapScore;
        }
    }
}
