using Newtonsoft.Json;
using System.ComponentModel;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Import
{
    public class ChemicalParameterMapping : DataErrorInfoBase
    {
        //Json serialization doesn't support property references, like DestinationParameter.
        //For deseriallization DestinationParameterId and UnitId should be parsed to right values.

        public string SourceChemicalName { get; set; }

        /// <summary>
        /// Parameter id need only for sertialization. <see cref="DestinationParameter"/>
        /// </summary>
        [Browsable(false)]
        public int DestinationParameterId
        {
            // -1 when no parameter is set. Json stores only these ids, and the setters resolve
            // them back into the ignored object properties.
            get => DestinationParameter?.Id ?? -1;
            set => DestinationParameter = ChemicalServices.Parameters.GetParameter(value);
        }
        [JsonIgnore]
        public IParameter DestinationParameter { get; set; }

        [JsonIgnore]
        public IUnitItem UserSelectedUnit { get; set; }
        [Browsable(false)]
        public int UnitId
        {
            // Same id pattern as DestinationParameterId; -1 means no unit was selected.
            get => UserSelectedUnit?.UnitId ?? -1;
            set => UserSelectedUnit = UnitManager.GetUnitItem(value);
        }

    }
}
