namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Specifies what service collections a module provides (e.g. WellProfile, CrossSection etc)
    /// </summary>
    public interface IModuleServiceCollection
    {
        ICrossSectionService CrossSections { get; }
        IWellProfileService WellProfiles { get; }
    }
}
