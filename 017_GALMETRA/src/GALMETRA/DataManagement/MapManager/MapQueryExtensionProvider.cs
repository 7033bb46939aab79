using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Adds the map's condition to the query builder: stations inside the extent of a shapefile.
    /// </summary>
    public class MapQueryExtensionProvider : QueryBuilderExtensionProvider
    {
        public override QueryBuilderExtension GetNewExtension(IListener listener)
        {
            return new MapQueryExtension(listener);
        }
    }

    /// <summary>
    /// A button that limits the query to the stations inside the extent of a shapefile's
    /// features: four conditions on the stations' longitude (X) and latitude (Y), the extent being
    /// moved to latitude/longitude from the shapefile's own projection (.prj).
    /// </summary>
    public class MapQueryExtension : QueryBuilderExtension
    {
        private readonly Button buttonShapeFile = new Button { Text = "Stations in Shapefile Extent...", AutoSize = true, Dock = DockStyle.Left };

        public MapQueryExtension(IListener listener)
            : base(listener)
        {
            Height = buttonShapeFile.PreferredSize.Height + 4;
            Controls.Add(buttonShapeFile);
            buttonShapeFile.Click += ButtonShapeFile_Click;
        }

        /// <summary>The conditions that keep the stations inside the extent (longitude/latitude).</summary>
        public static List<WhereCondition> ExtentConditions(Extent extent)
        {
            string Value(double v) => v.ToString("R", CultureInfo.InvariantCulture);
            return new List<WhereCondition>
            {
                new WhereCondition("station", "X", ">=", Value(extent.MinX), "AND"),
                new WhereCondition("station", "X", "<=", Value(extent.MaxX), "AND"),
                new WhereCondition("station", "Y", ">=", Value(extent.MinY), "AND"),
                new WhereCondition("station", "Y", "<=", Value(extent.MaxY), "AND")
            };
        }

        /// <summary>The extent of the shapefile's features in longitude/latitude.</summary>
        public static Extent LatLongExtent(string shapeFile)
        {
            IFeatureSet features = FeatureSet.Open(shapeFile);
            Extent extent = features.Extent;
            if (features.Projection == null || features.Projection.IsLatLon)
            {
                return extent;
            }
            var xy = new[] { extent.MinX, extent.MinY, extent.MaxX, extent.MinY, extent.MaxX, extent.MaxY, extent.MinX, extent.MaxY };
            Reproject.ReprojectPoints(xy, new double[4], features.Projection, KnownCoordinateSystems.Geographic.World.WGS1984, 0, 4);
            double[] xs = { xy[0], xy[2], xy[4], xy[6] }, ys = { xy[1], xy[3], xy[5], xy[7] };
            return new Extent(xs.Min(), ys.Min(), xs.Max(), ys.Max());
        }

        private void ButtonShapeFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_activeDesign == null)
                {
                    return;
                }
                using (var dialog = new OpenFileDialog { Filter = "Shapefiles (*.shp)|*.shp" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    m_activeDesign.AddWhereClauses(ExtentConditions(LatLongExtent(dialog.FileName)));
                }
                Alert();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
