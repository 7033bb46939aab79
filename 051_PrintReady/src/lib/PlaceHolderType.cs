namespace PrintReady.lib
{
    /// <summary>
    /// How a content-control placeholder of a document template is filled.
    /// </summary>
    public enum PlaceHolderType
    {
        /// <summary>Filled once with a single value.</summary>
        NonRecursivePlaceHolder,
        /// <summary>Repeated for each item of a collection.</summary>
        RecursivePlaceHolder,
        /// <summary>Holds other placeholders.</summary>
        ContainerPlaceholder
    }
}
