/*
 * Lets the user resolve parameters that have no matching field in the table named by the alias:
 * each unmapped parameter becomes a grid row whose field is picked from a drop-down of existing
 * field names, rows can be removed, and new field names can be typed in through an input box. The
 * constructor fills the bound MappedParameters list and the grid layout, and the toolbar buttons
 * edit that list. When the dialog closes with OK, the form closing handler validates the rows and
 * then derives ParametersToBeDeleted and FieldsToBeAdded from the rows that remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Chemistry.Design
{
    public partial class ParameterFieldMapping : Form
    {
        /// <summary>
        /// The caller's list of unmapped names, kept so that at closing the rows the user removed
        /// can be found by difference.
        /// </summary>
        private List<string> m_missingParametersNames;
        /// <summary>
        /// Existing field names: the drop-down items, the names the input box rejects, and the
        /// baseline for finding new fields at closing.
        /// </summary>
        private List<string> m_fieldNames;
        private string m_tableAlias;

        public BindingList<MappingParameterField> MappedParameters { get; }
        /// <summary>
        /// Both result lists stay null until an OK close passes validation.
        /// </summary>
        public List<string> ParametersToBeDeleted { get; private set; }
        public List<string> FieldsToBeAdded { get; private set; }

        /// <summary>
        /// Marks rows in place and reports whether every row is usable; an empty list returns true.
        /// Each row has its old errors cleared first, so a row fixed since the last attempt loses
        /// its error icon. A blank field name is an error, and so is a repeated one, where the
        /// first row keeps the name and only the later duplicates are flagged: fields X, X, Y flag
        /// only the second row.
        /// </summary>
        private bool ValidateMapping(IList<MappingParameterField> mappings)
        {
            bool error = false;
            List<string> mappedNames = new List<string>();
            foreach (MappingParameterField m in mappings)
            {
                m.ClearErrors();
                if (string.IsNullOrWhiteSpace(m.FieldName))
                {
                    m.SetColumnError("FieldName", Properties.Resources.MustMapOrDeleteParameter);
                    error = true;
                }
                else if (mappedNames.Contains(m.FieldName))
                {
                    m.SetColumnError("FieldName", Properties.Resources.FieldCanOnlyBeUsedOnce);
                    error = true;
                }
                else
                {
                    mappedNames.Add(m.FieldName);
                }
            }
            if (error)
            {
                return false;
            }
            return true;
        }

        public ParameterFieldMapping(string tableAlias, List<string> unmappedParametersNames, List<string> fieldNames)
        {
            InitializeComponent();
            this.labelDescription.Text = string.Format(Properties.Resources.MapOrRemoveParameter, tableAlias);
            this.m_missingParametersNames = unmappedParametersNames;
            this.m_fieldNames = fieldNames;
            this.m_tableAlias = tableAlias;

            this.MappedParameters = new BindingList<MappingParameterField>();
            // Every row starts with only the parameter set, so it fails validation until a field
            // is chosen or the row is deleted.
            foreach (string param in unmappedParametersNames)
            {
                MappingParameterField map = new MappingParameterField()
                {
                    Parameter = param
                };
                this.MappedParameters.Add(map);
            }

            this.ultraGrid.DataSource = this.MappedParameters;
            // The first column (the parameter name) is read-only.
            UltraGridHelper.DisableColumn(this.ultraGrid.DisplayLayout.Bands[0].Columns[0]);

            // The list is registered under the key "a" and looked up by that same key when it is
            // assigned to the FieldName column.
            ValueList valueListFieldsnames = this.ultraGrid.DisplayLayout.ValueLists.Add("a");
            foreach (string fieldName in this.m_fieldNames)
            {
                valueListFieldsnames.ValueListItems.Add(fieldName);
            }
            this.ultraGrid.DisplayLayout.Bands[0].Columns["FieldName"].ValueList = this.ultraGrid.DisplayLayout.ValueLists["a"];
            // DropDownList limits the cell to the listed field names, so free text cannot be
            // typed.
            this.ultraGrid.DisplayLayout.Bands[0].Columns["FieldName"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Every bound property is hidden first, so only the two columns shown below appear
                // whatever else the row type exposes.
                foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
                {
                    col.Hidden = true;
                }
                e.Layout.Bands[0].Columns["Parameter"].Hidden = false;
                e.Layout.Bands[0].Columns["FieldName"].Hidden = false;

                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
                // Lets the grid show the per-cell errors that ValidateMapping sets on the rows.
                e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
                e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                // Only an UltraDropDown list is widened to the cell width; any other list type is
                // left alone.
                if (e.Cell.ValueListResolved is UltraDropDown)
                {
                    (e.Cell.ValueListResolved as UltraDropDown).DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ParameterFieldMapping_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Cancel or any other close skips validation and leaves the result lists unset.
                if (this.DialogResult != DialogResult.OK)
                {
                    return;
                }

                // Commits a cell still being edited into its row before the rows are checked.
                ultraGrid.UpdateData();
                if (!this.ValidateMapping(this.MappedParameters))
                {
                    // Redraws the grid so the new error marks show, and cancelling keeps the
                    // dialog open for correction.
                    this.ultraGrid.Refresh();
                    e.Cancel = true;
                    return;
                }

                List<string> mappedParameter = this.MappedParameters.Select(m => m.Parameter).ToList();
                // Example: unmapped A, B, C with row B removed gives {B}; rows added through the
                // input box have parameters outside the unmapped list and so never show up here.
                this.ParametersToBeDeleted = this.m_missingParametersNames.Except(mappedParameter).ToList();

                List<string> mappedFields = this.MappedParameters.Select(m => m.FieldName).ToList();
                // Example: existing fields X, Y and an added row Z give {Z}.
                this.FieldsToBeAdded = mappedFields.Except(this.m_fieldNames).ToList();
            }
            catch (Exception ex)
            {
                // A failure here also keeps the dialog open rather than returning OK with partial
                // results.
                e.Cancel = true;
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonRemoveSelected_Click(object sender, EventArgs e)
        {
            try
            {
                this.ultraGrid.DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string title = string.Format(Properties.Resources.NewFieldTitle, this.m_tableAlias);
                string message = string.Format(Properties.Resources.NewFieldMessage, this.m_tableAlias);
                // The input box rejects names already in the existing field list and allows at
                // most 50 letters or digits.
                using (InputBox box = new InputBox(title, message) )
                {
                    box.Width = 650;
                    box.TextMaxLength = 50;
                    box.ValueRequired = true;
                    box.RestrictedValuesErrorMessage = string.Format(Properties.Resources.FieldNameAlreadyExists, this.m_tableAlias);
                    box.AcceptLetterOrDigitOnly = true;
                    box.RestrictedValues = this.m_fieldNames;
                    if (box.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // A typed name becomes both the parameter and the field of a new row, so it
                    // counts as a field to add at closing.
                    this.MappedParameters.Add(new MappingParameterField() { FieldName = box.Value, Parameter = box.Value });
                    this.ultraGrid.UpdateData();
                    this.ultraGrid.Refresh();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }

    /// <summary>
    /// One grid row; errors are attached by property name, matching the "FieldName" key used in
    /// validation.
    /// </summary>
    public class MappingParameterField : DataErrorInfoBase
    {
        public string Parameter { get; set; }
        public string FieldName { get; set; }

        public MappingParameterField() { }
    }
}
