using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.DataMigration;
using GALMETRA.DataManagement.ImportChemicalData;


namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    /// <summary>
    /// Extra mapping steps for sample analysis imports, where each value has a parameter and a
    /// unit.
    /// </summary>
    public interface IDataMappingSampleAnalysis
    {
        string SourceParameterUnitColumnName { get; set; }
        /// <summary>
        /// For samples it checks if Parameter Id is mapped or not.
        /// There might be cases which user will want to populate the Parameter Id
        /// </summary>
        /// <returns></returns>
        string GetSourceColumnMappedToParameterId();

        /// <summary>
        /// Distinct units found in the source, used when mapping source units to target units.
        /// </summary>
        List<string> GetSourceUnits();
        ValidationLog ValidateSampleImportParameterUnitSourceColumnNameMapping();
        ValidationLog ValidateSampleImportValueMappedMapping();
        ValidationLog ValidateSourceUnitMatches(int errorNumber);

        /// <summary>
        /// Writes the mapped parameter ids into the mapped table; it must run before values are
        /// converted by parameter.
        /// </summary>
        void UpdateMappedTableWithParameterId(List<ChemicalParameterMapping> chemicalParameterMappings);

        /// <summary>
        /// Converts the values in source sample analysis table on field "Value" based on the "Unit" field and according to the parameter mappings
        /// </summary>
        /// <param name="chemicalParameterMappings">list of ChemicalParameterMapping that has the conversion factor between old unit and new unit</param>
        /// <param name="conversionWarnings">Messages that will let the user know which stations had no value parameter tupple and will not be imported into destination db</param>
        void ConvertSampleAnalysisValues(List<UnitMapping> chemicalParameterMappings, out string conversionWarnings);
    }
}
