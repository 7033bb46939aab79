/*
 * Wraps a private copy of a dynamic station group so the query tree can name, run, save and delete
 * it. Running it executes the group's query, makes the group the active station group and then
 * switches to the StationList tab.
 */
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.StationManager.Properties;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Query for stations
	/// </summary>
	/// <seealso cref="QueryItem" />
	public class StationQueryItem : QueryItem
	{
		private IStationGroup m_stationGroup;

		public override QuerySource Source => StationGroupQuerySource.Instance;

		public StationQueryItem(IStationGroup stationGroup)
		{
			// The group is cloned, so renames through Name change only this item's copy and not
			// the group passed in; Save writes this copy.
			m_stationGroup = stationGroup.Clone();
		}

		public override IExecutable QueryRecord => m_stationGroup;
		public override string Name { get => m_stationGroup.Name; set => m_stationGroup.Name = value; }
		public override string SQL => m_stationGroup.SQL;
		public override int Id => m_stationGroup.Id;
		public override bool IsStandardQuery => false;
		public override bool IsDesigned => m_stationGroup.IsDesigned;
		public override Image Icon => Resources.pin2_green_16;
		public override string Description => Resources.StationGroupQueryDescription;

		public override void Execute()
		{
			BaseServices.Queries.ExecuteQuery(m_stationGroup);
			BaseServices.Stations.SetActiveStationGroup(m_stationGroup);
			CoreServices.Shell.SelectTab("StationList");
		}

		public override bool Save()
		{
			// The usage event is sent only after a successful save.
			var result = BaseServices.Stations.SaveStationGroup(m_stationGroup);
			if (result)
			{
				AnonymousUsageAPI.SendUserAction(
					AnonymousUsageAPI.Module.StationManager,
					"Save",
					new Dictionary<string, string>()
					{
						{"QueryType", "Dynsamic station group query"}
					});
			}
			return result;
		}

		public override void Delete()
		{
			BaseServices.Stations.DeleteStationGroup(m_stationGroup);
		}
	}
}
