namespace GALMETRA.DataManagement.CrossSectionViewer.Data
{
    /// <summary>
    /// The layer kinds of a legacy (.vcp) cross section, as its xsection_layer rows number them.
    /// </summary>
    public enum XSectionInterpretationType
    {
        ModelInterpretation,
        GeologyInterpretation,
        HydrogeologyInterpretation
    }
}
