/*
 * Manages the thermodynamic databases offered for modeling: it lists them in a toolbar drop-down,
 * shows the master species of the selected one in a grid, and lets the user map each species to a
 * measured parameter, edit a description, import a .dat file, delete a database or mark one as
 * default. The enabled state of the Save button doubles as the unsaved-changes flag. Every path
 * that leaves the current database (switching selection, importing, closing via SaveChanges) first
 * goes through CheckAndSaveDatabaseChanges. ReloadDatabases fills the shared binding list, and
 * LoadSelectedDatabase turns the drop-down selection into m_selectedDatabase and rebuilds the
 * grid.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Infrastructure.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.SampleModule.Properties;
using Resources = GALMETRA.DataManagement.SampleModule.Properties.Resources;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    using static GALMETRA.Common.Messaging;

    public partial class ModelingSettings : SettingsControl
    {
        /// <summary>
        /// Set only after Load has filled the list, so SaveChanges does not prompt for a control
        /// that was never shown.
        /// </summary>
        private bool m_loaded;

        /// <summary>
        /// The database whose species the grid shows; null while the drop-down holds the
        /// placeholder text or nothing.
        /// </summary>
        private ThermodynamicDatabase m_selectedDatabase;
        /// <summary>
        /// Data source of the drop-down, so the drop-down's Items follow this list. It holds
        /// ThermodynamicDatabase objects, or a single placeholder string when there are none.
        /// </summary>
        private BindingList<object> m_databases = new BindingList<object>();

        public override string Key
        {
            get { return "ModelingSettings"; }
        }

        public ModelingSettings()
        {
            InitializeComponent();
            this.Text = Resources.ModelingSettings;

            dropdownDatabases.ComboBox.DataSource = m_databases;
        }

        /// <summary>
        /// Returns false only when the user cancels the save prompt or a Yes save is stopped by
        /// duplicate mappings.
        /// </summary>
        public override bool SaveChanges()
        {
            if (m_loaded)
            {
                if (!CheckAndSaveDatabaseChanges())
                {
                    return false;
                }
            }
            return true;
        }        

        void ReloadDatabases()
        {
            m_databases.Clear();

            // Clears the list first, then appends every database from the service.
            var databases = ChemicalServices.Modeling.GetThermodynamicDatabases();

            int defaultIndex = 0;
            foreach (var database in databases)
            {
                if (database.IsDefault)
                {
                    // Read before the Add, so the count equals the index the database is about to
                    // take; with the default third in the list this gives 2.
                    defaultIndex = this.dropdownDatabases.Items.Count;
                }
                this.m_databases.Add(database);
            }

            if (this.dropdownDatabases.Items.Count == 0)
            {
                // The placeholder string is not a ThermodynamicDatabase, so LoadSelectedDatabase
                // ends with a null selection and every action stays disabled.
                this.m_databases.Add(Resources.NoThermodynamicDatabase);
                dropdownDatabases.Enabled = false;                                
            }

            // A default at index 0 (or none) needs no index change, so the load is run directly
            // instead of through SelectedIndexChanged.
            if (defaultIndex > 0)
            {
                this.dropdownDatabases.SelectedIndex = defaultIndex;
            }
            else
            {
                LoadSelectedDatabase();
            }
            dropdownDatabases.ToolTipText = dropdownDatabases.Text;
        }

        void LoadSelectedDatabase()
        {
            // Also stops re-entry when the selection is set back to the current database below,
            // since that raises SelectedIndexChanged again.
            if (this.dropdownDatabases.SelectedItem == this.m_selectedDatabase)
            {
                return;
            }

            if (!CheckAndSaveDatabaseChanges())
            {
                // Cancel undoes the user's switch by reselecting the database that still has
                // unsaved edits.
                this.dropdownDatabases.SelectedItem = m_selectedDatabase;
                return;
            }

            this.m_selectedDatabase = this.dropdownDatabases.SelectedItem as ThermodynamicDatabase;

            buttonAutoMapParameters.Enabled = (m_selectedDatabase != null);
            buttonDeleteDatabase.Enabled = (m_selectedDatabase != null);
            buttonDefault.Enabled = (m_selectedDatabase != null && !m_selectedDatabase.IsDefault);
            textBoxComment.Enabled = (m_selectedDatabase != null);
            // Setting the text raises TextChanged, which enables Save, so Save is disabled only
            // after this line.
            textBoxComment.Text = m_selectedDatabase?.Description;
            buttonSaveChanges.Enabled = false;

            if (this.m_selectedDatabase != null)
            {
                // A new BindingList built over MasterSpeciesList feeds the grid.
                this.ultraGridSpecies.DataSource = new BindingSource() { DataSource = new BindingList<ThermodynamicDatabase.MasterSpecies>(this.m_selectedDatabase.MasterSpeciesList) };

                var columns = this.ultraGridSpecies.DisplayLayout.Bands[0].Columns;
                foreach (var col in columns)
                {
                    // All columns are hidden, then only Element, Species and Parameter are shown
                    // in that order; the first two are read-only, and Parameter is changed only
                    // through the picker opened in UltraGridSpecies_ClickCell.
                    col.Hidden = true;
                }

                columns["Element"].Hidden = false;
                columns["Element"].CellActivation = Activation.NoEdit;
                columns["Element"].Header.VisiblePosition = 0;

                columns["Species"].Hidden = false;
                columns["Species"].Header.Caption = "Master Species";
                columns["Species"].CellActivation = Activation.NoEdit;
                columns["Species"].Header.VisiblePosition = 1;


                columns["Parameter"].Hidden = false;
                columns["Parameter"].Header.VisiblePosition = 2;

                // Passes the PHREEQC master-species ParameterId field and the parameter ShortName
                // field to the shared formatter for the Parameter column.
                UltraGridFormatter.FormatColumn(this.ultraGridSpecies, "Parameter", KnownFields.PHREEQCMasterSpecies.ParameterId, FormatOptions.None, KnownFields.Parameter.ShortName);

                // Runs on every load so an existing duplicate mapping is reported and filtered for
                // at once.
                CheckForDuplicateMappings();
            }
            else
            {
                this.ultraGridSpecies.DataSource = null;
            }
        }

        private bool CheckAndSaveDatabaseChanges()
        {
            // Prompts only when Save is enabled, that is, when there are unsaved edits.
            if (this.buttonSaveChanges.Enabled && m_selectedDatabase != null)
            {
                var result = ShowYesNoCancelMessage(string.Format(Resources.PromptToSaveThermodynamicDatabase, m_selectedDatabase.FileName), false);
                if (result == DialogResult.No)
                {
                    // No leaves the edits unsaved, calls MapParameters on the database and lets
                    // the caller continue.
                    m_selectedDatabase.MapParameters();
                    return true;
                }
                else if (result == DialogResult.Cancel)
                {
                    return false;
                }
                // Yes falls through to the save. Save stays enabled when it wrote nothing.
                SaveDatabaseChanges();
                return !this.buttonSaveChanges.Enabled;
            }
            return true;
        }

        /// <summary>
        /// Returns false at the first parameter name met twice. Blank names are skipped, so any
        /// number of unmapped species never conflict. Example: rows mapped to "Ca", "Mg", "Ca" fail
        /// at the third row.
        /// </summary>
        private bool CheckForDuplicateMappings()
        {
            var parameters = new HashSet<string>();
            foreach (var row in this.ultraGridSpecies.Rows)
            {
                // Compares the cell's displayed text, not its underlying value.
                var paramName = row.Cells["Parameter"].Text;
                if (!string.IsNullOrWhiteSpace(paramName))
                {
                    if (parameters.Contains(paramName))
                    {
                        // Filters the first column for the duplicated name so the user sees the
                        // clashing rows.
                        ultraGridSpecies.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                        ultraGridSpecies.DisplayLayout.Bands[0].ColumnFilters[0].FilterConditions.Add(Infragistics.Win.UltraWinGrid.FilterComparisionOperator.Equals, paramName);
                        ShowInformationMessage(string.Format(Resources.DuplicateSpeciesMapping, paramName));
                        return false;
                    }
                    parameters.Add(paramName);
                }
            }
            // With no duplicate, any filter left from an earlier failed check is removed.
            ultraGridSpecies.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            return true;
        }

        private void SaveDatabaseChanges()
        {
            // Leaves Save enabled when duplicates are found, which is how
            // CheckAndSaveDatabaseChanges tells the save did not happen.
            if (!CheckForDuplicateMappings())
            {
                return;
            }

            this.m_selectedDatabase.Description = textBoxComment.Text;
            ChemicalServices.Modeling.UpdateThermodynamicDatabase(m_selectedDatabase);
            buttonSaveChanges.Enabled = false;
            // ResetItem and the refresh make the drop-down redraw the selected entry's text from
            // the updated database.
            m_databases.ResetItem(dropdownDatabases.SelectedIndex);
            dropdownDatabases.ComboBox.Refresh();
            dropdownDatabases.ComboBox.ResetText();
        }

        private void ModelingSettings_Load(object sender, EventArgs e)
        {
            try
            {
                ReloadDatabases();
                m_loaded = true;
            }
            catch (Exception ex)
            {
                // On failure m_loaded stays false, so SaveChanges will not prompt later.
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ButtonNewDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                // Unsaved edits of the current database are settled before another database is
                // imported.
                if (!CheckAndSaveDatabaseChanges())
                {
                    return;
                }

                using (var dialog = new OpenFileDialog() { Filter = "Dat file|*.dat" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    
                    var database = ThermodynamicDatabase.Read(dialog.FileName);
                    // The description records the folder the file was imported from.
                    database.Description = string.Format(Resources.ImportedFromX, Path.GetDirectoryName(dialog.FileName));
                    // Removes the placeholder string before the first real database is added.
                    if (this.m_databases.Count == 1 && !(this.m_databases[0] is ThermodynamicDatabase))
                    {
                        this.m_databases.Clear();
                    }
                    // After the placeholder is removed an empty list means this is the only
                    // database, so it becomes the default.
                    if (dropdownDatabases.Items.Count == 0)
                    {
                        database.IsDefault = true;
                    }
                    this.m_databases.Add(database);
                    dropdownDatabases.SelectedItem = database;
                    this.dropdownDatabases.Enabled = true;

                    // The equality check at the top of LoadSelectedDatabase makes this call do
                    // nothing if the selection change has already loaded the database.
                    LoadSelectedDatabase();

                    // Stores the database together with the full text of the imported file, after
                    // the selection is already shown in the UI.
                    ChemicalServices.Modeling.AddThermodynamicDatabase(database, File.ReadAllText(dialog.FileName));
                }
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ButtonMakeDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the flag on every listed database in memory, but only the selected one is
                // sent to UpdateThermodynamicDatabase.
                foreach (ThermodynamicDatabase obj in dropdownDatabases.Items)
                {
                    obj.IsDefault = false;
                }
                m_selectedDatabase.IsDefault = true;
                // The selected database is now default, so the button has nothing left to do for
                // it.
                buttonDefault.Enabled = false;
                ChemicalServices.Modeling.UpdateThermodynamicDatabase(m_selectedDatabase);
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (ShowYesNoMessage(Resources.ConfirmDeleteTheromdynamicDatabase, false) != DialogResult.Yes)
                {
                    return;
                }

                // Read before deletion, because the field is cleared below.
                var wasDefault = this.m_selectedDatabase.IsDefault;

                ChemicalServices.Modeling.DeleteThermodynamicDatabase(this.m_selectedDatabase);
                // Cleared so the reload's LoadSelectedDatabase neither treats it as the current
                // selection nor prompts to save it.
                m_selectedDatabase = null;
                this.ReloadDatabases();

                // When the deleted database was the default and another one is now selected, that
                // one becomes the new default.
                if (wasDefault && m_selectedDatabase != null)
                {
                    this.ButtonMakeDefault_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ComboBoxDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LoadSelectedDatabase();
                // Keeps the tooltip in step with the selected entry's text.
                dropdownDatabases.ToolTipText = dropdownDatabases.Text;
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void UltraGridSpecies_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Rows with a negative index are not data rows and have no species behind them.
                if (e.Cell.Row.Index < 0)
                {
                    return;
                }

                if (e.Cell.Column.Key != "Parameter")
                {
                    return;
                }

                using (var form = new ParameterPickerForm())
                {
                    form.ShowStationParameters = false;
                    form.UseCustomGroups = true;
                    form.CustomSelection = ParameterGroupType.Measured;
                    form.AllowMultiSelect = false;
                    // With the empty entry allowed, choosing it returns Id -1, which clears the
                    // mapping below.
                    form.ShowEmptyParameter = true;
                    form.StartPosition = FormStartPosition.CenterParent;

                    var result = form.ShowDialog();

                    // This check comes before the dialog result, so nothing changes when no
                    // parameter is selected, whatever button closed the picker.
                    if (form.GetSelectedParameters().Count == 0)
                    {
                        return;
                    }

                    if (result == DialogResult.OK)
                    {
                        var species = (ThermodynamicDatabase.MasterSpecies)e.Cell.Row.ListObject;

                        var param = form.GetSelectedParameters()[0].Id;
                        if (param == -1)
                        {
                            e.Cell.Value = null;
                        }
                        else
                        {
                            e.Cell.Value = param;
                        }
                        // Marks the database as having unsaved edits.
                        buttonSaveChanges.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ButtonAutoMap_Click(object sender, EventArgs e)
        {
            try
            {
                var parameters = ChemicalServices.Parameters.GetMeasuredParameters();

                foreach (var param in parameters)
                {
                    // For each measured parameter, the first species that matches gets its Id, and
                    // the break stops the search, so a parameter maps to at most one species. A
                    // later parameter that also matches can overwrite that species' mapping.
                    foreach (var species in m_selectedDatabase.MasterSpeciesList)
                    {
                        // Case-insensitive comparison of the species Element or Species with the
                        // parameter's InternalName, Formula or Name; for example Element "CA"
                        // matches a parameter whose Formula is "Ca".
                        if (species.Element.Equals(param.InternalName, StringComparison.InvariantCultureIgnoreCase) ||
                            species.Species.Equals(param.InternalName, StringComparison.InvariantCultureIgnoreCase) ||
                            species.Element.Equals(param.Formula, StringComparison.InvariantCultureIgnoreCase) ||
                            species.Species.Equals(param.Formula, StringComparison.InvariantCultureIgnoreCase) ||
                            species.Element.Equals(param.Name, StringComparison.InvariantCultureIgnoreCase) ||
                            species.Species.Equals(param.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            species.Parameter = param.Id;
                            break;
                        }
                        // As a second chance, the species' own Formula, when it has one, is
                        // compared with the same three parameter fields.
                        if (!string.IsNullOrWhiteSpace(species.Formula))
                        {
                            if (species.Formula.Equals(param.InternalName, StringComparison.InvariantCultureIgnoreCase) ||
                                species.Formula.Equals(param.Formula, StringComparison.InvariantCultureIgnoreCase) ||
                                species.Formula.Equals(param.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                species.Parameter = param.Id;
                                break;
                            }
                        }
                    }
                }

                this.ultraGridSpecies.Update();
                // Enabled even when no species matched, so closing or switching databases will
                // prompt to save.
                buttonSaveChanges.Enabled = true;
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                SaveDatabaseChanges();
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }

        private void TextBoxComment_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every edit to the description marks the database as having unsaved changes.
                buttonSaveChanges.Enabled = true;
            }
            catch (Exception ex)
            {
                LogAndShowErrorMessage(this, ex);
            }
        }
    }
}
