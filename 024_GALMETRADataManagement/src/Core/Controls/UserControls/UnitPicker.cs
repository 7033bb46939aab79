/*
 * Unit chooser made of a category combo box above a unit list. LoadUnits, called on Load, binds
 * the categories from UnitManager and selects DefaultCategory. Each category change rebinds the
 * list to that category's units, filtered by visibility and optionally headed by a None entry.
 * Selecting a unit raises UnitSelected and double-clicking one raises UnitDoubleClicked, both
 * carrying the item in UnitEventArgs. The option properties are read during loading and category
 * changes, so set them before the control loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public partial class UnitPicker : UserControl
    {
        public event UnitSelectedHandler UnitSelected;
        public event UnitDoubleClickedHandler UnitDoubleClicked;

        public bool LockCategory { get; set; }
        public bool AddEmptyUnitOption { get; set; }
        public bool ShowGhostUnits { get; set; }

        /// <summary>
        /// Created by LoadUnits when none is supplied; it is only called when a reload is
        /// requested.
        /// </summary>
        public IUnitReloader UnitReloader { get; set; }

        public IUnitItem SelectedItem
        {
            get
            {
                return listBoxUnits.SelectedItem as IUnitItem;
            }
        }

        public UnitCategory SelectedCategory
        {
            get
            {
                return comboBoxCategory.SelectedItem as UnitCategory;
            }
            // Matches by CategoryId because the combo box holds its own category instances. No
            // match leaves the selection unchanged, and a null value throws once the combo box has
            // items.
            set
            {
                foreach (UnitCategory unitCategory in comboBoxCategory.Items)
                {
                    if (unitCategory.CategoryId == value.CategoryId)
                    {
                        comboBoxCategory.SelectedItem = unitCategory;
                    }
                }
            }
        }

        public UnitCategory DefaultCategory { get; set; }

        public UnitPicker()
        {
            InitializeComponent();
        }

        public void LoadUnits(bool reload = false)
        {
            if (this.UnitReloader == null)
            {
                this.UnitReloader = new UnitReloader();
            }

            // With reload true, units are refreshed through the reloader before the category list
            // is read.
            if (reload)
            {
                this.UnitReloader.LoadUnits();
            }

            List<UnitCategory> unitCategories = UnitManager.GetUnitCategoryList(false);

            if (DefaultCategory == null)
            {
                this.DefaultCategory = UnitManager.GetUnitCategory(3);
            }

            // The default is looked up by id in the freshly read list, so the selected item is one
            // of the bound instances; without a match it is null.
            var unitCategory = unitCategories.Where(c => c.CategoryId == DefaultCategory.CategoryId).FirstOrDefault();

            comboBoxCategory.DataSource = unitCategories;
            comboBoxCategory.SelectedItem = unitCategory;

            // Nothing in this control re-enables the combo box.
            if (LockCategory)
            {
                this.comboBoxCategory.Enabled = false;
            }
        }

        public void SelectUnit(IUnitItem unitItem)
        {
            // Changing the category rebinds the unit list through SelectedIndexChanged. The search
            // then compares references, so unitItem must be the same instance held in the
            // category's Units.
            this.SelectedCategory = UnitManager.GetUnitCategory(unitItem.CategoryId);

            foreach (var item in listBoxUnits.Items)
            {
                if (item == unitItem)
                {
                    listBoxUnits.SelectedItem = item;
                    break;
                }
            }
        }

        private void UnitPicker_Load(object sender, EventArgs e)
        {
            try
            {
                LoadUnits();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var units = (comboBoxCategory.SelectedItem as UnitCategory).Units;

                if (!ShowGhostUnits)
                {
                    units = units.Where(u => u.IsVisible).ToList();
                }

                if (AddEmptyUnitOption)
                {
                    // Copying to an array and back yields a new list, so inserting the None entry
                    // (UnitId -1) never alters the category's own Units list.
                    IUnitItem[] unitArray = new IUnitItem[units.Count];
                    units.CopyTo(unitArray);

                    units = unitArray.ToList();

                    units.Insert(0, new UnitItem { Name = Properties.Resources.None, ShortName = Properties.Resources.None, UnitId = -1 });
                }

                listBoxUnits.DataSource = units;
                listBoxUnits.DisplayMember = "ShortName";
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.UnitSelected != null)
                {
                    // The args carry null when no unit is selected.
                    this.UnitSelected(this, new UnitEventArgs(listBoxUnits.SelectedItem as IUnitItem));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxUnits_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // A double-click with nothing selected raises no event.
                if (listBoxUnits.SelectedIndex < 0)
                {
                    return;
                }

                if (this.UnitDoubleClicked != null)
                {
                    this.UnitDoubleClicked(this, new UnitEventArgs(listBoxUnits.SelectedItem as IUnitItem));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
