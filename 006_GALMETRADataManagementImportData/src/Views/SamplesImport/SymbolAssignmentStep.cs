/*
 * A wizard step that lets the user either give imported samples the default symbol or have symbols
 * assigned from the active symbol group. Unless the user came back from a later step, UpdateView
 * finds which mapped import table matches the active group's parameter. It asks the symbol service
 * which new symbols that table would produce and shows them in the grid. PerformValidation then
 * adds that preview table to the importer's mapping under the symbol table alias, or removes the
 * entry, according to the chosen option. AssignSymbols later applies missing symbols using the
 * same choice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData.Views.SamplesImport
{
    public partial class SymbolAssignmentStep : WizardUserControl
    {
        /// <summary>
        /// Preview of symbols that would be created; a non-null table with at least one row decides
        /// both grid visibility and whether a symbol table is mapped.
        /// </summary>
        private DataTable m_newSymbolData;
        /// <summary>
        /// Only set on the no-parameter path, so a non-null value here stops UpdateView from
        /// rebuilding anything.
        /// </summary>
        private SymbolGroup m_activeSymbolGroup;
        private IDataImport _importer;
        public bool AssignDefault
        {
            // Starts true because the designer checks the default option.
            get { return radioButtonDefault.Checked; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolAssignmentStep"/> class.
        /// </summary>
        /// <param name="importer">The importer.</param>
        public SymbolAssignmentStep (IDataImport importer)
        {
            InitializeComponent();
            _importer = importer;
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        public override void UpdateView ( )
        {
            base.UpdateView();

            // don't update if we are going back
            if ( this.IsBackButtonClicked ) { return; }

            // if the active group exists don't refresh
            if ( m_activeSymbolGroup != null ) { return; }

            SymbolGroup activeSymbolGroup = ChemicalServices.Symbols.GetActiveSymbolGroup();

            // With no active group the label keeps its designer text "<No active symbol group>".
            if ( activeSymbolGroup != null )
            {
                this.labelActiveSymbolGroup.Text = activeSymbolGroup.Name;
            }

            // No parameter so no symbols
            if ( activeSymbolGroup == null || activeSymbolGroup.Parameter == null )
            {
                // Forces the default option and disables the other, since a group without a
                // parameter cannot drive assignment.
                this.radioButtonDefault.Checked = true;
                m_activeSymbolGroup = activeSymbolGroup;
                radioButtonActive.Enabled = false;
                this.labelCannotAssignSymbols.Visible = true;
                return;
            }

            // Sample analysis is the fallback; station and sample parameters switch the table
            // whose mapped data drives the symbols.
            string assignParentTable = KnownTables.SampleAnalysis.Alias;

            if ( activeSymbolGroup.Parameter.Type == ParameterType.Station )
            {
                Data.DataType dataType = KnownTables.Station[ activeSymbolGroup.Parameter.InternalName ].DataType;

                assignParentTable = KnownTables.Station.Alias;
            }
            else if ( activeSymbolGroup.Parameter.Type == ParameterType.Sample )
            {
                Data.DataType dataType = KnownTables.Sample[ activeSymbolGroup.Parameter.InternalName ].DataType;
                assignParentTable = KnownTables.Sample.Alias;
            }

            IDataMapping dataMapping = _importer.DataMapping;

            DataTable symbolData = null;

            foreach ( KeyValuePair<string, DataTable> mapping in dataMapping.MappedTables )
            {
                // Keys are compared ignoring case under the current culture; if several keys
                // match, the last one's result is kept.
                if ( mapping.Key.Equals( assignParentTable, System.StringComparison.CurrentCultureIgnoreCase ) )
                {
                    // this is the table we should use to dermine symbols if any
                    symbolData = ChemicalServices.Symbols.GetNewSymbols( mapping.Value );
                }
            }

            // With no matching mapped table, a station parameter still gets a preview built from a
            // one-column table of station names to be added; sample and analysis parameters leave
            // the grid source null.
            if ( symbolData == null )
            {
                if ( assignParentTable.Equals( KnownTables.Station.Alias ) )
                {
                    m_newSymbolData = new DataTable( "station" );

                    m_newSymbolData.Columns.Add( Core.Data.KnownFields.Station.Name.Alias, typeof( string ) );

                    foreach ( string name in _importer.DataMapping.StationsToAdd )
                    {
                        m_newSymbolData.Rows.Add( name );
                    }

                    symbolData = ChemicalServices.Symbols.GetNewSymbols( m_newSymbolData );
                }
            }

            this.ultraGrid.DataSource = symbolData;

            // Column widths are sized only from rows currently visible.
            this.ultraGrid.DisplayLayout.Bands[ 0 ].PerformAutoResizeColumns( false, Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows );

            // Only columns captioned exactly "Label" or "Preview" remain shown.
            foreach ( Infragistics.Win.UltraWinGrid.UltraGridColumn column in this.ultraGrid.DisplayLayout.Bands[ 0 ].Columns )
            {
                if ( !column.Header.Caption.Equals( "Label" ) && !column.Header.Caption.Equals( "Preview" ) )
                {
                    column.Hidden = true;
                }
            }

            // Must be stored before the next line, because checking the active option fires the
            // default button's handler, which reads this field.
            m_newSymbolData = symbolData;

            this.radioButtonActive.Checked = true;
        }

        /// <summary>
        /// Gives the imported samples that have no symbol the default symbol, or the symbol the
        /// active group's rules give them, as chosen on this step.
        /// </summary>
        public void AssignSymbols ( )
        {
            // Passing true means every sample missing a symbol gets the default one.
            ChemicalServices.Symbols.ApplyMissingSymbols( this.radioButtonDefault.Checked );
        }

        /// <summary>
        /// Performs the validation.
        /// </summary>
        /// <returns></returns>
        public override bool PerformValidation ( )
        {
            // For example, an active choice with three preview rows maps the table; an active
            // choice with zero rows falls to the removal branch.
            if ( this.radioButtonActive.Checked && m_newSymbolData != null && m_newSymbolData.Rows.Count > 0 )
            {
                // set import data symbol table

                // symbol table doesn't exist
                if ( !_importer.DataMapping.MappedTables.ContainsKey( KnownTables.Symbol.Alias ) )
                {
                    _importer.DataMapping.MappedTables.Add( KnownTables.Symbol.Alias, m_newSymbolData );
                }
                else
                {
                    // Replaces any table left from an earlier pass through this step.
                    _importer.DataMapping.MappedTables[ KnownTables.Symbol.Alias ] = m_newSymbolData;
                }
            }
            else
            {
                // remove the symbol table
                if ( _importer.DataMapping.MappedTables.ContainsKey( KnownTables.Symbol.Alias ) )
                {
                    // Clears a mapping made earlier so switching to default does not still import
                    // the preview.
                    _importer.DataMapping.MappedTables.Remove( KnownTables.Symbol.Alias );
                }
            }

            // Validation never blocks moving on.
            return true;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public override string Title
        {
            get { return ImportData.Properties.Resources.AssignSymbolsStep; }
        }

        private void RadioButtonDefault_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Wired only to the default button, but both buttons change together, so this
                // covers either choice.
                this.labelGrid.Visible = ( this.radioButtonActive.Checked && m_newSymbolData != null && m_newSymbolData.Rows.Count > 0 );
                this.ultraGrid.Visible = ( this.radioButtonActive.Checked && m_newSymbolData != null && m_newSymbolData.Rows.Count > 0 );
            }
            catch ( Exception ex )
            {
                // Errors are logged and shown instead of escaping the event handler.
                Messaging.LogAndShowErrorMessage( ex );
            }
        }
    }
}
