namespace GALMETRA.DataManagement.Resources
{
    /// <summary>
    /// The icon sets. Settings stores the theme as an int; 0 (the default set in
    /// Properties.Resources) is what an unset setting gives.
    /// </summary>
    public enum Theme
    {
        Default = 0,
        IconExperienceG = 1,
        FontAwesome = 2
    }
}
