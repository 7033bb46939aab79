/*
 * Turns project-tree nodes that are dropped or selected into objects in the 3D scene.
 * ConvertSelectedObjectsToViewObjects gets a SelectedNodesCollection from the incoming data and
 * sorts each node by the type of its Tag. It rejects 3D scene files, adds cross sections at once,
 * and collects station groups to load after the loop. The last object created is passed to the
 * view to refresh it, and any exception becomes a generic error message plus a log entry.
 * Converting files returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.DataManagement.SceneViewerModule.Properties;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public class View3DExternalObjectConverter : IExternalObjectConverter
    {
        /// <summary>
        /// Supplies the view used for error reports and the methods that add cross sections and
        /// station groups to the scene.
        /// </summary>
        private SceneViewerPresenter m_presenter;

        private const string _3XSFILEEXTENSION = ".3xs";
        private const string _DXFFILEEXTENSION = ".dxf";

        public View3DExternalObjectConverter(SceneViewerPresenter presenter)
        {
            m_presenter = presenter;
        }

        public void ConvertSelectedObjectsToViewObjects(object data)
        {
            try
            {

                ISceneObject newObject = null;
                var nodesCollection = GetSelectedNodesCollectionObject(data);

                // Non-null data that yields no node collection reports that nothing suitable was
                // dragged; null data is ignored without a message.
                if (data != null && nodesCollection == null)
                {
                    m_presenter.View.ReportError(Resources.msgInfoNoSuitableDraggedObject);
                }
                
                if (nodesCollection != null)
                {
                    
                    List<IStationGroup> stationGroups = new List<IStationGroup>();
                    // Stays true unless a non-null node has a Tag of none of the three recognised
                    // kinds; one such node clears it for the whole collection.
                    var handled = true;

                    

                    foreach (var selectedNode in nodesCollection)
                    {
                        if (selectedNode != null)
                        {
                            // A rejected scene file reports its own error for each node but leaves
                            // handled unchanged.
                            if (selectedNode.Tag is IProjectTreeItem<I3DSceneFile>)
                            {
                                m_presenter.View.ReportError(Resources.DragAndDrop3DSceneNotAllowed);
                                continue;
                            }

                            if (selectedNode.Tag is IProjectTreeItem<IStationGroup>)
                            {
                                var stationItem = selectedNode.Tag as IProjectTreeItem<IStationGroup>;
                                if (stationItem != null)
                                {
                                    stationGroups.Add(stationItem.Item);
                                }
                              
                                continue;
                            }
              
                            if (selectedNode.Tag is IProjectTreeItem<ICrossSection>)
                            {
                                var crossSectionItem = selectedNode.Tag as IProjectTreeItem<ICrossSection>;
                                // Cross sections are added immediately, in node order; newObject
                                // keeps only the most recent one.
                                newObject = m_presenter.AddCrossSectionToView(crossSectionItem.Item);
                                continue;
                            }

                            handled = false;
                        }
                    }

                    // Reports an error only when no station group was collected and some node was
                    // unrecognised. For example, one cross section plus one unknown node adds the
                    // section and still reports the error.
                    if (stationGroups.Count == 0 && !handled)
                    {
                        m_presenter.View.ReportError(Resources.msgInfoNoSuitableDraggedObject);
                    }
                    else
                    {
                        foreach (IStationGroup stationGroup in stationGroups)
                        {
                            // Each group gets fresh settings that carry only its Id.
                            StationGroupsSceneSettings settings = new StationGroupsSceneSettings();
                            settings.Id = stationGroup.Id;
                            newObject = m_presenter.LoadStationGroup(stationGroup, settings);
                        }
                    }
                }

                // Only the last object created, whether a cross section or a station group, is
                // passed to UpdateView.
                if (newObject != null)
                {
                    m_presenter.View.UpdateView(newObject);
                }
            }
            catch (Exception e)
            {
                // Any failure while adding objects ends the whole conversion; objects added before
                // the failure stay in the scene.
                var msg = Resources.msgErrorConvertSelectedObjects;
                m_presenter.View.ReportError(msg);
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Explicit interface implementation that converts no files and always returns a new empty
        /// list.
        /// </summary>
        List<object> IExternalObjectConverter.ConvertFilesToObjects()
        {
            return new List<object>();
        }

        /// <summary>
        /// Returns null when data is neither a node collection nor a DataObject holding one, or
        /// when extraction throws; the exception is logged, not rethrown.
        /// </summary>
        private SelectedNodesCollection GetSelectedNodesCollectionObject(object data)
        {
            SelectedNodesCollection nodesCollection = null;
            try
            {
                if (data is SelectedNodesCollection)
                {
                    nodesCollection = data as SelectedNodesCollection;
                }
                else if (data is DataObject)
                {
                    // For drag-and-drop data, the node collection is requested by its type from
                    // the DataObject.
                    var tempData = (data as DataObject)
                        .GetData(typeof(SelectedNodesCollection));
                    if (tempData is SelectedNodesCollection)
                    {
                        nodesCollection = tempData as SelectedNodesCollection;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
            return nodesCollection;
        }
    }
}
