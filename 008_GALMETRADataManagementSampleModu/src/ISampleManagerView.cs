/*
 * Contract through which sample manager code pushes data into its view: sample tables, measured,
 * modeled and calculated results, warnings, parameter groups and major ions. It also covers
 * enabling or disabling controls, clearing, and moving the unit column.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;


namespace GALMETRA.DataManagement.SampleModule
{
    public interface ISampleManagerView 
	{
        void UpdateMigrateOption(bool isProjectOpening);
        void PopulateParameterGroups();
	    /// <summary>
	    /// Takes the sample rows together with their Table and the name of the sample set they came
	    /// from.
	    /// </summary>
	    void SetSampleData(DataTable samples, Table table, string sampleSetName);
        void SetSampleResults(ISample activeSample, DataTable measuredResults, DataTable modeledResults);
        void SetMeasuredResults(System.Data.DataTable sampleResults);
        void SetModeledResults(System.Data.DataTable modeledResults);
        /// <summary>
        /// Calculated results arrive with a list of error strings, so the view can show both
        /// together.
        /// </summary>
        void SetCalculatedResults(System.Data.DataTable calculatedResults, List<string> errors);
        void UpdateUnitColumnOrder(int unitColumnIndex);
        void Clear();
        void AddMeasuredWarnings(List<string> warnings);
        bool Created { get; }
        void EnableDisableControls(bool enabled);
        void PopulateMajorIons(List<IParameter> parameters);
	}
}
