using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.AquiferTestModule
{
    /// <summary>
    /// Interface <see cref="IPumpingTestView"/> defines methods/properties that the presenter uses to communicate with the UI.
    /// </summary>
    /// <remarks>
    /// Note: A view need to implements the related UI interface.
    /// </remarks>
    /// <example>
    /// A sample view implementation.
    /// <code>
    ///  public partial class PumpingTestView : UIView, IPumpingTestView 
    ///  </code>
    /// </example>
    public interface IPumpingTestView
    {
        /// <summary>
        /// Gets or sets the XML file path.
        /// </summary>
        /// <value>The XML file path.</value>
        string XmlFilePath { get; set; }

        /// <summary>
        /// Gets the AquiferTest project file path.
        /// </summary>
        /// <value>The AquiferTest project file path.</value>
        string AquiferTestProjectFilePath { get; }

        /// <summary>
        /// Gets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        string ProjectName { get; }

        /// <summary>
        /// Gets the project number.
        /// </summary>
        /// <value>The project number.</value>
        string ProjectNumber { get; }
        /// <summary>
        /// Gets the project client.
        /// </summary>
        /// <value>The project client.</value>
        string ProjectClient { get; }
        /// <summary>
        /// Gets the project location.
        /// </summary>
        /// <value>The project location.</value>
        string ProjectLocation { get; }
        /// <summary>
        /// Gets the index map.
        /// </summary>
        /// <value>The index map.</value>
        string IndexMap { get; }
        /// <summary>
        /// Gets the index time.
        /// </summary>
        /// <value>The index time.</value>
        string IndexTime { get; }
        /// <summary>
        /// Gets the index transmissivity.
        /// </summary>
        /// <value>The index transmissivity.</value>
        string IndexTransmissivity { get; }
        /// <summary>
        /// Gets the index dimension.
        /// </summary>
        /// <value>The index dimension.</value>
        string IndexDimension { get; }
        /// <summary>
        /// Gets the index discharge.
        /// </summary>
        /// <value>The index discharge.</value>
        string IndexDischarge { get; }
        /// <summary>
        /// Gets the index pressure.
        /// </summary>
        /// <value>The index pressure.</value>
        string IndexPressure { get; }
        /// <summary>
        /// Gets the unit identifier for map.
        /// </summary>
        /// <value>The unit identifier for map.</value>
        int UnitIdMap { get; }
        /// <summary>
        /// Gets the unit identifier for time.
        /// </summary>
        /// <value>The unit identifier for time.</value>
        int UnitIdTime { get; }
        /// <summary>
        /// Gets the unit identifier dimension.
        /// </summary>
        /// <value>The unit identifier dimension.</value>
        int UnitIdDimension { get; }
        /// <summary>
        /// Gets the unit identifier discharge.
        /// </summary>
        /// <value>The unit identifier discharge.</value>
        int UnitIdDischarge { get; }
        /// <summary>
        /// Gets the column alias screen diameter.
        /// </summary>
        /// <value>The column alias screen diameter.</value>
        string ColumnAliasScreenDiameter { get; }
        /// <summary>
        /// Gets the column alias borehole diameter.
        /// </summary>
        /// <value>The column alias borehole diameter.</value>
        string ColumnAliasBoreholeDiameter { get; }
        /// <summary>
        /// Gets the column alias elevation.
        /// </summary>
        /// <value>The column alias elevation.</value>
        string ColumnAliasElevation { get; }
        /// <summary>
        /// Gets the column alias rate.
        /// </summary>
        /// <value>The column alias rate.</value>
        string ColumnAliasRate { get; }
        /// <summary>
        /// Gets the column alias depth.
        /// </summary>
        /// <value>The column alias depth.</value>
        string ColumnAliasDepth { get; }
        /// <summary>
        /// Gets the pumping wells query XML.
        /// </summary>
        /// <value>The pumping wells query XML.</value>
        IQueryXML PumpingWellsQueryXML { get; }
        /// <summary>
        /// Gets the pumping rate query XML.
        /// </summary>
        /// <value>The pumping rate query XML.</value>
        IQueryXML PumpingRateQueryXML { get; }
        /// <summary>
        /// Gets the observation wells query XML.
        /// </summary>
        /// <value>The observation wells query XML.</value>
        IQueryXML ObservationWellsQueryXML { get; }

        /// <summary>
        /// Generates the pumping wells mappings column names.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        List<string> GeneratePumpingWellsMappingsColumnNames();

        /// <summary>
        /// Gets the next pumping well node.
        /// </summary>
        /// <param name="previousWellName">Name of the previous well.</param>
        /// <returns>The <see cref="WellNode"/></returns>
        WellNode GetNextPumpingWellNode(string previousWellName);

        /// <summary>
        /// Gets the next observation well node.
        /// </summary>
        /// <param name="previousWellName">Name of the previous well.</param>
        /// <returns>The <see cref="WellNode"/></returns>
        WellNode GetNextObservationWellNode(string previousWellName);
    }
}
