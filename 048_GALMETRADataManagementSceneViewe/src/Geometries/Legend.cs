/*
 * Presents a legend's display settings, such as title, colors, font sizes, outline, decimals,
 * columns and position, as typed properties over a PropertyTable. Most numeric setters clamp to
 * fixed ranges before storing. The legend also acts as an ILayoutItem: its layout position is the
 * horizontal and vertical location, as percentages, so a LayoutManager moves it by writing those
 * properties. One constructor creates and registers a new table in the viewer's settings store,
 * and the other wraps an existing table. GetSettings and SetSettings copy the whole state to and
 * from a LegendSettings object.
 */
using System.Drawing;
using System.Collections.Generic;

using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.DataManagement.SceneViewerModule.InputForms;
using System;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class Legend : ILayoutItem
    {   
        public const string StationKey = "Stations";
        public const string InterpretationKey = "Interpretations";

        /// <summary>
        /// Creates a legend table and registers it in the viewer's settings for viewId, under
        /// "/Style/Legend/" plus the key.
        /// </summary>
        public Legend(string key, Guid viewId)
        {
            m_key = key;

            // Without a settings object for the view there is nowhere to register, so construction
            // fails.
            ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject(viewId);
            if (os == null)
                throw new ArgumentNullException("StoreUserInputToSettings error");

            ExternalSettings es = os.GetExternalSettings(viewId);
            // Missing external settings or a missing "/Style" entry are created and registered on
            // the spot, so later legends for the same view reuse them.
            if (es == null)
            {
                es = new ExternalSettings();
                os.SetViewer(viewId, "View3D", es);                
            }

            GALMETRA.V3D.Settings.Settings4Viewer set4view = (Settings4Viewer)es.Value["/Style"];
            if (set4view == null)
            {
                set4view = new Settings4Viewer();
                os.RegisterSettings(viewId, set4view, "Style", "Viewer dependent settings");
            }

            // The path is set before the property spec is added, because the spec is declared
            // under that path. The title is written after InitiateTable, so it starts as the key,
            // and then the table is stored at its path.
            m_propertyTable = new SettingsZalnevexLegend();
            m_propertyTable.Path = "/Style/Legend/" + key;
            set4view.Properties.Add(new PropertySpec(m_propertyTable.Path, m_propertyTable.GetType(), "Style", m_propertyTable.Path));
            m_propertyTable.InitiateTable();
            m_propertyTable[StringKey.Title] = m_key;
            set4view[m_propertyTable.Path] = m_propertyTable;
        }
      
        /// <summary>
        /// Wraps a table that already exists and registers nothing. The key is not written into the
        /// table's title here.
        /// </summary>
        public Legend(string key, PropertyTable propertyTable)
        {
            m_key = key;
            m_propertyTable = propertyTable;
        }        
      
        /// <summary>
        /// The key is passed to the constructor and also set as Key. Every other value is read
        /// through the properties.
        /// </summary>
        public LegendSettings GetSettings()
        {
            return new LegendSettings(m_key)
            {
                Key = m_key,
                Title = Title,
                TitleSize = TitleSize,
                TitleColor = TitleColor,
                EntrySize = EntrySize,
                EntryColor = EntryColor,
                BackgroundColor = BackgroundColor,
                HorizontalLocation = HorizontalLocation,
                VerticalLocation = VerticalLocation,
                Visible = Visible,
                OutlineColor = OutlineColor,
                OutlineWidth = OutlineWidth,
                DecimalPlaces = DecimalPlaces,
                Columns = Columns
            };
        }

        /// <summary>
        /// Writes go through the clamping setters, so out-of-range values in the settings are
        /// pulled into range; for example, Columns 30 becomes 20. The key of this legend is not
        /// changed.
        /// </summary>
        public void SetSettings(LegendSettings settings)
        {
            Title = settings.Title;
            BackgroundColor = settings.BackgroundColor;
            TitleColor = settings.TitleColor;
            TitleSize = settings.TitleSize;
            EntryColor = settings.EntryColor;
            EntrySize = settings.EntrySize;
            Visible = settings.Visible;
            HorizontalLocation = settings.HorizontalLocation;
            VerticalLocation = settings.VerticalLocation;
            OutlineColor = settings.OutlineColor;
            OutlineWidth = settings.OutlineWidth;
            DecimalPlaces = settings.DecimalPlaces;
            Columns = settings.Columns;
        }

        public bool Visible
        {
            get { return (bool)m_propertyTable[StringKey.Visible]; }
            set { m_propertyTable[StringKey.Visible] = value; }
        }

        /// <summary>
        /// The title color is stored under the Color key and the entry color under FontColor.
        /// Likewise, title size uses Size and entry size uses FontSize.
        /// </summary>
        public Color TitleColor
        {
            get { return (Color)m_propertyTable[StringKey.Color]; }
            set { m_propertyTable[StringKey.Color] = value; }
        }

        public string Title
        {
            get { return (string)m_propertyTable[StringKey.Title]; }
            set { m_propertyTable[StringKey.Title] = value; }
        }

        public Color EntryColor
        {
            get { return (Color)m_propertyTable[StringKey.FontColor]; }
            set { m_propertyTable[StringKey.FontColor] = value; }
        }

        public Color BackgroundColor
        {
            get { return  (Color)m_propertyTable[StringKey.BackgroundColor]; }
            set { m_propertyTable[StringKey.BackgroundColor] = value; }
        }

        public Color OutlineColor
        {
            get { return (Color)m_propertyTable[StringKey.OutlineColor]; }
            set { m_propertyTable[StringKey.OutlineColor] = value; }
        }

        /// <summary>
        /// Clamped to 0..10. Decimal places are clamped to 0..5.
        /// </summary>
        public int OutlineWidth
        {
            get { return (int)m_propertyTable[StringKey.OutlineThickness]; }
            set
            {
                if (value < 0)
                    m_propertyTable[StringKey.OutlineThickness] = 0;
                else if (value > 10)
                    m_propertyTable[StringKey.OutlineThickness] = 10;
                else
                    m_propertyTable[StringKey.OutlineThickness] = value; 
            }
        }

        public int DecimalPlaces
        {
            get { return (int)m_propertyTable[StringKey.NumOfDecimal]; }
            set 
            {

                if (value < 0)
                    m_propertyTable[StringKey.NumOfDecimal] = 0;
                else if (value > 5)
                      m_propertyTable[StringKey.NumOfDecimal] = 5;
                else
                    m_propertyTable[StringKey.NumOfDecimal] = value;
            }
        }

        /// <summary>
        /// At least one column is kept: 0 or negative becomes 1, and anything above 20 becomes 20.
        /// </summary>
        public int Columns
        {
            get { return (int)m_propertyTable[StringKey.Columns]; }
            set 
            {
                if (value < 1)
                    m_propertyTable[StringKey.Columns] = 1;
                else if (value > 20)
                    m_propertyTable[StringKey.Columns] = 20;
                else
                    m_propertyTable[StringKey.Columns] = value;
            }
        }

        /// <summary>
        /// Sizes of zero or below become 1, and sizes above 25 become 25. The same rule applies to
        /// EntrySize.
        /// </summary>
        public int TitleSize
        {
            get { return (int)m_propertyTable[StringKey.Size]; }
            set 
            {
                if (value <= 0)
                    m_propertyTable[StringKey.Size] = 1;
                else if (value > 25)
                    m_propertyTable[StringKey.Size] = 25;
                else
                    m_propertyTable[StringKey.Size] = value;
            }
        }

        public int EntrySize
        {
            get { return  (int)m_propertyTable[StringKey.FontSize]; }
            set 
            {
                if (value <= 0)
                    m_propertyTable[StringKey.FontSize] = 1;
                else if (value > 25)
                    m_propertyTable[StringKey.FontSize] = 25;
                else
                    m_propertyTable[StringKey.FontSize] = value;
            }
        }

        /// <summary>
        /// Position is a percentage of the view and is clamped to 0..100. For example, a layout
        /// result of -3 is stored as 0 and 104 as 100.
        /// </summary>
        public int HorizontalLocation
        {
            get { return (int)m_propertyTable[StringKey.X]; }
            set 
            {
                if (value < 0)
                    m_propertyTable[StringKey.X] = 0;
                else if (value > 100)
                    m_propertyTable[StringKey.X] = 100;
                else
                    m_propertyTable[StringKey.X] = value; 
            }
        }

        public int VerticalLocation
        {
            get { return  (int)m_propertyTable[StringKey.Y]; }
            set 
            {
                if (value < 0)
                    m_propertyTable[StringKey.Y] = 0;
                else if (value > 100)
                    m_propertyTable[StringKey.Y] = 100;
                else
                    m_propertyTable[StringKey.Y] = value; 
            }
        }

        #region ILayoutItem

        /// <summary>
        /// A new GUID is made for each instance, so LayoutManager tells legends apart by instance,
        /// not by key. Two legends with the same key are laid out as separate items.
        /// </summary>
        public Guid Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// Layout writes pass through the 0..100 clamp of HorizontalLocation and VerticalLocation.
        /// </summary>
        public int LayoutX
        {
            get { return HorizontalLocation; }
            set { HorizontalLocation = value; }
        }

        public int LayoutY
        {
            get { return VerticalLocation; }
            set { VerticalLocation = value; }
        }

        /// <summary>
        /// Width and height are read from the table and cannot be set here. LayoutManager uses them
        /// in pixels.
        /// </summary>
        public int LayoutWidth
        {
            get { return (int)m_propertyTable[StringKey.Width]; }
        }

        public int LayoutHeight
        {
            get { return (int)m_propertyTable[StringKey.Height]; }
        }

        public bool IgnoreDuringLayout { get; set; }

        /// <summary>
        /// Legends always report TopLeft, so LayoutManager searches from the left and top for them.
        /// </summary>
        public Anchor Anchor
        {
            get { return Anchor.TopLeft; }
        }

        #endregion

        private PropertyTable m_propertyTable;

        private string m_key;
        private Guid m_id = Guid.NewGuid();
        private static Dictionary<string, Legend> m_legends = new Dictionary<string, Legend>();
    }
}
