using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    /// <summary>
    /// interface for BHLP design
    /// </summary>
    public interface IBHLPDesign : IMeasuredDepth, IColumnDataProvider
    {
        /// <summary>
        /// Gets if the design is valid
        /// </summary>
        bool Valid { get; }

        /// <summary>
        /// Gets or sets if to force the header to draw
        /// when there is not enough room for the columns
        /// </summary>
        bool ForceHeaderToDraw { get; set; }

        /// <summary>
        /// Gets or sets the default column width
        /// </summary>
        int DefaultColumnWidth { get; set; }

        /// <summary>
        /// Gets or sets the default header color
        /// </summary>
        Color DefaultHeaderColor { get; set; }

        /// <summary>
        /// Gets or sets the default background color
        /// </summary>
        Color DefaultBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the default header font color
        /// </summary>
        Color DefaultHeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets the default column font color
        /// </summary>
        Color DefaultColumnFontColor { get; set; }

        /// <summary>
        /// Gets or sets the default column font
        /// </summary>
        Font DefaultColumnFont { get; set; }

        /// <summary>
        /// Gets or sets the default column header font
        /// </summary>
        Font DefaultHeaderFont { get; set; }

        /// <summary>
        /// Gets or sets the header height in pixels
        /// </summary>
        int HeaderHeight { get; set; }

        /// <summary>
        /// Gets or sets the line width
        /// </summary>
        int LineWith { get; set; }

        /// <summary>
        /// Gets or sets the line color
        /// </summary>
        Color LineColor { get; set; }

        /// <summary>
        /// Gets or sets if to use zero as the top
        /// </summary>
        bool UseZeroForTop { get; set; }

        /// <summary>
        /// Gets or sets if to use the true vertical depth
        /// </summary>
        bool ShowTrueVerticalDepth { get; set; }

        /// <summary>
        /// Gets a list of the columns
        /// </summary>
        List<IBHLPColumn> Columns { get; }

        /// <summary>
        /// Gets a list of the annotations
        /// </summary>
        List<IAnnotation> Annotations { get; }

        /// <summary>
        /// Gets the current Station
        /// </summary>
        IStation CurrentStation { get; }

        /// <summary>
        /// Gets the version of this design
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Sets the station for all of the columns
        /// </summary>
        /// <param name="station">station to use</param>
        void SetStation(IStation station);

        /// <summary>
        /// Forces the columns to get new data
        /// </summary>
        void RefreshData();

        /// <summary>
        /// Gets the XML definition for this borehole design
        /// </summary>
        /// <returns>XML string</returns>
        string ToXml();

        /// <summary>
        /// Gets a list of the errors
        /// </summary>
        /// <returns>List of errors</returns>
        List<string> GetErrors();

        /// <summary>
        /// gets a list of warnings
        /// </summary>
        /// <returns>list of warnings</returns>
        List<string> GetWarnings();

        /// <summary>
        /// Applies the defaults to this column
        /// </summary>
        /// <param name="column">column instance</param>
        void ApplyDefaults(IBHLPColumn column);

        /// <summary>
        /// Gets or sets if to use true extents instead of those defined in the design
        /// </summary>
        bool UseTrueExtents { get; set; }

        /// <summary>
        /// Gets the true extents of the borehole
        /// </summary>
        IDepth TrueExtents { get; }

        /// <summary>
        /// Template id for this design; any link to a stored borehole template is not shown in this
        /// file.
        /// </summary>
        int TemplateId { get; }
    }
}
