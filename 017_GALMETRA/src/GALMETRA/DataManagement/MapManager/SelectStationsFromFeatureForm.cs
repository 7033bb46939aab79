/*
 * Selects the stations of a chosen station layer that lie inside polygon features or within a
 * distance of other features. The dialog lists the station layers by name. On OK it passes the
 * chosen layer, the feature set and the distance to SelectStations, which can also be called
 * without the dialog. The result is written into the layer's drawn states, and the chosen layer is
 * left in SelectedStationGroupLayer for the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Symbology;
using GALMETRA.Common;
using NetTopologySuite.Geometries;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Selects the stations of a station layer that lie inside the given polygons, or within a
    /// distance (map units) of the given lines.
    /// </summary>
    public class SelectStationsFromFeatureForm : MapDialog
    {
        /// <summary>
        /// This list is in the same order as the combo box items, so the selected index maps
        /// straight to a layer.
        /// </summary>
        private readonly List<StationGroupLayer> m_stationLayers;
        private readonly IFeatureSet m_features;
        private readonly ComboBox comboBoxLayers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
        private readonly NumericUpDown upDownDistance = new NumericUpDown { Minimum = 0, Maximum = 1000000, DecimalPlaces = 1, Width = 120 };

        public SelectStationsFromFeatureForm(List<StationGroupLayer> stationLayers, IFeatureSet features)
            : base("Select Stations")
        {
            m_stationLayers = stationLayers;
            m_features = features;
            AddRow("Station layer:", comboBoxLayers);
            AddRow("Distance from lines:", upDownDistance);
            AddButtons(Ok_Click);

            foreach (StationGroupLayer layer in stationLayers)
            {
                comboBoxLayers.Items.Add(layer.LayerName);
            }
            if (comboBoxLayers.Items.Count > 0)
            {
                comboBoxLayers.SelectedIndex = 0;
            }
            // The distance only matters when the features are not polygons, so the box is enabled
            // for line features only.
            upDownDistance.Enabled = features.FeatureType == FeatureType.Line;
        }

        /// <summary>The station layer whose stations were selected.</summary>
        public StationGroupLayer SelectedStationGroupLayer { get; private set; }

        /// <summary>Selects, in the layer, the stations inside (or near) the features.</summary>
        public static void SelectStations(StationGroupLayer layer, IFeatureSet features, double distance)
        {
            IFeatureLayer stations = (IFeatureLayer)layer.FeatureLayer;
            // All non-null feature geometries are merged into one geometry, so each station is
            // tested once against all of them rather than feature by feature.
            Geometry area = new GeometryFactory().BuildGeometry(features.Features.Where(f => f.Geometry != null).Select(f => f.Geometry).ToList());
            stations.Selection.Clear();
            FastDrawnState[] states = stations.DrawnStates;
            // The drawn states are indexed like the data set's features, so state i belongs to
            // feature i.
            for (int i = 0; i < stations.DataSet.Features.Count; i++)
            {
                Geometry station = stations.DataSet.Features[i].Geometry;
                // Polygons select the stations they cover, boundary included. Other feature types
                // select by distance. With a distance of 50, a station 49.5 units from the nearest
                // line is selected and one 50.1 units away is not. A station without geometry is
                // never selected.
                states[i].Selected = station != null && (features.FeatureType == FeatureType.Polygon ? area.Covers(station) : area.Distance(station) <= distance);
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // With no station layer picked, OK does nothing and the dialog stays open.
                if (comboBoxLayers.SelectedIndex < 0)
                {
                    return;
                }
                SelectedStationGroupLayer = m_stationLayers[comboBoxLayers.SelectedIndex];
                SelectStations(SelectedStationGroupLayer, m_features, Convert.ToDouble(upDownDistance.Value));
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                // On an error the dialog result is not set, so the dialog stays open.
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
    }
}
