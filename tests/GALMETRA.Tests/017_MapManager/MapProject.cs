using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.MapManager;
using ModuleController = GALMETRA.DataManagement.MapManager.ModuleController;
using GALMETRA.ShapeFiles;
using GALMETRA.Tests.QueryBuilder;

namespace GALMETRA.Tests.MapManager
{
    /// <summary>
    /// A SQLite project in NAD 1983 UTM zone 11N (EPSG 26911) with the map modules loaded as the
    /// catalogs name them (DotSpatialProjection, MapManager): the three stations of ModuleProject
    /// placed at E 500000 N 4000000, E 502000 N 4001000 and E 500500 N 4001500 (stored in
    /// latitude/longitude, as the station table holds them), a small polygon shapefile written
    /// with libshp (site.shp, 499200-502800 by 3999200-4001800) and a Surfer ASCII grid
    /// (heads.grd) over the same ground.
    /// </summary>
    internal sealed class MapProject : IDisposable
    {
        public static readonly double[] Eastings = { 500000, 502000, 500500 };
        public static readonly double[] Northings = { 4000000, 4001000, 4001500 };

        public readonly ModuleProject Project;

        public MapProject(string name, params string[] moreModules)
        {
            Project = ProjectedProject(name, new[] { "GALMETRA.DataManagement.MapManager.dll" }.Concat(moreModules));
            try
            {
                Place(Project.StationIds);
                Shapefile = Path.Combine(Project.Folder, "site.shp");
                WriteSite(Shapefile);
                Grid = Path.Combine(Project.Folder, "heads.grd");
                WriteSurferGrid(Grid);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// A ModuleProject with the projection module (the catalogs') and the given modules; the
        /// projection service reads CoordSettings.xml from the program's folder, the current one
        /// while the modules start.
        /// </summary>
        public static ModuleProject ProjectedProject(string name, IEnumerable<string> modules)
        {
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                return new ModuleProject(name, new[] { "GALMETRA.DataManagement.DotSpatialProjection.dll" }.Concat(modules).ToArray());
            }
            finally
            {
                Environment.CurrentDirectory = folder;
            }
        }

        /// <summary>The module controller of the type that the project tree holds (a node's host).</summary>
        public static T TreeNodeHost<T>()
        {
            var hosts = (IEnumerable)CoreServices.Project.GetType().GetField("m_treeNodeHosts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CoreServices.Project);
            return hosts.OfType<T>().Single();
        }

        /// <summary>
        /// Puts the project in UTM zone 11N and its first three stations at the Eastings and
        /// Northings (stored in latitude/longitude), 100, 110 and 120 m high.
        /// </summary>
        public static void Place(IList<int> stationIds)
        {
            CoreServices.Projection.SetCoordinateSystem(26911, GALMETRA.DataManagement.Core.Units.LengthUnits.Meters.UnitId);
            for (int i = 0; i < stationIds.Count; i++)
            {
                CoreServices.Projection.ConvertProjectCoordinateSystemToLatLong(Eastings[i], Northings[i], out double lon, out double lat);
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { KnownTables.Station["X"], KnownTables.Station["Y"], KnownTables.Station["Elevation"] }, new object[] { lon, lat, 100.0 + 10 * i })
                    .Where(Condition.Equal(KnownTables.Station["ID"], stationIds[i])));
            }
        }

        public string Shapefile { get; }

        public string Grid { get; }

        public Dialogs Dialogs => Project.Dialogs;

        /// <summary>The map module's controller, as the project tree holds it (the Maps node's host).</summary>
        public static ModuleController Controller => TreeNodeHost<ModuleController>();

        /// <summary>Clicks the item of a project tree context menu, by its name.</summary>
        public static void Click(ContextMenuStrip menu, string name)
        {
            menu.Items.Cast<ToolStripItem>().First(i => i.Name == name).PerformClick();
            Application.DoEvents();
        }

        /// <summary>The map viewer the toolbar's Map Viewer button opens (the only one open).</summary>
        public static MapViewer OpenViewer()
        {
            ModuleProject.ToolbarButton("Map Viewer").PerformClick();
            return Viewers.Single();
        }

        /// <summary>The map viewers open in the shell, newest last.</summary>
        public static List<MapViewer> Viewers
        {
            get { return ShellForm.Instance == null ? new List<MapViewer>() : ShellForm.Instance.MdiChildren.Select(f => ProductShell.Find<MapViewer>(f)).Where(v => v != null).ToList(); }
        }

        /// <summary>Clicks a button of the viewer's tool strips.</summary>
        public static void Press(MapViewer viewer, string button)
        {
            ProductShell.Field<ToolStripItem>(viewer, button).PerformClick();
            Application.DoEvents();
        }

        private static void WriteSite(string shp)
        {
            double[] x = { 499200, 499200, 502800, 502800, 499200 }, y = { 3999200, 4001800, 4001800, 3999200, 3999200 };
            IntPtr file = ShapeLib.SHPCreate(shp, ShapeLib.ShapeType.Polygon);
            IntPtr shape = ShapeLib.SHPCreateSimpleObject(ShapeLib.ShapeType.Polygon, x.Length, x, y, null);
            ShapeLib.SHPWriteObject(file, -1, shape);
            ShapeLib.SHPDestroyObject(shape);
            ShapeLib.SHPClose(file);
            IntPtr table = ShapeLib.DBFCreate(Path.ChangeExtension(shp, ".dbf"));
            ShapeLib.DBFAddField(table, "Name", ShapeLib.DBFFieldType.FTString, 20, 0);
            ShapeLib.DBFWriteStringAttribute(table, 0, 0, "Site boundary");
            ShapeLib.DBFClose(table);
            File.WriteAllText(Path.ChangeExtension(shp, ".prj"), CoreServices.Projection.GetCoordinateSystem(26911).GetProjectionString());
        }

        /// <summary>11 x 9 nodes, 400 m by 375 m apart, a mound of 130 m over 90 m around E 501000 N 4000500.</summary>
        private static void WriteSurferGrid(string grd)
        {
            var lines = new List<string> { "DSAA", "11 9", "499000 503000", "3999000 4002000", "90 130" };
            for (int j = 0; j < 9; j++)
            {
                lines.Add(string.Join(" ", Enumerable.Range(0, 11).Select(i =>
                {
                    double x = 499000 + i * 400.0, y = 3999000 + j * 375.0;
                    return (90 + 40 * Math.Exp(-(Math.Pow(x - 501000, 2) + Math.Pow(y - 4000500, 2)) / 2e6)).ToString("0.###", CultureInfo.InvariantCulture);
                })));
            }
            File.WriteAllLines(grd, lines);
        }

        public void Dispose()
        {
            try
            {
                // The viewers go first, unasked: a map that the view's redraw marked changed would
                // ask to be saved while the shell walks the open forms to close the project, and
                // Mono's message box is one of them (the walk then fails).
                foreach (MapViewer viewer in Viewers)
                {
                    viewer.ParentForm.Dispose();
                }
                CoreServices.Projection?.SetCoordinateSystem(-1, 0);
            }
            finally
            {
                Project?.Dispose();
            }
        }
    }
}
