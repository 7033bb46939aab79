/*
 * Base for table migrations. It carries the source-to-destination mappings and lookup tables that
 * a subclass reads in Validate and Migrate. CreateTableNewFields gives each mapping that has a
 * source but no destination a new field and records it in NewFields. DeleteNewlyCreatedFields
 * later removes those fields from their tables. GetMappedDestinationFields lists the destinations
 * and needs every sourced mapping resolved, so it runs after CreateTableNewFields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public abstract class TableMigration
    {
        public IList<Field> NewFields { get; private set; } = new List<Field>();

	    public Field SourceUnitField { get; set; }

		public IList<MappingSourceDestination> SourceDestinationMapping { get; set; }

		public IList<ChemicalParameterMapping> ChemicalParameterMappingTable { get; set; }

		public IList<UnitMapping> UnitMappingTable { get; set; }

		public abstract bool Validate();

        public abstract DataTable Migrate();

        internal void CreateTableNewFields()
        {
            NewFields = new List<Field>();
            foreach (var item in SourceDestinationMapping)
            {
                if (item.SourceField != null
                    && item.DestinationField == null)
                {
                    // All new fields go on the table of the first mapping that has a destination.
                    // With mappings A to x and B to none, B gets a new field on x's table.
                    var dest = SourceDestinationMapping.Where(f => f.DestinationField != null).FirstOrDefault();
                    if (dest == null)
                    {
                        throw new InvalidOperationException("Something is not right, at least one destination needs to be mapped");
                    }
                    var table = dest.DestinationField.Table;
                    item.DestinationField = table.AddNewField(item.SourceField);
                    // Besides adding the field to the table, registers the new field's BaseField
                    // with the template service.
                    GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.AddField(item.DestinationField.BaseField, false);
                    NewFields.Add(item.DestinationField);
                }
            }
        }

        internal void DeleteNewlyCreatedFields()
        {
            if (NewFields != null && NewFields.Count > 0)
            {
                foreach (var field in NewFields)
                {
                    field.Table.RemoveField(field);
                }
                NewFields.Clear();
            }
        }

        /// <summary>
        /// Returns destination fields in mapping order and skips mappings that have no source.
        /// </summary>
        internal List<IQueryField> GetMappedDestinationFields()
        {
            List<IQueryField> dField = new List<IQueryField>();
            foreach (var map in SourceDestinationMapping)
            {
                if (map.SourceField != null)
                {
                    if (map.DestinationField == null)
                    {
                        throw new InvalidOperationException("Destination field should be mapped at this point");
                    }
                    dField.Add(map.DestinationField);
                }
            }
            return dField;
        }
    }
}
