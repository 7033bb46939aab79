/*
 * Singleton source that connects sample sets to the project tree and query menus. It creates new
 * dynamic sets, copies an existing set under a new name and folder, and lists designed sets under
 * their folders. It also checks names for uniqueness and creates folders for the sample module.
 * Every item it hands out is a SampleQueryItem wrapping an IStationGroup from
 * ChemistryServices.Samples.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Chemistry
{
    public class SampleSetQuerySource : QuerySource
    {
        /// <summary>
        /// The private constructor keeps this the single instance, which SampleQueryItem.Source
        /// also returns.
        /// </summary>
        public static SampleSetQuerySource Instance { get; private set; } = new SampleSetQuerySource();

        private SampleSetQuerySource()
        {
        }

        public override string ProjectTreeName => Resources.SampleSets;

        public override string DisplayName => Resources.SampleSetQueryName;

        public override string Description => Resources.SampleSetQueryDescription;

        public override string DefaultName => Resources.NewSampleSetName;

        public override string ProjectTreeImageKey => "StaticSampleSet";

        public override QueryItem CreateNewQueryItem(string name, IFolder folder)
        {
            // A null folder passes a null folder Id, so the new set is created without a folder.
            var sampleSet = ChemistryServices.Samples.CreateDynamicSampleSet(name, folder?.Id);
            return new SampleQueryItem(sampleSet);
        }

        public override QueryItem SaveQueryItemAs(string name, IFolder folder, QueryItem queryItem)
        {
            // queryItem must carry an IStationGroup as its record. With any other record type the
            // cast yields null and Clone throws NullReferenceException.
            IStationGroup location = queryItem.QueryRecord as IStationGroup;
            IStationGroup newSampleSet = location.Clone();
            IStationGroup created = null;
            int? folderId = folder?.Id;

            // The copy keeps the source's kind: a dynamic source produces a dynamic set, and any
            // other source produces a static one.
            if (location.IsDynamic)
            {
                created = ChemistryServices.Samples.CreateDynamicSampleSet(name, folderId);
            }
            else
            {
                created = ChemistryServices.Samples.CreateStaticSampleSet(name, folderId);
            }

            // Create first to get a fresh Id, the stored name and the chosen folder, then write the
            // cloned contents under that Id. The source record keeps its own Id.
            newSampleSet.Id = created.Id;
            newSampleSet.Name = created.Name;
            newSampleSet.FolderId = created.FolderId;

            ChemistryServices.Samples.UpdateSampleSet(newSampleSet);
            return new SampleQueryItem(newSampleSet);
        }

        public override void PopulateTreeNode(IProjectTreeFolder<QueryItem> rootNode, bool foldersOnly, List<string> whiteList)
        {
            // Folders for the sample module are built before the items so that each set can be
            // placed into its folder node.
            List<IFolder> subFolders = BaseServices.Folders.GetFolderList((int)ModuleId.Sample);
            rootNode.PopulateFolders(subFolders);

            if (!foldersOnly)
            {
                foreach (var sampleSet in ChemistryServices.Samples.GetSampleSets())
                {
                    // A null whitelist means no filter. Otherwise only sets whose Name is in the
                    // list, compared with default string equality, are shown.
                    if (whiteList != null && !whiteList.Contains(sampleSet.Name))
                        continue;

                    if (!sampleSet.IsDesigned)
                        continue;

                    QueryItem qItem = new SampleQueryItem(sampleSet);
                    // Every listed item gets the dynamic image key, whatever the set's kind.
                    string imageKey = "DynamicSampleSet";

                    // A set whose folder Id has no matching subfolder node falls back to the root
                    // rather than being dropped.
                    if (sampleSet.FolderId.HasValue)
                    {
                        IProjectTreeFolder<QueryItem> subnode = rootNode.GetSubFolder(sampleSet.FolderId.Value);

                        if (subnode != null)
                            subnode.AddItem(sampleSet.Name, qItem, imageKey);
                        else
                            rootNode.AddItem(sampleSet.Name, qItem, imageKey);
                    }
                    else
                        rootNode.AddItem(sampleSet.Name, qItem, imageKey);
                }
            }

            // Runs even when foldersOnly is true, so the root opens in both modes.
            rootNode.Expand();
        }

        public override bool ValidQueryName(string name, out string errorMessage)
        {
            // Only whether the name exists is checked. On success the message is an empty string,
            // not null.
            if (ChemistryServices.Samples.SampleSetNameExists(name))
            {
                errorMessage = Resources.SampleSetNameExists;
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }

        public override IFolder CreateNewFolder(IFolder parentFolder)
        {
            string folderName = CoreServices.Shell.PromptForFolderName(ModuleId.Sample);

            // A cancelled or blank prompt creates nothing and returns null.
            if (string.IsNullOrWhiteSpace(folderName))
                return null;

            return BaseServices.Folders.CreateNewFolder(folderName, (int)ModuleId.Sample, parentFolder);
        }

        public override Image GetIcon()
        {
            return Resources.jar_green_16;
        }
    }
}
