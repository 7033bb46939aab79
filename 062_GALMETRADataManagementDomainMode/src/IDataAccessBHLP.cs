/*
 * Declares a single operation that stores the given well-profile settings.
 */
namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IDataAccessBHLP
    {
        void SaveWellProfileSettings(GALMETRA.DataManagement.Core.WellProfiles.IWellProfileSettings settings);
    }
}
