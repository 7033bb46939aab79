namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary>Suported page sizes the layout can have</summary>
    public enum LayoutType
    {
        /// <summary>no page size</summary>
        None,

        /// <summary>custom page size which should be specified for the page size of a layout</summary>
        Custom,

        /// <summary>letter page size</summary>
        Letter,   //8.5 x 11

        /// <summary>legal page size</summary>
        Legal,    //8.5x14

        /// <summary>A4 page size</summary>
        A4,       //8.27 x 11.7

        /// <summary>tabloid page size</summary>
        Tabloid   //11x17
    }
}
