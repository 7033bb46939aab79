namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// How a group's members are decided. AllStations has no stored group record.
    /// </summary>
    public enum StationGroupType
    {
        /// <summary>
        /// Does not point to a StationGroups table record.  All station members are
        /// included in this catalog item.
        /// </summary>
        AllStations = 0,
        
        /// <summary>
        /// Does not change as the data are updated in the database.  Unless a user uses
        /// the "Add" button in the Station Catalog module, or manually updates the station group
        /// in the database, the Station View will contain the same stations unless they are deleted
        /// from the database.
        /// </summary>
        Static = 1,
        
        /// <summary>
        /// Dynamic station groups will be recalculated when the data in the database are updated,
        /// either by a import, or by the "Add" button in the Station Catalog module.
        /// </summary>
        Dynamic = 2  
    }
}
