/*
 * Lets the user choose a coordinate type, a coordinate system of that type and a unit, using three
 * drop-down lists laid out as labelled rows. Choosing a type refills the unit list by category and
 * the system list from the projection service, then selects that type's default unit. Choosing a
 * system or a unit raises CoordinateSystemChanged. The m_filling flag silences the type and unit
 * handlers while FillTypes or FillUnits rebuilds their lists. SetDefaults and
 * SelectCoordinateSystem can preselect a system or unit, appending it to its list when no match is
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Projection.Design
{
    /// <summary>
    /// Picks a project coordinate system: its type, the system of that type (from the projection
    /// service's groups) and the unit of its coordinates (angles for geographic systems, lengths
    /// otherwise). The local (non-earth) type is offered only when EnableLocalOption is set.
    /// </summary>
    public class ProjectionSelector : UserControl
    {
        /// <summary>
        /// These are matched against IUnitItem.CategoryId in FillUnits: geographic types use
        /// AngleCategoryId, and every other type uses LengthCategoryId.
        /// </summary>
        private const int LengthCategoryId = 3;
        private const int AngleCategoryId = 26;

        private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
        private readonly ComboBox comboBoxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox comboBoxSystem = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox comboBoxUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private bool m_enableLocalOption;
        /// <summary>
        /// True only inside FillTypes and FillUnits. FillSystems never sets it, so selecting its
        /// first system raises CoordinateSystemChanged.
        /// </summary>
        private bool m_filling;

        public event EventHandler CoordinateSystemChanged;

        public ProjectionSelector()
        {
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            for (int row = 0; row < 3; row++) layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
            AddRow("Type", comboBoxType);
            AddRow("Coordinate system", comboBoxSystem);
            AddRow("Unit", comboBoxUnit);
            Controls.Add(layout);
            comboBoxType.SelectedIndexChanged += ComboBoxType_SelectedIndexChanged;
            comboBoxSystem.SelectedIndexChanged += ComboBoxSystem_SelectedIndexChanged;
            comboBoxUnit.SelectedIndexChanged += (s, e) => { if (!m_filling) OnCoordinateSystemChanged(); };
        }

        /// <summary>Whether the local (non-earth) coordinate type is offered.</summary>
        public bool EnableLocalOption
        {
            get { return m_enableLocalOption; }
            set
            {
                m_enableLocalOption = value;
                // The types are rebuilt only if they were already filled; otherwise OnLoad or
                // SelectCoordinateSystem fills them later using the new setting.
                if (comboBoxType.Items.Count > 0) FillTypes();
            }
        }

        public ICoordinateSystem SelectedCoordinateSystem => (comboBoxSystem.SelectedItem as Item<ICoordinateSystem>)?.Value;

        public IUnitItem SelectedUnit => (comboBoxUnit.SelectedItem as Item<IUnitItem>)?.Value;

        /// <summary>
        /// True when a coordinate system and a unit are chosen; otherwise marks what is missing.
        /// </summary>
        public bool ValidateSelection()
        {
            // An empty message clears any earlier error mark, so calling this again after the user
            // fixes a choice removes the mark.
            errorProvider.SetError(comboBoxSystem, SelectedCoordinateSystem == null ? "Select a coordinate system." : string.Empty);
            errorProvider.SetError(comboBoxUnit, SelectedUnit == null ? "Select a unit." : string.Empty);
            return SelectedCoordinateSystem != null && SelectedUnit != null;
        }

        /// <summary>
        /// Shows this coordinate system; with useSystemUnit its own unit is selected, else the
        /// default unit of its type.
        /// </summary>
        public void SetDefaults(ICoordinateSystem coordinateSystem, bool useSystemUnit)
        {
            SelectCoordinateSystem(coordinateSystem);
            // A null system falls back to NonEarth, whose default unit is Meters.
            // SelectCoordinateSystem ignores null, so in that case only the unit changes.
            if (!useSystemUnit) SelectUnit(DefaultUnit(coordinateSystem?.CoordinateType ?? CoordinateType.NonEarth));
        }

        public void SelectCoordinateSystem(ICoordinateSystem coordinateSystem)
        {
            if (coordinateSystem == null) return;
            if (comboBoxType.Items.Count == 0) FillTypes();
            // If this changes the type, the type handler refills both lists and picks the default
            // unit before the two lines below override them.
            SelectItem(comboBoxType, (CoordinateType t) => t == coordinateSystem.CoordinateType);
            // The system shown is the one given (callers compare the selection with it).
            Show(comboBoxSystem, coordinateSystem, (ICoordinateSystem cs) => cs.Id == coordinateSystem.Id, coordinateSystem.Name);
            // The system's own unit replaces the default the type handler chose. A null unit
            // leaves that default in place.
            SelectUnit(coordinateSystem.Unit);
        }

        public void EnableCoordinateSystemChange(bool enable)
        {
            comboBoxType.Enabled = enable;
            comboBoxSystem.Enabled = enable;
        }

        /// <summary>
        /// Fills the unit list again (after the units are loaded), keeping the unit chosen.
        /// </summary>
        public void ReloadUnits()
        {
            IUnitItem selected = SelectedUnit;
            FillUnits();
            // The unit is reselected by UnitId, so this works even when the new list holds
            // different IUnitItem instances. A unit missing from the new list is appended.
            if (selected != null) SelectUnit(selected);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped when SelectCoordinateSystem has already filled the types before load.
            if (!DesignMode && comboBoxType.Items.Count == 0) FillTypes();
        }

        protected virtual void OnCoordinateSystemChanged()
        {
            CoordinateSystemChanged?.Invoke(this, EventArgs.Empty);
        }

        private void AddRow(string text, Control control)
        {
            layout.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control);
        }

        private void FillTypes()
        {
            // The current type is kept so that a refill, for example after EnableLocalOption
            // changes, keeps the same type. The boxed value is null when nothing is selected.
            object selected = (comboBoxType.SelectedItem as Item<CoordinateType>)?.Value;
            m_filling = true;
            comboBoxType.Items.Clear();
            Dictionary<CoordinateType, string> names = CoreServices.Projection.CoordinateTypeNames;
            foreach (CoordinateType type in Enum.GetValues(typeof(CoordinateType)))
            {
                if (type == CoordinateType.NonEarth && !m_enableLocalOption) continue;
                comboBoxType.Items.Add(new Item<CoordinateType>(type, names != null && names.ContainsKey(type) ? names[type] : type.ToString()));
            }
            m_filling = false;
            // If the kept type is gone, such as NonEarth after the local option is disabled, the
            // first type is selected instead. Either way the selection happens after m_filling is
            // cleared, so the type handler refills systems and units.
            if (!(selected is CoordinateType t) || !SelectItem(comboBoxType, (CoordinateType x) => x == t))
            {
                if (comboBoxType.Items.Count > 0) comboBoxType.SelectedIndex = 0;
            }
        }

        private void FillSystems(CoordinateType type)
        {
            comboBoxSystem.Items.Clear();
            if (type == CoordinateType.NonEarth)
            {
                ICoordinateSystem local = CoordinateSystems.Local;
                comboBoxSystem.Items.Add(new Item<ICoordinateSystem>(local, local.Name));
            }
            else
            {
                Dictionary<string, List<ICoordinateSystem>> groups = CoreServices.Projection.GetCoordinateSystemsByGroup(type);
                foreach (var group in groups ?? new Dictionary<string, List<ICoordinateSystem>>())
                {
                    foreach (ICoordinateSystem cs in group.Value)
                    {
                        // For example, a system X in group G is labelled "G - X"; an empty group
                        // key shows just "X".
                        comboBoxSystem.Items.Add(new Item<ICoordinateSystem>(cs, string.IsNullOrEmpty(group.Key) ? cs.Name : $"{group.Key} - {cs.Name}"));
                    }
                }
            }
            if (comboBoxSystem.Items.Count > 0) comboBoxSystem.SelectedIndex = 0;
        }

        private void FillUnits()
        {
            m_filling = true;
            comboBoxUnit.Items.Clear();
            // With no type selected, units are filled as for NonEarth, which means lengths.
            CoordinateType type = (comboBoxType.SelectedItem as Item<CoordinateType>)?.Value ?? CoordinateType.NonEarth;
            int categoryId = type == CoordinateType.Geographic ? AngleCategoryId : LengthCategoryId;
            // The list stays empty until the unit manager has loaded; ReloadUnits fills it
            // afterwards.
            if (UnitManager.UnitsLoaded)
            {
                foreach (IUnitItem unit in UnitManager.GetAllUnitItems().Where(u => u.CategoryId == categoryId))
                {
                    comboBoxUnit.Items.Add(new Item<IUnitItem>(unit, unit.Name));
                }
            }
            m_filling = false;
        }

        private void SelectUnit(IUnitItem unit)
        {
            if (unit == null) return;
            Show(comboBoxUnit, unit, (IUnitItem u) => u.UnitId == unit.UnitId, unit.Name);
        }

        /// <summary>
        /// Selects the given value, in the place of the item that matches it or else added last.
        /// </summary>
        private static void Show<T>(ComboBox comboBox, T value, Func<T, bool> match, string text)
        {
            var item = new Item<T>(value, text);
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (comboBox.Items[i] is Item<T> existing && match(existing.Value))
                {
                    // The matching entry is replaced, so the selection then returns the caller's
                    // own object and text.
                    comboBox.Items[i] = item;
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
            // With no match, the value is appended so that a system or unit outside the current
            // list can still be shown.
            comboBox.Items.Add(item);
            comboBox.SelectedIndex = comboBox.Items.Count - 1;
        }

        private static IUnitItem DefaultUnit(CoordinateType type)
        {
            return type == CoordinateType.Geographic ? Core.Units.AngleUnits.Degrees : Core.Units.LengthUnits.Meters;
        }

        private static bool SelectItem<T>(ComboBox comboBox, Func<T, bool> match)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (comboBox.Items[i] is Item<T> item && match(item.Value))
                {
                    comboBox.SelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        private void ComboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The default unit is selected after FillSystems, so one type change can raise
            // CoordinateSystemChanged twice: once for the first system and once for the unit.
            if (m_filling || !(comboBoxType.SelectedItem is Item<CoordinateType> item)) return;
            try
            {
                FillUnits();
                FillSystems(item.Value);
                SelectUnit(DefaultUnit(item.Value));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_filling) OnCoordinateSystemChanged();
        }

        /// <summary>
        /// Pairs a value with its display text. The ComboBox shows ToString, so Text is what the
        /// user sees.
        /// </summary>
        private class Item<T>
        {
            public Item(T value, string text)
            {
                Value = value;
                Text = text;
            }

            public T Value { get; }

            public string Text { get; }

            public override string ToString() => Text;
        }
    }
}
