/*
 * A map tool base class that takes a line feature, gathers the stations lying within a user-chosen
 * buffer of it, and opens a cross-section viewer for that line, those stations and a chosen
 * surface. LaunchDialog drives the flow. It fills m_stationsToInclude before the dialog opens and
 * refills it whenever the buffer changes. On OK it snaps line vertices to the stations and opens
 * the viewer. The dictionary is cleared after the dialog closes, whether by OK or cancel, so the
 * subclass hooks always see an empty set.
 */
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.MapManager;

namespace DotSpatial.Plugins.ShapeEditor
{
	public abstract class CrossSectionLineBase : SnapTool
	{
        #region Properties
        public ColorShadeLayer[] Surfaces { get; set; }

		public List<StationGroupLayer> StationLayers { get; set; }

		/// <summary>
		/// Maps each station ID to the first of its coordinates found inside the buffer. Using the
		/// ID as the key keeps each station in the set only once.
		/// </summary>
		protected Dictionary<int, Coordinate> m_stationsToInclude = new Dictionary<int, Coordinate>();

        protected abstract bool UseExistingFeature { get; }
        #endregion Properties
        #region Methods

        public CrossSectionLineBase( IMap map ) : base(map)
        {
        }

		protected void LaunchDialog( IFeature lineFeature )
		{
			using ( NewCrossSectionLineForm form = new NewCrossSectionLineForm( Surfaces ) )
			{
				HighlightCrossSectionWells( lineFeature, form.Buffer );
				// The count shown in the dialog starts from the highlight run just above, before
				// the user changes the buffer.
				form.StationCount = this.m_stationsToInclude.Count;
				form.BufferUpdated += ( s, e ) =>
				{
					HighlightCrossSectionWells( lineFeature, form.Buffer );
					form.StationCount = m_stationsToInclude.Count;
				};

				if ( DialogResult.OK == form.ShowDialog() )
				{
					SendToCrossSection( lineFeature, form.SelectedSurface );
					m_stationsToInclude.Clear();
					CrossSectionLineCreated();

				}
				else
				{
					m_stationsToInclude.Clear();
					CrossSectionLineCreationCancelled();

				}
			}
		}

		/// <summary>
		/// Rebuilds the set from scratch. Every coordinate of every feature in every station layer
		/// is tested against the line's distance. If StationLayers or Map is null, it returns
		/// before clearing, so the set stays untouched.
		/// </summary>
		private void HighlightCrossSectionWells( IFeature f, double bufferInMeters )
		{
			if ( StationLayers == null || Map == null )
				return;

			m_stationsToInclude.Clear();

			foreach( var layer in StationLayers)
            {
				foreach(var featureStation in ( layer.Layer as IFeatureLayer).DataSet.Features)
                {
					foreach (var coord in featureStation.Geometry.Coordinates)
					{
						if (f.Geometry.Distance( new Point( coord ) )       <= bufferInMeters)
						{
							int stationId = Convert.ToInt32( featureStation.DataRow[ "ID" ] );
							// A station with several qualifying coordinates keeps the first one it
							// reached.
							if ( !m_stationsToInclude.ContainsKey( stationId ) )
							{
								m_stationsToInclude.Add( stationId, coord );
							}
						}
					}
                }
            }

		}

		private void SendToCrossSection( IFeature f, ColorShadeLayer surface )
		{
			List<Point2D> points = new List<Point2D>();
			foreach ( Coordinate c in f.Geometry.Coordinates )
			{
				points.Add( new Point2D( c.X, c.Y ) );
			}
			foreach ( int id in m_stationsToInclude.Keys )
			{
				IStation station = BaseServices.Stations.GetStationById( id, true );
				// Moves at most one vertex per station: the first vertex closer than 1 unit. For
				// example, a vertex at (100.4, 200.3) and a station at (100, 200) are 0.5 apart,
				// so the vertex becomes (100, 200).
				foreach ( Point2D p in points )
				{
					if ( Math.Sqrt( Math.Pow( station.X.Value - p.X, 2 ) + Math.Pow( station.Y.Value - p.Y, 2 ) ) < 1 )
					{
						p.X = station.X.Value;
						p.Y = station.Y.Value;
						break;
					}
				}
			}

			List<IStation> wells = new List<IStation>();

			foreach ( int id in m_stationsToInclude.Keys )
			{
				IStation station = BaseServices.Stations.GetStationById( id, true );
				wells.Add( station );
			}

            // Only the Method label of the reported usage action depends on whether the line was
            // picked or drawn.
            if ( UseExistingFeature )
            {
                AnonymousUsageAPI.SendUserAction( AnonymousUsageAPI.Module.CrossSectionViewer, "Create", new Dictionary<string, string>{{"Method","Map line selection"}});
            }
            else
            {
                AnonymousUsageAPI.SendUserAction( AnonymousUsageAPI.Module.CrossSectionViewer, "Create", new Dictionary<string, string>{{"Method","Map line drawing"}});
            }

            ModuleServices.CrossSections.ViewerService.OpenNewCrossSection( points, wells, surface );
        }

        protected abstract void CrossSectionLineCreated();

        protected abstract void CrossSectionLineCreationCancelled();
        #endregion Methods
    }
}
