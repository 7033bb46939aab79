/*
 * Constant string names for the plot view and the symbol editor.
 */
namespace GALMETRA.DataManagement.PlotModule
{
    internal class ViewNames
    {
        public const string PlotView = "PlotView";
        public const string SymbolEditor = "SymbolEditor";
    }
}
