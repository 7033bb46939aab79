using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.MapManager;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using CrossSectionViewerControl = GALMETRA.DataManagement.CrossSectionViewer.Views.CrossSectionViewer;
using ModuleController = GALMETRA.DataManagement.CrossSectionViewer.ModuleController;

namespace GALMETRA.Tests.CrossSectionViewer
{
    /// <summary>
    /// A SQLite project (local coordinates) with the projection and cross-section modules loaded by
    /// their catalog DLL names (pre-release modules shown, as the viewer button needs): the three stations of ModuleProject at
    /// (1000, 1000), (1100, 1000) and (1200, 1000) with ground at 100, 104 and 98 m, and a
    /// lithology table (the well-profile settings name it) holding sand over clay at each.
    /// </summary>
    internal sealed class CrossSectionProject : IDisposable
    {
        public static readonly double[] Xs = { 1000, 1100, 1200 };
        public static readonly double[] Elevations = { 100, 104, 98 };

        private readonly string m_productKey;
        public readonly ModuleProject Project;

        public CrossSectionProject(string name, params string[] moreModules)
        {
            // The test product is named after the project: its registry key shows pre-release
            // modules (as RegisteryInfoAccessor reads it) until the test ends.
            m_productKey = @"Software\Welnenex HydroGeologic\" + name + @"\";
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_productKey).SetValue("ShowPreReleaseModules", "1");
            try
            {
                // The projection module (the catalog's) gives the stations' project coordinates.
                Project = MapProject.ProjectedProject(name, new[] { "GALMETRA.DataManagement.CrossSectionViewer.dll" }.Concat(moreModules));
                for (int i = 0; i < Project.StationIds.Count; i++)
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { KnownTables.Station["X"], KnownTables.Station["Y"], KnownTables.Station["Elevation"] }, new object[] { Xs[i], 1000.0, Elevations[i] })
                        .Where(Condition.Equal(KnownTables.Station["ID"], Project.StationIds[i])));
                }
                AddLithology();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public Dialogs Dialogs => Project.Dialogs;

        private string m_templatesPath;

        /// <summary>
        /// The program's templates in the project's folder, as its first start installs them
        /// (the templates path is restored on dispose).
        /// </summary>
        public void InstallTemplates()
        {
            m_templatesPath = GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath = System.IO.Path.Combine(Project.Folder, "Templates");
            using (var zip = System.IO.Compression.ZipFile.OpenRead(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates_ZALNEVEX.zip")))
            {
                System.IO.Compression.ZipFileExtensions.ExtractToDirectory(zip, GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath);
            }
        }

        public List<IStation> Stations => Project.StationIds.Select(id => BaseServices.Stations.GetStationById(id, true)).ToList();

        private void AddLithology()
        {
            ITemplate template = BaseServices.TemplateService.Template;
            Table station = template.GetTableByName("station");
            Table lithology = ProductShell.AddStationTable(template, "Lithology", station.Category, "Station");
            // Depths in metres (the profiles' interval columns need a unit).
            lithology.AddNewField("from_", DataType.Double).UnitId = GALMETRA.DataManagement.Core.Units.LengthUnits.Meters.UnitId;
            lithology.AddNewField("to_", DataType.Double).UnitId = GALMETRA.DataManagement.Core.Units.LengthUnits.Meters.UnitId;
            lithology.AddNewField("soil_type", DataType.String).Size = 50;
            BaseServices.TemplateService.AddTable(lithology);
            foreach (int stationKey in Project.StationIds)
            {
                foreach (var interval in new[] { Tuple.Create(0.0, 4.0, "Sand"), Tuple.Create(4.0, 10.0, "Clay") })
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { lithology["Station"], lithology["from_"], lithology["to_"], lithology["soil_type"] },
                        stationKey, interval.Item1, interval.Item2, interval.Item3));
                }
            }
            // The project's soil list (its material specification) holds the two soils, with their
            // pattern images: sand yellow, clay brown.
            int listId = CoreServices.Soil.AddSoilList("Site soils");
            CoreServices.Soil.SetActiveSoilList(listId);
            System.Data.DataTable items = CoreServices.Soil.GetSoilListItems(listId);
            foreach (var soil in new[] { Tuple.Create("Sand", System.Drawing.Color.Khaki), Tuple.Create("Clay", System.Drawing.Color.Sienna) })
            {
                System.Data.DataRow row = items.NewRow();
                row["List_Id"] = listId;
                row["Value"] = soil.Item1;
                row["Visible"] = true;
                using (var image = new System.Drawing.Bitmap(16, 16))
                using (var stream = new System.IO.MemoryStream())
                {
                    using (var g = System.Drawing.Graphics.FromImage(image))
                        g.Clear(soil.Item2);
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    row["Image"] = stream.ToArray();
                }
                items.Rows.Add(row);
            }
            CoreServices.Soil.SaveSoilListChanges(items);

            var settings = ModuleServices.WellProfiles.GetWellProfileSettings();
            settings.LithologyTable = "Lithology";
            settings.LithologyDescription = "soil_type";
            ModuleServices.WellProfiles.SaveWellProfileSettings(settings);
        }

        /// <summary>
        /// Opens the project again as a classic (SQL Server) project opens: its data access says
        /// classic modules are supported, which shows the Cross Sections node of the tree.
        /// </summary>
        public void ReopenAsClassic()
        {
            string projectFile = CoreServices.Project.CurrentProject.FullProjectPath;
            CoreServices.Project.CloseProject();
            var general = (GALMETRA.DataManagement.DomainModel.Interface.IDataAccessGeneral)new ServiceOverride<GALMETRA.DataManagement.DomainModel.Interface.IDataAccessGeneral>(CoreServices.Data.General) { Answers = { ["ClassicModulesSupported"] = true } }.GetTransparentProxy();
            new ServiceOverride<IDataAccessService>(CoreServices.Data) { Answers = { ["ClassicModulesSupported"] = true, ["General"] = general } }.Install("Data");
            CoreServices.Project.OpenProjectFile(projectFile);
        }

        /// <summary>The module's controller, as the project tree holds it (the Cross Sections node's host).</summary>
        public static ModuleController Controller => MapProject.TreeNodeHost<ModuleController>();

        /// <summary>The cross-section viewers open in the shell, newest last.</summary>
        public static List<CrossSectionViewerControl> Viewers
        {
            get
            {
                // The shell window as it stands (ShellForm.Instance would make one).
                var shell = (ShellForm)typeof(ShellForm).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                return shell == null ? new List<CrossSectionViewerControl>() :
                    shell.MdiChildren.Select(f => ProductShell.Find<CrossSectionViewerControl>(f)).Where(v => v != null).ToList();
            }
        }

        public static void Press(CrossSectionViewerControl viewer, string button)
        {
            ProductShell.Field<ToolStripItem>(viewer, button).PerformClick();
            Application.DoEvents();
        }

        public void Dispose()
        {
            try
            {
                foreach (CrossSectionViewerControl viewer in Viewers)
                {
                    viewer.ParentForm.Dispose();
                }
            }
            finally
            {
                try
                {
                    Project?.Dispose();
                }
                finally
                {
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(m_productKey, false);
                    if (m_templatesPath != null)
                        GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.TemplatesPath = m_templatesPath;
                }
            }
        }
    }
}
