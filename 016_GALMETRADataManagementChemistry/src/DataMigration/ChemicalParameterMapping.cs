/*
 * Links a source chemical name to a destination parameter and a user-selected unit. Each link is
 * held as an object but also exposed as an integer id, whose setter looks the object up again.
 * Because the object properties are JSON-ignored, serialization carries only the name and the ids,
 * and deserialization rebuilds the objects through the id setters.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class ChemicalParameterMapping : DataErrorInfoBase
    {
        public string SourceChemicalName { get; set; }
        [Browsable(false)]
        public int DestinationParameterId
        {
            get
            {
                // Without a parameter the id reads as -1, so reading never throws on an empty
                // mapping.
                if (this.DestinationParameter != null)
                {
                    return this.DestinationParameter.Id;
                }
                else
                    return -1;
            }
            set
            {
                // Assigning an id replaces DestinationParameter with the lookup's result, so the
                // id read back comes from that result.
                this.DestinationParameter = ChemicalServices.Parameters.GetParameter(value);
            }
        }
        [JsonIgnore]
        public IParameter DestinationParameter { get; set; }
        [JsonIgnore]
        public IUnitItem UserSelectedUnit { get; set; }
        [Browsable(false)]
        public int UnitId
        {
            get
            {
                if (this.UserSelectedUnit != null)
                {
                    return this.UserSelectedUnit.UnitId;
                }
                else
                    return -1;
            }
            set
            {
                // As with the parameter, the unit object is rebuilt from the id; with no unit set
                // the getter returns -1.
                this.UserSelectedUnit = UnitManager.GetUnitItem(value);
            }
        }
    }
}
