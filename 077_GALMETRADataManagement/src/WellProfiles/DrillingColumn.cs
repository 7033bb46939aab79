/*
 * Sets up an interval column over the drilling table. UpdateWellProfileSettings fills its source
 * and fields from the well profile settings, and ToXElement writes them out under the same name
 * that XElementName returns.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Xml.Linq;

    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Entities;
    using GALMETRA.DataManagement.Infrastructure.Interface;

    public class DrillingColumn : IntervalColumn
    {
        #region constructors

        /// <summary>
        /// Leaves the data source and fields unset; the second constructor fills them from
        /// settings.
        /// </summary>
        public DrillingColumn(IMeasuredDepth parent)
            : base(parent)
        {
        }

        public DrillingColumn(IMeasuredDepth parent, IWellProfileSettings defaults)
            : base(parent)
        {
            UpdateWellProfileSettings(defaults);
        }

        #endregion

        #region methods

        public override string XElementName
        {
            get { return "DrillingColumn"; }
        }

        public override XElement ToXElement()
        {
            return new XElement("DrillingColumn",
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity",
                        new XElement("DataSource", TopEntity)),
                    new XElement("BottomEntity",
                        new XElement("DataSource", BottomEntity)),
                    new XElement("ImageEntity",
                        new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity",
                        new XElement("DataSource", TextEntity))));
        }

        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            // Top and bottom depths come from the fixed from_ and to_ columns. The drilling method
            // field feeds both the label text and the image lookup.
            DataSource = settings.DrillingTable;
            TopEntity = "from_";
            BottomEntity = "to_";
            TextEntity = settings.DrillingMethod;
            ImageEntity = settings.DrillingMethod;
        }
        #endregion
    }
}
