using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.Tests.QueryBuilder
{
    /// <summary>
    /// The shell with its modules loaded as the loader loads them (the core modules and the given
    /// catalog), on a new SQLite project made and opened as the new-project wizard and the open
    /// command do: the core template with one station table (water samples of a station), three
    /// stations and their samples. Modal dialogs the code opens are answered by Dialogs. Disposing
    /// closes the project and puts the shell state back.
    /// </summary>
    internal sealed class ModuleProject : ShellProject
    {
        public ModuleProject(string name, params string[] catalog)
            // As the products' catalogs: the projection module serves the station coordinates.
            : base(name, catalog.Concat(new[] { "GALMETRA.DataManagement.DotSpatialProjection.dll" }).ToArray(), "GALMETRA.Tests.Modules")
        {
            Dialogs = new Dialogs();
            try
            {
                ProjectFile = Open(name, Dialogs.Start, () =>
                {
                    // As the new-project command: the core units first (the wizard offers meters).
                    CoreServices.Data.LoadDefaultUnits();
                    ITemplate template = CoreServices.Data.GetCoreTemplate();
                    AddWaterSamples(template);
                    return template;
                }, () => string.Join(" | ", Dialogs.Seen));
                Dialogs.Clear();

                foreach (string station in new[] { "MW-1", "MW-2", "MW-3" })
                {
                    StationIds.Add(AddStation(station));
                }
                // Nitrate 2, 4 and 8 at each station: rows above 6 are one per station.
                Table samples = Samples;
                foreach (int id in StationIds)
                {
                    foreach (double value in new[] { 2.0, 4.0, 8.0 })
                    {
                        CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                            new[] { samples["StationID"], samples["SampleDate"], samples["Parameter"], samples["Value"] },
                            id, new DateTime(2020, 1, (int)value), "Nitrate", value));
                    }
                }
                // The stations were written past the services: their list is read again, as its
                // refresh does.
                BaseServices.StationList.ReloadList();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public string ProjectFile { get; }

        public Dialogs Dialogs { get; }

        public Table Samples
        {
            get { return BaseServices.TemplateService.Template.GetTableByName("WaterSamples"); }
        }

        public static Table Station
        {
            get { return BaseServices.TemplateService.Template.GetTableByName("station"); }
        }

        public new int AddStation(string name)
        {
            // As the product adds a station: the next id after the largest.
            object max = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Max(KnownFields.Station.Id)));
            int id = (max == null || max == DBNull.Value ? 0 : Convert.ToInt32(max)) + 1;
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Id, KnownFields.Station.Name }, id, name));
            CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.StationId, KnownFields.ProjectStations.ProjectId },
                id, CoreServices.Project.CurrentProject.Id));
            return id;
        }

        /// <summary>
        /// A station data table, water samples (each of one station), and a table of no station,
        /// laboratories.
        /// </summary>
        private static void AddWaterSamples(ITemplate template)
        {
            Table station = template.GetTableByName("station");
            Category category = template.AddNewCategory("Station data");
            template.MoveTableToCategory(station, category);
            Table samples = ProductShell.AddStationTable(template, "WaterSamples", category, "StationID", "Water Samples");
            samples.AddNewField("SampleDate", DataType.DateTime);
            samples.AddNewField("Parameter", DataType.String).Size = 50;
            samples.AddNewField("Value", DataType.Double);

            // Non-station data: the laboratories, of no station.
            Table labs = template.AddNewTable("Laboratories", "Laboratories", template.AddNewCategory("Reference data"));
            Field labId = labs.AddNewField("ID", DataType.Integer);
            labId.Identity = true;
            labs.SetPrimaryKey(labId);
            labs.AddNewField("Name", DataType.String).Size = 100;
        }

        /// <summary>
        /// The tab the shell shows under the given name; null when none is open.
        /// </summary>
        public static Form Tab(string name)
        {
            return ShellForm.Instance.MdiChildren.FirstOrDefault(f => f.Name == name);
        }

        public static ToolStripItem ToolbarButton(string text)
        {
            return ShellForm.Instance.MainToolStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        protected override void Restore()
        {
            Dialogs.Dispose();
        }
    }

    /// <summary>
    /// Answers the dialogs the code under test opens (through the shared DialogAnswerer, inside
    /// their own message loop): a scripted answer for the first dialog it matches, else the
    /// answerer's default. Seen holds each dialog's title and text, and each refused input.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        private DialogAnswerer m_answerer;
        private readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> m_answers = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly List<string> m_refused = new List<string>();

        /// <summary>
        /// Starts answering; the shell window is left alone.
        /// </summary>
        public void Start()
        {
            // Mono's file dialog opens on the desktop folder and refuses any name while that
            // folder is missing (a fresh home has none).
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            m_answerer = new DialogAnswerer();
            m_answerer.Handle = (form, ticks) =>
            {
                if (form is ShellForm)
                {
                    return true;
                }
                var answer = m_answers.FirstOrDefault(a => a.Key(form));
                if (answer.Value == null)
                {
                    return false;
                }
                m_answers.Remove(answer);
                try
                {
                    answer.Value(form);
                }
                catch (Exception ex)
                {
                    // A failed answer is told in Seen and its dialog is cancelled, so the test
                    // goes on to its assertions instead of waiting on the dialog.
                    m_refused.Add("answer to " + form.GetType().Name + " failed: " + ex.Message);
                    form.DialogResult = DialogResult.Cancel;
                    form.Close();
                }
                return true;
            };
        }

        public List<string> Seen
        {
            get { return (m_answerer?.Texts ?? new List<string>()).Concat(m_refused).ToList(); }
        }

        public void Clear()
        {
            m_answerer?.Texts.Clear();
            m_refused.Clear();
        }

        /// <summary>
        /// The next input box gets the value and OK; if the box refuses the value, its error is
        /// added to Seen and the box is cancelled.
        /// </summary>
        public void Type(string value)
        {
            m_answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is InputBox, form =>
            {
                var input = (InputBox)form;
                input.Value = value;
                ProductShell.Find<Button>(form, "buttonOK").PerformClick();
                if (input.DialogResult != DialogResult.OK)
                {
                    var errors = (ErrorProvider)typeof(InputBox).GetField("errorProvider1", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(input);
                    m_refused.Add("refused '" + value + "': " + errors.GetError(ProductShell.Find<TextBox>(form, "textBoxInput")));
                    input.DialogResult = DialogResult.Cancel;
                    input.Close();
                }
            }));
        }

        /// <summary>
        /// The next dialog of the given type is handed to the action (which closes it).
        /// </summary>
        public void Answer(string typeName, Action<Form> action)
        {
            m_answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == typeName, action));
        }

        /// <summary>
        /// The next file dialog (open or save) takes the path and its Open/Save button.
        /// </summary>
        public void File(string path)
        {
            // Mono's file dialog opens in the desktop folder and refuses any path while that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            Answer("DialogForm", form =>
            {
                List<Control> all = ProductShell.Controls(form).ToList();
                // The file name box is the editable combo (the file type one is a drop-down list).
                ComboBox name = all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                // Posted, so a message the dialog shows is answered on a later tick.
                Button accept = all.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open");
                form.BeginInvoke(new MethodInvoker(accept.PerformClick));
            });
        }

        /// <summary>
        /// The next message box is answered with the given button.
        /// </summary>
        public void Press(DialogResult result)
        {
            m_answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                f.DialogResult = result;
                f.Close();
            }));
        }

        public void Dispose()
        {
            m_answerer?.Dispose();
        }
    }
}
