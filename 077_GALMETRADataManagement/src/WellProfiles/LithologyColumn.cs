/*
 * Sets up an interval column that shows either lithology or hydrogeology intervals for one
 * station. The settings are kept, so once ShowHydrogeology is set, a call to UpdateEntities
 * switches the table and description fields between the two. The last station passed to FillData
 * is cached, so the parameterless FillData can reload the same station afterwards. ToXElement
 * writes the interval fields, plus a second group for the annotation fields.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;


    using System.Drawing;
    using System.Xml.Linq;

    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Entities;
    using GALMETRA.DataManagement.Infrastructure.Interface;
    using GALMETRA.Common;

    [Serializable]
    public class LithologyColumn : IntervalColumn
    {
        #region members

        /// <summary>
        /// Kept so UpdateEntities can re-read the table and field names later. It is null until
        /// settings are supplied.
        /// </summary>
        private IWellProfileSettings m_settings;

        #endregion

        #region properties
        /// <summary>
        /// Chooses the hydrogeology table over the lithology one in UpdateEntities. Setting it
        /// alone does not change the entities.
        /// </summary>
        public bool ShowHydrogeology { get; set; }

        #endregion

        #region constructors

        public LithologyColumn(IMeasuredDepth parent)
            : base(parent)
        {
            ImageIsVisible = true;
            TextIsVisible = true;

            // This is the brush returned by NoImageFillBrush, built from the missing-lithology
            // color.
            m_noImageFillBrush = new SolidBrush(WellProfileProperties.MissingLithologyColor);
        }

        public LithologyColumn(IMeasuredDepth parent, IWellProfileSettings defaults)
            : this(parent)
        {
            UpdateWellProfileSettings(defaults);
        }

        #endregion

        /// <summary>
        /// Holds -1 until FillData(int) runs, and the parameterless FillData passes it on
        /// unchanged.
        /// </summary>
        private int m_cachedStationId = -1;

        #region methods

        public override string ToString()
        {
            return Properties.Resources.LithologyColumnType;
        }

        public override string XElementName
        {
            get { return "LithologyColumn"; }
        }

        public override Brush NoImageFillBrush
        {
            get { return m_noImageFillBrush; }
        }

        public override XElement ToXElement()
        {
            return new XElement("LithologyColumn",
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
                        new XElement("DataSource", TextEntity))),
                new XElement("Entities",
                    new XAttribute("DataSourceType", AnnotationDataSourceType),
                    new XAttribute("DataSource", AnnotationDataSource),
                    new XElement("DepthEntity",
                        new XElement("DataSource", AnnotationDepthEntity),
                        new XElement("UnitId", (AnnotationDepthUnit == null) ? (int?)null : AnnotationDepthUnit.UnitId)),
                    new XElement("TextEntity",
                        new XElement("DataSource", AnnotationTextEntity))));
        }

        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            m_settings = settings;

            UpdateEntities();
        }

        public void UpdateEntities()
        {
            if (m_settings == null)
            {
                return;
            }

            // Text and image both come from the description field of the chosen table. The from_
            // and to_ depth columns are the same for either table.
            if (ShowHydrogeology)
            {
                DataSource = m_settings.HydrogeologyTable;
                TextEntity = m_settings.HydrogeologyDescription;
                ImageEntity = m_settings.HydrogeologyDescription;
            }
            else
            {
                DataSource = m_settings.LithologyTable;
                TextEntity = m_settings.LithologyDescription;
                ImageEntity = m_settings.LithologyDescription;
            }

            TopEntity = "from_";
            BottomEntity = "to_";
        }

        /// <summary>
        /// Reloads using the cached station, so the entities can be switched and the same station
        /// shown again.
        /// </summary>
        public void FillData()
        {
            base.FillData(m_cachedStationId);
        }

        public override void FillData(int stationId)
        {
            m_cachedStationId = stationId;

            base.FillData(stationId);
        }
        #endregion
        }
    }
