/*
 * Links a source unit name to a known unit. The unit is stored as an object and exposed as an id
 * for serialization, as in the chemical parameter mapping.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class UnitMapping : DataErrorInfoBase
    {
        public string SourceUnitName { get; set; }
        [Browsable(false)]
        public int SourceMappedUnitId
        {
            get
            {
                // With no unit mapped, the getter returns -1 instead of failing.
                if (this.SourceMappedUnit != null)
                {
                    return this.SourceMappedUnit.UnitId;
                }
                else
                    return -1;
            }
            set
            {
                // Setting the id replaces SourceMappedUnit with what UnitManager returns for it.
                this.SourceMappedUnit = UnitManager.GetUnitItem(value);
            }
        }
        [JsonIgnore]
        public IUnitItem SourceMappedUnit { get; set; }
    }
}
