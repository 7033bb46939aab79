/*
 * Base class for migrating one source table into a destination table. It holds the field, chemical
 * parameter and unit mappings that the wizard steps fill in. CreateTableNewFields adds a
 * destination field for each source field left unmapped and records it in NewFields.
 * DeleteNewlyCreatedFields removes those fields again, and GetMappedDestinationFields lists the
 * destination side of every mapped source field. Subclasses supply Validate and Migrate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public abstract class TableMigration
    {
        /// <summary>
        /// Holds the destination fields created by CreateTableNewFields, which is the list
        /// DeleteNewlyCreatedFields walks to remove them.
        /// </summary>
        public IList<Field> NewFields { get; private set; } = new List<Field>();

        public Field SourceUnitField { get; set; }

        public IList<MappingSourceDestination> SourceDestinationMapping { get; set; }

        public IList<ChemicalParameterMapping> ChemicalParameterMappingTable { get; set; }

        public IList<UnitMapping> UnitMappingTable { get; set; }

        public abstract bool Validate();

        public abstract System.Data.DataTable Migrate();

        internal void CreateTableNewFields()
        {
            NewFields = new List<Field>();

            foreach (MappingSourceDestination mapping in SourceDestinationMapping)
            {
                if (mapping.SourceField != null && mapping.DestinationField == null)
                {
                    // New fields go into the table of the first mapping that already has a
                    // destination, so at least one destination must be mapped beforehand.
                    var destinationMapping = SourceDestinationMapping.Where(f => f.DestinationField != null).FirstOrDefault();

                    if (destinationMapping == null)
                    {
                        throw new InvalidOperationException("Something is not right, at least one destination needs to be mapped");
                    }

                    Table destinationTable = destinationMapping.DestinationField.Table;
                    // The new field is written back into the mapping, so later calls such as
                    // GetMappedDestinationFields treat that source field as mapped.
                    mapping.DestinationField = destinationTable.AddNewField(mapping.SourceField);
                    BaseServices.TemplateService.AddField(mapping.DestinationField.BaseField, false);
                    NewFields.Add(mapping.DestinationField);
                }
            }
        }

        internal void DeleteNewlyCreatedFields()
        {
            // The list is cleared at the end of a run, so a second call returns here without
            // touching any table.
            if (NewFields == null || NewFields.Count == 0)
            {
                return;
            }

            foreach (Field field in NewFields)
            {
                field.Table.RemoveField(field);
            }

            this.NewFields.Clear();
        }

        /// <summary>
        /// Returns the destination fields in mapping order. It skips mappings without a source
        /// field and throws if a source field still has no destination.
        /// </summary>
        internal List<IQueryField> GetMappedDestinationFields()
        {
            var result = new List<IQueryField>();
            foreach (MappingSourceDestination mapping in SourceDestinationMapping)
            {
                if (mapping.SourceField != null)
                {
                    if (mapping.DestinationField == null)
                    {
                        throw new InvalidOperationException("Destination field should be mapped at this point");
                    }

                    result.Add(mapping.DestinationField);
                }
            }

            return result;
        }
    }
}
