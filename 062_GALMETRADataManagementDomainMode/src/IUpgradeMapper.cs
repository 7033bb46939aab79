/*
 * Declares one Map operation taking a template upgrade and returning a bool.
 */
using GALMETRA.DataManagement.Data.Upgrading;

namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public interface IUpgradeMapper
    {
        bool Map(TemplateUpgrade upgrade);
    }
}
