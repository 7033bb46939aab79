using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Chemistry;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Sample chemistry: exceedances, regional and non detect settings, and QC fields.
    /// </summary>
    public interface ISampleService
    {
        int GetSampleExceedancesCount(int sampleId);
        /// <summary>
        /// Counts exceedances for a sample, given by id or object.
        /// </summary>
        int GetSampleExceedancesCount(ISample sample);

        GALMETRA.DataManagement.Chemistry.Data.RegionalChemistrySettings GetRegionalSettings();

        void SaveRegionalSettings(GALMETRA.DataManagement.Chemistry.Data.RegionalChemistrySettings settings);

        IStationGroup GetSampleSetById(int sampleSetId);

        /// <summary>
        /// Sets one parameter value on a sample; comment is optional.
        /// </summary>
        void SetParameterValue(ISample sample, IParameter parameter, double value, string comment=null);

        NonDetectSettings GetNonDetectSettings();

        void SaveNonDetectSettings(NonDetectSettings settings);

        List<ISample> GetSetSamples(IStationGroup sampleSet);

        IAnalysisCollection GetAnalyses(ISample sample);

        ISample GetSampleById(int sampleId);
        /// <summary>
        /// The disambiguator picks one sample when several share the name; GetSamplesByName returns
        /// all of them.
        /// </summary>
        ISample GetSampleByName(string sampleName, ISampleDisambiguator unambiguousSample);
        List<ISample> GetSamplesByName(string sampleName);

        /// <summary>
        /// Which fields hold the QC type and duplicate id can be changed at run time through these
        /// getters and setters.
        /// </summary>
        /// <summary>
        /// The sample's analysis date; DateTime.MinValue when it has none.
        /// </summary>
        DateTime GetAnalysisDate(int sampleId);

        Field GetQCTypeField();

        void SetQCTypeField(Field field);
        Field GetDuplicateIdField();
        void SetDuplicateIdField(Field field);
    }
}
