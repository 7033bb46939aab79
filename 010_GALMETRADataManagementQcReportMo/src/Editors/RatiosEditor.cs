/*
 * Edits numerator/denominator ratio pairs as a checklist, with an input row that appends custom
 * pairs typed in or picked from a fixed list of ion suggestions. AddPair appends to the
 * CheckedListBox and to _pairs together, and Load clears both together, so list row i always
 * matches _pairs[i]; Save relies on that to join each pair with its check state. Config is a
 * "pairs" array of {num, den, on} objects. When it is absent, the catalog pairs load, all checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>An analyte ratio pair: numerator / denominator.</summary>
    internal struct QcRatioPair
    {
        public QcRatioPair(string num, string den)
        {
            Num = num;
            Den = den;
        }

        public string Num { get; }
        public string Den { get; }
    }

    /// <summary>
    /// Checklist of analyte-pair ratios with an "add pair" row (analyte pickers with
    /// known suggestions). Pairs live in config so custom ones survive reloads.
    /// </summary>
    internal sealed class RatiosEditor : UserControl, IQcSectionEditor
    {
        private const string PairsKey = "pairs";

        /// <summary>Default pairs = the explicit ratio catalog.</summary>
        private static readonly QcRatioPair[] s_defaults =
            QcReportCatalog.RatioPairs.Select(p => new QcRatioPair(p.Item1, p.Item2)).ToArray();

        /// <summary>
        /// These only fill the drop-downs; DropDown style still accepts any typed text as an
        /// analyte.
        /// </summary>
        private static readonly string[] s_suggestions =
            { "Na", "K", "Ca", "Mg", "Cl", "SO4", "NO3", "HCO3", "CO3", "Br", "F" };

        private readonly CheckedListBox _list = new CheckedListBox
        {
            Dock = DockStyle.Fill,
            CheckOnClick = true,
            IntegralHeight = false
        };

        private readonly ComboBox _num = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDown,
            Width = 70
        };

        private readonly ComboBox _den = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDown,
            Width = 70
        };

        private readonly Button _add = new Button { Text = "Add", Width = 52 };

        /// <summary>Pair per list row — keeps the pair index aligned with the CheckedListBox rows.</summary>
        private readonly List<QcRatioPair> _pairs = new List<QcRatioPair>();

        public RatiosEditor()
        {
            _num.Items.AddRange(s_suggestions);
            _den.Items.AddRange(s_suggestions);

            var addRow = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                AutoSize = true,
                WrapContents = false
            };
            addRow.Controls.Add(new Label
            {
                Text = "Add pair:",
                AutoSize = true,
                Padding = new Padding(0, 6, 2, 0)
            });
            addRow.Controls.Add(_num);
            addRow.Controls.Add(new Label
            {
                Text = "/",
                AutoSize = true,
                Padding = new Padding(2, 6, 2, 0)
            });
            addRow.Controls.Add(_den);
            addRow.Controls.Add(_add);

            Controls.Add(_list);
            Controls.Add(addRow);

            _add.Click += (s, e) => AddPairFromInputs();
            _list.ItemCheck += (s, e) => OnItemCheck();
        }

        /// <summary>
        /// CheckedListBox raises ItemCheck listeners before committing the new value, and
        /// an immediate Changed would let the dialog re-read the not-yet-applied
        /// checkbox states — posting defers until the check has applied.
        /// </summary>
        private void OnItemCheck()
        {
            // BeginInvoke needs a window handle, so a check toggled before the list has a handle
            // raises no Changed.
            if (!_list.IsHandleCreated)
            {
                return;
            }

            _list.BeginInvoke((System.Action)(() => Changed?.Invoke(this, System.EventArgs.Empty)));
        }

        public Control Control => this;

        public event System.EventHandler Changed;

        public void Load(JObject config)
        {
            _list.Items.Clear();
            _pairs.Clear();

            var pairs = config?[PairsKey] as JArray;
            if (pairs == null)
            {
                foreach (QcRatioPair pair in s_defaults)
                {
                    AddPair(pair.Num, pair.Den, on: true);
                }
                return;
            }

            foreach (JToken token in pairs)
            {
                string num = (string)token["num"];
                string den = (string)token["den"];
                // A missing "on" counts as checked. Entries with a blank num or den are dropped
                // inside AddPair.
                bool on = (bool?)token["on"] ?? true;
                AddPair(num, den, on);
            }
        }

        public JObject Save()
        {
            var pairs = new JArray();
            // Index i addresses both _pairs and the list rows; this works only while the two stay
            // aligned.
            for (int i = 0; i < _pairs.Count; i++)
            {
                pairs.Add(new JObject
                {
                    ["num"] = _pairs[i].Num,
                    ["den"] = _pairs[i].Den,
                    ["on"] = _list.GetItemChecked(i)
                });
            }
            return new JObject { [PairsKey] = pairs };
        }

        private void AddPairFromInputs()
        {
            // Trimming turns " Na " into "Na"; whitespace-only input becomes empty and is rejected
            // below.
            string num = _num.Text?.Trim();
            string den = _den.Text?.Trim();
            if (string.IsNullOrEmpty(num) || string.IsNullOrEmpty(den))
            {
                return;
            }

            AddPair(num, den, on: true);
            _num.Text = "";
            _den.Text = "";
            // Changed is raised here explicitly after the pair is added and the inputs are
            // cleared.
            Changed?.Invoke(this, System.EventArgs.Empty);
        }

        private void AddPair(string num, string den, bool on)
        {
            // There is no duplicate check: adding Na / K twice gives two rows, and both are saved.
            if (string.IsNullOrWhiteSpace(num) || string.IsNullOrWhiteSpace(den))
            {
                return;
            }

            _pairs.Add(new QcRatioPair(num, den));
            // The label "Na / K" is display only; Save reads names from _pairs and never parses
            // this text.
            _list.Items.Add($"{num} / {den}", on);
        }
    }
}
