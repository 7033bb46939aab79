/*
 * Lists the chart styles a ChartSettings can use.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Exceptions;
using GALMETRA.DataManagement.Core.NonQueryView;
using GALMETRA.DataManagement.QueryBuilder.Properties;
using GALMETRA.DataManagement.QueryBuilder.Views.NonQueryViews;
using static GALMETRA.DataManagement.DomainModel.Interface.IClassInfo;

namespace GALMETRA.DataManagement.QueryBuilder.Views.OnlineSharingViews
{
    /// <summary>
    /// Line is the initial value of ChartSettings.ChartStyle, so new settings objects start as line
    /// charts.
    /// </summary>
    public enum ChartType
    {
        Line, 
        Bar, 
        Scatter
    }
}
