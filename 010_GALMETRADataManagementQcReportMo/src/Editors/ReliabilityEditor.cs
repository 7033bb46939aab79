/*
 * Shows one grid row per entry of QcReliability.Defs, with an include checkbox, a read-only test
 * label and editable Min/Max bounds. The rows are stored as two JSON objects keyed by test id.
 * RelRow objects sit in a BindingList bound to the grid; a real value change raises
 * PropertyChanged, which the BindingList reports as ListChanged, and that becomes the editor's
 * Changed event. Load rebuilds the rows from the defs while _loading is set, so the rebuild raises
 * no Changed; config entries override each def's default on-state and range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    /// <summary>
    /// Checkbox + editable range grid over the reliability tests: tests can be switched
    /// off and their min/max ranges edited.
    /// </summary>
    internal sealed class ReliabilityEditor : UserControl, IQcSectionEditor
    {
        private const string ItemsKey = "items";
        private const string RangesKey = "ranges";

        /// <summary>
        /// Bound grid row. Each setter compares before assigning, so setting the same value again
        /// raises nothing. BindingList uses INotifyPropertyChanged to report in-place cell edits as
        /// list changes.
        /// </summary>
        private sealed class RelRow : INotifyPropertyChanged
        {
            private bool _included;
            private double? _min;
            private double? _max;

            public string Id { get; set; }
            public string Test { get; set; }

            public bool Included
            {
                get { return _included; }
                set
                {
                    if (_included != value)
                    {
                        _included = value;
                        OnChanged(nameof(Included));
                    }
                }
            }

            public double? Min
            {
                get { return _min; }
                set
                {
                    if (_min != value)
                    {
                        _min = value;
                        OnChanged(nameof(Min));
                    }
                }
            }

            public double? Max
            {
                get { return _max; }
                set
                {
                    if (_max != value)
                    {
                        _max = value;
                        OnChanged(nameof(Max));
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnChanged(string name)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect,
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
            BackgroundColor = SystemColors.Window
        };

        private readonly BindingList<RelRow> _rows = new BindingList<RelRow>();

        /// <summary>
        /// True only while Load runs; it keeps the Clear and Add calls from raising Changed.
        /// </summary>
        private bool _loading;

        public ReliabilityEditor()
        {
            BuildColumns();
            _grid.DataSource = _rows;
            Controls.Add(_grid);

            // Commits as soon as a checkbox cell turns dirty. A checkbox toggle then reaches the row and
            // raises Changed at once, not when the cell loses focus.
            _grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell)
                {
                    _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
            _rows.ListChanged += (s, e) =>
            {
                if (!_loading)
                {
                    Changed?.Invoke(this, EventArgs.Empty);
                }
            };
        }

        public Control Control => this;

        public event EventHandler Changed;

        private void BuildColumns()
        {
            _grid.Columns.Add(new DataGridViewCheckBoxColumn
            {
                DataPropertyName = nameof(RelRow.Included),
                HeaderText = "",
                Width = 28,
                Resizable = DataGridViewTriState.False
            });
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = nameof(RelRow.Test),
                HeaderText = "Reliability test",
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            });
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = nameof(RelRow.Min),
                HeaderText = "Min",
                Width = 64
            });
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = nameof(RelRow.Max),
                HeaderText = "Max",
                Width = 64
            });
        }

        public void Load(JObject config)
        {
            var items = config?[ItemsKey] as JObject;
            var ranges = config?[RangesKey] as JObject;

            _loading = true;
            try
            {
                _rows.Clear();
                foreach (QcReliabilityDef def in QcReliability.Defs)
                {
                    bool on = def.DefaultOn;
                    // Ids absent from "items" keep the def's DefaultOn value.
                    if (items != null && items[def.Id] != null)
                    {
                        on = (bool)items[def.Id];
                    }

                    double? min = def.Min;
                    double? max = def.Max;
                    // A range object replaces both bounds, so {"min": 6} gives Min 6 and Max null
                    // rather than the def's Max. A non-object value is ignored, and the def range
                    // is kept.
                    if (ranges != null && ranges[def.Id] is JObject range)
                    {
                        min = (double?)range["min"];
                        max = (double?)range["max"];
                    }

                    _rows.Add(new RelRow
                    {
                        Id = def.Id,
                        Included = on,
                        Test = def.Percent ? def.Id + " (%)" : def.Id,
                        Min = min,
                        Max = max
                    });
                }
            }
            finally
            {
                // Reset in finally, so a failing cast during Load does not leave Changed
                // suppressed.
                _loading = false;
            }
        }

        public JObject Save()
        {
            var items = new JObject();
            var ranges = new JObject();
            foreach (RelRow row in _rows)
            {
                // Every row gets an items entry, so a saved config fixes the on-state of all
                // current defs; defs with no entry fall back to DefaultOn on Load.
                items[row.Id] = row.Included;
                var range = new JObject();
                if (row.Min.HasValue)
                {
                    range["min"] = row.Min.Value;
                }
                if (row.Max.HasValue)
                {
                    range["max"] = row.Max.Value;
                }
                // A row with both bounds empty writes no range. On Load a missing range falls back
                // to def.Min and def.Max, so such a row shows the def's bounds again after a
                // reload.
                if (range.HasValues)
                {
                    ranges[row.Id] = range;
                }
            }

            return new JObject
            {
                [ItemsKey] = items,
                [RangesKey] = ranges
            };
        }
    }
}
