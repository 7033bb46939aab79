/*
 * A WinForms control that forms the view for building a QC report. It has a run/save/export
 * toolbar, a sample-source panel, a grid outlining the sections with an options editor below it,
 * and a collapsible preview on the right. User actions are not handled here but raised as events.
 * The listener reads state back through CurrentSelection, OutlineOrderedIds, IncludedById and
 * EditorConfigs, and pushes state in through the Show*, SelectSection and SetPreviewSamples
 * methods. Grid and editor edits are merged by a 250 ms timer into one ConfigChanged. The flags
 * _seedingSelection and _populatingSamples mute events while the code itself fills controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Newtonsoft.Json.Linq;
using ColumnStyle = System.Windows.Forms.ColumnStyle;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Implements IQcBuilderView, so every event below is raised only in response to user input,
    /// and the Show* calls that fill the controls are kept from echoing back as events.
    /// </summary>
    public sealed class QcBuilderView : UserControl, IQcBuilderView
    {
        /// <summary>
        /// Carries the section id, and is raised only when the id differs from the last one
        /// recorded in _lastSelectedId.
        /// </summary>
        public event EventHandler<string> SectionSelected;
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Debounced: a burst of edits raises this once, 250 ms after the last edit.
        /// </summary>
        public event EventHandler ConfigChanged;
        /// <summary>
        /// Muted while SetPreviewSamples rebuilds the list, so only user picks raise it.
        /// </summary>
        public event EventHandler PreviewSampleChanged;
        public event EventHandler RunRequested;
        public event EventHandler SaveRequested;
        public event EventHandler<QcExportFormat> ExportRequested;
        public event EventHandler<string> AddSectionRequested;
        public event EventHandler<string> RemoveSectionRequested;
        public event EventHandler<QcSectionRenameRequest> RenameSectionRequested;

        /// <summary>
        /// Images come through Img, which yields null instead of throwing when a resource is
        /// missing, so the buttons then show text only.
        /// </summary>
        private readonly ToolStripButton _run = new ToolStripButton("Run")
        {
            ToolTipText = "Resolve samples and build the report",
            Image = Img("media_play_16"),
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
        };
        private readonly ToolStripButton _save = new ToolStripButton("Save")
        {
            ToolTipText = "Save this QC report configuration",
            Image = Img("floppy_disk_16"),
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
        };
        /// <summary>
        /// Its menu items are added in the constructor, one for each QcExportFormat.
        /// </summary>
        private readonly ToolStripDropDownButton _export = new ToolStripDropDownButton("Export")
        {
            ToolTipText = "Print or save the QC report",
            DisplayStyle = ToolStripItemDisplayStyle.Text
        };
        private readonly Label _summary = new Label
        {
            AutoSize = false,
            Dock = DockStyle.Fill,
            TextAlign = ContentAlignment.MiddleLeft,
            Padding = new Padding(6, 0, 0, 0)
        };
        /// <summary>
        /// DropDownList, so only samples supplied through SetPreviewSamples can be picked.
        /// </summary>
        private readonly ComboBox _previewSample = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 220,
            Anchor = AnchorStyles.Right
        };

        /// <summary>
        /// Checked at start, so CurrentSelection begins as QcSelection.Current.
        /// </summary>
        private readonly RadioButton _srcCurrent = new RadioButton { Text = "Current selection", AutoSize = true, Checked = true, Margin = new Padding(2, 4, 6, 2) };
        private readonly RadioButton _srcSet = new RadioButton { Text = "Sample set / station group", AutoSize = true, Margin = new Padding(2, 2, 6, 4) };
        /// <summary>
        /// Shows "(none)" in grey until a set is picked, then "[name]" or "[#id]" in normal text.
        /// </summary>
        private readonly Label _setName = new Label { AutoSize = false, Dock = DockStyle.Top, Height = 18, Text = "(none)", ForeColor = SystemColors.GrayText, Padding = new Padding(4, 0, 0, 0) };
        /// <summary>
        /// Enabled only while the sample-set radio is checked; BuildLayout docks it to fill the
        /// rest of the source group.
        /// </summary>
        private readonly SampleSetPicker _setPicker = new SampleSetPicker
        {
            Dock = DockStyle.Fill,
            Enabled = false,
            IncludeStationGroups = true,
            SampleSetType = SampleSetTypes.All
        };

        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// The grid's data source; the list order of these rows is the section order reported by
        /// OutlineOrderedIds.
        /// </summary>
        private readonly BindingList<OutlineRow> _rows = new BindingList<OutlineRow>();

        private readonly ToolStripButton _up = new ToolStripButton
        {
            ToolTipText = "Move section up",
            DisplayStyle = ToolStripItemDisplayStyle.Image,
            Image = Img("navigate_up_16"),
            ImageTransparentColor = Color.Magenta
        };
        private readonly ToolStripButton _down = new ToolStripButton
        {
            ToolTipText = "Move section down",
            DisplayStyle = ToolStripItemDisplayStyle.Image,
            Image = Img("navigate_down_16"),
            ImageTransparentColor = Color.Magenta
        };
        private readonly ToolStripButton _addSection = new ToolStripButton("Add section")
        {
            ToolTipText = "Add a free-text note section",
            DisplayStyle = ToolStripItemDisplayStyle.Text
        };
        /// <summary>
        /// Rename and Remove start disabled; UpdateCustomButtons enables them only while a custom
        /// section's row is active.
        /// </summary>
        private readonly ToolStripButton _renameSection = new ToolStripButton("Rename")
        {
            ToolTipText = "Rename this custom section",
            DisplayStyle = ToolStripItemDisplayStyle.Text,
            Enabled = false
        };
        private readonly ToolStripButton _removeSection = new ToolStripButton("Remove")
        {
            ToolTipText = "Remove this custom section",
            DisplayStyle = ToolStripItemDisplayStyle.Text,
            Enabled = false
        };

        /// <summary>
        /// Hosts the options editor for the section shown by ShowSectionEditor; its Changed event
        /// feeds the debounce timer.
        /// </summary>
        private readonly QcSectionDetailHost _detail = new QcSectionDetailHost { Dock = DockStyle.Fill };
        private readonly QcReportControl _preview = new QcReportControl { Dock = DockStyle.Fill };

        private SplitContainer _centerSplit;
        /// <summary>
        /// Restarted on every edit and stopped on its own first tick, so it works as a one-shot
        /// delay.
        /// </summary>
        private readonly Timer _debounce = new Timer { Interval = DebounceMs };

        private UltraExpandableGroupBox _previewGroup;
        /// <summary>
        /// True while SetPreviewSamples rewrites the combo, so its index changes are not reported.
        /// </summary>
        private bool _populatingSamples;

        private const int DebounceMs = 250;
        private const int SourceWidth = 240;
        /// <summary>
        /// Set once the control first reaches a usable size; the split panes' minimum sizes and
        /// distance are applied only at that moment.
        /// </summary>
        private bool _splitReady;
        /// <summary>
        /// Preview width as a share of the control width; splitter drags keep it between 0.2 and
        /// 0.6.
        /// </summary>
        private double _previewFraction = 0.42;
        /// <summary>
        /// Id last raised through SectionSelected or set by SelectSection; repeat selections of
        /// that id are not raised.
        /// </summary>
        private string _lastSelectedId;

        /// <summary>
        /// -1 means no set or station group has been picked yet.
        /// </summary>
        private int _pickedSetId = -1;
        private bool _pickedIsStationGroup;
        /// <summary>
        /// True while code checks a radio button itself, so OnSourceRadioChanged does not raise
        /// SelectionChanged.
        /// </summary>
        private bool _seedingSelection;

        public QcBuilderView()
        {
            BuildLayout();

            _run.Click += (s, e) => { RunRequested?.Invoke(this, EventArgs.Empty); };
            _save.Click += (s, e) => { SaveRequested?.Invoke(this, EventArgs.Empty); };
            // Each item only raises ExportRequested with its format; nothing is exported until
            // RunExport is called.
            _export.DropDownItems.Add(new ToolStripMenuItem("Print…",          null, (s, e) => { ExportRequested?.Invoke(this, QcExportFormat.Print); }));
            _export.DropDownItems.Add(new ToolStripMenuItem("Save as PDF…",    null, (s, e) => { ExportRequested?.Invoke(this, QcExportFormat.Pdf); }));
            _export.DropDownItems.Add(new ToolStripMenuItem("Save as image…",  null, (s, e) => { ExportRequested?.Invoke(this, QcExportFormat.Image); }));
            _export.DropDownItems.Add(new ToolStripMenuItem("Save as Word…",   null, (s, e) => { ExportRequested?.Invoke(this, QcExportFormat.Word); }));

            _grid.InitializeLayout += OnGridLayout;
            _grid.ClickCell        += OnGridClickCell;
            _grid.CellChange       += OnGridIncludeToggled;

            _up.Click     += (s, e) => { MoveActive(-1); };
            _down.Click   += (s, e) => { MoveActive(1); };

            _addSection.Click    += (s, e) => { PromptAddSection(); };
            _renameSection.Click += (s, e) => { PromptRenameSection(); };
            _removeSection.Click += (s, e) => { ConfirmRemoveSection(); };

            _srcCurrent.CheckedChanged += OnSourceRadioChanged;
            _srcSet.CheckedChanged += OnSourceRadioChanged;
            // A picker selection and a picker activation both run the same handler.
            _setPicker.SampleSetSelected += OnPickerSelected;
            _setPicker.SampleSetActivated += OnPickerSelected;

            _detail.Changed += (s, e) => { ScheduleConfigChanged(); };

            _previewSample.SelectedIndexChanged += (s, e) =>
            {
                if (!_populatingSamples)
                    PreviewSampleChanged?.Invoke(this, EventArgs.Empty);
            };

            _debounce.Tick += (s, e) =>
            {
                // Stopping first makes each burst end in a single ConfigChanged;
                // ScheduleConfigChanged restarts the countdown.
                _debounce.Stop();
                ConfigChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        // Layout
        private void BuildLayout()
        {
            // Docked layouts here are built so the Fill control is added first and edge-docked
            // controls after it, because WinForms docks the last-added control outermost.
            _grid.DataSource = _rows;

            var gridToolbar = new ToolStrip
            {
                Dock = DockStyle.Bottom,
                GripStyle = ToolStripGripStyle.Hidden,
                BackColor = SystemColors.Control
            };
            gridToolbar.Items.Add(_up);
            gridToolbar.Items.Add(_down);
            gridToolbar.Items.Add(new ToolStripSeparator());
            gridToolbar.Items.Add(_addSection);
            gridToolbar.Items.Add(_renameSection);
            gridToolbar.Items.Add(_removeSection);

            var gridHost = new Panel { Dock = DockStyle.Fill };
            gridHost.Controls.Add(_grid);
            // Added after the grid, so the toolbar claims the bottom edge and the grid fills what
            // remains.
            gridHost.Controls.Add(gridToolbar);

            var detailHeader = new Label
            {
                Text = "Options for the selected section",
                Dock = DockStyle.Top,
                Height = 18,
                ForeColor = SystemColors.GrayText,
                Padding = new Padding(2, 2, 0, 0)
            };
            var detailHost = new Panel { Dock = DockStyle.Fill };
            detailHost.Controls.Add(_detail);
            detailHost.Controls.Add(detailHeader);

            // FixedPanel.Panel1 keeps the grid's height when the control resizes, so extra height
            // goes to the options editor.
            _centerSplit = new SplitContainer
            {
                Dock = DockStyle.Fill,
                Orientation = Orientation.Horizontal,
                FixedPanel = FixedPanel.Panel1,
                SplitterWidth = 8
            };
            _centerSplit.Panel1.Controls.Add(gridHost);
            _centerSplit.Panel2.Controls.Add(detailHost);
            // Draws a grip line and dots on the splitter bar; see OnCenterSplitPaint.
            _centerSplit.Paint += OnCenterSplitPaint;

            var center = Frame("Sections", _centerSplit);
            var source = BuildSourceGroup();

            BuildPreviewGroup();

            // MinExtra keeps at least 200 px for the centre frame and MinSize at least 150 px for
            // the preview while dragging.
            var previewSplitter = new Splitter
            {
                Dock = DockStyle.Right,
                Width = 3,
                MinExtra = 200,
                MinSize = 150
            };
            previewSplitter.SplitterMoved += OnPreviewSplitterMoved;

            var toolStrip = new ToolStrip();
            toolStrip.Items.Add(_run);
            toolStrip.Items.Add(_save);
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(_export);

            // Column 0 takes all spare width for the summary text; the label and sample combo size
            // to their contents at the right.
            var summaryPanel = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                Height = 28,
                ColumnCount = 3,
                RowCount = 1,
                Padding = new Padding(2, 3, 2, 2)
            };
            summaryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            summaryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            summaryPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            var previewLabel = new Label
            {
                Text = "Preview sample:",
                AutoSize = true,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 5, 4, 0)
            };
            summaryPanel.Controls.Add(_summary, 0, 0);
            summaryPanel.Controls.Add(previewLabel, 1, 0);
            summaryPanel.Controls.Add(_previewSample, 2, 0);

            // Added innermost first: the toolbar takes the top edge, the summary row sits under
            // it, the source group takes the left, the preview the right with the splitter against
            // it, and the Sections frame fills the rest.
            Controls.Add(center);
            Controls.Add(previewSplitter);
            Controls.Add(_previewGroup);
            Controls.Add(source);
            Controls.Add(summaryPanel);
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// Forces the content to Fill so it takes the whole group box inside its padding.
        /// </summary>
        private static GroupBox Frame(string caption, Control content)
        {
            content.Dock = DockStyle.Fill;
            return new GroupBox
            {
                Text = caption,
                Dock = DockStyle.Fill,
                Padding = new Padding(6, 4, 6, 6),
                Controls = { content }
            };
        }

        // Source panel (left)

        private GroupBox BuildSourceGroup()
        {
            var sourceOptions = new FlowLayoutPanel
            {
                Dock = DockStyle.Top,
                Height = 46,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                Padding = new Padding(2, 2, 0, 2)
            };
            sourceOptions.Controls.Add(_srcCurrent);
            sourceOptions.Controls.Add(_srcSet);

            // In the group box, the radio buttons dock at the top first, the set-name label sits
            // under them, and the picker fills the remaining height.
            return new GroupBox
            {
                Text = "Sample source",
                Dock = DockStyle.Left,
                Width = SourceWidth,
                Padding = new Padding(8, 4, 8, 8),
                Controls = { _setPicker, _setName, sourceOptions }
            };
        }

        /// <summary>
        /// Builds a right-docked expandable group whose header sits on its right border with
        /// bottom-to-top text, so collapsing leaves a narrow vertical strip.
        /// </summary>
        private void BuildPreviewGroup()
        {
            var previewPanel = new UltraExpandableGroupBoxPanel { Dock = DockStyle.Fill };
            previewPanel.Controls.Add(_preview);

            _previewGroup = new UltraExpandableGroupBox
            {
                Text = "Report preview",
                Dock = DockStyle.Right,
                Width = 440
            };
            _previewGroup.CaptionAlignment = GroupBoxCaptionAlignment.Far;
            _previewGroup.HeaderPosition = GroupBoxHeaderPosition.RightOnBorder;
            _previewGroup.VerticalTextOrientation = GroupBoxVerticalTextOrientation.BottomToTop;
            _previewGroup.ViewStyle = GroupBoxViewStyle.Office2007;
            // Icon copies each bitmap and makes magenta transparent on the copy.
            _previewGroup.ExpansionIndicatorCollapsed = Icon("navigate_left2_16");
            _previewGroup.ExpansionIndicatorExpanded = Icon("navigate_right2_16");
            _previewGroup.Controls.Add(previewPanel);
            _previewGroup.ExpandedStateChanged += OnPreviewExpandedChanged;
        }

        /// <summary>
        /// Acts only on expanding. An expanded width that would leave the control under 20 px, or
        /// one below 150 px on a control over 1000 px wide, is reset to a third of the width; e.g.
        /// a 120 px preview on a 1200 px control becomes 400 px.
        /// </summary>
        private void OnPreviewExpandedChanged(object sender, EventArgs e)
        {
            if (!Visible || _previewGroup == null || !_previewGroup.Expanded || Width < 50)
                return;

            int maxExpanded = Width - 20;
            if (_previewGroup.Width > maxExpanded || (_previewGroup.Width < 150 && Width > 1000))
                _previewGroup.Size = new Size(Width / 3, _previewGroup.Height);
        }

        /// <summary>
        /// Draws a line across the splitter bar, inset 8 px from each end, plus three 3×3 dots 7 px
        /// apart; with cx = 100 the dots start at x = 92, 99 and 106.
        /// </summary>
        private void OnCenterSplitPaint(object sender, PaintEventArgs e)
        {
            var bounds = _centerSplit.SplitterRectangle;
            int cy = bounds.Top + bounds.Height / 2;
            using (var pen = new Pen(SystemColors.ControlDark))
                e.Graphics.DrawLine(pen, bounds.Left + 8, cy, bounds.Right - 8, cy);
            int cx = bounds.Left + bounds.Width / 2;
            using (var brush = new SolidBrush(SystemColors.ControlDarkDark))
                for (int i = -1; i <= 1; i++)
                    e.Graphics.FillRectangle(brush, cx + i * 7 - 1, cy - 1, 3, 3);
        }

        // Layout 

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Skips sizes too small to lay out, such as those seen during construction;
            // SplitContainer throws when minimum sizes or the distance don't fit its size.
            if (Width < 500 || Height < 200)
                return;
            // Runs on every usable resize so the preview keeps its share of the width, while the
            // split setup below runs once.
            ApplyPreviewFraction();
            if (_splitReady)
                return;
            _splitReady = true;
            TrySetMinSizes(_centerSplit, 150, 200);
            TrySetSplit(_centerSplit, 250);
        }

        /// <summary>
        /// Width 1000 at 0.42 gives 420, inside [200, 1000 − 240 − 20 = 740]. ExpandedSize is set
        /// as well, so the expanded size the group box keeps matches that width.
        /// </summary>
        private void ApplyPreviewFraction()
        {
            if (_previewGroup == null || !_previewGroup.Expanded)
                return;
            int target = Clamp((int)(Width * _previewFraction),
                200, Width - SourceWidth - 20);
            if (target <= 0)
                return;
            _previewGroup.ExpandedSize = new Size(target, _previewGroup.Height);
            if (_previewGroup.Width != target)
                _previewGroup.Width = target;
        }

        /// <summary>
        /// Records the dragged width as a fraction: 300 px of 1000 stays 0.3, and 700 px of 1000
        /// becomes 0.6.
        /// </summary>
        private void OnPreviewSplitterMoved(object sender, SplitterEventArgs e)
        {
            if (Width <= 50 || _previewGroup == null || !_previewGroup.Expanded)
                return;
            _previewFraction = Clamp((double)_previewGroup.Width / Width, 0.2, 0.6);
        }

        /// <summary>
        /// When the range is empty (hi &lt; lo) the lower bound wins, so the preview never falls
        /// below 200 px even if that crowds the centre.
        /// </summary>
        private static int Clamp(int v, int lo, int hi) => hi < lo || v < lo ? lo : (v > hi ? hi : v);
        private static double Clamp(double v, double lo, double hi) => v < lo ? lo : (v > hi ? hi : v);

        /// <summary>
        /// Any exception from a size that doesn't fit is swallowed, leaving the earlier values in
        /// place.
        /// </summary>
        private static void TrySetMinSizes(SplitContainer sc, int panel1Min, int panel2Min)
        {
            try
            {
                sc.Panel1MinSize = panel1Min;
                sc.Panel2MinSize = panel2Min;
            }
            catch
            {
            }
        }

        private static void TrySetSplit(SplitContainer sc, int distance)
        {
            try
            {
                // The distance is applied only strictly between the limits. With height 600 and
                // minimums 150/200, the limits are 150 and 400, so 250 is accepted.
                int extent = sc.Orientation == Orientation.Vertical ? sc.Width : sc.Height;
                int min = sc.Panel1MinSize;
                int max = extent - sc.Panel2MinSize;
                if (distance > min && distance < max)
                    sc.SplitterDistance = distance;
            }
            catch
            {
            }
        }

        // Grid 

        private void OnGridLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Column keys are the OutlineRow property names. Id and Order are hidden, and Section
            // is disabled, so the Included checkbox is the only editable cell. A filter row is
            // shown, and header clicks sort.
            var band = e.Layout.Bands[0];
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
            e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

            band.Columns["Id"].Hidden = true;
            band.Columns["Order"].Hidden = true;

            band.Columns["Included"].Header.Caption = "✓";
            band.Columns["Included"].Width = 28;
            band.Columns["Included"].MinWidth = 28;
            band.Columns["Included"].MaxWidth = 28;

            band.Columns["Section"].Header.Caption = "Section";
            band.Columns["Section"].CellActivation = Activation.Disabled;
        }

        private void OnGridClickCell(object sender, ClickCellEventArgs e)
        {
            // Clicks in the filter row select no section.
            if (e.Cell.Row.IsFilterRow)
                return;
            if (e.Cell.Row.ListObject is OutlineRow r)
                RaiseSectionSelected(r.Id);
            UpdateCustomButtons();
        }

        private void OnGridIncludeToggled(object sender, CellEventArgs e)
        {
            // Only Included checkbox edits count; filter-row typing is ignored.
            if (e.Cell.IsFilterRowCell || e.Cell.Column.Key != "Included")
                return;

            // BeginInvoke needs a window handle, so before one exists the change is only
            // scheduled.
            if (!IsHandleCreated)
            {
                ScheduleConfigChanged();
                return;
            }

            // CellChange fires before the new checkbox value reaches the OutlineRow, so UpdateData
            // runs after the current event to commit it before the change is reported.
            BeginInvoke((MethodInvoker)(() =>
            {
                _grid.UpdateData();
                ScheduleConfigChanged();
            }));
        }

        // Up/Down buttons

        private void MoveActive(int delta)
        {
            // Moves the active row by delta. With rows A, B, C and C active, delta −1 gives A, C,
            // B with Order renumbered 0, 1, 2. Up on the first row or down on the last does
            // nothing.
            var row = _grid.ActiveRow;
            if (row == null || row.IsFilterRow)
                return;
            if (!(row.ListObject is OutlineRow moving))
                return;

            int from = _rows.IndexOf(moving);
            int to = from + delta;
            if (to < 0 || to >= _rows.Count)
                return;

            // Commits any pending cell edit before the list is rearranged under the grid.
            _grid.UpdateData();
            _rows.RemoveAt(from);
            _rows.Insert(to, moving);
            for (int i = 0; i < _rows.Count; i++)
                _rows[i].Order = i;

            // Removing and reinserting the item changes the grid's rows, so the row wrapping the
            // moved object is found again and made active.
            foreach (UltraGridRow r in _grid.Rows)
                if (r.ListObject == moving)
                {
                    _grid.ActiveRow = r;
                    break;
                }
            UpdateCustomButtons();
            ScheduleConfigChanged();
        }

        private OutlineRow ActiveOutlineRow()
        {
            // Null when no row is active or the active row is the filter row.
            var row = _grid.ActiveRow;
            if (row == null || row.IsFilterRow)
                return null;
            return row.ListObject as OutlineRow;
        }

        private void UpdateCustomButtons()
        {
            // Custom sections are the only ones that can be renamed or removed.
            bool custom = ActiveOutlineRow()?.IsCustom == true;
            _renameSection.Enabled = custom;
            _removeSection.Enabled = custom;
        }

        // Add / Rename / Remove custom sections

        private void PromptAddSection()
        {
            // The view adds no row itself; the grid changes only when ShowOutline is called again.
            var title = PromptForTitle("Add section", "Enter a title for the new note section:", "Notes");
            if (title != null)
                AddSectionRequested?.Invoke(this, title);
        }

        private void PromptRenameSection()
        {
            var row = ActiveOutlineRow();
            if (row == null || !row.IsCustom)
                return;
            // The dialog opens with the current title so it can be edited in place.
            var title = PromptForTitle("Rename section", "Enter a new title for this section:", row.Section);
            if (title != null)
                RenameSectionRequested?.Invoke(this, new QcSectionRenameRequest(row.Id, title));
        }

        private void ConfirmRemoveSection()
        {
            var row = ActiveOutlineRow();
            if (row == null || !row.IsCustom)
                return;
            // The remove request is raised only on Yes.
            if (MessageBox.Show(this,
                    "Remove the section \"" + row.Section + "\"?",
                    "Remove section", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                RemoveSectionRequested?.Invoke(this, row.Id);
        }

        /// <summary>
        /// Returns the trimmed text, up to 50 characters, or null on cancel or blank input; "
        /// Notes " gives "Notes" and "   " gives null.
        /// </summary>
        private static string PromptForTitle(string caption, string description, string seed)
        {
            using (var input = new InputBox(GALMETRA.DataManagement.Core.Services.CoreServices.Help))
            {
                input.Text = caption;
                input.DescriptionText = description;
                input.TextMaxLength = 50;
                input.Value = seed;
                if (input.ShowDialog() != DialogResult.OK)
                    return null;
                var value = input.Value?.Trim();
                return string.IsNullOrEmpty(value) ? null : value;
            }
        }

        private void RaiseSectionSelected(string id)
        {
            // Because SelectSection records the id without raising, a selection made by code
            // doesn't echo back as an event.
            if (id == null || id == _lastSelectedId)
                return;
            _lastSelectedId = id;
            SectionSelected?.Invoke(this, id);
        }

        // Source panel handlers

        private void OnSourceRadioChanged(object sender, EventArgs e)
        {
            // Checks made by ShowSelection or OnPickerSelected are not user choices.
            if (_seedingSelection)
                return;
            if (sender == _srcCurrent && !_srcCurrent.Checked)
                return;               // the deselecting radio — the new one fires
            if (sender == _srcSet && !_srcSet.Checked)
                return;

            // One SelectionChanged per switch, raised by the radio that became checked.
            _setPicker.Enabled = _srcSet.Checked;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnPickerSelected(object sender, EventArgs e)
        {
            // Remembers the picked id and kind, so CurrentSelection can rebuild the selection
            // later.
            var picked = _setPicker.SelectedSampleSet;
            if (picked == null)
                return;

            _pickedSetId = picked.Id;
            _pickedIsStationGroup = picked.IsStationGroup;
            _setName.Text = "[" + picked.Name + "]";
            _setName.ForeColor = SystemColors.ControlText;

            // Picking a set switches the source radio too; the flag keeps that switch from raising
            // a second SelectionChanged.
            if (!_srcSet.Checked)
            {
                _seedingSelection = true;
                _srcSet.Checked = true;
                _setPicker.Enabled = true;
                _seedingSelection = false;
            }

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Looks the name up by id in the station groups or sample sets; a missing entry or any
        /// exception gives null.
        /// </summary>
        private static string ResolveSetName(QcSelection selection)
        {
            try
            {
                if (selection.Source == QcSampleSource.StationGroup)
                    return BaseServices.Stations.GetStationGroupById(selection.SampleSetId)?.Name;
                return GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Samples.GetSampleSet(selection.SampleSetId)?.Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a stored selection without raising SelectionChanged. A negative SampleSetId is
        /// treated as the current selection. The finally block clears the flag on the early return
        /// as well.
        /// </summary>
        public void ShowSelection(QcSelection selection)
        {
            _seedingSelection = true;
            try
            {
                if (selection.Source == QcSampleSource.CurrentSelection || selection.SampleSetId < 0)
                {
                    _pickedSetId = -1;
                    _srcCurrent.Checked = true;
                    _setPicker.Enabled = false;
                    _setName.Text = "(none)";
                    _setName.ForeColor = SystemColors.GrayText;
                    return;
                }

                _pickedSetId = selection.SampleSetId;
                _pickedIsStationGroup = selection.Source == QcSampleSource.StationGroup;
                var name = ResolveSetName(selection);
                // Without a resolvable name the id is shown instead, e.g. "[#17]".
                _setName.Text = name != null ? "[" + name + "]" : string.Format("[#{0}]", selection.SampleSetId);
                _setName.ForeColor = SystemColors.ControlText;
                _srcSet.Checked = true;
                _setPicker.Enabled = true;
            }
            finally
            {
                _seedingSelection = false;
            }
        }

        /// <summary>
        /// Stays Current while the set radio is checked but nothing has been picked yet.
        /// </summary>
        public QcSelection CurrentSelection =>
            _srcCurrent.Checked || _pickedSetId < 0
                ? QcSelection.Current
                : new QcSelection {
                    Source = _pickedIsStationGroup ? QcSampleSource.StationGroup : QcSampleSource.SampleSet,
                    SampleSetId = _pickedSetId
                };

        // Outline

        public void ShowOutline(IReadOnlyList<QcSectionState> states, Func<string, string> titleOf)
        {
            // Notifications are off while the list is rebuilt, and a single ResetBindings
            // refreshes the grid afterwards.
            _rows.RaiseListChangedEvents = false;
            _rows.Clear();
            foreach (var s in states.OrderBy(s => s.Order))
                _rows.Add(new OutlineRow
                {
                    Included = s.Included,
                    Section = titleOf(s.Id) ?? s.Id,
                    Id = s.Id,
                    Order = s.Order,
                    IsCustom = QcCustomSectionInfo.IsCustomId(s.Id)
                });
            _rows.RaiseListChangedEvents = true;
            _rows.ResetBindings();
            if (_grid.Rows.Count > 0)
            {
                // The first row becomes active, and SectionSelected is raised for it unless its id
                // was already the last one selected.
                _grid.ActiveRow = _grid.Rows[0];
                RaiseSectionSelected(_rows[0].Id);
            }
            UpdateCustomButtons();
        }

        /// <summary>
        /// Activates the matching row without raising SectionSelected; an unknown id leaves the
        /// active row as it was but still refreshes the buttons.
        /// </summary>
        public void SelectSection(string id)
        {
            if (id == null)
                return;
            int index = -1;
            for (int i = 0; i < _rows.Count; i++)
                if (_rows[i].Id == id)
                {
                    index = i;
                    break;
                }
            if (index >= 0 && index < _grid.Rows.Count)
            {
                _grid.ActiveRow = _grid.Rows[index];
                _lastSelectedId = id;
            }
            UpdateCustomButtons();
        }

        public IReadOnlyList<string> OutlineOrderedIds
        {
            get
            {
                // Commits pending grid edits first, so a checkbox still being edited is counted.
                _grid.UpdateData();
                return _rows.Select(r => r.Id).ToList();
            }
        }

        public IReadOnlyDictionary<string, bool> IncludedById
        {
            get
            {
                _grid.UpdateData();
                // Keyed by Id; ToDictionary throws ArgumentException if two rows share an Id.
                return _rows.ToDictionary(r => r.Id, r => r.Included);
            }
        }

        public void ShowSectionEditor(IQcSection section, JObject config) =>
            _detail.ShowSection(section, config);

        /// <summary>
        /// Editor settings come from _detail.SaveInstantiated each time this is read.
        /// </summary>
        public IReadOnlyDictionary<string, JObject> EditorConfigs => _detail.SaveInstantiated();

        // Preview / summary / export

        public void ShowPreview(QcReportModel model, IReadOnlyList<string> orderedSectionIds) =>
            _preview.SetModel(model, orderedSectionIds);

        /// <summary>
        /// A new QcExportService is made for each export, titled "QC report", and this control is
        /// passed to it.
        /// </summary>
        public void RunExport(QcExportFormat format, QcReportModel model, IReadOnlyList<string> orderedIds) =>
            new QcExportService().Export(format, model, orderedIds, "QC report", this);

        /// <summary>
        /// The summary text is whatever summary.ToString() returns.
        /// </summary>
        public void ShowSummary(QcFlagSummary summary) => _summary.Text = summary.ToString();

        // Preview sample picker

        public void SetPreviewSamples(IReadOnlyList<ISample> samples)
        {
            // Keeps the previously selected sample if the very same instance is in the new list,
            // otherwise picks the first, or none on an empty list. A null list counts as empty,
            // and index changes made here raise no PreviewSampleChanged.
            var keep = SelectedPreviewSample;
            _populatingSamples = true;
            try
            {
                var list = (samples ?? Array.Empty<ISample>()).ToList();
                _previewSample.DisplayMember = "Name";
                _previewSample.DataSource = list;
                int keepIndex = keep == null ? -1 : list.FindIndex(s => ReferenceEquals(s, keep));
                _previewSample.SelectedIndex = keepIndex >= 0 ? keepIndex : (list.Count > 0 ? 0 : -1);
            }
            finally
            {
                _populatingSamples = false;
            }
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public ISample SelectedPreviewSample => _previewSample.SelectedItem as ISample;

        // Internals

        private void ScheduleConfigChanged()
        {
            // Stop then Start restarts the 250 ms countdown; edits at 0, 100 and 200 ms give one
            // ConfigChanged at about 450 ms.
            _debounce.Stop();
            _debounce.Start();
        }

        private static System.Drawing.Image Img(string name)
        {
            // Null for a missing resource, a resource that is not an Image, or any lookup
            // exception.
            try { return Properties.Resources.ResourceManager.GetObject(name) as Image; }
            catch { return null; }
        }

        private static Image Icon(string name)
        {
            // Magenta becomes transparent on a copy; anything that is not a Bitmap, or any
            // failure, gives null.
            try { if (Img(name) is Bitmap bmp)
                { var clone = new Bitmap(bmp);
                    clone.MakeTransparent(Color.Magenta); return clone; } }
            catch { }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in Controls, so it is disposed here; child controls are disposed by
            // the base class.
            if (disposing)
                _debounce.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// One grid row per section. Property names double as the grid's column keys, Order is
        /// renumbered by MoveActive, and IsCustom drives the Rename/Remove buttons.
        /// </summary>
        private sealed class OutlineRow
        {
            public bool Included { get; set; }
            public string Section { get; set; }
            public string Id { get; set; }
            public int Order { get; set; }
            public bool IsCustom { get; set; }
        }
    }
}
