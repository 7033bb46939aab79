using System;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Wires a view to <see cref="QcReportService"/>: Run builds the model for the
    /// selected sample and shows it in the preview. Mapping opens the parameter settings;
    /// configuring is disabled.</summary>
    public sealed class QcReportPresenter
    {
        private readonly IQcReportView _view;
        private readonly QcReportService _service;

        public QcReportPresenter(IQcReportView view, QcReportService service)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _service = service ?? throw new ArgumentNullException(nameof(service));

            // The handlers are attached once, and nothing in this class detaches them.
            _view.RunRequested += (s, e) => Run();
            _view.MapParametersRequested += (s, e) => OpenMapping();
            _view.SetConfigureEnabled(false);
        }

        private void Run()
        {
            ISample sample = _view.SelectedSample;
            // With no selection the preview is not touched and keeps what it showed before.
            if (sample == null) return;
            // Build returns null only for a null sample, so the model is non-null here.
            QcReportModel model = _service.Build(sample);
            _view.ShowPreview(model);
        }

        private static void OpenMapping()
        {
            CoreServices.Project.ShowSettings(Chemistry.Constants.ProjectSettings.ParameterSettings);
        }
    }
}
