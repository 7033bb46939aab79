/*
 * Builds a SceneSettings from a .3xs scene file by reading it with CrossSectionReader and turning
 * its cross sections, maps, surfaces and data sources into per-layer settings. File paths are
 * resolved against the folder paths held by SceneManager.Instance, so those paths must be set
 * before LoadSceneSettings runs. It returns null when the file has another extension, cannot be
 * found, or yields no parsed VBH content.
 */
using System;
using System.IO;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.DataManagement.SceneViewerModule.Geometries.Converters;
using GALMETRA.V3D.Schemas.vbh;

namespace GALMETRA.DataManagement.SceneViewerModule.Services
{
    public static class _3xsConverter
    {
        public static SceneSettings LoadSceneSettings(I3DSceneFile view3DFile)
        {
            // A file name with another extension is rejected at once; an empty name falls through
            // to the default path built below.
            if (!string.IsNullOrWhiteSpace(view3DFile.FileName) && !Path.GetExtension(view3DFile.FileName).Equals(".3xs", StringComparison.OrdinalIgnoreCase))
                return null;

            var fileName = view3DFile.FileName;
            if (string.IsNullOrWhiteSpace(fileName))
                fileName = Path.Combine(SceneManager.Instance._3DViewFolderPath, $"{view3DFile.Name}.3xs");
            if (fileName == null || !File.Exists(fileName))
                return null;

            // Parent of the view folder; surface and plume files are looked for in its Surface and
            // Plumes subfolders.
            var sceneFolder = Path.GetFullPath(Path.Combine(SceneManager.Instance._3DViewFolderPath, @"..\"));
            var result = new SceneSettings() { Name = view3DFile.Name};
            var crossSectionReader = new CrossSectionReader(fileName);
            // Without parsed VBH content there is nothing to convert, so null is returned instead
            // of empty settings.
            if(crossSectionReader.VBH == null)
                return null;

            var crossSections = ModuleServices.CrossSections.GetCrossSections();
            if (crossSectionReader.VBH?.Cross_Section_Data?.Cross_Section != null)
            {
                foreach (var crossSection in crossSectionReader.VBH.Cross_Section_Data.Cross_Section)
                {
                    var caseCrossSections = crossSections.Where(crossSectionFile =>
                        crossSectionFile.Name.Equals(crossSection.Name, StringComparison.CurrentCultureIgnoreCase)).ToList();
                    // A cross section is linked only when exactly one known cross section has the
                    // same name, ignoring case; names with no match or several matches are
                    // skipped.
                    if (caseCrossSections != null && caseCrossSections.Count==1)
                        result.CrossSectionSceneSettings.Add(new CrossSectionSceneSettings(){CrossSectionId = caseCrossSections[0].Id, CrossSectionName = caseCrossSections[0].Name});
                }
            }

            if (crossSectionReader.VBH?.Maps != null && crossSectionReader.VBH.Maps.Count > 0)
            {
                foreach (var map in crossSectionReader.VBH.Maps.Map)
                {
                    // Only bmp and dxf maps become settings. A bmp keeps just its file name, moved
                    // into the 3D scene folder, while a dxf keeps the stored name as it is.
                    if (map.Type == GALMETRA.V3D.Schemas.vbh.Type.bmp)
                    {
                        var filePath = Path.Combine(SceneManager.Instance._3DSceneFolderPath, Path.GetFileName(map.Name));

                        // Images are placed on a constant plane at Z = 0.
                        result.ImageSceneSettings.Add(new ImageSceneSettings()
                        {
                            ImageFileName = filePath,
                            CustomZValue = 0,
                            ElevationSource = ElevationSource.Constant,
                            RelativePath = UtilPath.GetRelativePath(filePath, SceneManager.Instance._3DViewFolderPath)
                        });
                    }
                    else if (map.Type == GALMETRA.V3D.Schemas.vbh.Type.dxf)
                        result.DXFSceneSettings.Add(new DxfSceneSettings()
                        {
                            DXFFileName = map.Name,
                            RelativePath = UtilPath.GetRelativePath(map.Name, SceneManager.Instance._3DViewFolderPath)
                        });
                }
            }

            if (crossSectionReader.VBH?.Surfaces != null && crossSectionReader.VBH.Surfaces.Count > 0)
                foreach (var surface in crossSectionReader.VBH.Surfaces.Surface)
                {
                    // Only surfaces of type grd are taken; any other type is ignored.
                    if (surface.Type == "grd")
                    {
                        var filePath = Path.Combine(sceneFolder, "Surface", Path.GetFileName(surface.Name));
                        result.SurfaceSceneSettings.Add(new SurfaceSceneSettings() { SurfaceFileName = filePath, RelativePath = UtilPath.GetRelativePath(filePath, SceneManager.Instance._3DViewFolderPath) });
                    }
                }

            //Add Source
            if (crossSectionReader.VBH?.Data_Sources != null && crossSectionReader.VBH.Data_Sources.Count > 0)
                foreach (var dataSource in crossSectionReader.VBH.Data_Sources.Data_Source)
                {
                    var filePath = Path.Combine(sceneFolder, "Plumes", Path.GetFileName(dataSource.Name));
                    // The geometry is built with no cross sections, only to read the value range
                    // and caption of the plume file.
                    var geometry = new PlumeGeometry(filePath, new System.Collections.Generic.List<CrossSectionGeometry>(), null);
                    var plumeSceneSettings = new PlumeSceneSettings() { SourceFileName = filePath };
                    // The range from Min to Max is passed with 10 to IntervalCalculator; its
                    // interval sets where the first isosurface goes.
                    var interval = new IntervalCalculator(geometry.Max - geometry.Min, 10);
                    //Initial isosurface
                    var isosurface = new IsosurfaceSettings { Value = interval.NearestIntervalBelow(geometry.Min) + interval.Interval };
                    // The isosurface is named after its value, so it matches the level shown in
                    // the scene.
                    isosurface.Name = $"Isosurface {isosurface.Value}";
                    plumeSceneSettings.Isosurfaces.Add(isosurface);
                    plumeSceneSettings.LegendSettings.Title = geometry.Caption;
                    result.PlumeSceneSettings.Add(plumeSceneSettings);
                }

            return result;
        }
    }
}
