/*
 * Adapts a query result column to the chemistry IParameter interface: the column index becomes Id
 * and the column name serves as both Name and InternalName. Other descriptive members keep their
 * default values, and the type is a fixed cast value.
 */
using System;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.PlotModule
{
    public class QueryParameter : IParameter, ICloneable
    {
        public int Id { get; }
        public String Name { get; }
        public String InternalName { get; }
        public String Description { get; }
        public String Formula { get; }
        public Double? FormulaWeight { get; }
        public String CASRegistryNumber { get; }
        public IUnitItem Unit { get; }
        public ParameterType Type => (ParameterType)998;
        public Object Tag { get; set; }
        public Double Valency { get; }
        public String DisplayFormat { get; set; } = null;
        public Double NaturalMax { get; }
        public Double NaturalMin { get; }
        public Boolean NaturalRangeDefined { get; }
        /// <summary>
        /// Always reports false, and assignments are ignored, so such a column is never marked
        /// calculatable.
        /// </summary>
        public Boolean IsCalculatable { get => false; set { } }
        public List<IUnitItem> SupportedUnits { get; }

        public QueryParameter(int columnIndex, String name)
        {
            Name = name;
            InternalName = name;
            Id = columnIndex;
        }

        public Object Clone()
        {
            return this;
        }

        /// <summary>
        /// Returns just the column name given to the constructor.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
    }
}
