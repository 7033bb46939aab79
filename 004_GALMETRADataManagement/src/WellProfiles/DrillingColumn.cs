/*
 * Binds an interval column to the drilling table named in the well profile settings and writes its
 * entity bindings to XML. The three-argument constructor applies those settings, or a later call
 * to UpdateWellProfileSettings does.
 */
using System.Xml.Linq;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Specialized IntervalColumn for drilling Sections
    /// Provides default entities for known fields as well as default generation to XElement.
    /// </summary>
    public class DrillingColumn : IntervalColumn
    {
        public DrillingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider) : base(parent, dataProvider) { }
        public DrillingColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults)
            : base(parent, dataProvider)
        {
            // Runs after the base constructor has finished; the two-argument constructor skips
            // this, leaving the entity values to the base class.
            UpdateWellProfileSettings(defaults);
        }

        public override string XElementName { get { return "DrillingColumn"; } }

        public override XElement ToXElement()
        {
            // The root name repeats XElementName's literal, and each entity sits in its own
            // DataSource child under Entities.
            return new XElement("DrillingColumn",
                new XElement("Entities", new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity", new XElement("DataSource", TopEntity)),
                    new XElement("BottomEntity", new XElement("DataSource", BottomEntity)),
                    new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity", new XElement("DataSource", TextEntity))
                    )
                );
        }

        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            DataSource = settings.DrillingTable;
            // Interval bounds always come from the fixed from_ and to_ fields, whatever the
            // settings hold, while text and image both use the drilling method.
            TopEntity = "from_";
            BottomEntity = "to_";
            TextEntity = settings.DrillingMethod;
            ImageEntity = settings.DrillingMethod;
        }
    }
}
