/*
 * Extends the shared event topic constants with topics for the station manager, so callers can
 * reach both the base and these topic strings through one class name.
 */
using GALMETRA.DataManagement.Infrastructure.Interface.Constants;

namespace GALMETRA.DataManagement.StationManager.Constants
{
    public class EventTopicNames : Infrastructure.Interface.Constants.EventTopicNames
    {
        public const string StationManagerFindNext = "StationManagerFindNext";
        public const string RefreshSpecificStationGroup = "RefreshSpecificStationGroup";
        public const string OnAddingStationWithoutSelectStationGroup = "OnAddingStationWithoutSelectStationGroup";
        public const string OnAutomaticallyAddingStationEvent = "OnAutomaticallyAddingStationEvent";
        /// <summary>
        /// The topic string here is the value, not the field name, so any sender or subscriber must
        /// use this exact value.
        /// </summary>
        public const string StationDataAddRecordsButtonClick = "AddRecordOnStationData";
        public const string StationDataDeleteRecordsButtonClick = "DeleteRecordOnStationData";
    }
}
