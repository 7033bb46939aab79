/*
 * Contract for a 3D viewer that adds, updates and removes scene objects by Guid, sets an integer
 * exaggeration, saves scene settings to a path and adds legends. It also inherits
 * IProblemReporter, ICanCloseView, ISize, IGraphMinMaxProvider and IDisposable.
 */
using System;
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.V3D.Interface;


namespace GALMETRA.DataManagement.SceneViewerModule
{
	public interface ISceneViewer : IProblemReporter, ICanCloseView, ISize, IGraphMinMaxProvider, IDisposable
	{
        Guid AddObjectToView(ISceneObject data);

        void Clear3DViewer(bool isClosing = false);

        void EnableDisableControls(bool enable);

        Guid View3DId { get; }

        void SetExaggeration(int exaggeration);

		void UpdateObject(ISceneObject objectToUpdate);

		void UpdateView();

        void UpdateView(bool rebuildTree);

		void SaveView3DSceneSettings(string path);

		void UpdateView(ISceneObject selectedObject);

        Legend AddLegend(string legendName, LegendSettings settings);

        void AddObjectsToView(List<object> objects);

        void RemoveFromView(Guid id);
    }
}
