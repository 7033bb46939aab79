using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// This is a way of choosing a Station from a list of Stations.  This is tremendously
    /// useful in places where you have a list of Stations coming from multiple data sources, such 
    /// as imports a spreadsheet, etc where you need to map up to an existing database.
    /// </summary>
    public interface IStationDisambiguator
    {
        /// <summary>
        /// Chooses one station from the ambiguous list.
        /// </summary>
        IStation GetUnambiguousStation(List<IStation> ambiguousStations);
    }
}
