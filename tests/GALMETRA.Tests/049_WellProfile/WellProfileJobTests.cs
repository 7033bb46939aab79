using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;
using GALMETRA.Tests.CrossSectionViewer;
using GALMETRA.Tests.MapManager;
using GALMETRA.Tests.QueryBuilder;
using WellProfileView = GALMETRA.DataManagement.WellProfileModule.Views.WellProfile.WellProfile;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfileModule.Views;
using BHLPPanelView = GALMETRA.DataManagement.WellProfileModule.Views.WellProfile.BHLPPanel;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.WellProfile
{
    /// <summary>
    /// The well-profile module's jobs as the shell joins it: loaded by its catalog DLL name on the
    /// project of the cross-section tests (three stations with sand over clay), its "Well Profile"
    /// button opening the view with its templates.
    /// </summary>
    public class WellProfileJobTests
    {
        private const string Module = "GALMETRA.DataManagement.WellProfileModule.dll";

        private static WellProfileView View =>
            ShellForm.Instance.MdiChildren.Select(f => ProductShell.Find<WellProfileView>(f)).Single(v => v != null);

        private static void Press(WellProfileView view, string button)
        {
            ProductShell.Field<ToolStripItem>(view, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// The "Well Profile" button on a project without templates (a template "Log A" is made, as
        /// the view asks for one), showing the profile of the station of the given index.
        /// </summary>
        private static WellProfileView OpenWithTemplate(CrossSectionProject project, int station)
        {
            project.Dialogs.Type("Log A");
            ModuleProject.ToolbarButton("Well Profile").PerformClick();
            WellProfileView view = View;
            BaseServices.Stations.SetActiveStation(project.Project.StationIds[station]);
            Application.DoEvents();
            return view;
        }

        /// <summary>A column of the type picked from the offered ones, and the design saved (unless told not to).</summary>
        private static void AddColumn<T>(CrossSectionProject project, WellProfileView view, bool save = true)
        {
            project.Dialogs.Answer("OptionsBox", form =>
            {
                var list = ProductShell.Field<ListBox>(form, "listOptions");
                list.SelectedItem = list.Items.Cast<object>().Single(o => o.GetType() == typeof(T));
                ((Button)form.AcceptButton).PerformClick();
            });
            Press(view, "toolStripButtonAdd");
            if (save) Press(view, "toolStripButtonSave");
        }

        // The view's tool strip captions its template list and the active station.
        [Fact]
        public void TheViewsToolStripCaptionsTheTemplateAndTheStation()
        {
            using (var project = new CrossSectionProject("WellProfileCaptions", Module))
            {
                WellProfileView view = OpenWithTemplate(project, 1);
                Assert.Equal("Template: Log A Station: MW-2", string.Join(" ", new[] { "toolStripLabel1", "toolStripComboBoxDesigns", "toolStripLabel2", "toolStripLabelStation" }
                    .Select(n => ProductShell.Field<ToolStripItem>(view, n).Text)));
            }
        }

        // The PowerPoint export's New button opens the report template dialog laid out: each
        // control inside the dialog (the query list inside its panel) and clear of the others,
        // the name, query and base template captioned.
        [Fact]
        public void TheNewReportTemplateDialogIsLaidOutWithItsCaptions()
        {
            using (var project = new CrossSectionProject("WellProfileNewReport", Module))
            {
                project.InstallTemplates();
                WellProfileView view = OpenWithTemplate(project, 1);
                project.Dialogs.Dispose();
                string seen = null;
                using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
                {
                    script.On("CreateReportTemplateView", form =>
                    {
                        seen = ProductShell.Misplaced(form, ProductShell.Field<SplitContainer>(form, "splitContainerTemplate").Panel1) + "|"
                            + string.Join(",", new[] { "label1", "label2", "label3" }.Select(n => ProductShell.Field<Label>(form, n).Text));
                        form.Close();
                        return true;
                    });
                    script.On("ExportWellProfileView", form =>
                    {
                        if (seen == null)
                        {
                            ProductShell.Field<Button>(form, "buttonNewTemplate").PerformClick();
                            return false;
                        }
                        form.Close();
                        return true;
                    });
                    Press(view, "toolStripButtonPowerPoint");
                }
                Assert.Equal("|Name:,Query:,Based on:", seen);
            }
        }

        [Fact]
        public void TheWellProfileViewMakesSavesRenamesAndDeletesTemplatesWithColumns()
        {
            using (var project = new CrossSectionProject("WellProfileTemplates", Module))
            {
                // A project with no template asks for one when the view opens.
                project.Dialogs.Type("Log A");
                ModuleProject.ToolbarButton("Well Profile").PerformClick();
                WellProfileView view = View;
                Assert.Equal(new[] { "Log A" }, WellProfileService.Instance.GetTemplates().Select(t => t.Name).ToArray());

                // The harmless mistake: a second template under the same name is refused.
                project.Dialogs.Type("Log A");
                Press(view, "toolStripButtonNewTemplate");
                Assert.Contains(project.Dialogs.Seen, s => s.Contains("already exists"));
                Assert.Single(WellProfileService.Instance.GetTemplates());

                // The view shows the profile of the active station.
                BaseServices.Stations.SetActiveStation(project.Project.StationIds[0]);
                Application.DoEvents();
                Assert.NotNull(ProductShell.Field<BHLPPanel>(view, "bhlpPanel").Design);

                // A lithology column picked from the offered ones; saved, it is in the design.
                AddColumn<LithologyColumn>(project, view);
                IBoreholeTemplate template = WellProfileService.Instance.GetTemplates().Single();
                IBHLPDesign design = WellProfileService.Instance.GetDesign(template);
                Assert.Contains(design.Columns, c => c is LithologyColumn);

                // The column reads the lithology table the well-profile settings name.
                var lithology = design.Columns.OfType<LithologyColumn>().Single();
                Assert.Equal("Lithology", lithology.DataSource);
                // Its header is captioned with the column's type.
                Assert.Equal("Lithology", lithology.Header.Caption);

                // A second one left unsaved: another station made active offers to save it (No).
                AddColumn<LithologyColumn>(project, view, false);
                project.Dialogs.Press(DialogResult.No);
                BaseServices.Stations.SetActiveStation(project.Project.StationIds[1]);
                Application.DoEvents();
                Assert.Contains(project.Dialogs.Seen, s => s.Contains("Save the changes to the template?"));

                // Renamed, then deleted.
                project.Dialogs.Type("Log B");
                Press(view, "toolStripButtonRename");
                Assert.Equal("Log B", WellProfileService.Instance.GetTemplates().Single().Name);
                project.Dialogs.Press(DialogResult.Yes);
                Press(view, "toolStripButtonDeleteTemplate");
                Assert.Empty(WellProfileService.Instance.GetTemplates());
            }
        }
        /// <summary>
        /// A depth column picked in the designer's tree: the property grid's tab gives its symbol
        /// with the editor that paints the symbol beside it.
        /// </summary>
        [Fact]
        public void TheDesignersPropertyGridPaintsTheSymbolOfADepthColumn()
        {
            using (var project = new CrossSectionProject("WellProfileSymbol", Module))
            {
                WellProfileView view = OpenWithTemplate(project, 0);
                AddColumn<DepthColumn>(project, view);

                var tree = ProductShell.Field<UltraTree>(view, "ultraTreeDesign");
                tree.ActiveNode = tree.Nodes[0].Nodes.Cast<UltraTreeNode>().First(n => n.Tag is DepthColumn);
                var grid = ProductShell.Field<PropertyGrid>(view, "propertyGrid");
                PropertyDescriptor symbol = grid.SelectedTab.GetProperties(null, grid.SelectedObject, new Attribute[] { BrowsableAttribute.Yes })[nameof(DepthColumn.SymbolStyle)];
                var editor = (UITypeEditor)symbol.GetEditor(typeof(UITypeEditor));
                Assert.True(editor?.GetPaintValueSupported(), "no editor paints the symbol");
            }
        }


            [Fact]
        public void AProfileIsExportedToAnImageAndSentToACrossSection()
        {
            using (var project = new CrossSectionProject("WellProfileExport", Module))
            {
                WellProfileView view = OpenWithTemplate(project, 1);
                AddColumn<LithologyColumn>(project, view);

                // To an image of the active station, through the export dialog.
                string bmp = System.IO.Path.Combine(project.Project.Folder, "MW-2.bmp");
                project.Dialogs.Answer("ExportWellProfileView", form =>
                {
                    ProductShell.Field<RadioButton>(form, "radioButtonStation").Checked = true;
                    var stations = ProductShell.Field<ComboBox>(form, "comboBoxStation");
                    stations.SelectedItem = stations.Items.Cast<IStation>().Single(s => s.Name == "MW-2");
                    ProductShell.Field<TextBox>(form, "textBoxImagePath").Text = bmp;
                    // Posted, so the message boxes the export opens are answered by the next tick.
                    form.BeginInvoke((Action)(() => ProductShell.Field<Button>(form, "buttonOK").PerformClick()));
                });
                Press(view, "toolStripButtonToImage");
                // One image of the whole profile, with pages off (MW-2_1.bmp): its body holds the
                // lithology's sand and clay under the column's header.
                using (var image = new System.Drawing.Bitmap(System.IO.Directory.GetFiles(project.Project.Folder, "MW-2*.bmp").Single()))
                    Assert.NotEqual(System.Drawing.Color.White.ToArgb(), image.GetPixel(image.Width / 5, image.Height / 2).ToArgb());

                // Sent to a cross section: there the station shows this template's profile.
                ModuleServices.CrossSections.ViewerService.OpenNewCrossSection(
                    new List<GALMETRA.DataManagement.Core.Geometry.Point2D> { new GALMETRA.DataManagement.Core.Geometry.Point2D(950, 1000), new GALMETRA.DataManagement.Core.Geometry.Point2D(1250, 1000) },
                    project.Stations.Take(1).ToList(), null);
                var viewer = CrossSectionProject.Viewers.Single();
                project.Dialogs.Type("A-A'");
                CrossSectionProject.Press(viewer, "toolStripButtonSave");
                viewer.ParentForm.Close();
                Application.DoEvents();
                var section = ModuleServices.CrossSections.GetCrossSections().Single();

                project.Dialogs.Answer("ExportToCrossSectionForm", form =>
                {
                    ProductShell.Field<CheckedListBox>(form, "listCrossSections").SetItemChecked(0, true);
                    form.BeginInvoke((Action)(() => ((Button)form.AcceptButton).PerformClick()));
                });
                Press(view, "toolStripButtonCrossSection");
                var data = ModuleServices.CrossSections.ViewerService.GetCrossSectionData(section, out List<string> errors);
                var sent = data.Stations.Single(s => s.Station.Name == "MW-2");
                Assert.True(sent.ShowWellProfile);
                Assert.Equal("Log A", sent.WellProfileTemplate.Name);
            }
        }

        [Fact]
        public void TheIntervalValidatorMarksAGapAndSavesItsCorrection()
        {
            using (var project = new CrossSectionProject("IntervalValidator", Module))
            {
                // A gap at the first station: clay starts at 5 m under sand ending at 4 m.
                Table lithology = BaseServices.TemplateService.Template.GetTableByName("Lithology");
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(new[] { lithology["from_"] }, new object[] { 5.0 })
                    .Where(Condition.Equal(lithology["Station"], project.Project.StationIds[0]), Condition.Equal(lithology["soil_type"], "Clay")));
                BaseServices.Stations.SetActiveStation(project.Project.StationIds[0]);

                // The module menu opens the validator on the settings' lithology table and the
                // active station; its interval column marks the gap in its legend.
                GALMETRA.Tests.OnlineSharing.OnlineSharingJobTests.MenuItem("Interval Validator").PerformClick();
                var view = ShellForm.Instance.MdiChildren.Select(f => ProductShell.Find<IntervalValidator>(f)).Single(v => v != null);
                Func<IEnumerable<string>> legend = () =>
                {
                    var panel = ProductShell.Field<BHLPPanelView>(view, "bhlpPanel");
                    using (var image = new System.Drawing.Bitmap(panel.Width, panel.Height))
                        panel.DrawToBitmap(image, new System.Drawing.Rectangle(0, 0, panel.Width, panel.Height));
                    return ProductShell.Field<Dictionary<string, System.Drawing.Brush>>(ProductShell.Field<IntervalColumn>(view, "m_column"), "m_legendItems").Keys;
                };
                Assert.Contains("Gap", legend());

                // Corrected in the grid and saved: the table holds it and the gap is gone.
                var grid = ProductShell.Field<DataGridView>(view, "dataGridViewIntervals");
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["soil_type"].Value == "Clay").Cells["from_"].Value = 4.0;
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonSave").PerformClick();
                var saved = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(lithology)
                    .Where(Condition.Equal(lithology["Station"], project.Project.StationIds[0]), Condition.Equal(lithology["soil_type"], "Clay")));
                Assert.Equal(4.0, Convert.ToDouble(saved.Rows[0]["from_"]));
                Assert.DoesNotContain("Gap", legend());
            }
        }

        // A depth column on the lithology table showing images from its soil names (a text field
        // bound to no list): the station's two rows are each shown once.
        [Fact]
        public void ADepthColumnWithAnImageFieldOfNoListShowsEachRowOnce()
        {
            using (var project = new CrossSectionProject("WellProfileDepthImages", Module))
            {
                WellProfileView view = OpenWithTemplate(project, 0);
                AddColumn<DepthColumn>(project, view);
                IBHLPDesign design = ProductShell.Field<BHLPPanel>(view, "bhlpPanel").Design;
                var column = design.Columns.OfType<DepthColumn>().Single();
                column.DataSource = "Lithology";
                column.DepthEntity = "from_";
                column.ImageEntity = "soil_type";
                column.ImageStyle = ImageStyle.ShowImage;

                design.RefreshData();

                Assert.Equal(new[] { 0.0, 4.0 }, column.Data?.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDouble(r["from_"])).OrderBy(d => d));
            }
        }

        // An interval column reading a saved query of the lithology, images left shown with no
        // image field picked (the designer only warns of it): the column holds the station's
        // two intervals.
        [Fact]
        public void AnIntervalColumnFromAQueryWithNoImageFieldHoldsItsIntervals()
        {
            using (var project = new CrossSectionProject("WellProfileQueryIntervals", Module))
            {
                GALMETRA.DataManagement.Core.QueryItem item = GALMETRA.DataManagement.Core.QueryRecordSource.Instance.CreateNewQueryItem("Lithology intervals", null);
                item.Design.DisplayFields.Clear();
                item.Design.AddDisplayField("Lithology", "from_");
                item.Design.AddDisplayField("Lithology", "to_");
                item.QueryRecord.SQL = item.Design.RebuildXML(CoreServices.QueryExecuter);
                item.Save();
                WellProfileView view = OpenWithTemplate(project, 0);
                AddColumn<IntervalColumn>(project, view);
                IBHLPDesign design = ProductShell.Field<BHLPPanel>(view, "bhlpPanel").Design;
                var column = design.Columns.OfType<IntervalColumn>().Single();
                column.DataSourceType = SourceType.Query;
                column.DataSource = "Lithology intervals";
                column.TopEntity = "from_";
                column.BottomEntity = "to_";

                design.RefreshData();

                Assert.Equal(2, column.Data?.Rows.Count);
            }
        }

        // The soil correlation table holds each soil of the active list once, with the open
        // project's correlation: one another project of the database stored is not shown.
        [Fact]
        public void TheCorrelationTableShowsEachSoilOnceWithTheProjectsOwnCorrelation()
        {
            using (var project = new CrossSectionProject("WellProfileCorrelations", Module))
            {
                var soils = CoreServices.Soil.GetSoilListItems(CoreServices.Soil.GetActiveSoilListId()).Rows.Cast<System.Data.DataRow>();
                object sand = soils.Single(r => (string)r["Value"] == "Sand")["Id"];
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { GALMETRA.DataManagement.Core.Data.KnownFields.Project.Name }, "Other"));
                int other = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(GALMETRA.DataManagement.Core.Data.KnownFields.Project.Id))));
                foreach (var (owner, hydrogeology) in new[] { (other, 7), (CoreServices.Project.CurrentProject.Id, 5) })
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.ProjectId,
                        GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.GeologyId, GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.HydrogeologyId },
                        owner, sand, hydrogeology));

                var rows = WellProfileService.Instance.GetCorrelationTable(true).Rows.Cast<System.Data.DataRow>().ToList();
                Assert.Equal(2, rows.Count);
                Assert.Equal(5, Convert.ToInt32(rows.Single(r => Convert.ToInt64(r[0]) == Convert.ToInt64(sand))[1]));
            }
        }

        // Correlation data gives a station's soils the hydrogeology of the open project's own
        // correlations: one another project of the database stored for the same soil adds no
        // interval and no value of its own.
        [Fact]
        public void CorrelationDataTakesEachSoilsHydrogeologyFromTheProjectsOwnCorrelation()
        {
            using (var project = new CrossSectionProject("WellProfileCorrelationData", Module))
            {
                var soils = CoreServices.Soil.GetSoilListItems(CoreServices.Soil.GetActiveSoilListId()).Rows.Cast<System.Data.DataRow>();
                object sand = soils.Single(r => (string)r["Value"] == "Sand")["Id"], clay = soils.Single(r => (string)r["Value"] == "Clay")["Id"];
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { GALMETRA.DataManagement.Core.Data.KnownFields.Project.Name }, "Other"));
                int other = Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(GALMETRA.DataManagement.Core.Data.KnownFields.Project.Id))));
                foreach (var (owner, hydrogeology) in new[] { (other, sand), (CoreServices.Project.CurrentProject.Id, clay) })
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.ProjectId,
                        GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.GeologyId, GALMETRA.DataManagement.Core.Data.KnownFields.GeologyCorrelation.HydrogeologyId },
                        owner, sand, hydrogeology));
                ITemplate template = BaseServices.TemplateService.Template;
                Table hydro = ProductShell.AddStationTable(template, "Hydro", template.GetTableByName("station").Category, "Station");
                hydro.AddNewField("from_", DataType.Double);
                hydro.AddNewField("to_", DataType.Double);
                hydro.AddNewField("unit_name", DataType.String).Size = 50;
                BaseServices.TemplateService.AddTable(hydro);
                var settings = WellProfileService.Instance.GetWellProfileSettings();
                settings.HydrogeologyTable = "Hydro";
                settings.HydrogeologyDescription = "unit_name";
                WellProfileService.Instance.SaveWellProfileSettings(settings);

                WellProfileService.Instance.CreateCorrelationData(project.Stations.Take(1).ToList(), true, false, false, false, System.Threading.CancellationToken.None);

                Assert.Equal(new[] { "0-4 Clay", "4-10 " }, CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(hydro)).Rows.Cast<System.Data.DataRow>()
                    .Select(r => $"{r["from_"]}-{r["to_"]} {r["unit_name"]}").OrderBy(t => t));
            }
        }

        [Fact]
        public void TheSettingsPageShowsTheSavedTablesAndStoresTheChosenOnes()
        {
            using (var project = new CrossSectionProject("WellProfileSettings", Module))
            {
                project.Dialogs.Answer("ProjectSettings", form =>
                {
                    var pages = ProductShell.Field<Dictionary<SettingsControl, int>>(form, "m_settingsControls").Keys;
                    var boxes = ProductShell.Field<Dictionary<string, ComboBox>>(pages.OfType<WellProfileSettingsView>().Single(), "m_boxes");
                    Application.DoEvents();
                    // The lithology table is offered (an interval table with a text field) and shown
                    // with its saved description; the water level table is not offered.
                    Assert.Contains("Lithology", boxes["LithologyTable"].Items.Cast<string>());
                    Assert.Empty(boxes["WaterLevelTable"].Items);
                    Assert.Equal("Lithology", boxes["LithologyTable"].Text);
                    Assert.Equal("soil_type", boxes["LithologyDescription"].Text);
                    boxes["HydrogeologyTable"].Text = "Lithology";
                    Assert.Contains("soil_type", boxes["HydrogeologyDescription"].Items.Cast<string>());
                    boxes["HydrogeologyDescription"].Text = "soil_type";
                    ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                });
                CoreServices.Project.ShowSettings("WellProfileSettings");
                var settings = WellProfileService.Instance.GetWellProfileSettings();
                Assert.Equal("Lithology", settings.HydrogeologyTable);
                Assert.Equal("soil_type", settings.HydrogeologyDescription);
                Assert.Equal("soil_type", settings.LithologyDescription);
            }
        }

        [Fact]
        public void AReportTemplateIsMadeAndAProfilePrintedToPowerPoint()
        {
            using (var project = new CrossSectionProject("WellProfilePowerPoint", Module))
            {
                project.InstallTemplates();
                WellProfileView view = OpenWithTemplate(project, 1);
                AddColumn<LithologyColumn>(project, view);

                // From the export dialog, a new blank report template, then the station printed
                // into a presentation made from the program's well-profile template.
                project.Dialogs.Dispose();
                string output = System.IO.Path.Combine(project.Project.Folder, "profiles.pptx");
                using (var script = new GALMETRA.Tests.EventPlanning.ModalScript())
                {
                    script.On("CreateReportTemplateView", form =>
                    {
                        ProductShell.Field<TextBox>(form, "textBoxTemplateName").Text = "Wells";
                        ProductShell.Field<CheckBox>(form, "checkBoxUseQuery").Checked = false;
                        ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                        form.Close();
                        return true;
                    });
                    int step = 0;
                    script.On("ExportWellProfileView", form =>
                    {
                        if (step++ == 0)
                        {
                            ProductShell.Field<Button>(form, "buttonNewTemplate").PerformClick();
                            return false;
                        }
                        ProductShell.Field<RadioButton>(form, "radioButtonStation").Checked = true;
                        var stations = ProductShell.Field<ComboBox>(form, "comboBoxStation");
                        stations.SelectedItem = stations.Items.Cast<IStation>().Single(s => s.Name == "MW-2");
                        ProductShell.Field<TextBox>(form, "textBoxPowerPointFilePath").Text = output;
                        ProductShell.Field<Button>(form, "buttonOK").PerformClick();
                        return true;
                    });
                    Press(view, "toolStripButtonPowerPoint");
                }
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(CoreServices.Export.PPTBHLPTemplatesFolderPath, "Wells.pptx")));
                // One slide of MW-2 with its profile's picture (under Mono a bitmap: its GDI+
                // writes empty metafiles).
                using (var presentation = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(output, false))
                {
                    var slide = presentation.PresentationPart.SlideParts.Single();
                    Assert.Contains("MW-2", slide.Slide.InnerText);
                    using (var picture = slide.ImageParts.Single().GetStream())
                        Assert.True(picture.Length > 1000);
                }
            }
        }

        // A station of a projected project (stored in latitude/longitude) printed to PowerPoint
        // twice with the same options: the station keeps its coordinates and both presentations
        // show the same slide.
        [Fact]
        public void AStationPrintedToPowerPointTwiceKeepsItsCoordinates()
        {
            using (var project = new CrossSectionProject("WellProfilePowerPointTwice", Module))
            {
                try
                {
                    project.InstallTemplates();
                    WellProfileView view = OpenWithTemplate(project, 1);
                    AddColumn<LithologyColumn>(project, view);
                    MapProject.Place(project.Project.StationIds);
                    IStation station = BaseServices.Stations.GetStationById(project.Project.StationIds[1], false);
                    double? x = station.X, y = station.Y;

                    var presenter = new ExportWellProfileViewPresenter(CoreServices.Export.PPTBHLPTemplatesFolderPath,
                        new GALMETRA.DataManagement.WellProfileModule.Views.WellProfile.BHLPImageCreator(ProductShell.Field<BHLPPanel>(view, "bhlpPanel").Design, 150, 400));
                    string template = presenter.GetTemplateFiles().First();
                    var options = new GALMETRA.DataManagement.WellProfileModule.WellProfileExportOptions(System.IO.Path.Combine(project.Project.Folder, "profiles.pptx"), template, station) { ExportType = GALMETRA.DataManagement.WellProfileModule.ExportType.PowerPoint };
                    var slides = new List<string>();
                    for (int i = 0; i < 2; i++)
                    {
                        // The presentation is written before it is opened, which finds no program here.
                        try { presenter.Export(options); } catch (Win32Exception) { }
                        using (var presentation = DocumentFormat.OpenXml.Packaging.PresentationDocument.Open(options.OutputPath, false))
                            slides.Add(presentation.PresentationPart.SlideParts.Single().Slide.InnerText);
                    }
                    Assert.Equal(x, station.X);
                    Assert.Equal(y, station.Y);
                    Assert.Equal(slides[0], slides[1]);
                }
                finally
                {
                    CoreServices.Projection.SetCoordinateSystem(-1, 0);
                }
            }
        }
    }
}


