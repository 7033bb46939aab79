using System;
using System.Drawing;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.WellProfiles
{
	/// <summary>
	/// Represents a column that displays lithology information. Depth is assumed to be in measured depth and is adjusted by the true depth adjustment of the parent well profile.
	/// </summary>
	[Serializable]
	public class LithologyColumn : IntervalColumn
	{
		/// <summary>
		/// Null until a settings object is supplied; while null, UpdateEntities leaves every entity
		/// unchanged.
		/// </summary>
		private IWellProfileSettings m_settings;

		/// <summary>
		/// Remembers the last station passed to FillData(IStation) so the parameterless overload
		/// can refill after the settings or stratigraphy change.
		/// </summary>
		private IStation m_cachedStation;

		/// <summary>
		/// Indicates what type of data is displayed in the column.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public InterpretationType Stratigraphy { get; set; } = InterpretationType.Geology;

	    /// <summary>
		/// Initializes a new instance of a lithology column.
		/// </summary>
		/// <param name="dataProvider">The data provider to get data for the column.</param>
		/// <param name="parent">The parent of this interval column.</param>
		public LithologyColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
            : base(parent, dataProvider)
		{
			// Both images and text are shown by default; callers can turn either off afterwards.
			ImageIsVisible = true;
			TextIsVisible = true;

            // Pixels with no lithology image are painted in the missing-lithology color so gaps in
            // the data stay visible.
            m_noImageFillBrush = new SolidBrush(WellProfileProperties.MissingLithologyColor);
        }

		/// <summary>
		/// Initializes a new instance of a lithology column.
		/// </summary>
		/// <param name="dataProvider">The data provider to get data for the column.</param>
		/// <param name="parent">The parent of this interval column.</param>
		/// <param name="defaults">The default entities to use for the column.</param>
		public LithologyColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults)
			: this(parent, dataProvider)
		{
			// Runs after the base constructor and the first constructor, so the brush and
			// visibility defaults already exist when the entities are chosen.
			UpdateWellProfileSettings(defaults);
		}

		/// <summary>
		/// A text representation of the object.
		/// </summary>
		public override string ToString()
		{
			return Resources.LithologyColumnType;
		}

		/// <summary>
		/// The name of the Xml element that represents the object.
		/// </summary>
		public override string XElementName
		{
			get { return "LithologyColumn"; }
		}

		/// <summary>
		/// Gets the brush to be used to fill pixels that aren't covered by images.
		/// </summary>
		public override Brush NoImageFillBrush
		{
			get { return m_noImageFillBrush; }
		}

		/// <summary>
		/// Produces an Xml representation of the object.
		/// </summary>
		public override XElement ToXElement()
		{
			// Null when no annotation depth unit is set; the UnitId element is then written empty.
			var unitId = AnnotationDepthUnit?.UnitId;

			// Two Entities elements are written in a fixed order, the interval entities first and
			// the annotation entities second, so readers can tell them apart by position.
			return new XElement("LithologyColumn",
				new XElement("Entities",
					new XAttribute("DataSourceType", DataSourceType),
					new XAttribute("DataSource", DataSource),
					new XElement("TopEntity", new XElement("DataSource", TopEntity)),
					new XElement("BottomEntity", new XElement("DataSource", BottomEntity)),
					new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
					new XElement("TextEntity", new XElement("DataSource", TextEntity))
					),
				new XElement("Entities",
					new XAttribute("DataSourceType", AnnotationDataSourceType),
					new XAttribute("DataSource", AnnotationDataSource),
					new XElement("DepthEntity",
						new XElement("DataSource", AnnotationDepthEntity),
						new XElement("UnitId", unitId)
					),
					new XElement("TextEntity", new XElement("DataSource", AnnotationTextEntity))
					)
				);
		}

		/// <summary>
		/// Updates the well profile data source entities.
		/// </summary>
		/// <param name="settings">The source type.</param>
		public override void UpdateWellProfileSettings(IWellProfileSettings settings)
		{
			m_settings = settings;
			// Entities are rebuilt at once so the column matches the new settings without a
			// separate call.
			UpdateEntities();
		}

		/// <summary>
		/// Updates the well profile data source entities.
		/// </summary>
		public void UpdateEntities()
		{
			// Without settings there are no table or field names to pick, so the current entities
			// are kept.
			if (m_settings == null)
			{
				return;
			}

			// Image and text read the same description field, so the pattern and label of each
			// interval always come from one value.
			if (Stratigraphy == InterpretationType.Hydrogeology)
			{
				DataSource = m_settings.HydrogeologyTable;
				TextEntity = m_settings.HydrogeologyDescription;
				ImageEntity = m_settings.HydrogeologyDescription;
			}
			else if (Stratigraphy == InterpretationType.Model)
			{
				DataSource = m_settings.ModelTable;
				TextEntity = m_settings.ModelLayerType;
				ImageEntity = m_settings.ModelLayerType;
			}
			else
			{
				// Geology and any other stratigraphy value fall through to the lithology table.
				DataSource = m_settings.LithologyTable;
				TextEntity = m_settings.LithologyDescription;
				ImageEntity = m_settings.LithologyDescription;
			}

			// Interval bounds always use the from_ and to_ fields, whichever table is selected.
			TopEntity = "from_";
			BottomEntity = "to_";
		}

		/// <summary>
		/// Fills the columns data for the current station.
		/// </summary>
		public void FillData()
		{
			// If no station has been filled yet, the cached station is null and is passed on as
			// is.
			FillData(m_cachedStation);
		}

		/// <summary>
		/// Fill the column with data for the given station.
		/// </summary>
		/// <param name="station">The station to retrieve.</param>
		public override void FillData(IStation station)
		{
			// Cached before the base fill so a later parameterless FillData repeats the same
			// station.
			m_cachedStation = station;
			base.FillData(station);
		}
	}
}
