/*
 * Declares the geochemistry table, mapping, integration and duplicate-parameter operations as one
 * interface.
 */
using System.Data;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccessAquaChem
    {
        void UpdateGeoChemistryTables();
        void PerformAQCMapping();
        void PerformAQCIntegration(string templatePath);
        DataTable GetDuplicateParameters();
    }
}
