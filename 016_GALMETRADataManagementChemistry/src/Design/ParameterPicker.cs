/*
 * Shows parameter groups in a combo and the chosen group's parameters, sorted by name, in an
 * owner-drawn list, and reports selection changes through events. LoadParameterLists builds the
 * groups from the parameter service plus three locally built field groups, then restores the
 * previous group and parameter. Switching the combo refills the list through FillList. A shared
 * m_loading flag silences the combo and list handlers while the code itself changes their
 * selection. m_lastIndex remembers the last accepted row, so BeforeParameterSelected can veto a
 * change and the old row can be restored. The Show* and custom-group switches are read only while
 * the lists load, so set them before that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    /// <summary>
    /// Carries the parameter a picker selected or double-clicked.
    /// </summary>
    public class ParameterSelectedEventArgs : EventArgs
    {
        public ParameterSelectedEventArgs(IParameter selectedParameter)
        {
            SelectedParameter = selectedParameter;
        }

        public IParameter SelectedParameter { get; private set; }
    }

    /// <summary>
    /// A list of the project's parameters, one parameter group at a time: the group combo holds the
    /// groups of the parameter service (by the Show* switches, or CustomSelection when
    /// UseCustomGroups is set) plus the station, sample and result field groups, and the list below
    /// shows the chosen group's parameters.
    /// </summary>
    public class ParameterPicker : UserControl
    {
        public delegate void ParameterSelectionHandler(object sender, ParameterSelectedEventArgs e);

        public delegate void BeforeParameterSelectionChangeHandler(object sender, CancelEventArgs e);

        /// <summary>
        /// Kinds of the three field groups, which ActiveGroup reports instead of a GroupType name.
        /// </summary>
        private const string StationGroup = "Station";
        private const string SampleGroup = "Sample";
        private const string ResultGroup = "Result";

        private readonly ComboBox comboBoxGroup = new ComboBox();
        private readonly Label labelMultiSelect = new Label();
        private readonly ListBox listBoxParameters = new ListBox();
        private bool m_allowMultiSelect;
        /// <summary>
        /// True while the code itself changes the combo or list, so their change handlers return at
        /// once instead of refilling the list or raising events.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// Row of the last accepted selection, or -1 for none. A change to that same row is
        /// ignored, and a cancelled change goes back to it.
        /// </summary>
        private int m_lastIndex = -1;
        /// <summary>
        /// Created on first use and reused by every FillList, so IsEmptyParameter can recognise it
        /// by reference rather than by id or name.
        /// </summary>
        private IParameter m_emptyParameter;
        /// <summary>
        /// Ids of the required parameters. It is refreshed only by LoadParameterLists while
        /// HighlightRequiredParameters is on, and the draw handler reads it.
        /// </summary>
        private HashSet<int> m_requiredIds = new HashSet<int>();

        /// <summary>
        /// Raised when the list's selection changes to another parameter.
        /// </summary>
        public event ParameterSelectionHandler ParameterSelected;

        /// <summary>
        /// Raised before the user's selection changes; cancelling it keeps the old selection.
        /// </summary>
        public event BeforeParameterSelectionChangeHandler BeforeParameterSelected;

        public event ParameterSelectionHandler ParameterDoubleClicked;

        public event EventHandler ParameterGroupChanged;

        public ParameterPicker()
        {
            // Everything except modeled and result parameters shows by default. CustomSelection
            // defaults to All but only counts when UseCustomGroups is set.
            ShowAnalyzedParameters = true;
            ShowStandardParameters = true;
            ShowRequiredParameters = true;
            ShowCalculatedParameters = true;
            ShowStationParameters = true;
            ShowSampleParameters = true;
            CustomSelection = ParameterGroupType.All;

            comboBoxGroup.Dock = DockStyle.Top;
            comboBoxGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGroup.SelectedIndexChanged += ComboBoxGroup_SelectedIndexChanged;
            labelMultiSelect.Dock = DockStyle.Bottom;
            labelMultiSelect.Height = 18;
            labelMultiSelect.Text = "Hold Ctrl or Shift to select several parameters.";
            labelMultiSelect.Visible = false;
            listBoxParameters.Dock = DockStyle.Fill;
            listBoxParameters.IntegralHeight = false;
            listBoxParameters.DisplayMember = "Name";
            // Owner drawing is what allows bold rows. The draw handler paints each parameter's
            // Name itself.
            listBoxParameters.DrawMode = DrawMode.OwnerDrawFixed;
            listBoxParameters.DrawItem += ListBoxParameters_DrawItem;
            listBoxParameters.SelectedIndexChanged += ListBoxParameters_SelectedIndexChanged;
            listBoxParameters.DoubleClick += ListBoxParameters_DoubleClick;
            // Added first and fill-docked, so the combo at the top and the hint label at the
            // bottom are laid out before the list takes the remaining space.
            Controls.Add(listBoxParameters);
            Controls.Add(labelMultiSelect);
            Controls.Add(comboBoxGroup);
        }

        [DefaultValue(false)]
        public bool AllowMultiSelect
        {
            get { return m_allowMultiSelect; }
            set
            {
                m_allowMultiSelect = value;
                // Extended mode lets Ctrl and Shift pick several rows, and single mode allows one
                // row.
                listBoxParameters.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One;
            }
        }

        [DefaultValue(false)]
        public bool ShowLabelMultiSelect
        {
            get { return labelMultiSelect.Visible; }
            set { labelMultiSelect.Visible = value; }
        }

        /// <summary>
        /// Shows required parameters in bold.
        /// </summary>
        public bool HighlightRequiredParameters { get; set; }

        public bool ShowAnalyzedParameters { get; set; }
        public bool ShowCalculatedParameters { get; set; }
        public bool ShowModeledParameters { get; set; }
        public bool ShowRequiredParameters { get; set; }
        public bool ShowStandardParameters { get; set; }
        public bool ShowStationParameters { get; set; }
        public bool ShowSampleParameters { get; set; }
        public bool ShowResultParameters { get; set; }

        /// <summary>
        /// Puts an empty parameter (Id -1) first in every list, to pick "no parameter".
        /// </summary>
        public bool ShowEmptyParameter { get; set; }

        /// <summary>
        /// With UseCustomGroups the service groups are exactly CustomSelection, and the station,
        /// sample and result groups are left out.
        /// </summary>
        public bool UseCustomGroups { get; set; }

        public ParameterGroupType CustomSelection { get; set; }

        /// <summary>
        /// The kind of the chosen group, e.g. "Modeled", "User" or "Station"; empty when none.
        /// </summary>
        [Browsable(false)]
        public string ActiveGroup
        {
            get
            {
                var group = comboBoxGroup.SelectedItem as IParameterGroup;
                if (group == null)
                {
                    return string.Empty;
                }
                // Field groups report their Kind, such as "Station". Other groups report the name
                // of their GroupType.
                return (group as FieldParameterGroup)?.Kind ?? group.GroupType.ToString();
            }
        }

        /// <summary>
        /// The chosen group; null when none.
        /// </summary>
        [Browsable(false)]
        public IParameterGroup SelectedGroup
        {
            get { return comboBoxGroup.SelectedItem as IParameterGroup; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Loads only at run time, and only when the combo is still empty, so a load done
            // earlier through LoadParameterLists is not repeated. A failure is logged and shown
            // rather than thrown.
            if (!DesignMode && comboBoxGroup.Items.Count == 0)
            {
                try
                {
                    LoadParameterLists();
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex);
                }
            }
        }

        /// <summary>
        /// Reads the groups again, keeping the chosen group and parameter where they still exist.
        /// ParameterSelected is raised when the selected parameter is another one afterwards.
        /// </summary>
        public void LoadParameterLists()
        {
            // Captured before the combo is cleared, so the same group and parameter can be found
            // again in the new lists.
            var oldGroup = ActiveGroupKey();
            var oldParameter = GetSelectedParameters().FirstOrDefault();

            if (HighlightRequiredParameters)
            {
                // Null entries in the required list are skipped before taking their ids.
                m_requiredIds = new HashSet<int>(KnownParameters.GetRequiredParameters().Where(p => p != null).Select(p => p.Id));
            }
            var groups = new List<IParameterGroup>();
            // The service's groups come first, in the service's order, and the field groups are
            // appended after them.
            groups.AddRange(ChemicalServices.Parameters.GetParametersGroupList(GroupTypes()));
            if (!UseCustomGroups)
            {
                if (ShowStationParameters)
                {
                    // Field groups get the fixed negative ids -101, -102 and -103, so their keys
                    // stay the same across reloads.
                    groups.Add(FieldGroup(-101, StationGroup, Resources.StationParametersGroup, ChemicalServices.Parameters.GetStationParameters()));
                }
                if (ShowSampleParameters)
                {
                    groups.Add(FieldGroup(-102, SampleGroup, Resources.SampleParametersGroup, ChemicalServices.Parameters.GetSampleParameters()));
                }
                if (ShowResultParameters)
                {
                    groups.Add(FieldGroup(-103, ResultGroup, Resources.ResultsParametersGroup, ChemicalServices.Parameters.GetResultParameters()));
                }
            }

            // From here the code changes the combo and list itself, so their handlers must neither
            // refill the list nor raise events.
            m_loading = true;
            try
            {
                comboBoxGroup.Items.Clear();
                comboBoxGroup.Items.AddRange(groups.ToArray());
                // Groups are matched by key, meaning id plus group type, not by reference, because
                // the field groups are new objects on every reload.
                var index = groups.FindIndex(g => GroupKey(g) == oldGroup);
                if (index < 0)
                {
                    // The "All parameters" group comes last; it is the one to start on.
                    index = groups.FindIndex(g => g.GroupType == ParameterGroupType.AllParameters);
                }
                // When neither the old group nor an all-parameters group exists, the first group
                // is chosen, or none when there are no groups.
                comboBoxGroup.SelectedIndex = index >= 0 ? index : (groups.Count > 0 ? 0 : -1);
                // Called directly because the group handler is silenced during loading.
                FillList();
                if (oldParameter != null)
                {
                    // The old parameter is found again by id and name together. If it is gone, the
                    // first-row fallback below takes over.
                    SelectWhere(p => p.Id == oldParameter.Id && p.Name == oldParameter.Name);
                }
                // The first row is the empty parameter when ShowEmptyParameter is on.
                if (listBoxParameters.SelectedIndex < 0 && listBoxParameters.Items.Count > 0)
                {
                    listBoxParameters.SelectedIndex = 0;
                }
                // Recorded so the next user click is compared with this row rather than a stale
                // one.
                m_lastIndex = listBoxParameters.SelectedIndex;
            }
            finally
            {
                m_loading = false;
            }

            var newParameter = GetSelectedParameters().FirstOrDefault();
            // Raised after loading ends, because the list handler stayed silent. For example, if
            // parameter 3 was selected and is missing after the reload, the first row is selected
            // and announced. If parameter 3 is found again, nothing is raised.
            if (newParameter != null && (oldParameter == null || oldParameter.Id != newParameter.Id || oldParameter.Name != newParameter.Name))
            {
                ParameterSelected?.Invoke(this, new ParameterSelectedEventArgs(newParameter));
            }
        }

        /// <summary>
        /// Selects the parameter with the same id in the current list, or in the "All parameters"
        /// group when the current one does not hold it.
        /// </summary>
        public void SetSelectedParameter(IParameter parameter)
        {
            if (parameter == null)
            {
                return;
            }
            // Both id and type must match for a row to be selected.
            SelectInAnyGroup(p => p.Id == parameter.Id && p.Type == parameter.Type);
        }

        /// <summary>
        /// Selects the parameter by its short name (or display name).
        /// </summary>
        public void SetSelectedParameter(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // Compared case-insensitively in the current culture against both the internal name
            // and the display name. The first row matching either one wins.
            SelectInAnyGroup(p => string.Equals(p.InternalName, name, StringComparison.CurrentCultureIgnoreCase) || string.Equals(p.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The selected parameters in list order; empty, never null, when nothing is selected.
        /// </summary>
        public List<IParameter> GetSelectedParameters()
        {
            // Includes the empty parameter when that row is selected, unlike
            // GetAllListedParameters.
            return listBoxParameters.SelectedItems.Cast<IParameter>().ToList();
        }

        /// <summary>
        /// Every parameter of the shown group, the empty parameter left out.
        /// </summary>
        public List<IParameter> GetAllListedParameters()
        {
            return listBoxParameters.Items.Cast<IParameter>().Where(p => !IsEmptyParameter(p)).ToList();
        }

        /// <summary>
        /// Moves a single selection to the next row; the last row stays selected.
        /// </summary>
        public void SelectNextRow()
        {
            int next = listBoxParameters.SelectedIndex + 1;
            // With nothing selected, next is 0, and on the last row next equals Count; both cases
            // return. For example, with five rows and row 2 selected, row 3 becomes the only
            // selection.
            if (next <= 0 || next >= listBoxParameters.Items.Count)
            {
                return;
            }
            // Clearing first matters in multi-select mode, where setting SelectedIndex alone adds
            // to the existing selection.
            listBoxParameters.ClearSelected();
            listBoxParameters.SelectedIndex = next;
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void Clear()
        {
            // Silenced so clearing raises no event. With m_lastIndex at -1, the next pick skips
            // BeforeParameterSelected.
            m_loading = true;
            try
            {
                listBoxParameters.ClearSelected();
                m_lastIndex = -1;
            }
            finally
            {
                m_loading = false;
            }
        }

        private ParameterGroupType GroupTypes()
        {
            if (UseCustomGroups)
            {
                return CustomSelection;
            }
            // These group types are always requested, and the Show* switches add the rest.
            var types = ParameterGroupType.AllParameters | ParameterGroupType.Measured | ParameterGroupType.Cations
                        | ParameterGroupType.Anions | ParameterGroupType.Ions | ParameterGroupType.User;
            if (ShowAnalyzedParameters) types |= ParameterGroupType.Analyzed;
            if (ShowCalculatedParameters) types |= ParameterGroupType.Calculated | ParameterGroupType.UserCalculated;
            if (ShowModeledParameters) types |= ParameterGroupType.Modeled;
            if (ShowRequiredParameters) types |= ParameterGroupType.Required;
            if (ShowStandardParameters) types |= ParameterGroupType.Standards;
            return types;
        }

        private static ParameterGroup FieldGroup(int id, string kind, string name, IList<IParameter> parameters)
        {
            return new FieldParameterGroup
            {
                Kind = kind,
                Id = id,
                GroupName = string.IsNullOrEmpty(name) ? kind : name,
                ParameterCollection = new BindingList<IParameter>(parameters.ToList())
            };
        }

        private static string GroupKey(IParameterGroup group)
        {
            // A group with Id 12 and GroupType User gives "12|User". A null group gives null,
            // which matches no group.
            return group == null ? null : group.Id + "|" + group.GroupType;
        }

        private string ActiveGroupKey()
        {
            return GroupKey(comboBoxGroup.SelectedItem as IParameterGroup);
        }

        private bool IsEmptyParameter(IParameter parameter)
        {
            return ReferenceEquals(parameter, m_emptyParameter);
        }

        private void FillList()
        {
            listBoxParameters.BeginUpdate();
            try
            {
                listBoxParameters.Items.Clear();
                if (ShowEmptyParameter)
                {
                    // Reused rather than recreated, which keeps the reference that
                    // IsEmptyParameter compares against.
                    m_emptyParameter = m_emptyParameter ?? new Parameter { Name = Resources.None };
                    listBoxParameters.Items.Add(m_emptyParameter);
                }
                var group = comboBoxGroup.SelectedItem as IParameterGroup;
                if (group != null)
                {
                    // Sorted by name, ignoring case, in the current culture. The empty row, when
                    // shown, stays first.
                    foreach (var parameter in group.ParameterCollection.OrderBy(p => p.Name, StringComparer.CurrentCultureIgnoreCase))
                    {
                        listBoxParameters.Items.Add(parameter);
                    }
                }
            }
            finally
            {
                listBoxParameters.EndUpdate();
            }
        }

        /// <summary>
        /// Selects only the first matching row, drops any other selection, and reports whether a
        /// match was found.
        /// </summary>
        private bool SelectWhere(Func<IParameter, bool> match)
        {
            for (int i = 0; i < listBoxParameters.Items.Count; i++)
            {
                if (match((IParameter)listBoxParameters.Items[i]))
                {
                    listBoxParameters.ClearSelected();
                    listBoxParameters.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        private void SelectInAnyGroup(Func<IParameter, bool> match)
        {
            if (SelectWhere(match))
            {
                return;
            }
            // Scans the groups in combo order and switches to the first one holding a match.
            // Setting SelectedIndex refills the list through the group handler and raises
            // ParameterGroupChanged before the row is selected. If no group holds a match, nothing
            // changes.
            for (int i = 0; i < comboBoxGroup.Items.Count; i++)
            {
                var group = (IParameterGroup)comboBoxGroup.Items[i];
                if (group.ParameterCollection.Any(match))
                {
                    comboBoxGroup.SelectedIndex = i;
                    SelectWhere(match);
                    return;
                }
            }
        }

        private void ComboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // LoadParameterLists sets the index itself and fills the list on its own.
                if (m_loading)
                {
                    return;
                }
                m_loading = true;
                try
                {
                    FillList();
                    // Reset so the first pick in the new list is not taken for a repeat, and so it
                    // skips BeforeParameterSelected.
                    m_lastIndex = -1;
                }
                finally
                {
                    m_loading = false;
                }
                ParameterGroupChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxParameters_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // In multi-select mode SelectedIndex is the lowest selected row, so extending a
                // selection below that row raises nothing.
                if (m_loading || listBoxParameters.SelectedIndex == m_lastIndex)
                {
                    return;
                }
                // The veto is offered only when a row was accepted before. The first pick after
                // loading, after a group change or after Clear goes through without it.
                if (BeforeParameterSelected != null && m_lastIndex >= 0)
                {
                    var args = new CancelEventArgs();
                    BeforeParameterSelected(this, args);
                    if (args.Cancel)
                    {
                        // Restores the previous row under m_loading so the restore does not run
                        // this handler again.
                        m_loading = true;
                        try
                        {
                            listBoxParameters.ClearSelected();
                            listBoxParameters.SelectedIndex = m_lastIndex;
                        }
                        finally
                        {
                            m_loading = false;
                        }
                        return;
                    }
                }
                m_lastIndex = listBoxParameters.SelectedIndex;
                var parameter = listBoxParameters.SelectedItem as IParameter;
                // A selection cleared to no row sets m_lastIndex to -1 but raises no event.
                if (parameter != null)
                {
                    ParameterSelected?.Invoke(this, new ParameterSelectedEventArgs(parameter));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxParameters_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                var parameter = listBoxParameters.SelectedItem as IParameter;
                if (parameter != null)
                {
                    ParameterDoubleClicked?.Invoke(this, new ParameterSelectedEventArgs(parameter));
                }
                // Also raises the control's own DoubleClick, so handlers of either event are
                // reached. This runs even when no row is selected.
                OnDoubleClick(e);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxParameters_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // The index is checked before reading because it can fall outside the items, for
            // example -1 when there is nothing to draw.
            if (e.Index >= 0 && e.Index < listBoxParameters.Items.Count)
            {
                var parameter = (IParameter)listBoxParameters.Items[e.Index];
                // A row is bold only when three things hold: highlighting is on, its id is among
                // the required ids, and it is a measured parameter.
                bool bold = HighlightRequiredParameters && m_requiredIds.Contains(parameter.Id) && parameter.Type == ParameterType.Measured;
                // A font is created for each row and disposed right after drawing.
                using (var font = new Font(e.Font, bold ? FontStyle.Bold : FontStyle.Regular))
                {
                    TextRenderer.DrawText(e.Graphics, parameter.Name, font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// The station, sample or result field group, which the parameter service does not hold.
        /// </summary>
        private class FieldParameterGroup : ParameterGroup
        {
            /// <summary>
            /// One of Station, Sample or Result, set by FieldGroup.
            /// </summary>
            public string Kind { get; set; }
        }
    }
}
