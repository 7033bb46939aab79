/*
 * Tests the V3D backbone's services without any window. They cover settings tables registered with
 * ObjectSettings and found by path, ColorTemplate lookups in each of its modes, plugin and array
 * managers, settings files read and saved by DefaultService and DefaultServiceState, and the
 * polyline converter. Events are built from ServiceFake<IEvent>, whose Handlers map a property
 * getter's name to the value it returns. ArrayManagerService.Instance is shared by every test that
 * uses it, so each test works under new Guids.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Interface;
using Xunit;

namespace GALMETRA.Tests.Backbone
{
    public class BackboneTests
    {
        /// <summary>
        /// The /Style path makes the two registrations in RegisterSettings_SamePathTwice collide,
        /// even though they pass different categories.
        /// </summary>
        [SettingsPage("/Style")]
        private class StylePage : PropertyTable { }

        [SettingsPage("/Lines/General")]
        private class LinePage : PropertyTable
        {
            /// <summary>
            /// LineWidth is declared in the constructor but gets its value 1 only from
            /// InitiateTable, which the test calls.
            /// </summary>
            public LinePage() { Properties.Add(new PropertySpec("LineWidth", typeof(int), "Style", "Line width")); }
            public override void InitiateTable() { this["LineWidth"] = 1; }
        }

        [Fact]
        public void ViewerSettings_AreFoundByTheirPath_ThroughNestedPages()
        {
            var objectSettings = new ObjectSettings();
            Guid viewId = Guid.NewGuid();
            // The viewer entry is set up before settings are registered under its id.
            objectSettings.SetViewer(viewId, "View3D", new ExternalSettings());
            var style = new StylePage();
            objectSettings.RegisterSettings(viewId, style, "Style", "Viewer dependent settings");

            var line = new LinePage { Path = "/Style/Lines/General" };
            line.InitiateTable();
            // The line page is nested by adding a spec named by its full path to the style page
            // and storing the page as that property's value, so the path resolves through the
            // style page.
            style.Properties.Add(new PropertySpec(line.Path, line.GetType(), "Style", line.Path));
            style[line.Path] = line;

            PropertyTable viewerValue = objectSettings.GetExternalSettings(viewId).Value;
            Assert.Same(style, viewerValue["/Style"]);
            Assert.Same(line, viewerValue.GetByPath("/Style/Lines/General"));
            Assert.Equal(1, viewerValue.GetByPath("/Style/Lines/General")["LineWidth"]);
            // A path with no page gives null rather than throwing.
            Assert.Null(viewerValue.GetByPath("/Style/Polygon/General"));
        }

        [Fact]
        public void RegisterSettings_SamePathTwice_ReplacesTheTableButKeepsOneSpec()
        {
            var objectSettings = new ObjectSettings();
            var first = new StylePage();
            var second = new StylePage();
            objectSettings.RegisterSettings(first, "Style", "first");
            objectSettings.RegisterSettings(second, "Other", "second");

            // The second StylePage replaces the first under /Style. The one spec keeps the first
            // registration's category, Style, not Other.
            Assert.Same(second, objectSettings.Value["/Style"]);
            Assert.Equal(1, objectSettings.Value.Properties.Count);
            Assert.Equal("Style", objectSettings.Value.Properties[0].Category);
        }

        private static readonly Color[] RedGreenBlue = { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 0, 255) };

        [Fact]
        public void ColorTemplate_Stretched_InterpolatesBetweenNeighbours_AndClamps()
        {
            var template = new ColorTemplate("rgb", ColorTemplate.ColorTemplateType.Stretched, RedGreenBlue);

            // Halfway from red to green; each channel is truncated toward the first color.
            Assert.Equal(Color.FromArgb(128, 127, 0).ToArgb(), template.GetColor(0.25).ToArgb());
            // Values past either end give the end colors: 7 gives blue and -3 gives red.
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), template.GetColor(7).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), template.GetColor(-3).ToArgb());
        }

        [Fact]
        public void ColorTemplate_Classified_SnapsToTheNearerClass_ZonesPickByNumber()
        {
            var classified = new ColorTemplate("rgb", ColorTemplate.ColorTemplateType.Classified, RedGreenBlue);
            // On the spacing the stretched test shows, where 0.25 is halfway from red to green,
            // 0.2 stays red and the midpoint 0.25 goes to green.
            Assert.Equal(RedGreenBlue[0].ToArgb(), classified.GetColor(0.2).ToArgb());
            Assert.Equal(RedGreenBlue[1].ToArgb(), classified.GetColor(0.25).ToArgb());

            var zones = new ColorTemplate("rgb", ColorTemplate.ColorTemplateType.Zones, RedGreenBlue);
            // Zones pick by number counted from 1, so zone 3 is the third color, blue.
            Assert.Equal(RedGreenBlue[2].ToArgb(), zones.GetColor(3).ToArgb());
        }

        [Fact]
        public void ColorTemplate_InterpolateColors_AsManyClassesAsColors_EndsOnTheLastColor()
        {
            var template = new ColorTemplate("rgb", ColorTemplate.ColorTemplateType.Stretched, RedGreenBlue);
            float[] positions = null;
            Color[] colors = null;
            // Both arrays are passed as null and filled by the call. With NumberOfClass classes,
            // the last entry must be the last color.
            template.InterpolateColors(ref positions, ref colors, template.NumberOfClass);

            Assert.Equal(RedGreenBlue[2].ToArgb(), colors[2].ToArgb());
        }

        [Fact]
        public void ColorTemplate_Zones_NumberPastASmallTable_StillGivesAColor()
        {
            var zones = new ColorTemplate("rgb", ColorTemplate.ColorTemplateType.Zones, RedGreenBlue);
            // Zone 5 is past the three colors and is expected to give green. This fits numbers
            // wrapping over the table, since (5 - 1) mod 3 = 1.
            Assert.Equal(RedGreenBlue[1].ToArgb(), zones.GetColor(5).ToArgb());
        }

        private class Plugin : IIdentifiable
        {
            public Guid Id { get; set; } = Guid.NewGuid();
            public string Caption { get; set; }
            public string Description { get; set; }
        }

        [Fact]
        public void PluginManager_ObjectIsFoundById_AgainAndAgain()
        {
            IPluginManager manager = new ObjectManagementService().GetManager();
            var plugin = new Plugin();
            manager.Add(plugin);

            // The same instance comes back on a second lookup too.
            Assert.Same(plugin, manager.GetObjectById(plugin.Id));
            Assert.Same(plugin, manager.GetObjectById(plugin.Id));
        }

        [Fact]
        public void RemoveExternalSettings_RemovesAnEntryReadFromAFile()
        {
            // As the XML serializer fills it: the list only, no index.
            var objectSettings = new ObjectSettings();
            Guid viewId = Guid.NewGuid();
            objectSettings.Add(new ExternalSettings { Id = viewId.ToString() });

            objectSettings.RemoveExternalSettings(viewId);

            // Count is the list's size, so zero shows that an entry added without an index was
            // still removed.
            Assert.Equal(0, objectSettings.Count);
        }

        [Fact]
        public void SaveArray3D_AgainUnderTheSameId_IsWhatGetArray3DReturns()
        {
            Guid arrayId = Guid.NewGuid();
            var first = new double[1, 1, 2] { { { 1, 2 } } };
            var second = new double[1, 1, 2] { { { 3, 4 } } };
            ArrayManagerService.Instance.SaveArray3D(arrayId, first);
            ArrayManagerService.Instance.SaveArray3D(arrayId, second);

            Assert.Same(second, ArrayManagerService.Instance.GetArray3D<double>(arrayId));
            // KeepAlive keeps the first array reachable until here, so the check cannot pass just
            // because the first array had been collected.
            GC.KeepAlive(first);
        }

        [Fact]
        public void DefaultService_TakesTheProjectClosedEvent_AndUsesUserSettingsAgain()
        {
            // The installed settings are read where the program starts: the test host here.
            string installed = Path.Combine(Application.StartupPath, "Settings.config");
            // The copy is made only when the file is absent; its source is the Settings.config
            // beside the backbone assembly.
            if (!File.Exists(installed))
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(DefaultService).Assembly.Location), "Settings.config"), installed);
            var service = new DefaultService();

            var closed = new GALMETRA.Tests.ModuleFakes.ServiceFake<IEvent>();
            // The fake event answers its Type getter with ProjectCloseEvent and sets nothing else.
            closed.Handlers["get_Type"] = a => Event_Type.ProjectCloseEvent;

            service.Command(closed.Object);

            // After the project closes, the service must no longer be read-only.
            Assert.False(service.ReadOnly);
        }

        [Fact]
        public void ArrayManager_TakesTheObjectDeletedEvent_AndRemovesTheObjectsArrays()
        {
            Guid owner = Guid.NewGuid();
            ArrayManagerService.Instance.AddArray(owner, Guid.NewGuid(), new double[1, 1, 1]);
            var deleted = new GALMETRA.Tests.ModuleFakes.ServiceFake<IEvent>();
            deleted.Handlers["get_Type"] = a => Event_Type.ObjectDeleted;
            // The deleted object's id is passed through the attribute list under ObjectId.
            deleted.Handlers["get_AttributeList"] = a => new Hashtable { { Event_Attr_List.ObjectId, owner } };

            ArrayManagerService.Instance.Command(deleted.Object);

            Assert.Empty(ArrayManagerService.Instance.GetArrays(owner));
        }

        [Fact]
        public void DefaultService_AddsPluginTypesToAnEmptyCanShowList_AndSavesThem()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            // A settings file whose pt3DView viewer plugin has an empty CanShow list.
            File.WriteAllText(path, "<Settings><Plugins><ViewerPlugins><Plugin PluginType=\"pt3DView\"><CanShow></CanShow></Plugin></ViewerPlugins></Plugins></Settings>");
            try
            {
                var settings = new DefaultServiceState(null, path, false);
                settings.UpdateViewCanShowSettings("ptWell");
                settings.UpdateViewCanShowSettings("ptPoint");

                // A second DefaultServiceState read from the same file shows that both types were
                // saved, in the order they were added.
                Assert.Equal(new[] { "ptWell", "ptPoint" }, new DefaultServiceState(null, path, true)["Plugins/ViewerPlugins/Plugin[@PluginType='pt3DView']/CanShow"]);
            }
            finally
            {
                // The temporary file is removed even when the check fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void PolylineConverter_TurnsLinesBackIntoTheArraysTheyCameFrom()
        {
            // One line of 2-D points and one of 3-D points, so both point sizes must survive the
            // round trip.
            var lines = new[] {
                new[] { new double[] { 0, 1 }, new double[] { 2, 3 }, new double[] { 4, 5 } },
                new[] { new double[] { 6, 7, 8 }, new double[] { 9, 10, 11 }, new double[] { 12, 13, 14 } } };
            var converter = new GALMETRA.V3D.Backbone.GeometrySupport.PolylineGeometryConverter();

            Assert.True(converter.CanConvertTo(typeof(double[][][])));
            // xUnit compares the nested arrays element by element.
            Assert.Equal(lines, converter.ConvertTo(converter.ConvertFrom(lines), typeof(double[][][])));
        }
    }
}
