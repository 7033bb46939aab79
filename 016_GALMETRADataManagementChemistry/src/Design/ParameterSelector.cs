/*
 * Lets the user build an ordered list of parameters: a ParameterPicker on the left lists the
 * available parameters, and a list box on the right shows the chosen ones, bound to the
 * SelectedParameters BindingList. Add buttons and double-clicks in the picker copy its selected or
 * listed parameters into that list, skipping nulls and duplicates. The remove buttons and
 * double-clicks in the list box take parameters out again. Adds, removals and clears refresh the
 * count label and raise ParameterSelectionChanged, while the move buttons reorder the list and
 * raise ParameterOrderChanged. The display and group properties only forward to the picker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Properties;


namespace GALMETRA.DataManagement.Chemistry.Design
{
    public partial class ParameterSelector : UserControl
    {
        /// <summary>
        /// Raised with null event args after the selected list is added to, removed from or
        /// cleared; not raised when SelectedParameters is assigned.
        /// </summary>
        public event EventHandler ParameterSelectionChanged;
        /// <summary>
        /// Raised with the clicked move button as sender after one parameter has changed position.
        /// </summary>
        public event EventHandler ParameterOrderChanged;


        /// <summary>
        /// The list box's data source doubles as the store for the selection, so reading this
        /// property reads the bound list directly.
        /// </summary>
        public BindingList<IParameter> SelectedParameters
        {
            get
            {
                // In the designer the property yields null, which is why the private helpers check
                // for null before using it.
                if (this.IsDesignerHosted())
                    return null;

                // Creates and binds an empty list on first read, so callers get a usable list even
                // before anything was assigned.
                if (listBoxSelected.DataSource == null)
                {
                    listBoxSelected.DataSource = new BindingList<IParameter>();
                }
                // If some other type of data source was bound, the cast yields null.
                return listBoxSelected.DataSource as BindingList<IParameter>;
            }
            set
            {
                // A null assignment becomes an empty list, so clearing by assigning null keeps the
                // list box bound.
                if (value == null)
                {
                    listBoxSelected.DataSource = new BindingList<IParameter>();
                }
                else listBoxSelected.DataSource = value;

                // Items are shown by their Name property, and the label shows the new count;
                // ParameterSelectionChanged is not raised here.
                listBoxSelected.DisplayMember = "Name";

                labelSelected.Text = string.Format(Resources.SelectedParameters, listBoxSelected.Items.Count);
            }
        }

        public bool ShowStationParameters
        {
            set
            {
                parameterPicker.ShowStationParameters = value;
            }
            get
            {
                return parameterPicker.ShowStationParameters;
            }
        }

        public bool ShowSampleParameters
        {
            set
            {
                parameterPicker.ShowSampleParameters = value;
            }
            get
            {
                return parameterPicker.ShowSampleParameters;
            }
        }

        public bool ShowResultParameters
        {
            set
            {
                parameterPicker.ShowResultParameters = value;
            }
            get
            {
                return parameterPicker.ShowResultParameters;
            }
        }

        public bool ShowCalculatedParameters
        {
            set
            {
                parameterPicker.ShowCalculatedParameters = value;
            }
            get
            {
                return parameterPicker.ShowCalculatedParameters;
            }
        }

        public bool ShowModeledParameter
        {
            set
            {
                parameterPicker.ShowModeledParameters = value;
            }
            get
            {
                return parameterPicker.ShowModeledParameters;
            }
        }

        public bool ShowEmptyParameter
        {
            set
            {
                parameterPicker.ShowEmptyParameter = value;
            }
            get
            {
                return parameterPicker.ShowEmptyParameter;
            }
        }
        public bool ShowAnalyzedParameters
        {
            get
            {
                return parameterPicker.ShowAnalyzedParameters;
            }
            set
            {
                parameterPicker.ShowAnalyzedParameters = value;
            }
        }

        public ParameterGroupType CustomSelection
        {
            set
            {
                parameterPicker.CustomSelection = value;
            }
            get
            {
                return parameterPicker.CustomSelection;
            }
        }

        public bool UseCustomGroups
        {
            get
            {
                return parameterPicker.UseCustomGroups;
            }
            set
            {
                parameterPicker.UseCustomGroups = value;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because the SelectedParameters setter uses
        /// listBoxSelected and labelSelected.
        /// </summary>
        public ParameterSelector()
        {
            InitializeComponent();

            SelectedParameters = new BindingList<IParameter>();

            parameterPicker.ShowLabelMultiSelect = false;
            // Turns multi-select on, replacing the false value set by the designer, so the add
            // button can take several picker rows at once.
            parameterPicker.AllowMultiSelect = true;
        }

        public void LoadParameterLists()
        {
            parameterPicker.LoadParameterLists();
        }

        /// <summary>
        /// Removes every selected parameter; in the designer, where SelectedParameters is null,
        /// nothing happens and no event is raised.
        /// </summary>
        private void ClearSelected()
        {
            if (SelectedParameters != null)
            {
                SelectedParameters.Clear();
                labelSelected.Text = string.Format(Resources.SelectedParameters, SelectedParameters.Count);
                if (ParameterSelectionChanged != null)
                    ParameterSelectionChanged(this, null);
            }
        }

        /// <summary>
        /// Only a parameter that is actually in the list is removed, so passing an absent one
        /// raises no event.
        /// </summary>
        private void RemoveSelectedParameter(IParameter selectedParameter)
        {
            if (SelectedParameters.Contains(selectedParameter))
            {
                SelectedParameters.Remove(selectedParameter);
                labelSelected.Text = string.Format(Resources.SelectedParameters, SelectedParameters.Count);

                if (ParameterSelectionChanged != null)
                    ParameterSelectionChanged(this, null);
            }
        }

        public void Clear()
        {
            ClearSelected();

            parameterPicker.Clear();
        }

        /// <summary>
        /// Adds in the given order, leaving out nulls and parameters already present; for example,
        /// adding A, null, B to a list holding B adds only A. The event is raised even when nothing
        /// new was added.
        /// </summary>
        private void AddParameters(IList<IParameter> selectedParameters)
        {
            if (SelectedParameters == null)
                selectedParameters = new BindingList<IParameter>();

            foreach (IParameter p in selectedParameters)
            {
                if (p != null && !SelectedParameters.Contains(p))
                    SelectedParameters.Add(p);
            }
            labelSelected.Text = string.Format(Resources.SelectedParameters, SelectedParameters.Count);

            if (ParameterSelectionChanged != null)
                ParameterSelectionChanged(this, null);
        }

        /// <summary>
        /// Also runs on a double-click in the picker, both through its DoubleClick event and
        /// through ParameterDoubleClicked.
        /// </summary>
        private void ButtonAddSelected_Click(object sender, EventArgs e)
        {
            try
            {
				List<IParameter> selectedParameters = parameterPicker.GetSelectedParameters();

				AddParameters(selectedParameters);

				// After adding, the picker moves to its next row and focus returns to the add
				// button, so repeated clicks walk down the picker's list.
				parameterPicker.SelectNextRow();
				buttonAddSelected.Focus();
			}
			catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
		}

        private void ButtonAddAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Takes every parameter the picker currently lists, not only the highlighted ones.
                List<IParameter> selectedParameters = parameterPicker.GetAllListedParameters();

                AddParameters(selectedParameters);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ButtonRemoveAllSelected_Click(object sender, EventArgs e)
        {
            try
            {
                ClearSelected();
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        /// <summary>
        /// Also runs on a double-click in the list box.
        /// </summary>
        private void ButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxSelected.SelectedItems.Count > 0)
                {
                    // The selected items are copied first because removing items from the bound
                    // list changes SelectedItems while it would still be enumerated.
                    List<IParameter> selectedParameters = new List<IParameter>();
                    foreach (IParameter p in listBoxSelected.SelectedItems)
                    {
                        selectedParameters.Add(p);
                    }
                    foreach (IParameter p in selectedParameters)
                    {
                        // Each removal raises ParameterSelectionChanged on its own, so removing
                        // three items raises it three times.
                        RemoveSelectedParameter(p);
                    }
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        /// <summary>
        /// With several items selected, SelectedIndex is the lowest selected one, and only that
        /// item moves.
        /// </summary>
        private void ButtonMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // The first item cannot move up; -1 (nothing selected) is excluded too.
                if (listBoxSelected.SelectedIndex > 0)
                {
                    int selectedIndex = listBoxSelected.SelectedIndex;
                    IParameter p = listBoxSelected.SelectedItem as IParameter;
                    SelectedParameters.RemoveAt(selectedIndex);
                    // For example, with the item at index 3 selected, it is removed and reinserted
                    // at 2, and index 2 is then selected.
                    SelectedParameters.Insert(selectedIndex - 1, p);
                    // Clearing first leaves only the moved item selected, because SelectionMode is
                    // MultiExtended.
                    listBoxSelected.SelectedItems.Clear();
                    listBoxSelected.SelectedIndex = selectedIndex - 1;

                    if (ParameterOrderChanged != null)
                        ParameterOrderChanged(sender, e);
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ButtonMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                // Requires a selection that is not already the last item; with five items, index 1
                // moves to 2 while index 4 stays put.
                if (listBoxSelected.SelectedIndex >= 0 && listBoxSelected.SelectedIndex != listBoxSelected.Items.Count - 1)
                {
                    int selectedIndex = listBoxSelected.SelectedIndex;
                    IParameter p = listBoxSelected.SelectedItem as IParameter;
                    SelectedParameters.RemoveAt(selectedIndex);
                    SelectedParameters.Insert(selectedIndex + 1, p);
                    listBoxSelected.SelectedItems.Clear();
                    listBoxSelected.SelectedIndex = selectedIndex + 1;

                    if (ParameterOrderChanged != null)
                        ParameterOrderChanged(sender, e);
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ButtonMoveTop_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxSelected.SelectedIndex > 0)
                {
                    // The item is read before RemoveAt, while SelectedItem still points to it.
                    IParameter p = listBoxSelected.SelectedItem as IParameter;
                    SelectedParameters.RemoveAt(listBoxSelected.SelectedIndex);
                    SelectedParameters.Insert(0, p);
                    listBoxSelected.SelectedItems.Clear();
                    listBoxSelected.SelectedIndex = 0;

                    if (ParameterOrderChanged != null)
                        ParameterOrderChanged(sender, e);
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        /// <summary>
        /// Reorders by removing the item and appending it to the end of the list.
        /// </summary>
        private void ButtonMoveBottom_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxSelected.SelectedIndex >= 0 && listBoxSelected.SelectedIndex != listBoxSelected.Items.Count - 1)
                {
                    IParameter p = listBoxSelected.SelectedItem as IParameter;
                    SelectedParameters.RemoveAt(listBoxSelected.SelectedIndex);
                    SelectedParameters.Add(p);
                    listBoxSelected.SelectedItems.Clear();
                    // After the append, the last index is the moved item; with five items and
                    // index 1 selected, the item ends at index 4.
                    listBoxSelected.SelectedIndex = listBoxSelected.Items.Count - 1;

                    if (ParameterOrderChanged != null)
                        ParameterOrderChanged(sender, e);
                }
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }


        #region EventHandlers

        private void ParameterPicker_ParameterDoubleClicked(object sender, ParameterSelectedEventArgs e)
        {
            try
            {
                ButtonAddSelected_Click(sender, e);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }

        private void ListBoxSelected_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                ButtonRemoveSelected_Click(sender, e);
            }
            catch (Exception ex) { Messaging.LogAndShowErrorMessage(ex); }
        }
        #endregion

    }
}
