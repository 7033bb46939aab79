/*
 * Contract for objects shown in a 3D scene: it extends the V3D geometry with identity, visibility,
 * refresh, error and warning lists, a GeometryType and time-stamp handling.
 */
using GALMETRA.V3D.Backbone;
using System.Collections.Generic;
using System;
using GALMETRA.V3D.Interface;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public interface ISceneObject : GALMETRA.V3D.Interface.IGeometry, IIdentifiable, IVisible
    {
        void RefreshGeometry();

        List<string> Errors { get; }

        List<string> Warnings { get; }

        GeometryType GeometryType { get; }

        void SetDateTime(DateTime dateTime);

        List<DateTime> GetTimeStamps();
    }
}
