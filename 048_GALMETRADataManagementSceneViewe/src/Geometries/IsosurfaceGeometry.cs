/*
 * Wraps the settings table of one isosurface in a plume and exposes its entries as typed
 * properties for a property grid. Name and volume are held on the object, while value, visibility,
 * border, palette use and color are read from and written to the table by StringKey. Each setter
 * for those table values tells the parent plume to refresh its isosurfaces. The value is clamped
 * to the plume's Min and Max on the way in. GetSettings and the settings-based constructor turn
 * the state into a settings object and back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using GALMETRA.Common;

using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;

using GALMETRA.DataManagement.DomainModel;
using GALMETRA.DataManagement.DomainModel.Interface;

using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    public class IsosurfaceGeometry : IVisible
    {
        /// <summary>
        /// The table holds the real state of the isosurface, and every getter except Name, Key and
        /// Volume reads from it. The same instance is returned by ViewSettings, so changes made
        /// through either path are seen by the other.
        /// </summary>
        private SettingsIsosurfaces         m_viewSettings;
        /// <summary>
        /// Notified by each table-backed setter through UpdateIsosurfaceValues. Value also reads
        /// its Min and Max to clamp the stored iso value.
        /// </summary>
        private PlumeGeometry               m_parentGeometry;
        private string                      m_key = string.Empty;
        private double                      m_volume;

        /// <summary>
        /// This constructor leaves the parent plume unset, so the value is stored directly
        /// without clamping to the plume's range.
        /// </summary>
        public IsosurfaceGeometry(SettingsIsosurfaces viewSettings, double value)
        {
            m_viewSettings = viewSettings;
            m_viewSettings[StringKey.IsoValue] = value;
            m_key = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The parent plume must be assigned first, because every property assigned below calls
        /// back into it. The five table-backed setters each trigger one plume refresh.
        /// </summary>
        public IsosurfaceGeometry(PlumeGeometry plume, SettingsIsosurfaces viewSettings, IsosurfaceSettings settings)
        {
            m_parentGeometry = plume;
            m_viewSettings = viewSettings;

            Visible = settings.Visible;
            Value = settings.Value;
            // A new GUID string is made for each instance, so two isosurfaces restored from equal
            // settings still get distinct keys. GetSettings does not carry the key.
            m_key = Guid.NewGuid().ToString();

            Name = settings.Name;
            ShowBorder = settings.ShowBorder;
            ColorByPalette = settings.ColorByPalette;
            Color = settings.Color;
        }

        [Browsable(false)]
        public string Key
        {
            get { return m_key; }
        }

        [Category("General")]
        public string Name { get; set; }

        [Category("General")]
        [TypeConverter(typeof(DoubleTypeConverter))]
        public double Value
        {
            get { return (double)m_viewSettings[StringKey.IsoValue]; }
            set 
            {
                // Clamps the value to the plume's range. With Min 0 and Max 10, 12 is stored as 10
                // and -3 as 0. The getter then returns the clamped number, not the number that was
                // assigned.
                if (value > m_parentGeometry.Max)
                    m_viewSettings[StringKey.IsoValue] = m_parentGeometry.Max;
                else if (value < m_parentGeometry.Min)
                    m_viewSettings[StringKey.IsoValue] = m_parentGeometry.Min;
                else
                    m_viewSettings[StringKey.IsoValue] = value;
                
                // The plume is refreshed after the value is stored, so it sees the clamped value.
                m_parentGeometry.UpdateIsosurfaceValues();
            }   
        }

        [Browsable(false)]
        public double Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                // The unit comes from the current project's coordinate system, so the label
                // follows that project rather than the plume.
                IUnitItem item = UnitManager.GetUnitItem(CoreServices.Data.Projects.GetCoordinateSystemUnitId());

                // Two decimals in the current culture plus the unit short name cubed. For example,
                // 3.14159 with short name "ft" gives "3.14 ft^3".
                VolumeString = string.Format("{0:0.00} {1}^3", m_volume, item.ShortName);
            }
        }

        [Category("Calculations")]
        [DisplayName("Volume estimate")]
        [Description("The volume the isosuface occupies, measured in cubed project coordinate units.")]
        public string VolumeString { get; private set; }

        [Browsable(false)]
        public bool Visible
        {
            get { return (bool)m_viewSettings[StringKey.Visible]; }
            set 
            { 
                m_viewSettings[StringKey.Visible] = value;
                m_parentGeometry.UpdateIsosurfaceValues();
            }
        }

        [Category("General")]
        [DisplayName("Show border")]
        [Description("Shows border of the isosurface and the grid extents used to interpolate plume.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowBorder
        {
            get { return (bool)m_viewSettings[StringKey.ShowBorder]; }
            set 
            { 
                m_viewSettings[StringKey.ShowBorder] = value;
                m_parentGeometry.UpdateIsosurfaceValues();
            }
        }     

        [Category("General")]
        [DisplayName("Color by pallete")]
        [Description("Uses the colors specified in the plume color palette to color the isosurface. Select 'No' to use the specified color of the isosurface instead.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ColorByPalette
        {
            get { return (bool)m_viewSettings[StringKey.ColorFromPalette]; }
            set 
            { 
                m_viewSettings[StringKey.ColorFromPalette] = value;
                m_parentGeometry.UpdateIsosurfaceValues();
            }
        }

        [Category("General")]
        [Description("The color to use for the isosurface. Only applies when 'Color by pallete' is set to 'No'.")]
        public Color Color
        {
            get { return (Color)m_viewSettings[StringKey.Color]; }
            set 
            { 
                m_viewSettings[StringKey.Color] = value;
                m_parentGeometry.UpdateIsosurfaceValues();
            }
        }

        /// <summary>
        /// Reads back through the properties, so Value holds the clamped number from the table.
        /// This settings object is what the second constructor accepts to rebuild an equal
        /// isosurface.
        /// </summary>
        public IsosurfaceSettings GetSettings()
        {
            return new IsosurfaceSettings()
            {
                Name = Name,
                ShowBorder = ShowBorder,
                ColorByPalette = ColorByPalette,
                Color = Color,
                Value = Value,
                Visible = Visible
            };
        }

        [Browsable(false)]
        public SettingsIsosurfaces ViewSettings
        {
            get { return m_viewSettings; }
        }
    }
}
