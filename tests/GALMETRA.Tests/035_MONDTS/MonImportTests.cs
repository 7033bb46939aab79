using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Tests.ImportData;
using Xunit;

namespace GALMETRA.Tests.MONDTS
{
    public class MonImportTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// The shell's Import Data, Diver Logger Files (MON) command: a Diver file opened on the
        /// data file page is checked (its creator), listed and read section by section (header
        /// only: the logger, channel and series settings), and Next goes on to the mapping page
        /// (whose packages, and the import, go through OleDb to the database).
        /// </summary>
        [Fact]
        public void MonFileIsReadOnTheDataFilePage()
        {
            using (var project = new ImportProject())
            {
                ImportProject.LoadModule("GALMETRA.DataManagement.ImportData.dll");
                string mon = Path.Combine(project.Folder, "mw1.MON");
                File.WriteAllLines(mon, new[]
                {
                    "Data file for DataLogger.",
                    "==============================================================================",
                    "COMPANY      : Test",
                    "DATE         : 15/08/2017",
                    "Created by   : Diver-Office 2017",
                    "=====================================BEGINNING OF DATA==========================",
                    "[Logger settings]",
                    "  Instrument type    =DI240",
                    "  Location           =MW-1",
                    "  Number of channels =2",
                    "[Channel 1]",
                    "  Identification     =PRESSURE",
                    "  Range              =    1000 cm",
                    "[Series settings]",
                    "  Serial number      =AB123",
                    "[Data]",
                    "      2",
                    "2017/08/15 16:47:10     1012.5     10.2",
                    "2017/08/15 17:47:10     1013.0     10.3",
                    "END OF DATA FILE OF DATALOGGER FOR WINDOWS",
                });
                var seen = new List<string>();
                var done = new HashSet<Form>();
                string[] listed = null, tables = null, location = null;
                ImportProject.RunModal(ImportProject.ImportCommand("Diver Logger Files (MON)..."), form =>
                {
                    if (ImportProject.AnswerFileDialog(form, mon) || !done.Add(form))
                    {
                        return;
                    }
                    seen.Add(form.GetType().Name);
                    switch (form.GetType().Name)
                    {
                        case "FormDataFile":
                            form.BeginInvoke(new MethodInvoker(() =>
                            {
                                form.GetType().GetMethod("TBarOpen_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                                listed = Field<ListBox>(form, "lstboxFileName").Items.Cast<object>().Select(i => i.ToString()).ToArray();
                                dynamic settings = Field<object>(form, "m_settings");
                                tables = ((string[])settings.DSReader.GetTableList()).ToArray();
                                location = (string[])settings.DSReader.GetData("Logger settings");
                                Field<Button>(form, "btnNext").PerformClick();
                            }));
                            break;
                        case "FormEditMapping":
                            form.BeginInvoke(new MethodInvoker(Field<Button>(form, "btnCancel").PerformClick));
                            break;
                        default:
                            seen[seen.Count - 1] += ": " + ImportProject.MessageText(form);
                            form.DialogResult = DialogResult.Yes;
                            form.BeginInvoke(new MethodInvoker(form.Close));
                            break;
                    }
                });

                // The mapping page reads its packages through OleDb, which Mono lacks: it says so.
                Assert.Equal(new[] { "FormDataFile", "FormEditMapping" }, seen.Where(s => s.StartsWith("Form")));
                Assert.Equal(new[] { Path.GetFileName(mon) }, listed.Select(Path.GetFileName));
                Assert.Equal(new[] { "Comment", "Logger settings", "Channel 1", "Series settings" }, tables);
                Assert.Equal(new[] { "DI240", "MW-1", "2" }, location);
            }
        }
    }
}
