/*
 * Opens the material specification editor of a SQLite test project and works it as a user would,
 * through the buttons of its two binding navigators, its name box and its list combo. The editor
 * window is an MDI child that the test never shows, so its view is moved into a window of its own.
 * The CSV files the tests write hold one item per row, with each PNG image as base64. The soil
 * service is then read back to see what was stored or removed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MaterialSpecificationModule;
using Xunit;

namespace GALMETRA.Tests.MaterialSpecification
{
    public class MaterialSpecificationTests
    {
        /// <summary>
        /// Finds exactly one control of that name anywhere below the root. Single throws if there
        /// is none or more than one, so a renamed or duplicated control fails the test at once.
        /// </summary>
        private static T Child<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        private static void Click(Control root, string navigator, string button)
        {
            ToolStripItem item = Child<ToolStrip>(root, navigator).Items[button];
            // Checking Enabled first means a disabled button fails here, with its own name,
            // instead of later through an unrelated assertion.
            Assert.True(item.Enabled, button + " is disabled");
            item.PerformClick();
        }

        private static byte[] Png(System.Drawing.Color color)
        {
            using (var bitmap = new System.Drawing.Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                // Setting one pixel makes images of different colours differ in their bytes, so
                // stored images can be told apart by comparing bytes.
                bitmap.SetPixel(0, 0, color);
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        // The editor, opened by its command as a tab of the shell's window, which a test does not
        // show (its first start asks for the user's folders), shown in the window returned.
        private static Form ShowEditor(ProductShell shell, out SoilSpecificationView view)
        {
            // The editor's MDI child is found by name; Single throws unless exactly one is open
            // and it holds exactly one view.
            view = ShellForm.Instance.MdiChildren.Single(f => f.Name == "MaterialSpecificationEditor").Controls.OfType<SoilSpecificationView>().Single();
            var window = new Form { Size = new System.Drawing.Size(900, 500) };
            // Adding the view to the new window takes it out of the MDI child, since a control has
            // only one parent.
            window.Controls.Add(view);
            // The shell's handler answers true for this window and false for any other form.
            shell.Handle = (form, ticks) => form == window;
            window.Show();
            return window;
        }

        // The editor keeps each side's box, warning, tool strip and list inside its group box.
        [Fact]
        public void TheEditorKeepsEachSideInsideItsGroupBox()
        {
            using (var shell = new ProductShell(new TestProduct("MaterialLayout", new[] { "GALMETRA.DataManagement.MaterialSpecificationModule.dll" }, "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                shell.Command("Material Specification Editor").PerformClick();
                using (ShowEditor(shell, out var view))
                {
                    // Misplaced must report nothing for either group box.
                    Assert.Equal("", ProductShell.Misplaced(Child<GroupBox>(view, "groupBox1"), Child<GroupBox>(view, "groupBox2")));
                }
            }
        }

        [Fact]
        public void TheEditorCreatesImportsSavesAndDeletesASpecificationOfTheOpenProject()
        {
            using (var shell = new ProductShell(new TestProduct("MaterialTest", new[] { "GALMETRA.DataManagement.MaterialSpecificationModule.dll" }, "SQLite")))
            {
                DialogAnswerer dialogs = shell.Dialogs;
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string csv = Path.Combine(shell.Folder, "soils.csv");
                byte[] sand = Png(System.Drawing.Color.Khaki), clay = Png(System.Drawing.Color.Sienna);
                // The file has a header and three items. The third is a second "Sand" carrying the
                // clay image, which leaves the list invalid until that row is removed.
                File.WriteAllLines(csv, new[] { "Name,Image", "Sand," + Convert.ToBase64String(sand), "Clay," + Convert.ToBase64String(clay), "Sand," + Convert.ToBase64String(clay) });

                // The material specification the new-project wizard's project page picks: USCS.
                CoreServices.Soil.SetActiveSoilList(CoreServices.Soil.GetSoilLists().Rows.Cast<System.Data.DataRow>().Where(r => "USCS".Equals(r["Name"])).Select(r => Convert.ToInt32(r["Id"])).Single());

                ToolStripItem command = shell.Command("Material Specification Editor");
                // Passing dialogs.All as the message shows any dialog that came before, should the
                // command be disabled.
                Assert.True(command.Enabled, dialogs.All);
                command.PerformClick();
                using (ShowEditor(shell, out var view))
                {
                    var presenter = ProductShell.Field<SoilSpecificationViewPresenter>(view, "_presenter");

                    Click(view, "bindingNavigatorActiveSpecification", "toolStripButtonNewSpecification");
                    Child<TextBox>(view, "textBoxSpecificationName").Text = "Site soils";
                    // The import command's file dialog hands its file to the presenter.
                    Assert.True(presenter.ImportCSV(csv));
                    // "Sand" twice: the list is refused with a message and nothing is stored.
                    dialogs.Texts.Clear();
                    // Saving with the duplicate name must show the refusal and store nothing under
                    // the new list's name.
                    Click(view, "bindingNavigatorActiveSpecification", "toolStripButtonSave");
                    Assert.Contains("every item needs a name that no other item", dialogs.All);
                    Assert.DoesNotContain("Site soils", CoreServices.Soil.GetSoilListNames());

                    // Row 2 is the second "Sand". Once it is deleted, the remaining Sand carries
                    // the khaki image, which is checked below by comparing its bytes with sand.
                    presenter.ActiveSoilItems.Rows[2].Delete();
                    Click(view, "bindingNavigatorActiveSpecification", "toolStripButtonSave");
                    // The new list's id is looked up by name; Single fails if the list was not
                    // stored, or was stored twice.
                    int id = CoreServices.Soil.GetSoilLists().Rows.Cast<System.Data.DataRow>().Where(r => "Site soils".Equals(r["Name"])).Select(r => Convert.ToInt32(r["Id"])).Single();
                    var items = CoreServices.Soil.GetSoilListItems(id).Rows.Cast<System.Data.DataRow>().ToList();
                    Assert.Equal(new[] { "Clay", "Sand" }, items.Select(r => r["Value"].ToString()).OrderBy(n => n));
                    Assert.Equal(sand, (byte[])items.Single(r => "Sand".Equals(r["Value"]))["Image"]);

                    var specifications = Child<ComboBox>(view, "comboBoxSpecifications");
                    specifications.SelectedItem = "Site soils";
                    // Yes answers the confirmation that the delete command asks for.
                    dialogs.MessageAnswer = DialogResult.Yes;
                    Click(view, "bindingNavigatorExistingSpecification", "toolStripButtonDeleteSpecification");
                    Assert.DoesNotContain("Site soils", CoreServices.Soil.GetSoilListNames());
                }
            }
        }

        // An item removed from the open list, then the list deleted before saving: its other
        // items stay in the editor as a new, unsaved list.
        [Fact]
        public void DeletingTheOpenListAfterRemovingAnItemKeepsItsOtherItems()
        {
            using (var shell = new ProductShell(new TestProduct("MaterialDelete", new[] { "GALMETRA.DataManagement.MaterialSpecificationModule.dll" }, "SQLite")))
            {
                DialogAnswerer dialogs = shell.Dialogs;
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string csv = Path.Combine(shell.Folder, "soils.csv");
                File.WriteAllLines(csv, new[] { "Name,Image", "Sand," + Convert.ToBase64String(Png(System.Drawing.Color.Khaki)), "Clay," + Convert.ToBase64String(Png(System.Drawing.Color.Sienna)) });
                CoreServices.Soil.SetActiveSoilList(CoreServices.Soil.GetSoilLists().Rows.Cast<System.Data.DataRow>().Where(r => "USCS".Equals(r["Name"])).Select(r => Convert.ToInt32(r["Id"])).Single());
                shell.Command("Material Specification Editor").PerformClick();
                using (ShowEditor(shell, out var view))
                {
                    var presenter = ProductShell.Field<SoilSpecificationViewPresenter>(view, "_presenter");
                    Click(view, "bindingNavigatorActiveSpecification", "toolStripButtonNewSpecification");
                    Child<TextBox>(view, "textBoxSpecificationName").Text = "Site soils";
                    Assert.True(presenter.ImportCSV(csv));
                    // The list is saved with both of its items first, so the removal below is an
                    // unsaved change to a stored list.
                    Click(view, "bindingNavigatorActiveSpecification", "toolStripButtonSave");

                    // Sand is marked deleted in the editor's table only; nothing is saved.
                    presenter.ActiveSoilItems.Rows.Cast<System.Data.DataRow>().Single(r => "Sand".Equals(r["Value"])).Delete();
                    Child<ComboBox>(view, "comboBoxSpecifications").SelectedItem = "Site soils";
                    dialogs.MessageAnswer = DialogResult.Yes;
                    Click(view, "bindingNavigatorExistingSpecification", "toolStripButtonDeleteSpecification");

                    Assert.DoesNotContain("Site soils", CoreServices.Soil.GetSoilListNames());
                    // After the delete, the editor still holds Clay, the one item that was not
                    // removed.
                    Assert.Equal(new[] { "Clay" }, presenter.ActiveSoilItems.Rows.Cast<System.Data.DataRow>().Select(r => r["Value"].ToString()));
                }
            }
        }
    }
}
