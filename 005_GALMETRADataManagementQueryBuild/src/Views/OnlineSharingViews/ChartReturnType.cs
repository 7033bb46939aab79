/*
 * Two enumerations: series kinds and chart kinds, no explicit values.
 */
namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    enum SeriesType
    {
        TrendLine,
        Field
    }

    enum ChartType
    {
        Scatter,
        Line,
        Bar,
        Pie
    }

}
