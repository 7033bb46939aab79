namespace GALMETRA.DataManagement.Data
{
    /// <summary>
    /// Whether a field offers a value list, and if choosing from it is mandatory.
    /// </summary>
    public enum ListStyle
    {
        None,

        ListOptional,

        ListRequired,

        /// <summary>
        /// Other names the callers use for the two list styles.
        /// </summary>
        Optional = ListOptional,

        NotRequired = ListOptional,

        Required = ListRequired
    }
}
