using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.NetCDF;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using GALMETRA.Tests.SceneViewer;
using Infragistics.Win.UltraWinTree;
using Tools.Readers;
using Xunit;

namespace GALMETRA.Tests.PlumeGenerator
{
    public class PlumeGeneratorJobTests
    {
        /// <summary>
        /// A file the program reads where it starts (Application.StartupPath), shipped in bin/: the
        /// test host is that program here, so the file is put beside it (again when it changed).
        /// </summary>
        internal static void BesideHost(string file)
        {
            string installed = Path.Combine(Application.StartupPath, file);
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(QueryItem).Assembly.Location), file);
            if (!File.Exists(installed) || File.ReadAllText(installed) != File.ReadAllText(shipped))
            {
                File.Copy(shipped, installed, true);
            }
        }

        /// <summary>
        /// Four wells at the corners of a 100 m square, screened at elevations 10 and 20, with a
        /// nitrate value at each, and a saved query of their X, Y, elevation and value; with a second
        /// date, each well is sampled again then (ten times the value), the query shows the date and
        /// the project's first samples (of stations without coordinates, other dates) are removed.
        /// </summary>
        internal static void WellsAndQuery(ModuleProject project, DateTime? second = null)
        {
            Table samples = project.Samples;
            if (second != null)
            {
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.DeleteFrom(samples));
            }
            double[][] wells = { new[] { 10.0, 10, 10, 1 }, new[] { 110.0, 10, 10, 2 }, new[] { 10.0, 110, 20, 3 }, new[] { 110.0, 110, 20, 4 } };
            for (int i = 0; i < wells.Length; i++)
            {
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.Station.Name, KnownFields.Station.X, KnownFields.Station.Y, KnownFields.Station.Elevation },
                    "PW-" + (i + 1), wells[i][0], wells[i][1], wells[i][2]));
                int id = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id))));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId },
                    id, CoreServices.Project.CurrentProject.Id));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { samples["StationID"], samples["SampleDate"], samples["Parameter"], samples["Value"] },
                    id, new DateTime(2021, 5, 1), "Nitrate", wells[i][3]));
                if (second != null)
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                        new[] { samples["StationID"], samples["SampleDate"], samples["Parameter"], samples["Value"] },
                        id, second.Value, "Nitrate", wells[i][3] * 10));
                }
            }
            QueryItem item = QueryRecordSource.Instance.CreateNewQueryItem("Plume wells", null);
            item.Design.DisplayFields.Clear();
            item.Design.AddDisplayField("station", "X");
            item.Design.AddDisplayField("station", "Y");
            item.Design.AddDisplayField("station", "Elevation");
            item.Design.AddDisplayField("WaterSamples", "Value");
            if (second != null)
            {
                item.Design.AddDisplayField("WaterSamples", "SampleDate");
            }
            item.QueryRecord.SQL = item.Design.RebuildXML(CoreServices.QueryExecuter);
            item.Save();
        }

        /// <summary>
        /// The next query picker picks the saved query "Plume wells".
        /// </summary>
        internal static void PickPlumeQuery(ModalScript script)
        {
            script.On("QueryPickerForm", picker =>
            {
                var tree = ProductShell.Find<ProjectTreeControl>(picker);
                UltraTreeNode node = tree.UltraTree.Nodes.Cast<UltraTreeNode>().SelectMany(n => n.Nodes.Cast<UltraTreeNode>()).First(n => n.Text == "Plume wells");
                ((IActivable)node.Tag).Select();
                ((Button)picker.AcceptButton).PerformClick();
                return true;
            });
        }

        /// <summary>
        /// Fills the plume generator view: the value, X, Y and elevation columns (and the date
        /// column, when given, for time steps), a 3 x 3 x 2 grid (or as many Y nodes as given), then
        /// OK once the data is read.
        /// </summary>
        internal static Func<Form, bool> FillPlumeView(string dateColumn, string yNodes = "3")
        {
            int step = 0;
            return view =>
            {
                Func<string, Control> c = name => ProductShell.Field<Control>(view, name);
                if (step++ == 0)
                {
                    ((ComboBox)c("comboBoxDataSource")).SelectedItem = "Value";
                    c("textBoxPlumeName").Text = "Nitrate";
                    ((ComboBox)c("comboBoxX")).SelectedItem = "X";
                    ((ComboBox)c("comboBoxY")).SelectedItem = "Y";
                    ((ComboBox)c("comboBoxZ")).SelectedItem = "Elevation";
                    if (dateColumn != null)
                    {
                        ((ComboBox)c("comboBoxDateField")).SelectedItem = dateColumn;
                    }
                    return false;
                }
                if (!c("buttonOK").Enabled)
                {
                    return false;
                }
                c("textBoxXNodes").Text = "3";
                c("textBoxYNodes").Text = yNodes;
                c("textBoxZNodes").Text = "2";
                ((Button)c("buttonOK")).PerformClick();
                return true;
            };
        }

        // From the menu, the query picked, a plume of its values is interpolated (nearest
        // neighbour, the view's method) on a 3 x 2 x 2 grid and written to
        // <project>/Plumes/<query>.nc with its 3D catalog; the query's settings are kept in
        // Plumes/QuerySettings.xml. A second run under the same name asks before overwriting
        // (declined: nothing is redone).
        [Fact]
        public void APlumeOfAQueryIsInterpolatedIntoANetCDFFile()
        {
            SceneViewerJobTests.WithSceneManager(() =>
            {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("PlumeJob", "GALMETRA.DataManagement.PlumeGeneratorModule.dll", "GALMETRA.DataManagement.QueryBuilder.dll", "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.SceneViewerModule.dll"))
            {
                project.Dialogs.Dispose();
                BesideHost("3Dint.vmf");
                WellsAndQuery(project);

                Action pick = () => PickPlumeQuery(script);
                Func<Form, bool> fill = FillPlumeView(null, "2");
                pick();
                script.On("PlumeGeneratorView", fill);
                OnlineSharingJobTests.MenuItem("3D Plume Generator").PerformClick();

                string folder = Path.Combine(project.Folder, "Plumes");
                string nc = Path.Combine(folder, "Plume_wells.nc");
                Assert.True(File.Exists(nc), string.Join(" | ", script.Seen));
                Assert.True(File.Exists(Path.Combine(folder, "QuerySettings.xml")));
                using (var file = new NCFile(nc, NCFile.FileMode.ReadOnly))
                {
                    NCDimension[] dimensions;
                    file.GetDimensions(out dimensions);
                    Assert.Equal(new ulong[] { 3, 2 }, dimensions.Where(d => d.Name.StartsWith("Region")).Select(d => d.Size));
                    Assert.Equal(new[] { 10.0, 60, 110 }, file.ReadVarData("Region_x"));
                    // Two layers, at the lowest and highest elevation of the query's rows (the
                    // project's first wells have elevation 0), each a constant surface.
                    Assert.Equal(0, file.ReadVarData("Region_5").Distinct().Single());
                    Assert.Equal(20, file.ReadVarData("Region_6").Distinct().Single());
                    // By hand: the node at (10, 10) on the lowest layer is nearest PW-1 (1), the
                    // node at (110, 110) on the highest, the last of the X = 110 column, is PW-4
                    // itself (4).
                    Assert.Equal(1, file.ReadVarData("Region_7").First());
                    Assert.Equal(4, file.ReadVarData("Region_8").Last());
                    string catalog;
                    file.GetStringAttribute(null, "Catalog3D", out catalog);
                    Assert.Contains("RefName=\"Region_x\"", catalog);
                }
                DateTime written = File.GetLastWriteTimeUtc(nc);

                // The same plume again: the overwrite question is declined, nothing is redone.
                fill = FillPlumeView(null);
                pick();
                script.On("PlumeGeneratorView", view =>
                {
                    if (!fill(view))
                    {
                        return false;
                    }
                    ((Button)ProductShell.Field<Control>(view, "buttonCancel")).PerformClick();
                    return true;
                });
                script.Press(DialogResult.No);
                OnlineSharingJobTests.MenuItem("3D Plume Generator").PerformClick();
                Assert.Contains(script.Seen, t => t.Contains("The plume Plume_wells.nc already exists."));
                Assert.Equal(written, File.GetLastWriteTimeUtc(nc));

                // The plume in a scene: read from its file with its value range.
                SceneViewerJobTests.WellProfileTables();
                SceneViewerJobTests.ViewerSettingsBesideHost();
                ModuleProject.ToolbarButton("3DView").PerformClick();
                Form tab = SceneViewerJobTests.SceneTab("New Scene 1");
                script.On("AddSceneObjectForm", f =>
                {
                    ProductShell.Field<ListBox>(f, "listBoxFiles").Items.Add(nc);
                    ((Button)f.AcceptButton).PerformClick();
                    return true;
                });
                SceneViewerJobTests.Button(tab, "toolStripButtonAddFileToView").PerformClick();
                var viewer = ProductShell.Find<GALMETRA.DataManagement.SceneViewerModule.SceneViewer>(tab);
                var scene = ProductShell.Field<GALMETRA.DataManagement.SceneViewerModule.SceneViewerPresenter>(viewer, "m_presenter").CurrentScene;
                Assert.True(scene.Plumes.Count == 1, string.Join(" | ", script.Seen));
                Assert.Equal(new[] { 1.0, 4 }, new[] { scene.Plumes[0].Min, scene.Plumes[0].Max });
                // Its grid as the scene reads it: 3 X by 2 Y nodes; the highest layer comes first,
                // its node (110, 110) is PW-4's 4, the lowest layer's node (10, 10) PW-1's 1.
                var grid = ProductShell.Field<PlumeReaderObserver>(scene.Plumes[0], "m_reader");
                Assert.Equal(new[] { 3, 2 }, new[] { grid.GetXExtent().Dimension, grid.GetYExtent().Dimension });
                Assert.Equal(new[] { 4.0, 1 }, new[] { grid.GetArray(0)[0, 1, 2], grid.GetArray(0)[1, 0, 0] });
                script.Press(DialogResult.No);
                tab.Close();
            }
            });
        }

        // A plume file written by the storage opens read-only (left as it was) and for writing,
        // each time with the regions its catalog lists.
        [Fact]
        public void AStoredPlumeFileOpensReadOnlyWithItsRegions()
        {
            Assembly module = typeof(GALMETRA.DataManagement.PlumeGeneratorModule.PlumeSettings).Assembly;
            Type storage = module.GetType("GALMETRA.DataManagement.PlumeGeneratorModule.TNUGStorage");
            Type kind = module.GetType("GALMETRA.DataManagement.PlumeGeneratorModule.TStorageImplementation");
            Type mode = module.GetType("GALMETRA.DataManagement.PlumeGeneratorModule.TStorageFileMode");
            string nc = Path.Combine(Path.GetTempPath(), "wa-plume-" + Guid.NewGuid().ToString("N") + ".nc");
            try
            {
                Func<string, object> at = m => storage.GetMethod("Create").Invoke(null, new[] { (object)nc, Enum.Parse(kind, "siNetCDF"), Enum.Parse(mode, m) });
                object written = at("sfmReplace");
                Assert.Equal(0, storage.GetMethod("AddRegion").Invoke(written, new object[] { "Site", new[] { 0.0, 10, 0, 10 }, new[] { 5.0, 5 }, new[] { 5.0, 5 }, false }));
                storage.GetMethod("Release").Invoke(written, null);
                byte[] before = File.ReadAllBytes(nc);

                foreach (string m in new[] { "sfmReadOnly", "sfmWrite" })
                {
                    object read = at(m);
                    object imp = storage.GetField("m_imp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(read);
                    object catalog = imp.GetType().GetMethod("GetCatalog").Invoke(imp, null);
                    Assert.True((bool)catalog.GetType().GetMethod("RegionExists").Invoke(catalog, new object[] { "Site" }), m);
                    storage.GetMethod("Release").Invoke(read, null);
                    Assert.True(m == "sfmWrite" || before.SequenceEqual(File.ReadAllBytes(nc)));
                }
            }
            finally
            {
                File.Delete(nc);
            }
        }
    }
}
