/*
 * Declares the check and the steps for bringing legacy databases, views and well-profile settings
 * up to date.
 */
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccessLegacyQueries
    {
        void UpgradeLegacyDatabase();
        void UpgradeLegacyWellProfileSettings();
        bool CandidateForLegacyUpgrade();
        void AddLegacyViews();


    }

}
