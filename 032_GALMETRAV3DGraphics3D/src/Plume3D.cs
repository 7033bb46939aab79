/*
 * Draws a scalar field sampled on a regular 3D grid, read from the plugin object through
 * IGeometry, as isosurfaces, planar colormap slices, polyline colormaps and a colour legend. The
 * constructor derives the grid's bounding box and a trilinear interpolator from the axis extents,
 * then runs Update. Each update pulls this viewer's style settings and reconciles the child lists
 * with the keys in those settings: it creates missing children, refreshes existing ones and drops
 * the rest. The colour template, species range and interpolator are shared state that the update
 * steps fill before the children use them. Draw then renders the children behind the show flags
 * and draws the legend only when a visible child needs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Settings;
using static GALMETRA.V3D.Backbone.ColorTemplate;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Graphics3D {
    internal class Plume3D : Generic3D
    {
        /// <summary>
        /// m_minValue/m_maxValue hold the grid's value range, recomputed by each Make* method; the
        /// species range comes from the plugin's "Species" object and is what the legend and
        /// colormaps receive.
        /// </summary>
        private double m_minValue, m_maxValue;
        private double m_speciesMinValue, m_speciesMaxValue;
        /// <summary>
        /// Corners of the grid's bounding box, filled by MakeMinMax from the first and last axis
        /// coordinates.
        /// </summary>
        private Point3D m_minPoint = new Point3D(), m_maxPoint = new Point3D();
        private TElement m_Element;
        
        /// <summary>
        /// Settings subtables cached by UpdateSettings; Draw does nothing while the isosurface or
        /// colormap table is still null.
        /// </summary>
        private PropertyTable m_colormapSettings, m_isosurfacesSettings, m_legendTable, m_colorTable, m_timeTable;
        /// <summary>
        /// Each child's Name is the key of its entry in the settings container, which is how
        /// updates find it again and how stale children are removed.
        /// </summary>
        private List<PlumeIsosurface> m_isoSurfaces = new List<PlumeIsosurface>();
        private List<PlumeColormap> m_colormaps = new List<PlumeColormap>();
        private List<PlumeOnPolyline> m_polyColormaps = new List<PlumeOnPolyline>();

        /// <summary>
        /// One interpolator over the whole grid; UpdateColormaps and the Make* methods reassign its
        /// Values to the current grid before colormaps are built or updated.
        /// </summary>
        private TriLinearInterpolation m_interpolation;
        private PlumeColormap m_colormap;
        private DirectLegend3D m_legend;
        private ColorTemplate m_colorTemplate;
        
        /// <summary>
        /// Order matters: MakeMinMax and MakeInterpolation read the plugin through m_refObject, and
        /// the interpolator must exist before Update reaches UpdateColormaps, which assigns its
        /// Values.
        /// </summary>
        public Plume3D(Object plugin, TElement elem, Guid viewerId)
        {
            m_refObject = plugin;
            ViewerId = viewerId;
            // Extreme corners as starting values; MakeMinMax overwrites both on the next line.
            m_minPoint.SetPosition(1E35, 1E35, 1E35);
            m_maxPoint.SetPosition(-1E35, -1E35, -1E35);

            MakeMinMax();

            m_Element = elem;
            MakeInterpolation();
            Update();
        }

        public override void UpdateSettings()
        {
            // Settings are per viewer, so without a live View3D for ViewerId there is nothing to
            // update.
            Object m_view = View3D.GetByGuid(ViewerId);
            if (m_view as View3D == null) return;

            View3D view = (View3D)m_view;
            // Makes this view's rendering context current before any child is created or updated
            // below.
            view.RenderingContext.MakeCurrent();

            GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings m_settings;
            try 
            {               
                // If the store lookup throws NullReferenceException, the plume falls back to a
                // cyan colour (0, 1, 1) and skips every other update.
                m_settings = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject(((IIdentifiable)m_refObject).Id);
            }
            catch (NullReferenceException)
            {
                Color = new Point3D(0, 1, 1);
                return;
            }


            GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings m_externalSettings = m_settings.GetExternalSettings(ViewerId);
            // No settings for this viewer leaves all cached tables and children as they were.
            if ((object)m_externalSettings == null) return;

            GALMETRA.V3D.Backbone.PropertyTable m_table = m_externalSettings.Value.GetByPath(StringKey.Path_Style);

            m_colormapSettings = (PropertyTable)m_table["/Style/ZalnevexColormaps/General"];
            m_isosurfacesSettings = (PropertyTable)m_table["/Style/Isosurfaces/General"];
            m_timeTable = (PropertyTable)m_table["/Style/Time/General"];
            m_legendTable = (PropertyTable)m_table["/Style/Legend/General"];
            
            // colortable for plume
            m_colorTable = (PropertyTable)m_table["/Style/Colors"];

            // Time is set first, before any Values or Species lookup. The colour template comes
            // next because isosurfaces, legend and colormaps all read m_colorTemplate. The legend
            // must precede the colormaps because it sets the species range that new colormaps
            // receive.
            UpdateTime(m_timeTable);
            UpdateColorTemplate();
            UpdateIsosurfaces(m_isosurfacesSettings);
            UpdateLegend(m_legendTable);
            UpdateColormaps(m_colormapSettings);
        }

        /// <summary>
        /// Polyline colormaps are not updated here; they receive WorldMinPoint during
        /// UpdateColormaps.
        /// </summary>
        public override void SetWorldMinPoint(Point3D worldMin)
        {
            base.SetWorldMinPoint(worldMin);

            foreach(PlumeIsosurface isosurface in m_isoSurfaces)
                isosurface.SetWorldMinPoint(WorldMinPoint);

            foreach (PlumeColormap plume in m_colormaps)
                plume.SetWorldMinPoint(WorldMinPoint);
        }

        public override void Update()
        {
            UpdateSettings();
        }

        /// <summary>
        /// drawLegend collects whether any visible child draws with palette colours, so a legend
        /// without a use is skipped.
        /// </summary>
        public override void Draw()
        {
            bool drawLegend = false;

            if (m_isosurfacesSettings == null || m_colormapSettings == null)
                return;

            //isosurfaces
            if ((bool)m_isosurfacesSettings[StringKey.ShowIsosurfaces])
            {
                foreach (PlumeIsosurface isosurface in m_isoSurfaces)
                {
                    if(isosurface.Visible)
                        drawLegend = (drawLegend == true || isosurface.ColorFromPalette == true) || isosurface.ShowBorder == true;
                    isosurface.Draw();
                }
            }

            //colormaps
            if ((bool)m_colormapSettings[StringKey.ShowColorMaps])
            {
                foreach (PlumeColormap plume in m_colormaps)
                {
                    drawLegend = drawLegend || plume.Visible;
                    plume.Draw();
                }
            }

            //polycolormaps
            if ((bool)m_colormapSettings[StringKey.ShowColorMaps])
            {
                foreach (PlumeOnPolyline plume in m_polyColormaps)
                {
                    drawLegend = drawLegend || plume.Visible;
                    plume.Draw();
                }
            }

            //legend
            if (m_legend != null & drawLegend)
                m_legend.Draw();
        }
        
        /// <summary>
        /// Only widens the caller's box: each coordinate of pmin is lowered and each of pmax is
        /// raised when this plume's box reaches further.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            if (m_minPoint.X < pmin.X)
                pmin.X = m_minPoint.X;
            if (m_minPoint.Y < pmin.Y)
                pmin.Y = m_minPoint.Y;
            if (m_minPoint.Z < pmin.Z)
                pmin.Z = m_minPoint.Z;

            if (m_maxPoint.X > pmax.X)
                pmax.X = m_maxPoint.X;
            if (m_maxPoint.Y > pmax.Y)
                pmax.Y = m_maxPoint.Y;
            if (m_maxPoint.Z > pmax.Z)
                pmax.Z = m_maxPoint.Z;
        }
        /// <summary>
        /// Casts the plugin to ITimeService and sets its current time from the "CurrentTime"
        /// setting, wrapped in an OpenMI TimeStamp.
        /// </summary>
        private void UpdateTime(PropertyTable timeTable)
        {
            double value = (double)timeTable[StringKey.CurrentTime];
            ITimeService timeService = m_refObject as ITimeService;
            timeService.CurrentTime = new org.OpenMI.Backbone.TimeStamp(value);
        }

        /// <summary>
        /// Linear search by Name, which holds the settings key; returns null when no child has that
        /// key. The polyline and isosurface lookups below work the same way.
        /// </summary>
        private PlumeColormap VerifyColormapsForSettings(string key)
        {
            foreach (PlumeColormap colormap in m_colormaps)
            {
                if (colormap.Name.Equals(key))
                    return colormap;
            }

            return null;
        }

        private PlumeOnPolyline VerifyPolyColormapsForSettings(string key)
        {
            foreach (PlumeOnPolyline polycolormap in m_polyColormaps)
            {
                if (polycolormap.Name.Equals(key))
                    return polycolormap;
            }

            return null;
        }

        /// <summary>
        /// Runs in three passes. The first creates or refreshes a child for each key, choosing the
        /// list by the slice option. The second and third remove children whose key is gone, or
        /// whose key now selects the other kind. For example, if key "A" switches from a plane to
        /// Polyline, pass one creates a PlumeOnPolyline "A" and pass two drops the old
        /// PlumeColormap "A".
        /// </summary>
        private void UpdateColormaps(PropertyTable colormapsTable)
        {
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Values");
            // Without values the whole reconciliation is skipped and both lists stay unchanged.
            if (Val == null)
                return;
            double[,,] vals = (double[,,])Val[0];
            // The interpolator gets the current grid before the refreshed colormaps call Update.
            m_interpolation.Values = vals;

            SettingsColormapContainer cc = (SettingsColormapContainer)colormapsTable["ColormapsInfo"];
            string[] keys = cc.GetKeys();
         
            //update settings if we have colormap
            foreach (string key in keys)
            {
                PropertyTable colormapTable = (PropertyTable)cc[key];

                ZalnevexSliceOption option= (ZalnevexSliceOption)colormapTable[StringKey.ZalnevexSliceOption];
                if (option == ZalnevexSliceOption.Polyline)
                {
                    PlumeOnPolyline p = VerifyPolyColormapsForSettings(key);
                    if(p == null)
                    {
                        // A new child gets its key as Name so later updates find it; it is not
                        // Update()d here, since its constructor already receives the current
                        // template and ranges.
                        p = MakePolyColormap(colormapTable);
                        p.Name = key;
                        m_polyColormaps.Add(p);
                        p.SetWorldMinPoint(WorldMinPoint);
                    }
                    else
                    {
                        // An existing child is given the current world minimum and colour template
                        // before Update, because UpdateColorTemplate builds a new template on
                        // every settings update.
                        p.SetWorldMinPoint(WorldMinPoint);
                        p.ColorTemplate = m_colorTemplate;
                        p.Update();
                    }
                }
                else
                {
                    PlumeColormap p = VerifyColormapsForSettings(key);
                    if (p == null)
                    {
                        p = MakeColormap(colormapTable);
                        p.Name = key;
                        m_colormaps.Add(p);
                        p.SetWorldMinPoint(WorldMinPoint);
                    }
                    else
                    {
                        p.SetWorldMinPoint(WorldMinPoint);
                        p.ColorTemplate = m_colorTemplate;
                        p.Update();
                    }
                }
            }

            //check for delete of unnecessary colormaps
            List<PlumeColormap> toDelete = new List<PlumeColormap>();
            // Removals are collected first and applied after the loop, so the list is not changed
            // while it is being enumerated.
            foreach (PlumeColormap colormap in m_colormaps)
            {
                if (!keys.Contains(colormap.Name))
                {
                    toDelete.Add(colormap);
                }
                else
                {
                    // The key still exists but now selects a polyline, so this planar child is
                    // replaced by the one pass one added to m_polyColormaps.
                    PropertyTable colormapTable = (PropertyTable)cc[colormap.Name];
                    ZalnevexSliceOption option = (ZalnevexSliceOption)colormapTable[StringKey.ZalnevexSliceOption];
                    if (option == ZalnevexSliceOption.Polyline)
                        toDelete.Add(colormap);
                }
            }
            //delete
            foreach (PlumeColormap colormap in toDelete)
                m_colormaps.Remove(colormap);

            //polyline
            List<PlumeOnPolyline> toDelete2 = new List<PlumeOnPolyline>();
            foreach (PlumeOnPolyline colormap in m_polyColormaps)
            {
                if (!keys.Contains(colormap.Name))
                {
                    toDelete2.Add(colormap);
                }
                else
                {
                    PropertyTable colormapTable = (PropertyTable)cc[colormap.Name];
                    ZalnevexSliceOption option = (ZalnevexSliceOption)colormapTable[StringKey.ZalnevexSliceOption];
                    // Mirror of the planar check: a polyline child whose key no longer selects
                    // Polyline is dropped.
                    if (option != ZalnevexSliceOption.Polyline)
                        toDelete2.Add(colormap);
                }
            }
            //delete
            foreach (PlumeOnPolyline colormap in toDelete2)
                m_polyColormaps.Remove(colormap);
        }

        /// <summary>
        /// The "Species" object carries the names at index 0 and a [min, max] pair at index 1; the
        /// first name becomes the legend's species name and is only used when the legend is first
        /// created.
        /// </summary>
        private void UpdateLegend(PropertyTable legendTable)
        {
            IGeometry geom = m_refObject as IGeometry;
            Object[] obj = geom.GetObject("Species");
            string[] spec = (string[])obj[0];
            double[] val = (double[])obj[1];
            m_speciesMinValue = val[0];
            m_speciesMaxValue = val[1];
            string nameOfSpecies = spec[0];

            if (m_legend == null)
            {
                m_legend = new DirectLegend3D(10, 10, ViewerId, m_colorTemplate, nameOfSpecies, m_speciesMinValue, m_speciesMaxValue,                
                        System.Drawing.Color.White, System.Drawing.Color.White, 0);
            }

            // Repainting is turned off while the properties are set, so the settings below produce
            // one Repaint at the end instead of one per change.
            m_legend.AllowRepaint = false;

            m_legend.ColorTemplate = m_colorTemplate;
            // Positions are stored as percentages and the legend takes fractions, e.g. X = 25
            // gives XPosition 0.25.
            m_legend.XPosition = Convert.ToDouble(legendTable[StringKey.X]) / 100;
            m_legend.YPosition = Convert.ToDouble(legendTable[StringKey.Y]) / 100;
            m_legend.Visible = (bool)legendTable[StringKey.Visible];
            m_legend.HeaderColor = (System.Drawing.Color)legendTable[StringKey.Color];
            m_legend.HeaderSize = (int)legendTable[StringKey.Size];
            m_legend.FontColor = (System.Drawing.Color)legendTable[StringKey.FontColor];
            m_legend.BackgroundColor = (System.Drawing.Color)legendTable[StringKey.BackgroundColor];
            m_legend.FontSize = (int)legendTable[StringKey.FontSize];
            m_legend.Text = (string)legendTable[StringKey.Title];
            m_legend.OutlineThickness = (int)legendTable[StringKey.OutlineThickness];
            m_legend.OutlineColor = (System.Drawing.Color)legendTable[StringKey.OutlineColor];
            m_legend.Columns = (int)legendTable[StringKey.Columns];
            m_legend.DecimalPlaces = (int)legendTable[StringKey.NumOfDecimal];

            m_legend.AllowRepaint = true;
            m_legend.Repaint();

            //write width & height
            legendTable[StringKey.Width] = m_legend.Width;
            legendTable[StringKey.Height] = m_legend.Height;
        }

        /// <summary>
        /// Returns null when the plugin has no values. The grid range is recomputed into
        /// m_minValue/m_maxValue, but the colormap itself is built with the species range.
        /// </summary>
        private PlumeColormap MakeColormap(PropertyTable colormapTable)
        {
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Values");
            if (Val == null) return null;
            double[,,] vals = (double[,,])Val[0];
            var tupl = GetMinMax(vals);
            m_minValue = tupl.Item1;
            m_maxValue = tupl.Item2;

            m_interpolation.Values = vals;

            // m_colormap keeps only the most recently created planar colormap.
            m_colormap = new PlumeColormap(colormapTable, m_minPoint, m_maxPoint, m_interpolation, m_speciesMinValue, m_speciesMaxValue, ViewerId, m_colorTemplate);
            m_colormap.ViewerId = ViewerId;

            return m_colormap;
        }

        private PlumeOnPolyline MakePolyColormap(PropertyTable colormapTable)
        {
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Values");
            if (Val == null) return null;
            double[,,] vals = (double[,,])Val[0];
            var tupl = GetMinMax(vals);
            m_minValue = tupl.Item1;
            m_maxValue = tupl.Item2;

            m_interpolation.Values = vals;

            // Unlike the planar colormap, the polyline colormap also takes WorldMinPoint at
            // construction.
            PlumeOnPolyline poly = new PlumeOnPolyline(colormapTable, m_minPoint, m_maxPoint, m_interpolation, m_speciesMinValue, m_speciesMaxValue, ViewerId, WorldMinPoint, m_colorTemplate);
            poly.ViewerId = ViewerId;

            return poly;
        }

        /// <summary>
        /// Builds the axis coordinates from the extents and pairs them with the grid values; with
        /// no values m_interpolation stays null.
        /// </summary>
        private void MakeInterpolation()
        {
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Values");
            if (Val == null) return;
            double[,,] vals = (double[,,])Val[0];

            double[] pointsX = GetVector("X");
            double[] pointsY = GetVector("Y");
            double[] pointsZ = GetVector("Z");

            m_interpolation = new TriLinearInterpolation(pointsX, pointsY, pointsZ, vals);
        }

        private PlumeIsosurface VerifyIsosurfacesForValue(string key)
        {
            foreach (PlumeIsosurface isosurface in m_isoSurfaces)
            {
                if (isosurface.Name.Equals(key))
                    return isosurface;
            }

            return null;
        }


        /// <summary>
        /// Mirrors UpdateColormaps for isosurfaces: each key's table supplies the iso value and
        /// display flags, missing keys create a surface, existing ones are refreshed, and surfaces
        /// whose key is gone are removed.
        /// </summary>
        private void UpdateIsosurfaces(PropertyTable tableIsosurfaces)
        {
            SettingsIsoContainer iso = (SettingsIsoContainer)tableIsosurfaces["IsosurfacesInfo"];
            string[] keys = iso.GetKeys();
         
            //update settings if we have isosurfaces
            foreach(string key in keys)
            {
                PropertyTable isoTable = (PropertyTable)iso[key];

                double value = (double)isoTable[StringKey.IsoValue];

                //if we don't have isosurface with value make it
                if(VerifyIsosurfacesForValue(key) == null)
                {
                    // MakeIsosurface adds the new surface to m_isoSurfaces itself, so only Update
                    // is needed here.
                    PlumeIsosurface isof = MakeIsosurface(value, isoTable, key);
                    isof.Update();
                }
                //check for update of settings
                else
                {

                    PlumeIsosurface isof = VerifyIsosurfacesForValue(key);
                    isof.ShowBorder = (bool)isoTable[StringKey.ShowBorder];
                    isof.Visible = (bool)isoTable[StringKey.Visible];
                    isof.Color = Point3D.FromColor((System.Drawing.Color)isoTable[StringKey.Color]);
                    isof.ColorFromPalette = (bool)isoTable[StringKey.ColorFromPalette];
                    isof.CurrentValue = (double)isoTable[StringKey.IsoValue];
                    // Reapplies the colour template after the palette flag and colour may have
                    // changed, before Update.
                    isof.SetColorAttribute(null, m_colorTemplate);                   
                    isof.Update();
                }
            }

            //check for delete of unnecessary isosurfaces
            List<PlumeIsosurface> toDelete = new List<PlumeIsosurface>();
            foreach (PlumeIsosurface isosurface in m_isoSurfaces)
            {
                if (!keys.Contains(isosurface.Name))
                    toDelete.Add(isosurface);
            }
            //delete
            foreach (PlumeIsosurface isosurface in toDelete)
                m_isoSurfaces.Remove(isosurface);
        }

        /// <summary>
        /// The axes run from extent start to end, so the first and last coordinates give the box;
        /// e.g. X extent [3, 0, 10] yields 0 and 10.
        /// </summary>
        private void MakeMinMax()
        {
            double[] pointsX = GetVector("X");
            double[] pointsY = GetVector("Y");
            double[] pointsZ = GetVector("Z");

            m_minPoint.SetPosition(pointsX[0], pointsY[0], pointsZ[0]);
            m_maxPoint.SetPosition(pointsX[pointsX.Length - 1], pointsY[pointsY.Length - 1], pointsZ[pointsZ.Length - 1]);
        }

        private PlumeIsosurface MakeIsosurface(double value, PropertyTable table, string key)
        {
            
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Values");
            if (Val == null) return null;
            double[,,] vals = (double[,,])Val[0];

            double[] pointsX = GetVector("X");
            double[] pointsY = GetVector("Y");
            double[] pointsZ = GetVector("Z");

            var tupl = GetMinMax(vals);
            m_minValue = tupl.Item1;
            m_maxValue = tupl.Item2;

            double isoValue = value;

            // Each isosurface gets its own axis arrays and the current grid, along with the value
            // chosen in settings.
            PlumeIsosurface isosurface = new PlumeIsosurface(m_refObject, pointsX, pointsY, pointsZ, vals, isoValue, WorldMinPoint, false);

            isosurface.ShowBorder = (bool)table[StringKey.ShowBorder];
            isosurface.ColorFromPalette = (bool)table[StringKey.ColorFromPalette];
            isosurface.Visible = (bool)table[StringKey.Visible];
            isosurface.Color = Point3D.FromColor((System.Drawing.Color)table[StringKey.Color]);
            isosurface.ViewerId = ViewerId;
            isosurface.Name = key;

            // The border surface is built with the isosurface's CurrentValue and the shared colour
            // template, then attached to the isosurface.
            ZalnevexBorderSurface border = new ZalnevexBorderSurface(m_refObject, ViewerId, m_colorTemplate, isosurface.CurrentValue);
            isosurface.Border = border;
            isosurface.SetColorAttribute(null, m_colorTemplate);
            border.ViewerId = ViewerId;

            m_isoSurfaces.Add(isosurface);

            return isosurface;
        }

        /// <summary>
        /// The local array shadows the field; this.m_colorTable is the "/Style/Colors" settings
        /// table. With Stretched set the template is Normalized, otherwise Linear.
        /// </summary>
        private void UpdateColorTemplate()
        {
            System.Drawing.Color[] m_colorTable = (System.Drawing.Color[])this.m_colorTable[StringKey.ColorTable];
            float[] positions = (float[])this.m_colorTable[StringKey.PositionArray];

            ColorTemplateType stretched = ColorTemplateType.Linear;
            if ((bool)this.m_colorTable[StringKey.Stretched])
                stretched = ColorTemplateType.Normalized;

            m_colorTemplate = new ColorTemplate("Color", stretched, m_colorTable, positions);

        }

        /// <summary>
        /// Scans every cell and skips values whose magnitude exceeds 1E25. For example, cells {1,
        /// -3, 1E30} give (-3, 1). If every cell is skipped, the result stays (double.MaxValue,
        /// double.MinValue).
        /// </summary>
        private Tuple<double, double> GetMinMax(double[,,] vals)
        {
            double minVal = double.MaxValue, maxVal = double.MinValue;

            // Dimension 2 is walked as x and dimension 0 as z; the loop order does not change the
            // result.
            int xdim = vals.GetLength(2);
            int ydim = vals.GetLength(1);
            int zdim = vals.GetLength(0);
            for (int k = 0; k < xdim; k++)
            {
                for (int j = 0; j < ydim; j++)
                {
                    for (int i = 0; i < zdim; i++)
                    {
                        if (Math.Abs(vals[i, j, k]) > 1E25)
                            continue;

                        if (vals[i, j, k] < minVal)
                            minVal = vals[i, j, k];
                        if (vals[i, j, k] > maxVal)
                            maxVal = vals[i, j, k];
                    }
                }
            }

            return new Tuple<double, double>(minVal, maxVal);
        }

        /// <summary>
        /// The extent object is [count, start, end] and the points are evenly spaced including both
        /// ends. For example, [5, 0, 10] gives step 2.5 and points 0, 2.5, 5, 7.5, 10. Returns null
        /// when the plugin has no such extent.
        /// </summary>
        private double[] GetVector(string name)
        {
            IGeometry geom = m_refObject as IGeometry;

            Object[] Val = geom.GetObject("Extent/" + name);
            if (Val == null) return null;

            double[] extent = (double[])Val[0];

            int count = (int)extent[0];
            double start = extent[1];
            double end = extent[2];

            double step = (end - start) / (count - 1);

            double[] points = new double[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = start + i * step;
            }
            return points;
        }
    }
}
