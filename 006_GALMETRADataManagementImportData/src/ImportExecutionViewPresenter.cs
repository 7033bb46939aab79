using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.ImportData.Interfaces;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Runs the import of the execution step: the importer's progress goes to the view's progress
    /// bar while the import runs, and cancelling asks the importer to stop.
    /// </summary>
    public class ImportExecutionViewPresenter : Presenter<IImportExecutionView>
    {
        private IDataImport _importer;

        public ImportExecutionViewPresenter(IDataImport importer)
        {
            _importer = importer;
        }

        /// <summary>
        /// Imports the mapped data in one run; ambiguous station and sample names are put to the
        /// given disambiguators.
        /// </summary>
        public ImportSummary Import(IStationDisambiguator stationDisambiguator, ISampleDisambiguator sampleDisambiguator)
        {
            _importer.CancelImport = false;
            _importer.ImportProgressEvent += Importer_ImportProgressEvent;
            try
            {
                return _importer.Import(stationDisambiguator, sampleDisambiguator);
            }
            finally
            {
                _importer.ImportProgressEvent -= Importer_ImportProgressEvent;
            }
        }

        public void CancelImport()
        {
            _importer.CancelImport = true;
        }

        private void Importer_ImportProgressEvent(object sender, ImportProgressEvent eventArg)
        {
            View?.UpdateProgressBar(eventArg.CurrentValue, eventArg.MaxValue);
        }
    }
}
