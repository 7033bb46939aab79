using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.StationManager.Properties;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Signals a dynamic station group
	/// </summary>
	/// <seealso cref="GALMETRA.DataManagement.Core.QuerySource" />
	class StationGroupQuerySource : QuerySource
	{
		/// <summary>
		/// The single shared instance; the constructor is private, so StationQueryItem.Source
		/// always returns this same object.
		/// </summary>
		public static StationGroupQuerySource Instance { get; private set; } = new StationGroupQuerySource();
		StationGroupQuerySource() { }

		public override string ProjectTreeName => Resources.StationGroupsNode;
		public override string ProjectTreeImageKey => "DynamicStationGroup";
		public override string DisplayName => Resources.StationGroupQueryName;
		public override string Description => Resources.StationGroupQueryDescription;
		public override string DefaultName => Resources.NewStationGroupName;
		
		public override QueryItem CreateNewQueryItem(string name, IFolder folder)
		{
			return new StationQueryItem(BaseServices.Stations.CreateNewStationGroup(name,false, folder));
		}

		/// <summary>
		/// Copies an existing group under a new name. The copy keeps the source group's definition
		/// and takes only Id, Name and FolderId from the newly created record, so the save goes to the new
		/// record and the original stays as it was.
		/// </summary>
		public override QueryItem SaveQueryItemAs(string name, IFolder folder, QueryItem queryItem)
		{
			IStationGroup stationGroup = queryItem.QueryRecord as IStationGroup;
			IStationGroup clone = stationGroup.Clone(); // clone the station group
			IStationGroup newStationGroup = BaseServices.Stations.CreateNewStationGroup(
				name, // name
				!stationGroup.IsDynamic, folder); // isDynamic?to isStationGroup value, folder
			clone.Id = newStationGroup.Id;
			clone.Name = newStationGroup.Name;
			clone.FolderId = newStationGroup.FolderId;
			BaseServices.Stations.SaveStationGroup(clone);
			return new StationQueryItem(clone);
		}

		public override void PopulateTreeNode(IProjectTreeFolder<QueryItem> rootNode, bool foldersOnly, List<string> whiteList = null)
		{
			// Get folders for Stations
			List<IFolder> folders = BaseServices.Folders.GetFolderList((int)ModuleId.Station);
			// Folders must be in the tree before the groups are added, so that GetSubFolder can
			// find each group's folder.
			rootNode.PopulateFolders(folders);

			if (!foldersOnly)
			{
				// Only Dynamic station group
				List<IStationGroup> groups = BaseServices.Stations.GetDynamicStationGroups();
				
				foreach (IStationGroup group in groups)
				{
					// Disallow if whitelist exists but name is not found
					if (whiteList != null &&
					    !whiteList.Contains(group.Name))
						continue;

					// All dynamic station group
					const string nodeImgKey = "DynamicStationGroup";
					QueryItem nodeItem = new StationQueryItem(group);

					// if folderId is not null else root
					if (group.FolderId != null)
					{
						IProjectTreeFolder<QueryItem> subFolder = rootNode.GetSubFolder(group.FolderId.Value);

						if (subFolder != null)
						{
							// Add the query item to the sub folder
							subFolder.AddItem(
								group.Name, // item display name
								nodeItem, // query item
								nodeImgKey); // item icon image
						}
						else // folder not found in the tree
						{
							// Add the query item to the root
							rootNode.AddItem(
								group.Name, // item display name
								nodeItem, // query item
								nodeImgKey); // item icon image
						}
					}
					else // root
					{
						// Add the query item to the root
						rootNode.AddItem(
							group.Name, // item display name
							nodeItem, // query item
							nodeImgKey); // item icon image
					}
				}
			}
			rootNode.Expand();
		}

		/// <summary>
		/// Only rejects a name that another station group already uses. On success the error
		/// message is empty, never null.
		/// </summary>
		public override bool ValidQueryName(string name, out string errorMessage)
		{
			bool exists = BaseServices.Stations.GetStationGroupByName(name, true) != null;
			if (exists)
			{
				errorMessage = Resources.msgErrorStationGroupNameAlreadyExists;
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}

		public override IFolder CreateNewFolder(IFolder parentFolder)
		{
			// Prompt for the new folder name
			string folderName = CoreServices.Shell.PromptForFolderName(ModuleId.Station);

			// An empty or whitespace name means nothing was entered, so no folder is created and
			// null is returned.
			if (string.IsNullOrWhiteSpace(folderName))
				return null;

			// Create  a new folder
			return BaseServices.Folders.CreateNewFolder(folderName, (int)ModuleId.Station, parentFolder);
		}

		public override Image GetIcon()
		{
			return Resources.pin2_green_16;
		}
	}
}
