/*
 * Declares P/Invoke entry points into the native ITimeSeries.dll so managed code can start and
 * close the library, reopen a project by id and connection string or close it, and open an
 * existing plot or create a new one by name.
 */
using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.TimeSeriesModule
{
    public class ClassicInterface
    {
        [DllImport( "ITimeSeries.dll" )]
        public static extern void start();

        [DllImport( "ITimeSeries.dll" )]
        public static extern void close();

        [DllImport( "ITimeSeries.dll" )]
        public static extern bool project_reopen( int projectId, string strConnection );

        [DllImport( "ITimeSeries.dll" )]
        public static extern void project_close();

        [DllImport( "ITimeSeries.dll" )]
        public static extern void open_plot( string plot_name );

        [DllImport( "ITimeSeries.dll" )]
        public static extern void new_plot_advanced( string new_plot_name );
    }
}
