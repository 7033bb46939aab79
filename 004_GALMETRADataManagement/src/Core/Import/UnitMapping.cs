/*
 * Links a unit name found in source data to a unit item. The numeric id property is what gets
 * serialized and is resolved back through UnitManager.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Import
{
    public class UnitMapping : DataErrorInfoBase
    {
        public string SourceUnitName { get; set; }

        /// <summary>
        /// Unit Id need only for sertialization. <see cref="SourceMappedUnit"/>
        /// </summary>
        [Browsable(false)]
        public int SourceMappedUnitId
        {
            // Gives -1 when no unit is set; the setter replaces SourceMappedUnit with whatever
            // UnitManager returns for the id.
            get => SourceMappedUnit?.UnitId ?? -1;
            set => SourceMappedUnit = UnitManager.GetUnitItem(value);
        }
        /// <summary>
        /// Excluded from JSON, so only the id above is written.
        /// </summary>
        [JsonIgnore]
        public IUnitItem SourceMappedUnit { get; set; }
    }
}
