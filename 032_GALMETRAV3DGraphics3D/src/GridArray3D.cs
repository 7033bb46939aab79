/*
 * Renders one structured 3D grid in an OpenGL view as points, cell outlines, filled cells, a cross
 * slice, a colormap surface, isolines, three orthogonal slices, isosurfaces and a time label.
 * Update takes the X, Y, Z and Active node arrays from the plugin's geometry object or from an
 * IGrid3D and finds the range of the first gridded value. It then calls UpdateSettings, which
 * copies the viewer's style tables from the settings store into fields and raises Updated and
 * per-feature flags wherever a value changed. MakeCompileList rebuilds display lists and vertex
 * arrays only for visible features whose settings or time changed, then clears those flags. Draw
 * and DrawObjects replay what was built. SetGridIndexes and SetTime write into the same settings
 * tables, so their effect shows on the next settings pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Collections;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using StringKey = GALMETRA.V3D.Backbone.Utility.StringKey;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Holds three kinds of state: the grid arrays taken from the plugin or grid, a large set of
    /// style fields mirrored from the settings store, and the GL display lists and float arrays
    /// built from both. Every GL call assumes the viewer's rendering context is current. Update,
    /// UpdateSettings and the Make* builders set that up before building. The Draw* methods rely on
    /// the caller to have done so.
    /// </summary>
    public class GridArray3D : Generic3D, IListener, IPlugin, IDrawableWithCutaway, IGridArrayView
	{
        /// <summary>
        /// Binds the view to a plugin object only. No points key, element or viewer id is set here,
        /// so Update, called at the end, finds no view unless ViewerId was assigned elsewhere, and
        /// then returns at once.
        /// </summary>
        public GridArray3D(object plugin)  
        {
            m_refObject = plugin;

            // The bounds start as an inverted range, minimum above maximum, so they hold no point
            // until something widens them.
            minPoint.SetPosition(1E+35, 1E+35, 1E+35);
            maxPoint.SetPosition(-1E+35, -1E+35, -1E+35);

            Update();
        }

        /// <summary>
        /// Builds the view from an XML description. A Sub child with Type Points3DArray must exist,
        /// and its Key attribute names the geometry entry that holds the grid arrays. Settings are
        /// read before Update runs, and Update reads them again once the arrays are loaded.
        /// </summary>
        public GridArray3D(object plugin, System.Xml.XmlElement elem) 
        {
            m_refObject = plugin;

            minPoint.SetPosition(1E+35, 1E+35, 1E+35);
            maxPoint.SetPosition(-1E+35, -1E+35, -1E+35);

            System.Xml.XmlElement parentNode = elem;
            // An XPath lookup for the first Sub child whose Type attribute equals Points3DArray.
            // Without one, the constructor throws before any state beyond the bounds is set.
            System.Xml.XmlElement pointsNode = (System.Xml.XmlElement)parentNode.SelectSingleNode("Sub[@Type='Points3DArray']");
            if (pointsNode == null)
            {
                throw new System.ApplicationException("Not found needed XmlElement Sub");
            }
            // XmlElement.GetAttribute returns an empty string, not null, when the attribute is
            // absent, so the key may be empty here.
            m_GridPointsKey = pointsNode.GetAttribute("Key");

            pointsNode = (System.Xml.XmlElement)m_XmlElement.SelectSingleNode("SettingsPath");
            // When no SettingsPath node is found, the path stays empty. Later it is compared with
            // the style path to pick a colouring branch in UpdateSettings.
            if (pointsNode == null)
                m_SettingsPath = "";
            else
                m_SettingsPath = pointsNode.InnerText;

            UpdateSettings();

            Update();
        }

        /// <summary>
        /// Wraps an in-memory IGrid3D with no plugin object. Nothing is read or built here, so
        /// Update must be called later; it then takes the coordinate and Active arrays straight
        /// from the grid. Because m_refObject is null, UpdateSettings reaches its
        /// NullReferenceException handler when a view exists and falls back to cyan.
        /// </summary>
        public GridArray3D(IGrid3D<double> grid, GALMETRA.V3D.Schemas.Geometry.TElement elem, Guid viewerId)
        {
            ViewerId = viewerId;
            minPoint.SetPosition(1E+35, 1E+35, 1E+35);
            maxPoint.SetPosition(-1E+35, -1E+35, -1E+35);

            m_Element = elem;
            m_grid = grid;
            // Grid lines are the one style listed for this view from the start.
            m_Styles.Add(GridArrayStyle.GridLines);
            m_SettingsPath = "/Style";
        }

        /// <summary>
        /// Builds a view from a geometry schema element for one viewer. The element's children are
        /// renamed, the Points3DArray sub-element supplies the geometry key, and settings are read
        /// before the first Update builds the GL data.
        /// </summary>
        public GridArray3D(object plugin, GALMETRA.V3D.Schemas.Geometry.TElement elem, Guid viewerId) 
        {
            m_refObject = plugin;
            ViewerId = viewerId;
            minPoint.SetPosition(1E+35, 1E+35, 1E+35);
            maxPoint.SetPosition(-1E+35, -1E+35, -1E+35);

            m_Element = elem;
            // Each child element gets its position as its name: "0", "1", "2" and so on.
            // UpdateSettings later turns a name back into a palette index, through Convert.ToInt32
            // or through GetChildNo's trailing-digit parse.
            for (int i = 0; i < elem.ElementCollection.Count; i++)
            {
                GALMETRA.V3D.Schemas.Geometry.TElement sub_elem = elem.ElementCollection[i];
                sub_elem.Name = i.ToString();
            }
            GALMETRA.V3D.Schemas.Geometry.TSubElement subElement = null;
            // The loop does not stop at the first match, so the last Points3DArray sub-element
            // wins. With none, subElement stays null and reading its Key on the next statement
            // throws.
            foreach (GALMETRA.V3D.Schemas.Geometry.TSubElement sub_elem in (ArrayList)elem.SubCollection)
            {
                if (sub_elem.Type == "Points3DArray") subElement = sub_elem;
            }
            m_GridPointsKey = subElement.Key;
            // With no settings path listed, the style path "/Style" is used, which sends
            // UpdateSettings into its palette-based colouring when no per-viewer settings exist.
            if (subElement.SettingsPathCollection.Count == 0)
                m_SettingsPath = "/Style";
            else
                m_SettingsPath = subElement.SettingsPathCollection[0];

            m_Styles.Add(GridArrayStyle.GridLines);

            // Settings are read here once before Update runs. Update then reads them again, after
            // the arrays are loaded, and builds the compile lists.
            UpdateSettings();

            Update();
        }

        /// <summary>
        /// Unsubscribes from the message bus before the base dispose, so a bus event can no longer
        /// reach Command and start an Update on a half-released object. The node arrays are then
        /// dropped.
        /// </summary>
        public override void Dispose()
        {
            Unregister();
            base.Dispose();
            m_XValue = null; 
            m_YValue = null; 
            m_ZValue = null; 
            m_ActiveValue = null;
        }

        /// <summary>
        /// Isosurfaces place their vertices relative to the same world minimum as the grid, so a
        /// new origin is passed on to each one. Otherwise they would drift away from the grid's
        /// other parts.
        /// </summary>
        public override void SetWorldMinPoint(Point3D worldMin)
        {
            base.SetWorldMinPoint(worldMin);
            for (int i = 0; i < m_Surfaces.Count; i++)
            {
                IsoSurface surface = m_Surfaces[i];
                surface.SetWorldMinPoint(worldMin);
            }
        }

        private void VerifyProjectPalette(string attrName, ref bool updateValue)
        {
        }

        /// <summary>
        /// Copies this view's style settings into fields. The branch depends on three things:
        /// whether a View3D exists for ViewerId, whether the store has per-viewer settings, and
        /// whether the element has exactly one sub-element (a child grid). In the full branch,
        /// every feature section compares the old field with the new table value. Any difference
        /// sets Updated, and for slice, colormap, isolines and three-slices also the feature's own
        /// flag. MakeCompileList uses these flags to decide what to rebuild.
        /// </summary>
        public override void UpdateSettings()
        {
            Color[] defaultColors = { System.Drawing.Color.White, System.Drawing.Color.Aqua, System.Drawing.Color.DarkGreen };
            ColorFunction testFunc = new ColorFunction("Zones", defaultColors, 1, 10000, ColorTemplate.ColorTemplateType.Discrete);
            int testFuncCount = testFunc.Template.ColorTable.Values.Count;
            Color testColor = testFunc.GetColor(10);
            int testFuncCount1 = testFunc.Template.ColorTable.Values.Count;

            View3D view = null;
            // A null result or an object of another type both lead to the branch that only sets
            // the overall colour.
            object obj = View3D.GetByGuid(ViewerId);
            if (obj as View3D == null)
            {
                // Without a view, no GL work is possible, so only the object's general colour is
                // taken from the store's "/General/Info" table.
                var objSettings1 = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
                PropertyTable generalTable1 = (PropertyTable)objSettings1.Value["/General"];
                PropertyTable InfoTable1 = (PropertyTable)generalTable1["/General/Info"];
                Color LocalColor = (Color)InfoTable1[StringKey.Color];
                // Colour bytes are scaled to the 0..1 range of Point3D. For example, R = 255 gives
                // 1.0 and R = 128 gives about 0.502.
                this.Color = new Point3D(LocalColor.R / 255.0, LocalColor.G / 255.0, LocalColor.B / 255.0);
            }
            else
            {
                view = obj as View3D;
                // The context is made current up front because later steps, such as
                // UpdateIsosurfaces, create GL objects for this viewer.
                view.RenderingContext.MakeCurrent();

                Backbone.Services.SettingsServices.ObjectSettings objSettings;
                // When m_refObject is null or not IIdentifiable, the "as" cast yields null and
                // reading Id throws NullReferenceException. The handler then uses cyan and stops,
                // so no style field is read.
                try
                {
                    objSettings = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
                }
                catch (NullReferenceException)
                {
                    this.Color = new Point3D(0.0, 1.0, 1.0);
                    return;
                }

                // Settings for this particular viewer. When they are absent, the object is
                // coloured from palettes or from its general colour alone.
                Backbone.Services.SettingsServices.ExternalSettings exSettings = objSettings.GetExternalSettings(ViewerId);
                if (exSettings == null)
                {
                    // The style-path case colours the grid from the default service's palettes,
                    // using the element's numeric name as the palette index.
                    if( this.m_SettingsPath.Equals(StringKey.Path_Style) )
                    {
                        IDefaultService service = Backbone.Services.ServiceManager.Services.DefaultService;
                        PluginType pt = (this.m_refObject as IPlugin).Type;
                        // The child-grid palette is tried first, and the default palette is used
                        // when it is missing or empty. If both are null, colors.Length throws on
                        // the next use.
                        string[] colors = service[new string[] { "Styles", "ChildGrid", "ColorPalette" }];

                        if (colors == null || colors.Length == 0)
                            colors = service[new string[] { "Styles", "ColorPalette", "Default" }];

                        // The stored strings are parsed with the invariant culture, so the same
                        // palette text reads the same on any machine locale.
                        System.ComponentModel.TypeConverter colorConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
                        Color[] cols = new Color[colors.Length];
                        for (int i = 0; i < colors.Length; i++)
                        {
                            cols[i] = (Color)colorConverter.ConvertFromInvariantString(colors[i]);
                        }
                        // The whole palette also becomes a stretched colour template kept in
                        // m_colorTemplate.
                        if (cols != null) m_colorTemplate = new ColorTemplate("", ColorTemplate.ColorTemplateType.Stretch, cols);
                        try
                        {
                            // The name is the child index set by the element constructor. For
                            // example, "2" picks cols[2]. A name that is not a number, or an index
                            // past the palette's end (name "5" with three colours), throws, and
                            // the handler picks Wheat.
                            int Number = System.Convert.ToInt32(m_Element.Name);
                            Color System_Color = cols[Number];
                            this.Color = Point3D.FromColor(System_Color);
                        }
                        catch (Exception)
                        {
                            this.Color = Point3D.FromColor(System.Drawing.Color.Wheat);
                        }
                    }
                    else
                    {
                        // Outside the style path, the object's general colour from the store is
                        // used, or red when the "/General" table is missing.
                        var objSettings1 = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
                        PropertyTable generalTable1 = (PropertyTable)objSettings1.Value["/General"];
                        if (generalTable1 != null)
                        {
                            PropertyTable InfoTable1 = (PropertyTable)generalTable1["/General/Info"];
                            Color LocalColor = (Color)InfoTable1[StringKey.Color];
                            this.Color = new Point3D(LocalColor.R / 255.0, LocalColor.G / 255.0, LocalColor.B / 255.0);
                        }
                        else this.Color = Point3D.FromColor(System.Drawing.Color.Red);
                    }
                }
                else if( m_Element.SubCollection.Count == 1 )
                {
                    // A single sub-element marks a child grid. Its number comes from the trailing
                    // digits of the element name, is kept in m_childNo and flags the grid as a
                    // child for the builders and VerifyChildGridProperties.
                    string name = m_Element.Name;
                    int number = GetChildNo(name);
                    m_childNo = number;
                    m_isChild = true;
                    // A name with no trailing digits gives -1. The method then returns before any
                    // colour or visibility is changed.
                    if (number < 0) return;

                    IDefaultService service = Backbone.Services.ServiceManager.Services.DefaultService;
                    PluginType pt = (this.m_refObject as IPlugin).Type;
                    string[] colors = service[new string[] { "Styles", "ChildGrid", "ColorPalette" }];

                    if (colors == null || colors.Length == 0)
                        colors = service[new string[] { "Styles", "ColorPalette", "Default" }];

                    System.ComponentModel.TypeConverter colorConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color));
                    Color[] cols = new Color[colors.Length];
                    for (int i = 0; i < colors.Length; i++)
                    {
                        cols[i] = (Color)colorConverter.ConvertFromInvariantString(colors[i]);
                    }
                    Color System_Color = System.Drawing.Color.Wheat;
                    if (cols != null)
                    {
                        m_colorTemplate = new ColorTemplate("", ColorTemplate.ColorTemplateType.Stretch, cols);
                        // The modulo wraps child numbers around the palette. With five colours,
                        // child 12 gets cols[12 % 5] = cols[2].
                        System_Color = cols[number % colors.Length];
                        this.Color = Point3D.FromColor(System_Color);
                    }

                    // Child grids are shown as continuous lines in the palette colour only: points
                    // are hidden, isosurfaces are cleared and switched off, and the style tables
                    // are not read at all.
                    m_pointsVisible = false;
                    m_linesVisible = true;
                    m_linesColor = System_Color;
                    m_linesColorOption = Backbone.Services.SettingsServices.Templates.ColorOption.Color;
                    m_linesOption = Backbone.Services.SettingsServices.Templates.LineSymbol.Continuous;
                    m_Surfaces.Clear();
                    m_showIsosurfaces = false;
                    return;
                }
                else
                {
                    //
                    // Default color
                    //
                    Color defColor = System.Drawing.Color.Bisque;
                    // The default colour is used for every feature whose colour option is not
                    // Color. It is Bisque unless the general info table supplies one.
                    PropertyTable generalTable1 = (PropertyTable)objSettings.Value["/General"];
                    if (generalTable1 != null)
                    {
                        PropertyTable InfoTable1 = (PropertyTable)generalTable1["/General/Info"];
                        defColor = (Color)InfoTable1[StringKey.Color];
                    }

                    // All feature sections below read sub-tables of this style table, keyed by
                    // paths such as "/Style/Vertices/General".
                    PropertyTable styleSettingTable = exSettings.Value.GetByPath(StringKey.Path_Style);

                    PropertyTable pntTable = (PropertyTable)styleSettingTable["/Style/Vertices/General"];
                    PropertyTable pntColorTable = (PropertyTable)styleSettingTable["/Style/Vertices/Colors"];

                    PropertyTable lnTable = (PropertyTable)styleSettingTable["/Style/Lines/General"];
                    PropertyTable lnColorTable = (PropertyTable)styleSettingTable["/Style/Lines/Colors"];

                    // Only a switch from hidden to shown raises Updated. Hiding points needs no
                    // rebuild, because DrawPoints checks the flag before calling the list.
                    bool oldPointVisible = m_pointsVisible;

                    // IJK grid plugins keep vertex visibility under ShowAllOption. Other plugins
                    // use ShowVerticeOption.
                    if ((m_refObject as IPlugin).Type == PluginType.PlugInGridIJK)
                        m_pointsVisible = (bool)pntTable[StringKey.ShowAllOption];
                    else
                        m_pointsVisible = (bool)pntTable[StringKey.ShowVerticeOption];

                    // m_threeVisible still holds the value from the previous pass here, because
                    // the three-slices section further down reads the new one. A change to
                    // three-slice visibility therefore hides points only from the next pass on.
                    if (m_threeVisible) m_pointsVisible = false;

                    if (m_pointsVisible && oldPointVisible != m_pointsVisible)
                        Updated = true;

                    if (m_pointsVisible)
                    {
                        Backbone.Services.SettingsServices.Templates.ColorOption oldPointsColorOption = m_pointsColorOption;
                        Backbone.Services.SettingsServices.Templates.ColorOption colorOption = (Backbone.Services.SettingsServices.Templates.ColorOption)pntTable[StringKey.ColorOption];

                        if (oldPointsColorOption != colorOption)
                            Updated = true;

                        Color oldPointsColor = m_pointsColor;
                        // With the Color option the table's own colour is used. Any other option
                        // starts from the default colour.
                        if (colorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_pointsColor = (Color)pntTable[StringKey.Color];
                        else
                            m_pointsColor = defColor;
                        m_pointsColorOption = colorOption;
                        if (oldPointsColor != m_pointsColor)
                            Updated = true;

                        int oldPointSize = m_pointSize;
                        // The stored size is later doubled by DrawPoints: 3 draws 6-pixel points.
                        m_pointSize = (int)pntTable[StringKey.Size];
                        if (oldPointSize != m_pointSize)
                            Updated = true;

                        m_pointStyle = (Backbone.Services.SettingsServices.Templates.PointSymbol)pntTable[StringKey.SymbolOption];

                        string oldPointsAttrKey = m_pointsAttributeKey;

                        // The attribute key names the spatial attribute that colours points when
                        // the colour option is Attribute.
                        m_pointsAttributeKey = (string)pntColorTable[StringKey.AttributeKey];
                        if (oldPointsAttrKey != m_pointsAttributeKey)
                            Updated = true;
                        m_pointsAttributeNo = (int)pntColorTable[StringKey.Attribute];
                        // Attribute colouring without a key cannot look up values, so the option
                        // falls back to Default with the default colour.
                        if (m_pointsColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                            (m_pointsAttributeKey == null || m_pointsAttributeKey == ""))
                        {
                            m_pointsColor = defColor;
                            m_pointsColorOption = Backbone.Services.SettingsServices.Templates.ColorOption.Default;
                        }

                        // A stretched table blends colours across the range (Stretch). Otherwise
                        // each colour covers a band (Step). The same rule is used for every colour
                        // table below.
                        Color[] localColorTable = (Color[])pntColorTable[StringKey.ColorTable];
                        bool stretched = (bool)pntColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType pntClrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) pntClrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        ColorTemplate pointsClrTemplate = new ColorTemplate("default", pntClrTemplateType, localColorTable);

                        // A change is counted only against an earlier template. The first template
                        // read does not raise Updated by itself.
                        if (m_pointsTemplate != null && !m_pointsTemplate.TheSame(pointsClrTemplate))
                            Updated = true;

                        m_pointsTemplate = pointsClrTemplate;

                        bool oldVal = this.m_pointsShowInCutaway;
                        this.m_pointsShowInCutaway = (bool)pntTable[StringKey.ShowInCutaway];
                        if (oldVal != this.m_pointsShowInCutaway) Updated = true;

                        oldVal = this.m_pointsUseVirtualGrid;
                        this.m_pointsUseVirtualGrid = (bool)pntTable[StringKey.UseVirtualGrid];
                        if (oldVal != this.m_pointsUseVirtualGrid) Updated = true;

                        // Despite its name, oldVal holds the new GlobalTemplate value here. The
                        // field takes it only when it differs.
                        oldVal = (bool)pntColorTable[StringKey.GlobalTemplate];
                        if (oldVal != this.m_pointsUseDefaultPalette)
                        {
                            Updated = true;
                            this.m_pointsUseDefaultPalette = oldVal;
                        }
                        bool updateProjPal = false;
                        if (!Updated) VerifyProjectPalette(this.m_pointsAttributeKey, ref updateProjPal);
                    }

                    // Lines are read only when shown, so hidden lines keep their last style
                    // fields.
                    m_linesVisible = (bool)lnTable[StringKey.ShowLineOption];
                    if (m_linesVisible)
                    {
                        Backbone.Services.SettingsServices.Templates.ColorOption oldLinesColorOption = this.m_linesColorOption;
                        Backbone.Services.SettingsServices.Templates.ColorOption lnOption = (Backbone.Services.SettingsServices.Templates.ColorOption)lnTable[StringKey.ColorOption];
                        Color oldLinesColor = m_linesColor;
                        if (lnOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_linesColor = (Color)lnTable[StringKey.Color];
                        else
                            m_linesColor = defColor;

                        // Colour and option changes each raise Updated independently. Switching
                        // between two options that both resolve to the default colour still counts
                        // as a change.
                        if (oldLinesColor != this.m_linesColor) Updated = true;

                        this.m_linesColorOption = lnOption;
                        if (oldLinesColorOption != this.m_linesColorOption)
                            Updated = true;

                        int oldLinesWidth = m_linesWidth;
                        m_linesWidth = (int)lnTable[StringKey.LineWidth];
                        if (oldLinesWidth != m_linesWidth)
                            Updated = true;

                        this.m_linesOption = (Backbone.Services.SettingsServices.Templates.LineSymbol)lnTable[StringKey.LineTypeOption];

                        bool oldVal = this.m_linesShowInCutaway;
                        m_linesShowInCutaway = (bool)lnTable[StringKey.ShowInCutaway];
                        if (oldVal != this.m_linesShowInCutaway) Updated = true;

                        oldVal = this.m_linesUseVirtualGrid;
                        m_linesUseVirtualGrid = (bool)lnTable[StringKey.UseVirtualGrid];
                        if (oldVal != this.m_linesUseVirtualGrid) Updated = true;

                        // Wireframe selects the frame-only outline in MakeCompileList instead of
                        // outlining every active cell.
                        bool wireVal = (bool)lnTable[StringKey.Wireframe];
                        if (wireVal != m_linesOnlyFrame)
                            Updated = true;
                        m_linesOnlyFrame = wireVal;

                        string oldLinesAttrKey = m_linesAttributeKey;
                        m_linesAttributeKey = (string)(lnColorTable[StringKey.AttributeKey]);
                        if (oldLinesAttrKey != m_linesAttributeKey)
                            Updated = true;
                        m_linesAttributeNo = (int)lnColorTable[StringKey.Attribute];
                        if (m_linesColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                            (this.m_linesAttributeKey == null || this.m_linesAttributeKey == ""))
                        {
                            this.m_linesColor = defColor;
                            this.m_linesColorOption = Backbone.Services.SettingsServices.Templates.ColorOption.Default;
                        }

                        // The lines palette is rebuilt on every pass without a change test.
                        // DrawLines uploads it as a 1D texture when lines are coloured by
                        // attribute.
                        Color[] localColorTable = (Color[])lnColorTable[StringKey.ColorTable];
                        bool stretched = (bool)lnColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType lnClrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) lnClrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        ColorTemplate linesColorTemplate = new ColorTemplate("default", lnClrTemplateType, localColorTable);
                        m_linesPalette = new PaletteGL(linesColorTemplate);
                    }

                    // Cells, slice, colormap, isolines, three-slices, time and surfaces each have
                    // optional tables. A missing table leaves that feature's fields as they were.
                    PropertyTable cellTable = (PropertyTable)styleSettingTable["/Style/Cells/General"];
                    PropertyTable cellColorTable = (PropertyTable)styleSettingTable["/Style/Cells/Colors"];
                    PropertyTable cellLegendTable = (PropertyTable)styleSettingTable["/Style/Cells/Legend"];
                    if (cellTable != null)
                    {
                        Backbone.Services.SettingsServices.Templates.ColorOption oldOption = this.m_cellsOption;
                        Backbone.Services.SettingsServices.Templates.ColorOption cellOption = (Backbone.Services.SettingsServices.Templates.ColorOption)cellTable[StringKey.ColorOption];
                        Color oldCellsColor = m_cellsColor;
                        if (cellOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_cellsColor = (Color)cellTable[StringKey.Color];
                        else
                            m_cellsColor = defColor;
                        if (oldCellsColor != m_cellsColor)
                            Updated = true;

                        this.m_cellsOption = cellOption;
                        if (oldOption != this.m_cellsOption)
                            Updated = true;

                        // Cells are hidden while three slices are shown, using the three-slice
                        // visibility from the previous pass.
                        bool oldVar = this.m_cellsVisible;

                        this.m_cellsVisible = (bool)cellTable[StringKey.ShowAllOption];
                        if (m_threeVisible) this.m_cellsVisible = false;

                        if (oldVar != this.m_cellsVisible)
                            Updated = true;

                        oldVar = this.m_showOnlyActiveCells;
                        this.m_showOnlyActiveCells = (bool)cellTable[StringKey.ShowActiveZone];
                        if (oldVar != this.m_showOnlyActiveCells)
                            Updated = true;
                        oldVar = this.m_cellsShowInCutaway;
                        this.m_cellsShowInCutaway = (bool)cellTable[StringKey.ShowInCutaway];
                        if (oldVar != this.m_cellsShowInCutaway)
                            Updated = true;

                        oldVar = this.m_cellsUseVirtualGrid;
                        this.m_cellsUseVirtualGrid = (bool)cellTable[StringKey.UseVirtualGrid];
                        if (oldVar != this.m_cellsUseVirtualGrid)
                            Updated = true;

                        oldVar = this.m_cellsShowBoundary;
                        this.m_cellsShowBoundary = (bool)cellTable[StringKey.ShowBoundary];
                        if (oldVar != this.m_cellsShowBoundary) 
                            Updated = true;

                        oldVar = this.m_cellsShowLegend;
                        this.m_cellsShowLegend = (bool)cellTable[StringKey.ShowLegend];
                        if (oldVar != this.m_cellsShowLegend) 
                            Updated = true;

                        double d_oldVar = this.m_cellsTransparency;
                        // The transparency may be stored as a boxed int or a boxed double.
                        // Unboxing a boxed int straight to double throws InvalidCastException, so
                        // the type is tested first and the int is widened.
                        Object tt = cellTable[StringKey.Transparency];
                        if (tt is int)
                        {
                            int it = (int)(tt);
                            this.m_cellsTransparency = it;
                        }
                        else
                            this.m_cellsTransparency = (double)cellTable[StringKey.Transparency];
                        if (d_oldVar != this.m_cellsTransparency) Updated = true;
                    }

                    // Colour data is read only for visible cells, so hiding cells freezes their
                    // attribute and template fields.
                    if (cellColorTable != null && m_cellsVisible)
                    {
                        string oldcellsAttrKey = m_cellsAttributeKey;
                        m_cellsAttributeKey = (string)(cellColorTable[StringKey.AttributeKey]);
                        if (oldcellsAttrKey != m_cellsAttributeKey)
                            Updated = true;
                        string oldColorFName = m_cellsColorFName;
                        m_cellsColorFName = (string)(cellColorTable[StringKey.Name]);
                        if (oldColorFName != m_cellsColorFName) Updated = true;

                        Color[] localColorTable = (Color[])cellColorTable[StringKey.ColorTable];
                        bool stretched = (bool)cellColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType clrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) clrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        float[] posArr = null;
                        if (cellColorTable[StringKey.PositionArray] is float[])
                            posArr = (float[])cellColorTable[StringKey.PositionArray];

                        ColorTemplate cellsColorTemplate = new ColorTemplate("default", clrTemplateType, localColorTable, posArr);

                        if (m_cellColorTemplate != null && !m_cellColorTemplate.TheSame(cellsColorTemplate))
                            Updated = true;

                        m_cellColorTemplate = cellsColorTemplate;

                        // Either bound may equal SettingsColor.NotDefined. MakeCellsCompileList
                        // then computes the real range from the attribute.
                        m_cellsMinValue = (double)cellColorTable[StringKey.Minimum];
                        m_cellsMaxValue = (double)cellColorTable[StringKey.Maximum];

                        // Any attribute key containing "ZONE", in any letter case, forces the
                        // global palette. The flag is written back into the stored table, so it
                        // persists and the next read sees it set.
                        if (m_cellsAttributeKey != null && m_cellsAttributeKey.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("ZONE") )
                        {
                            cellColorTable[StringKey.GlobalTemplate] = true;
                            this.m_cellsUseDefaultPalette = true;
                        }

                        // The stored flag wins, including the value forced just above. A change
                        // raises Updated.
                        bool oldVal = (bool)(cellColorTable[StringKey.GlobalTemplate]);
                        if (oldVal != this.m_cellsUseDefaultPalette)
                        {
                            this.m_cellsUseDefaultPalette = oldVal;
                            Updated = true;
                        }

                        // The palette is identified by the colour function name when present, else
                        // by the attribute key.
                        if (!Updated)
                        {
                            string nm = (m_cellsColorFName != null && m_cellsColorFName != "") ? m_cellsColorFName : m_cellsAttributeKey;
                            VerifyProjectPalette(nm, ref oldVal);
                        }
                    }

                    // Legend settings: header colour and size, text colour and size, position in
                    // percent of the view, decimals and class count. Each change raises Updated.
                    if (cellLegendTable != null)
                    {
                        Color oldCellsLegendHeaderColor = m_cellsLegendHeaderColor;
                        m_cellsLegendHeaderColor = (Color)(cellLegendTable[StringKey.Color]);
                        if (oldCellsLegendHeaderColor != m_cellsLegendHeaderColor)
                            Updated = true;

                        int oldInt = m_cellsLegendHeaderFontsize;
                        m_cellsLegendHeaderFontsize = (int)(cellLegendTable[StringKey.Size]);
                        if (oldInt != m_cellsLegendHeaderFontsize)
                            Updated = true;

                        oldCellsLegendHeaderColor = m_cellsLegendColor;
                        m_cellsLegendColor = (Color)(cellLegendTable[StringKey.FontColor]);
                        if (oldCellsLegendHeaderColor != m_cellsLegendColor)
                            Updated = true;

                        oldInt = m_cellsLegendFontsize;
                        m_cellsLegendFontsize = (int)(cellLegendTable[StringKey.FontSize]);
                        if (oldInt != m_cellsLegendFontsize) Updated = true;

                        oldInt = m_cellsLegendXpos;
                        m_cellsLegendXpos = (int)(cellLegendTable[StringKey.X]);
                        if (oldInt != m_cellsLegendXpos) Updated = true;

                        oldInt = m_cellsLegendYpos;
                        m_cellsLegendYpos = (int)(cellLegendTable[StringKey.Y]);
                        if (oldInt != m_cellsLegendYpos) Updated = true;

                        oldInt = m_cellsLegendDecimals;
                        m_cellsLegendDecimals = (int)(cellLegendTable[StringKey.NumOfDecimal]);
                        if (oldInt != m_cellsLegendDecimals) Updated = true;

                        oldInt = m_cellsLegendClasses;
                        m_cellsLegendClasses = (int)(cellLegendTable[StringKey.NumOfClass]);
                        if (oldInt != m_cellsLegendClasses) Updated = true;
                    }

                    // Cross-slice settings. Besides Updated, each change sets m_sliceUpdated so
                    // the slice can be told apart from other features.
                    PropertyTable sliceTable = (PropertyTable)styleSettingTable["/Style/Slice/General"];
                    PropertyTable sliceColorTable = (PropertyTable)styleSettingTable["/Style/Slice/Colors"];
                    PropertyTable sliceLegendTable = (PropertyTable)styleSettingTable["/Style/Slice/Legend"];
                    if (sliceTable != null)
                    {
                        // Switching the slice on or off is a change in either direction, unlike
                        // points.
                        bool oldBool = this.m_sliceVisible;
                        this.m_sliceVisible = (bool)sliceTable[StringKey.ShowAllOption];
                        if (oldBool != this.m_sliceVisible)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        Backbone.Services.SettingsServices.Templates.ColorOption oldOption = m_sliceColorOption;
                        Backbone.Services.SettingsServices.Templates.ColorOption sliceColorOption = (Backbone.Services.SettingsServices.Templates.ColorOption)sliceTable[StringKey.ColorOption];
                        m_sliceColorOption = sliceColorOption;
                        if (oldOption != m_sliceColorOption)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        Color oldColor = m_sliceColor;
                        if (sliceColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_sliceColor = (Color)(sliceTable[StringKey.Color]);
                        else
                            m_sliceColor = defColor;
                        if (oldColor != m_sliceColor)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        oldBool = this.m_sliceShowInCutaway;
                        this.m_sliceShowInCutaway = (bool)sliceTable[StringKey.ShowInCutaway];
                        if (oldBool != this.m_sliceShowInCutaway)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        Backbone.Services.SettingsServices.Templates.SliceOption oldSliceOption = m_sliceType;
                        m_sliceType = (Backbone.Services.SettingsServices.Templates.SliceOption)(sliceTable[StringKey.SliceOption]);
                        if (oldSliceOption != m_sliceType)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        oldBool = m_sliceUseVirtualGrid;
                        m_sliceUseVirtualGrid = (bool)sliceTable[StringKey.UseVirtualGrid];
                        if (oldBool != m_sliceUseVirtualGrid)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        oldBool = m_sliceWireframe;
                        m_sliceWireframe = (bool)sliceTable[StringKey.Wireframe];
                        if (m_sliceWireframe != oldBool)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        int oldInt = m_slicePlaneIndex;
                        m_slicePlaneIndex = (int)(sliceTable[StringKey.SliceNumber]);
                        if (oldInt != m_slicePlaneIndex)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        // The four plane values Ax, Ay, Az and Ad are replaced on every pass and
                        // never raise a flag by themselves.
                        m_sliceParams = new double[4];
                        m_sliceParams[0] = (double)sliceTable[StringKey.Ax];
                        m_sliceParams[1] = (double)sliceTable[StringKey.Ay];
                        m_sliceParams[2] = (double)sliceTable[StringKey.Az];
                        m_sliceParams[3] = (double)sliceTable[StringKey.Ad];

                        oldBool = m_sliceShowLegend;
                        m_sliceShowLegend = (bool)sliceTable[StringKey.ShowLegend];
                        if (oldBool != m_sliceShowLegend)
                            Updated = true;

                        double d_oldVar = this.m_sliceTransparency;
                        Object tt = sliceTable[StringKey.Transparency];
                        if (tt is int)
                        {
                            int it = (int)(tt);
                            this.m_sliceTransparency = it;
                        }
                        else
                            this.m_sliceTransparency = (double)sliceTable[StringKey.Transparency];
                        if (d_oldVar != this.m_sliceTransparency)
                            Updated = true;
                    }
                    // The slice colour table is read only while the slice is visible.
                    if (sliceColorTable != null && m_sliceVisible)
                    {
                        string oldSliceAttrKey = m_sliceAttributeKey;
                        m_sliceAttributeKey = (string)(sliceColorTable[StringKey.AttributeKey]);
                        if (oldSliceAttrKey != m_sliceAttributeKey)
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }
                        string oldColorFName = m_sliceColorFName;
                        m_sliceColorFName = (string)(sliceColorTable[StringKey.Name]);
                        if (oldColorFName != m_sliceColorFName) Updated = true;

                        this.m_sliceMinValue = (double)sliceColorTable[StringKey.Minimum];
                        this.m_sliceMaxValue = (double)sliceColorTable[StringKey.Maximum];

                        Color[] localColorTable = (Color[])sliceColorTable[StringKey.ColorTable];
                        bool stretched = (bool)sliceColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType clrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) clrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        float[] posArr = null;
                        if (sliceColorTable[StringKey.PositionArray] is float[])
                            posArr = (float[])sliceColorTable[StringKey.PositionArray];
                        ColorTemplate sliceColorTemplate = new ColorTemplate("default", clrTemplateType, localColorTable, posArr);
                        if (m_sliceColorTemplate != null && !m_sliceColorTemplate.TheSame(sliceColorTemplate))
                        {
                            Updated = true;
                            m_sliceUpdated = true;
                        }
                        m_sliceColorTemplate = sliceColorTemplate;

                        // Zone attributes force the global palette for the slice the same way as
                        // for cells, writing the flag back to the store.
                        if (m_sliceAttributeKey != null && m_sliceAttributeKey.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("ZONE"))
                        {
                            sliceColorTable[StringKey.GlobalTemplate] = true;
                            this.m_sliceUseDefaultPalette = true;
                        }

                        bool oldVal = (bool)(sliceColorTable[StringKey.GlobalTemplate]);
                        if (oldVal != this.m_sliceUseDefaultPalette)
                        {
                            this.m_sliceUseDefaultPalette = oldVal;
                            Updated = true;
                            m_sliceUpdated = true;
                        }

                        if (!Updated)
                        {
                            string nm = (m_sliceColorFName != null && m_sliceColorFName != "") ? m_sliceColorFName : m_sliceAttributeKey;
                            // The slice flag is passed by reference, so the check can mark only
                            // the slice for rebuilding.
                            VerifyProjectPalette(nm, ref m_sliceUpdated);
                        }
                    }

                    if (sliceLegendTable != null)
                    {
                        Color oldSliceLegendHeaderColor = m_sliceLegendHeaderColor;
                        m_sliceLegendHeaderColor = (Color)(sliceLegendTable[StringKey.Color]);
                        if (oldSliceLegendHeaderColor != m_sliceLegendHeaderColor)
                            Updated = true;

                        int oldInt = m_sliceLegendHeaderFontsize;
                        m_sliceLegendHeaderFontsize = (int)(sliceLegendTable[StringKey.Size]);
                        if (oldInt != m_sliceLegendHeaderFontsize)
                            Updated = true;

                        oldSliceLegendHeaderColor = m_sliceLegendColor;
                        m_sliceLegendColor = (Color)(sliceLegendTable[StringKey.FontColor]);
                        if (oldSliceLegendHeaderColor != m_sliceLegendColor)
                            Updated = true;

                        oldInt = m_sliceLegendFontsize;
                        m_sliceLegendFontsize = (int)(sliceLegendTable[StringKey.FontSize]);
                        if (oldInt != m_sliceLegendFontsize) Updated = true;

                        oldInt = m_sliceLegendXpos;
                        m_sliceLegendXpos = (int)(sliceLegendTable[StringKey.X]);
                        if (oldInt != m_sliceLegendXpos) Updated = true;

                        oldInt = m_sliceLegendYpos;
                        m_sliceLegendYpos = (int)(sliceLegendTable[StringKey.Y]);
                        if (oldInt != m_sliceLegendYpos) Updated = true;

                        oldInt = m_sliceLegendDecimals;
                        m_sliceLegendDecimals = (int)(sliceLegendTable[StringKey.NumOfDecimal]);
                        if (oldInt != m_sliceLegendDecimals) Updated = true;

                        oldInt = m_sliceLegendClasses;
                        m_sliceLegendClasses = (int)(sliceLegendTable[StringKey.NumOfClass]);
                        if (oldInt != m_sliceLegendClasses) Updated = true;
                    }

                    // Colormap settings. Changes set both Updated and m_colormapUpdated.
                    PropertyTable colormapTable = (PropertyTable)styleSettingTable["/Style/Colormap/General"];
                    PropertyTable colormapColorTable = (PropertyTable)styleSettingTable["/Style/Colormap/Colors"];
                    PropertyTable colormapLegendTable = (PropertyTable)styleSettingTable["/Style/Colormap/Legend"];
                    if (colormapTable != null)
                    {
                        bool oldBool = this.m_colormapVisible;
                        this.m_colormapVisible = (bool)colormapTable[StringKey.ShowAllOption];
                        if (oldBool != this.m_colormapVisible)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }
                        oldBool = this.m_colormapShowInCutaway;
                        this.m_colormapShowInCutaway = (bool)colormapTable[StringKey.ShowInCutaway];
                        if (oldBool != this.m_colormapShowInCutaway)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }

                        // Unlike the slice, the old and new slice options are compared before the
                        // field is replaced.
                        Backbone.Services.SettingsServices.Templates.SliceOption oldOption = this.m_colormapType;
                        Backbone.Services.SettingsServices.Templates.SliceOption sliceColorOption = (Backbone.Services.SettingsServices.Templates.SliceOption)colormapTable[StringKey.SliceOption];
                        if (oldOption != sliceColorOption)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }
                        this.m_colormapType = sliceColorOption;

                        int intOption = this.m_colormapPlaneIndex;
                        this.m_colormapPlaneIndex = (int)(colormapTable[StringKey.SliceNumber]);
                        if (intOption != m_colormapPlaneIndex)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }

                        oldBool = m_colormapUseVirtualGrid;
                        this.m_colormapUseVirtualGrid = (bool)(colormapTable[StringKey.UseVirtualGrid]);
                        if (oldBool != this.m_colormapUseVirtualGrid)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }

                        oldBool = m_colormapWireframe;
                        m_colormapWireframe = (bool)colormapTable[StringKey.Wireframe];
                        if (m_colormapWireframe != oldBool)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }

                        this.m_colormapParams = new double[4];
                        this.m_colormapParams[0] = (double)colormapTable[StringKey.Ax];
                        this.m_colormapParams[1] = (double)colormapTable[StringKey.Ay];
                        this.m_colormapParams[2] = (double)colormapTable[StringKey.Az];
                        this.m_colormapParams[3] = (double)colormapTable[StringKey.Ad];

                        // A table without a Polylines entry gives Guid.Empty. Moving between no
                        // polyline and a stored one therefore counts as a change.
                        Guid oldPolylineGuid = Guid.Empty;
                        if (colormapTable.PropertyValues.Contains(StringKey.Polylines))
                            oldPolylineGuid = (Guid)colormapTable[StringKey.Polylines];
                        if (oldPolylineGuid != this.m_polylineGuid)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }
                        m_polylineGuid = oldPolylineGuid;

                        oldBool = this.m_colormapShowLegend;
                        this.m_colormapShowLegend = (bool)colormapTable[StringKey.ShowLegend];
                        if (oldBool != this.m_colormapShowLegend) Updated = true;

                        double d_oldVar = this.m_colormapTransparency;
                        Object tt = colormapTable[StringKey.Transparency];
                        if (tt is int)
                        {
                            int it = (int)(tt);
                            this.m_colormapTransparency = it;
                        }
                        else
                            this.m_colormapTransparency = (double)colormapTable[StringKey.Transparency];
                        if (d_oldVar != this.m_colormapTransparency)
                            Updated = true;
                    }
                    // The colormap colour table is read only while the colormap is visible. No
                    // zone check applies here, so the global palette flag comes straight from the
                    // table.
                    if (colormapColorTable != null && m_colormapVisible)
                    {
                        string oldColormapAttrKey = this.m_colormapAttributeKey;
                        m_colormapAttributeKey = (string)(colormapColorTable[StringKey.AttributeKey]);
                        if (m_colormapAttributeKey != oldColormapAttrKey)
                        {
                            Updated = true;
                            m_colormapUpdated = true;
                        }
                        string oldColorFName = m_colormapColorFName;
                        m_colormapColorFName = (string)(colormapColorTable[StringKey.Name]);
                        if (oldColorFName != m_colormapColorFName) Updated = true;
                        this.m_colormapMinValue = (double)colormapColorTable[StringKey.Minimum];
                        this.m_colormapMaxValue = (double)colormapColorTable[StringKey.Maximum];

                        Color[] localColorTable = (Color[])colormapColorTable[StringKey.ColorTable];
                        bool stretched = (bool)colormapColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType clrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) clrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        float[] posArr = null;
                        if (colormapColorTable[StringKey.PositionArray] is float[])
                            posArr = (float[])colormapColorTable[StringKey.PositionArray];
                        ColorTemplate colormapColorTemplate = new ColorTemplate("default", clrTemplateType, localColorTable, posArr);
                        if (m_colormapColorTemplate != null && !m_colormapColorTemplate.TheSame(colormapColorTemplate))
                            Updated = true;
                        m_colormapColorTemplate = colormapColorTemplate;

                        bool oldVal = (bool)(colormapColorTable[StringKey.GlobalTemplate]);
                        if (oldVal != this.m_colormapUseDefaultPalette)
                        {
                            this.m_colormapUseDefaultPalette = oldVal;
                            Updated = true;
                            m_colormapUpdated = true;
                        }

                        if (!Updated)
                        {
                            string nm = (m_colormapColorFName != null && m_colormapColorFName != "") ? m_colormapColorFName : m_colormapAttributeKey;
                            // Only the colormap's own flag is passed, so the check can mark just
                            // the colormap for rebuilding.
                            VerifyProjectPalette(nm, ref m_colormapUpdated);
                        }
                    }

                    if (colormapLegendTable != null)
                    {
                        Color oldColormapLegendHeaderColor = m_colormapLegendHeaderColor;
                        m_colormapLegendHeaderColor = (Color)(colormapLegendTable[StringKey.Color]);
                        if (oldColormapLegendHeaderColor != m_colormapLegendHeaderColor)
                            Updated = true;

                        int oldInt = m_colormapLegendHeaderFontsize;
                        m_colormapLegendHeaderFontsize = (int)(colormapLegendTable[StringKey.Size]);
                        if (oldInt != m_colormapLegendHeaderFontsize)
                            Updated = true;

                        oldColormapLegendHeaderColor = m_colormapLegendColor;
                        m_colormapLegendColor = (Color)(colormapLegendTable[StringKey.FontColor]);
                        if (oldColormapLegendHeaderColor != m_colormapLegendColor)
                            Updated = true;

                        oldInt = m_colormapLegendFontsize;
                        m_colormapLegendFontsize = (int)(colormapLegendTable[StringKey.FontSize]);
                        if (oldInt != m_colormapLegendFontsize) Updated = true;

                        oldInt = m_colormapLegendXpos;
                        m_colormapLegendXpos = (int)(colormapLegendTable[StringKey.X]);
                        if (oldInt != m_colormapLegendXpos) Updated = true;

                        oldInt = m_colormapLegendYpos;
                        m_colormapLegendYpos = (int)(colormapLegendTable[StringKey.Y]);
                        if (oldInt != m_colormapLegendYpos) Updated = true;

                        oldInt = m_colormapLegendDecimals;
                        m_colormapLegendDecimals = (int)(colormapLegendTable[StringKey.NumOfDecimal]);
                        if (oldInt != m_colormapLegendDecimals) Updated = true;

                        oldInt = m_colormapLegendClasses;
                        m_colormapLegendClasses = (int)(colormapLegendTable[StringKey.NumOfClass]);
                        if (oldInt != m_colormapLegendClasses) Updated = true;
                    }

                    PropertyTable isolinesTable = (PropertyTable)styleSettingTable["/Style/Isolines/General"];
                    PropertyTable isolinesColorTable = (PropertyTable)styleSettingTable["/Style/Isolines/Colors"];
                    if (isolinesTable != null)
                    {
                        // isolines style
                        Backbone.Services.SettingsServices.Templates.ColorOption oldIsolinesColorOption = m_isolinesColorOption;
                        // Isoline colour and option use the same Color-or-default rule as the
                        // other features.
                        Backbone.Services.SettingsServices.Templates.ColorOption isolinesColorOption = (Backbone.Services.SettingsServices.Templates.ColorOption)isolinesTable[StringKey.ColorOption];
                        Color oldIsolinesColor = m_isolinesColor;
                        if (isolinesColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_isolinesColor = (Color)(isolinesTable[StringKey.Color]);
                        else
                            m_isolinesColor = defColor;
                        if (oldIsolinesColor != m_isolinesColor)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }

                        m_isolinesColorOption = isolinesColorOption;
                        if (oldIsolinesColorOption != m_isolinesColorOption) {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }

                        bool oldBool = this.m_isolinesVisible;
                        this.m_isolinesVisible = (bool)isolinesTable[StringKey.ShowAllOption];
                        if (oldBool != this.m_isolinesVisible)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }

                        // Cutaway membership for isolines is copied without a change test, because
                        // DrawObjects reads it at draw time.
                        this.m_isolinesShowInCutaway = (bool)isolinesTable[StringKey.ShowInCutaway];

                        Backbone.Services.SettingsServices.Templates.SliceOption oldVal = m_isolinesType;
                        m_isolinesType = (Backbone.Services.SettingsServices.Templates.SliceOption)(isolinesTable[StringKey.SliceOption]);
                        if (oldVal != m_isolinesType)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }

                        int oldInt = m_isolinesPlaneIndex;
                        m_isolinesPlaneIndex = (int)(isolinesTable[StringKey.SliceNumber]);
                        if (oldInt != m_isolinesPlaneIndex)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        // The four plane values default to zero and are read only when Ax is
                        // present. Ay, Az and Ad are assumed present whenever Ax is.
                        m_isolinesParams = new double[4];
                        if (isolinesTable[StringKey.Ax] != null)
                        {
                            m_isolinesParams[0] = (double)isolinesTable[StringKey.Ax];
                            m_isolinesParams[1] = (double)isolinesTable[StringKey.Ay];
                            m_isolinesParams[2] = (double)isolinesTable[StringKey.Az];
                            m_isolinesParams[3] = (double)isolinesTable[StringKey.Ad];
                        }
                        // A null old key is compared as "", so moving from no key to an empty key
                        // is not a change.
                        string oldString = (m_isolinesAttributeKey == null) ? "" : m_isolinesAttributeKey;
                        m_isolinesAttributeKey = (string)(isolinesTable[StringKey.AttributeName]);
                        if (oldString != m_isolinesAttributeKey)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        double oldDouble = m_isolinesInterval;
                        // Interval and start value set the levels when the contour count is not
                        // used, as decided in MakeIsolines.
                        m_isolinesInterval = (double)isolinesTable[StringKey.Interval];
                        if (oldDouble != m_isolinesInterval)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldDouble = m_isolinesStartValue;
                        m_isolinesStartValue = (double)isolinesTable[StringKey.StartValue];
                        if (oldDouble != m_isolinesStartValue)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        bool oldBoolVar = this.m_isolinesShowLabels;
                        // Label, contour-count, width, font size, decimals, line style and font
                        // colour changes each set both update flags.
                        this.m_isolinesShowLabels = (bool)isolinesTable[StringKey.ShowLabelOption];
                        if (oldBoolVar != this.m_isolinesShowLabels)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldBoolVar = this.m_isolinesUseNumOfContours;
                        this.m_isolinesUseNumOfContours = (bool)isolinesTable[StringKey.UseNumberOfContours];
                        if (oldBoolVar != this.m_isolinesUseNumOfContours)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldInt = this.m_isolinesLineWidth;
                        this.m_isolinesLineWidth = (int)isolinesTable[StringKey.LineWidth];
                        if (oldInt != this.m_isolinesLineWidth)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldInt = this.m_isolinesFontSize;
                        this.m_isolinesFontSize = (int)isolinesTable[StringKey.FontSize];
                        if (oldInt != this.m_isolinesFontSize)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldInt = this.m_isolinesNumOfDecimals;
                        this.m_isolinesNumOfDecimals = (int)isolinesTable[StringKey.NumOfDecimal];
                        if (oldInt != this.m_isolinesNumOfDecimals)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }

                        Backbone.Services.SettingsServices.Templates.LineSymbol oldLineStyle = this.m_isolinesLineStyle;
                        this.m_isolinesLineStyle = (Backbone.Services.SettingsServices.Templates.LineSymbol)isolinesTable[StringKey.LineTypeOption];
                        if (oldLineStyle != this.m_isolinesLineStyle)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        Color oldColor = this.m_isolinesFontColor;
                        this.m_isolinesFontColor = (Color)isolinesTable[StringKey.FontColor];
                        if (oldColor != this.m_isolinesFontColor)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldInt = this.m_isolinesNumberOfContour;
                        // A missing contour count defaults to 8 contours.
                        this.m_isolinesNumberOfContour = isolinesTable[StringKey.NumberOfContour] != null ? (int)isolinesTable[StringKey.NumberOfContour] : 8;
                        if (oldInt != this.m_isolinesNumberOfContour)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        oldDouble = this.m_isolinesStartValue;
                        this.m_isolinesStartValue = (double)isolinesTable[StringKey.StartValue];
                        this.m_isolinesNumberOfContour = isolinesTable[StringKey.NumberOfContour] != null ? (int)isolinesTable[StringKey.NumberOfContour] : 8;
                        if (oldDouble != this.m_isolinesStartValue)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        Guid oldPolylineGuid = Guid.Empty;
                        if (isolinesTable.PropertyValues.Contains(StringKey.Polylines))
                            oldPolylineGuid = (Guid)isolinesTable[StringKey.Polylines];
                        if (oldPolylineGuid != this.m_isolinesPolylinesId)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                        // A missing Polylines entry leaves Guid.Empty, as for the colormap
                        // above.
                        m_isolinesPolylinesId = oldPolylineGuid;
                    }

                    // The isolines colour table sits apart from the general table, but its
                    // virtual-grid flag is read from the general isolines table.
                    if (isolinesColorTable != null)
                    {
                        Color[] localColorTable = (Color[])isolinesColorTable[StringKey.ColorTable];
                        bool stretched = (bool)isolinesColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType clrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) clrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        ColorTemplate isolinesColorTemplate = new ColorTemplate("default", clrTemplateType, localColorTable);
                        if (m_isolinesColorTemplate != null && !m_isolinesColorTemplate.TheSame(isolinesColorTemplate))
                            Updated = true;
                        m_isolinesColorTemplate = isolinesColorTemplate;

                        bool oldVal = this.m_isolinesUseVirtualGrid;
                        this.m_isolinesUseVirtualGrid = (bool)isolinesTable[StringKey.UseVirtualGrid];
                        if (oldVal != this.m_isolinesUseVirtualGrid)
                        {
                            Updated = true;
                            m_isolinesUpdated = true;
                        }
                    }

                    // Three orthogonal slices: a general table, colours, an embedded isolines
                    // table and a legend.
                    PropertyTable threeTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/General"];
                    PropertyTable threeColorTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Colors"];
                    PropertyTable threeIsolinesTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Isolines"];
                    PropertyTable threeLegendTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Legend"];

                    // These change markers are cleared on every pass, so MakeThreeSlice sees only
                    // what changed in this pass.
                    m_threeUpdated = false;
                    m_threeUpdatedIndexes = 0;
                    m_threeUpdatedIso = false;

                    if (threeTable != null)
                    {
                        Backbone.Services.SettingsServices.Templates.ColorOption oldThreeColorOption = m_threeColorOption;
                        Backbone.Services.SettingsServices.Templates.ColorOption threeColorOption = (Backbone.Services.SettingsServices.Templates.ColorOption)threeTable[StringKey.ColorOption];
                        Color oldThreeColor = m_threeColor;
                        if (threeColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Color)
                            m_threeColor = (Color)(threeTable[StringKey.Color]);
                        else
                            m_threeColor = defColor;
                        // A colour change raises Updated but not m_threeUpdated.
                        if (oldThreeColor != m_threeColor)
                            Updated = true;

                        m_threeColorOption = threeColorOption;
                        if (oldThreeColorOption != m_threeColorOption)
                        {
                            Updated = true;
                            m_threeUpdated = true;
                        }

                        bool oldBool = this.m_threeVisible;
                        this.m_threeVisible = (bool)threeTable[StringKey.ShowAllOption];
                        if (oldBool != this.m_threeVisible)
                        {
                            Updated = true;
                        }

                        this.m_threeShowInCutaway = (bool)threeTable[StringKey.ShowInCutaway];

                        // m_threeUpdatedIndexes is a bit set: layer adds 1, row adds 2, column
                        // adds 4. If layer and column both change, it becomes 5. MakeThreeSlice
                        // updates a single plane in place only for 1, 2 or 4, so 5 leads to a full
                        // rebuild.
                        int oldInt = m_threeLayer;
                        m_threeLayer = (int)(threeTable[StringKey.Layer]);
                        if (m_threeLayer != oldInt)
                        {
                            m_threeUpdatedIndexes++;
                            m_threeUpdated = true;
                            Updated = true;
                        }

                        oldInt = m_threeRow;
                        m_threeRow = (int)(threeTable[StringKey.Row]);
                        if (m_threeRow != oldInt)
                        {
                            m_threeUpdatedIndexes += 2;
                            m_threeUpdated = true;
                            Updated = true;
                        }

                        oldInt = m_threeColumn;
                        m_threeColumn = (int)(threeTable[StringKey.Column]);
                        if (m_threeColumn != oldInt)
                        {
                            m_threeUpdatedIndexes += 4;
                            m_threeUpdated = true;
                            Updated = true;
                        }

                        oldBool = this.m_threeUseVirtualGrid;
                        this.m_threeUseVirtualGrid = (bool)threeTable[StringKey.UseVirtualGrid];
                        if (oldBool != this.m_threeUseVirtualGrid)
                        {
                            Updated = true;
                            m_threeUpdated = true;
                        }

                        // Wireframe and isoline display are copied without raising flags.
                        // MakeThreeSlice pushes them onto the existing slices on each build pass.
                        oldBool = this.m_threeWireframe;
                        this.m_threeWireframe = (bool)threeTable[StringKey.Wireframe];
                        oldBool = this.m_threeShowIsolines;
                        this.m_threeShowIsolines = (bool)threeTable[StringKey.ShowIsolines];

                        oldBool = this.m_threeShowLegend;
                        this.m_threeShowLegend = (bool)threeTable[StringKey.ShowLegend];
                        if (oldBool != this.m_threeShowLegend) Updated = true;

                        string oldString = m_threePresentation;
                        // Presentation is a string, compared by value; the field starts as
                        // "Cells".
                        this.m_threePresentation = (string)(threeTable[StringKey.Presentation]);
                        if (oldString != m_threePresentation) Updated = true;
                    }

                    // The three-slice colour table is read whether the slices are visible or not.
                    if (threeColorTable != null)
                    {
                        ColorSettings3D threeColorSettings = new ColorSettings3D();

                        string oldThreeAttrKey = m_threeAttributeKey;
                        m_threeAttributeKey = (string)(threeColorTable[StringKey.AttributeKey]);
                        if (oldThreeAttrKey != m_threeAttributeKey)
                            Updated = true;
                        string oldColorFName = m_threeColorFName;
                        m_threeColorFName = (string)(threeColorTable[StringKey.Name]);
                        if (oldColorFName != m_threeColorFName) Updated = true;

                        this.m_threeMinValue = (double)threeColorTable[StringKey.Minimum];
                        this.m_threeMaxValue = (double)threeColorTable[StringKey.Maximum];

                        Color[] localColorTable = (Color[])threeColorTable[StringKey.ColorTable];
                        bool stretched = (bool)threeColorTable[StringKey.Stretched];
                        ColorTemplate.ColorTemplateType clrTemplateType = ColorTemplate.ColorTemplateType.Step;
                        if (stretched) clrTemplateType = ColorTemplate.ColorTemplateType.Stretch;
                        float[] posArr = null;
                        if (threeColorTable[StringKey.PositionArray] is float[])
                            posArr = (float[])threeColorTable[StringKey.PositionArray];
                        ColorTemplate threeColorTemplate = new ColorTemplate("default", clrTemplateType, localColorTable, posArr);
                        if (m_threeColorTemplate != null && !m_threeColorTemplate.TheSame(threeColorTemplate))
                            Updated = true;
                        m_threeColorTemplate = threeColorTemplate;

                        // Zone attributes force the global palette here too, with the flag written
                        // back to the store.
                        if (m_threeAttributeKey != null && m_threeAttributeKey.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("ZONE"))
                        {
                            threeColorTable[StringKey.GlobalTemplate] = true;
                            this.m_threeUseDefaultPalette = true;
                        }

                        bool oldVal = (bool)(threeColorTable[StringKey.GlobalTemplate]);
                        if (oldVal != this.m_threeUseDefaultPalette)
                        {
                            this.m_threeUseDefaultPalette = oldVal;
                            Updated = true;
                        }

                        // When nothing else has changed, the palette check's result becomes
                        // Updated itself.
                        if (!Updated)
                        {
                            bool updateValue = false;
                            VerifyProjectPalette(this.m_threeAttributeKey, ref updateValue);
                            Updated = updateValue;
                        }
                    }

                    if (threeLegendTable != null)
                    {
                        Color oldThreeLegendHdColor = m_threeLegendHeaderColor;
                        m_threeLegendHeaderColor = (Color)(threeLegendTable[StringKey.Color]);
                        if (oldThreeLegendHdColor != m_threeLegendHeaderColor) 
                            Updated = true;

                        int oldInt = m_threeLegendHeaderFontsize;
                        m_threeLegendHeaderFontsize = (int)(threeLegendTable[StringKey.Size]);
                        if (oldInt != m_threeLegendHeaderFontsize) 
                            Updated = true;

                        oldThreeLegendHdColor = m_threeLegendColor;
                        m_threeLegendColor = (Color)(threeLegendTable[StringKey.FontColor]);
                        if (oldThreeLegendHdColor != m_threeLegendColor) 
                            Updated = true;

                        oldInt = m_threeLegendFontsize;
                        m_threeLegendFontsize = (int)(threeLegendTable[StringKey.FontSize]);
                        if (oldInt != m_threeLegendFontsize) Updated = true;

                        oldInt = m_threeLegendXpos;
                        m_threeLegendXpos = (int)(threeLegendTable[StringKey.X]);
                        if (oldInt != m_threeLegendXpos) Updated = true;

                        oldInt = m_threeLegendYpos;
                        m_threeLegendYpos = (int)(threeLegendTable[StringKey.Y]);
                        if (oldInt != m_threeLegendYpos) Updated = true;

                        oldInt = m_threeLegendDecimals;
                        m_threeLegendDecimals = (int)(threeLegendTable[StringKey.NumOfDecimal]);
                        if (oldInt != m_threeLegendDecimals) Updated = true;

                        oldInt = m_threeLegendClasses;
                        m_threeLegendClasses = (int)(threeLegendTable[StringKey.NumOfClass]);
                        if (oldInt != m_threeLegendClasses) Updated = true;
                    }

                    if (threeIsolinesTable != null)
                    {
                        bool isIsolinesChanged = false;
                        // The first time this is seen, the whole isoline table is stored and
                        // counts as a change. Later passes compare it entry by entry against the
                        // values stored on the previous pass.
                        if (this.m_threeIsolinesProperties == null)
                        {
                            Updated = true;
                        }
                        else
                        {
                            // Iterates the keys of the previous table and compares each snapshot
                            // value with the value in the new table. A key that is only in the new
                            // table is not compared.
                            foreach (string key in this.m_threeIsolinesProperties.PropertyValues.Keys)
                            {
                                object storedValue;
                                if (!m_threeProperties.TryGetValue(key, out storedValue) || !object.Equals(storedValue, threeIsolinesTable[key]))
                                    isIsolinesChanged = true;
                            }
                            if (isIsolinesChanged)
                                Updated = isIsolinesChanged;
                        }
                        // The table reference and a snapshot of its values are both kept. The
                        // slices receive the reference, and the next pass compares against the
                        // snapshot.
                        this.m_threeIsolinesProperties = threeIsolinesTable;
                        StoreThreeIsolinesValues(threeIsolinesTable);
                    }

                    // time
                    PropertyTable timeTable = (PropertyTable)styleSettingTable["/Style/Time/General"];
                    // The current time drives time-dependent attributes. A change sets
                    // m_timeUpdated, so builders that check it rebuild even when no style value
                    // changed.
                    if (timeTable != null)
                    {
                        double newTime = ((double)timeTable[StringKey.CurrentTime]);
                        if (this.m_currentTime != newTime)
                        {
                            this.m_currentTime = newTime;
                            Updated = true;
                            m_timeUpdated = true;
                        }

                        // The label is created on first use with a 28-point Arial font. Its
                        // visibility, size and colour are then refreshed on every pass.
                        if (m_timeLabel == null) m_timeLabel = new DirectLabel3D(new DirectFont3D("Arial", 28, FontStyle.Regular), 28f, ViewerId);
                        m_timeLabel.Visible = (bool)timeTable[StringKey.ShowTimeLabel];
                        m_timeLabel.Size = (int)timeTable[StringKey.FontSize];
                        m_timeLabel.Color = new ColorGL((Color)timeTable[StringKey.FontColor]);
                        double startTime = 0;
                        // The plugin, when it is a time service, is moved to the same time so the
                        // attributes it serves match the label.
                        if (this.m_refObject is ITimeService)
                            (this.m_refObject as ITimeService).CurrentTime = new org.OpenMI.Backbone.TimeStamp(newTime);

                        if ((bool)timeTable[StringKey.TimeFormatIsDate])
                        {
                            // Times flagged as dates are modified Julian day numbers, converted to
                            // a Gregorian date. The label shows the current culture's short date
                            // format ("d").
                            DateTime dt = org.OpenMI.DevelopmentSupport.CalendarConverter.ModifiedJulian2Gregorian(newTime);
                            m_timeLabel.Text = "Time:" + dt.ToString("d");
                        }
                        else
                        {
                            // Otherwise the raw number is shown with one decimal. For example,
                            // 12.345 gives "Time:12.3", since startTime is 0.
                            m_timeLabel.Text = "Time:" + (newTime - startTime).ToString("f1");
                        }
                    }

                    PropertyTable isosurfacesTable = (PropertyTable)styleSettingTable["/Style/Surfaces/General"];
                    if (isosurfacesTable != null)
                    {
                        // Isosurface visibility and legend flags are set here. UpdateIsosurfaces
                        // then matches the stored surface list against m_Surfaces.
                        m_showIsosurfaces = (bool)isosurfacesTable[StringKey.ShowIsosurfaces];
                        m_isosurfacesShowLegend = (bool)isosurfacesTable[StringKey.ShowLegend];
                        UpdateIsosurfaces(isosurfacesTable);
                    }
                }
            }
        }

        #region GridArray3D privates

        /// <summary>
        /// Set by Register and cleared by Unregister. Its presence together with m_registered
        /// guards unsubscribing.
        /// </summary>
        private IMessageBus m_message_bus;

        /// <summary>
        /// Start as an inverted range set in every constructor.
        /// </summary>
        private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();
        /// <summary>
        /// One array per value description returned by the geometry selector. Update appends to it
        /// each time it runs, and the first entry drives the current value range.
        /// </summary>
        private List<IArray3D<double>> m_GridedValues = new List<IArray3D<double>>();
        /// <summary>
        /// Value descriptions, in the same order as m_GridedValues.
        /// </summary>
        private List<CFValueDescr> m_CFValues = new List<CFValueDescr>();
        private IArray3D<double> m_currentCFV = null;
        private List<GridArray3D> m_childs = new List<GridArray3D>();
        /// <summary>
        /// Index of this grid among its parent's children. It stays -1 for a root grid, and
        /// MakeSlice passes -1 unless m_isChild is set.
        /// </summary>
        private int m_childNo = -1;

        private List<GridArrayStyle> m_Styles = new List<GridArrayStyle>();
        /// <summary>
        /// Live isosurfaces, matched against the settings by their Name, which has the form
        /// "attribute = value".
        /// </summary>
        private List<IsoSurface> m_Surfaces = new List<IsoSurface>();

        /// <summary>
        /// The slice and colormap objects below are rebuilt by MakeSlice and MakeColormap and drawn
        /// by DrawCross and DrawColormap.
        /// </summary>
        private GridSlice m_slice = null;
        private bool m_sliceVisible = false;
        private bool m_sliceUpdated = false;
        private SpecialSliceSurface m_colorMap = null;
        private SurfaceOnPolylines m_colormapOnLines = null;
        private bool m_colormapVisible = false;
        private bool m_colormapUpdated = false;
        private GridIsolines m_isolines = null;
        private bool m_isolinesVisible = false;
        private bool m_isolinesUpdated = false;
        /// <summary>
        /// GL display list ids. Zero means no list has been allocated yet, and the builders then
        /// call GenLists once and reuse the id.
        /// </summary>
        private uint m_pointsCompileList = 0;
        private uint m_linesCompileList = 0;

        /// <summary>
        /// Cleared for child grids and replaced by the stored ShowIsosurfaces flag whenever the
        /// surfaces table is read.
        /// </summary>
        private bool m_showIsosurfaces = true;

        /// <summary>
        /// Node coordinates, indexed [k, j, i]: dimension 2 has m_nX entries, dimension 1 m_nY and
        /// dimension 0 m_nZ.
        /// </summary>
        private IArray3D<double> m_XValue;
        private IArray3D<double> m_YValue;
        private IArray3D<double> m_ZValue;
        /// <summary>
        /// Active flag per node. Inactive nodes are skipped by the value range, the cell outlines
        /// and, optionally, the filled cells.
        /// </summary>
        private IArray3D<bool> m_ActiveValue;

        /// <summary>
        /// The first gridded value and its range over active nodes, clamped to the array's own
        /// MinValue and MaxValue.
        /// </summary>
        private IArray3D<double> m_currCFValue;
        private Double m_currMinCFValue;
        private Double m_currMaxCFValue;

        /// <summary>
        /// Node counts along dimensions 2, 1 and 0, set by Update.
        /// </summary>
        private int m_nX;
        private int m_nY;
        private int m_nZ;
        private uint m_gridSurfaceCompileList = 0;

        private ColorTemplate m_colorTemplate;
        private Palette m_palette;
        /// <summary>
        /// Grid supplied by the IGrid3D constructor. Used only when there is no plugin object.
        /// </summary>
        private IGrid3D<double> m_grid;
        /// <summary>
        /// Set when UpdateSettings finds a single sub-element. Child grids skip three slices and
        /// are limited by VerifyChildGridProperties.
        /// </summary>
        private bool m_isChild;

        bool m_sliceShowInCutaway;
        Backbone.Services.SettingsServices.Templates.ColorOption m_sliceColorOption;
        Color m_sliceColor;
        string m_sliceAttributeKey;
        /// <summary>
        /// Four plane values copied from the slice table. They are not used by MakeSlice in this
        /// file.
        /// </summary>
        double[] m_sliceParams;

        Backbone.Services.SettingsServices.Templates.SliceOption m_sliceType;
        int m_slicePlaneIndex;

        ColorTemplate m_sliceColorTemplate;
        uint m_sliceCompileList = 0;
        bool m_sliceWireframe;
        bool m_sliceUseDefaultPalette;
        bool m_sliceShowLegend;
        DirectLegend3D m_sliceLegend;
        Color m_sliceLegendHeaderColor;
        int m_sliceLegendHeaderFontsize;
        Color m_sliceLegendColor;
        int m_sliceLegendFontsize;
        int m_sliceLegendXpos;
        int m_sliceLegendYpos;
        int m_sliceLegendDecimals;
        int m_sliceLegendClasses;
        string m_sliceColorFName;
        double m_sliceMinValue;  
        double m_sliceMaxValue;  
        double m_sliceTransparency;

        bool m_colormapShowInCutaway;
        string m_colormapAttributeKey;
        double[] m_colormapParams;
        Backbone.Services.SettingsServices.Templates.SliceOption m_colormapType;
        int m_colormapPlaneIndex;

        ColorTemplate m_colormapColorTemplate;
        uint m_colormapCompileList = 0;
        bool m_colormapUseVirtualGrid;

        /// <summary>
        /// Polyline object for the colormap. Guid.Empty when the table has none.
        /// </summary>
        Guid m_polylineGuid;

        bool m_colormapWireframe;
        bool m_colormapUseDefaultPalette;
        bool m_colormapShowLegend;
        Color m_colormapColor;
        DirectLegend3D m_colormapLegend;
        Color m_colormapLegendHeaderColor;
        int m_colormapLegendHeaderFontsize;
        Color m_colormapLegendColor;
        int m_colormapLegendFontsize;
        int m_colormapLegendXpos;
        int m_colormapLegendYpos;
        int m_colormapLegendDecimals;
        int m_colormapLegendClasses;
        string m_colormapColorFName;
        double m_colormapMinValue;
        double m_colormapMaxValue;
        double m_colormapTransparency;

        bool m_isolinesShowInCutaway;
        string m_isolinesAttributeKey;
        double[] m_isolinesParams;
        Backbone.Services.SettingsServices.Templates.SliceOption m_isolinesType;
        int m_isolinesPlaneIndex;

        ColorTemplate m_isolinesColorTemplate;
        uint m_isolinesCompileList = 0;
        int m_isolinesNumberOfContour;

        Color m_isolinesColor;
        Backbone.Services.SettingsServices.Templates.ColorOption m_isolinesColorOption;
        Guid m_isolinesPolylinesId;
        bool m_isolinesShowLabels;
        bool m_isolinesUseNumOfContours;
        double m_isolinesStartValue;
        double m_isolinesInterval;
        Backbone.Services.SettingsServices.Templates.LineSymbol m_isolinesLineStyle;
        int m_isolinesLineWidth;
        int m_isolinesFontSize;
        Color m_isolinesFontColor;
        int m_isolinesNumOfDecimals;

        private bool m_pointsVisible;
        private bool m_linesVisible;

        Color m_pointsColor;
        Color m_linesColor;
        int m_linesWidth;
        int m_pointSize;
        int m_pointsAttributeNo;
        int m_linesAttributeNo;
        Backbone.Services.SettingsServices.Templates.PointSymbol m_pointStyle;

        byte[] m_pointsBitmapGL;
        Backbone.Services.SettingsServices.Templates.ColorOption m_pointsColorOption;
        Backbone.Services.SettingsServices.Templates.ColorOption m_linesColorOption;
        Backbone.Services.SettingsServices.Templates.LineSymbol m_linesOption;

        bool m_pointsUseVirtualGrid;
        bool m_linesUseVirtualGrid;
        bool m_cellsUseVirtualGrid;
        bool m_sliceUseVirtualGrid;
        bool m_isolinesUseVirtualGrid;

        string m_pointsAttributeKey;
        string m_linesAttributeKey;
        bool m_linesShowInCutaway;
        bool m_pointsShowInCutaway;
        bool m_cellsShowInCutaway;

        bool m_linesOnlyFrame;

        bool m_pointsUseDefaultPalette;
        bool m_isosurfacesUseVirtualGrid;
        bool m_isosurfacesShowLegend;

        /// <summary>
        /// Makes Register run only once until Unregister clears it.
        /// </summary>
        private bool m_registered = false;
        /// <summary>
        /// Built from the lines colour table in UpdateSettings and uploaded by DrawLines as a 1D
        /// texture for attribute colouring.
        /// </summary>
        private PaletteGL m_linesPalette;

        private bool m_cellsVisible = false;
        private ColorTemplate m_cellColorTemplate = null;
        private String m_cellsAttributeKey = "";
        Backbone.Services.SettingsServices.Templates.ColorOption m_cellsOption = Backbone.Services.SettingsServices.Templates.ColorOption.Default;
        private bool m_showOnlyActiveCells = false;
        private Color m_cellsColor = System.Drawing.Color.Wheat;
        ColorTemplate m_pointsTemplate;

        double m_currentTime;

        bool m_cellsUseDefaultPalette;
        bool m_cellsShowLegend;
        bool m_cellsShowBoundary;
        DirectLegend3D m_cellsLegend;
        Color m_cellsLegendHeaderColor;
        int m_cellsLegendHeaderFontsize;
        Color m_cellsLegendColor;
        int m_cellsLegendFontsize;
        int m_cellsLegendXpos;
        int m_cellsLegendYpos;
        int m_cellsLegendDecimals;
        int m_cellsLegendClasses;
        string m_cellsColorFName;
        double m_cellsMinValue;  
        double m_cellsMaxValue; 
        double m_cellsTransparency;

        TriSlices m_threeSlices;
        Backbone.Services.SettingsServices.Templates.ColorOption m_threeColorOption;
        Color m_threeColor;
        bool m_threeShowInCutaway;

        /// <summary>
        /// Also hides points and cells in UpdateSettings, one pass late.
        /// </summary>
        bool m_threeVisible = false;

        /// <summary>
        /// The indexes of the three slice planes, starting at 1 and replaced from the three-slice
        /// table.
        /// </summary>
        int m_threeColumn = 1;
        int m_threeRow = 1;
        int m_threeLayer = 1;

        string m_threeAttributeKey = "";
        bool m_threeWireframe;
        bool m_threeShowIsolines;
        /// <summary>
        /// This holds the last isoline table that was applied. Its values are copied into
        /// m_threeProperties, which new tables are compared against to detect changes.
        /// </summary>
        PropertyTable m_threeIsolinesProperties = null;
        string m_threePresentation = "Cells";
        bool m_threeShowLegend;
        private DirectLegend3D m_threeLegend;
        private uint m_threeCompileList = 0;
        private ColorTemplate m_threeColorTemplate;
        private bool m_threeUseDefaultPalette;
        /// <summary>
        /// Virtual grid settings passed to TriSlices. Only the flag is replaced from settings.
        /// </summary>
        string m_threeGridType = "Virtual grid";
        int m_threeVirtualGridSize = 50;
        bool m_threeUseVirtualGrid = true;
        /// <summary>
        /// Snapshot of the last three-slice isolines table, filled by StoreThreeIsolinesValues.
        /// UpdateSettings compares new tables against it.
        /// </summary>
        Dictionary<string, Object> m_threeProperties = new Dictionary<string, Object>();
        /// <summary>
        /// Bit set of changed slice indexes: 1 layer, 2 row, 4 column. Reset on each settings pass.
        /// </summary>
        int m_threeUpdatedIndexes = 0;
        bool m_threeUpdatedIso = false;
        bool m_threeUpdated = false;

        Color m_threeLegendColor;
        int m_threeLegendFontsize;
        Color m_threeLegendHeaderColor;
        int m_threeLegendHeaderFontsize;
        int m_threeLegendXpos;
        int m_threeLegendYpos;
        int m_threeLegendDecimals;
        int m_threeLegendClasses;
        /// <summary>
        /// Start as the widest double range until the colour table supplies bounds.
        /// </summary>
        double m_threeMinValue = double.MinValue;  
        double m_threeMaxValue = double.MaxValue;
        string m_threeColorFName;

        /// <summary>
        /// Resampled copy of the grid whose size follows Utilities.GetDefaultVirtualGridSize. It is
        /// rebuilt whenever that size differs and is used by every feature that has its
        /// UseVirtualGrid flag set.
        /// </summary>
        private VGrid m_virtGrid = null;
        /// <summary>
        /// Starts true so that the first MakeCompileList builds time-dependent features even when
        /// Updated is false. Cleared at the end of each MakeCompileList.
        /// </summary>
        private bool m_timeUpdated = true;

        /// <summary>
        /// Filled-cell vertex, normal and RGBA arrays built by MakeCellsCompileList. The number is
        /// a vertex count, one third of the float count.
        /// </summary>
        float[] m_gridCellsVertices;
        float[] m_gridCellsNormals;
        float[] m_gridCellsColors;
        int m_gridCellsNumber;

        /// <summary>
        /// Outline vertices built by MakeCompileList and drawn by DrawLines as GL_LINES. The number
        /// counts vertices.
        /// </summary>
        float[] m_gridLines;
        int m_gridLinesNumber;
        DirectLabel3D m_timeLabel;

        /// <summary>
        /// Switches off cells, lines and points both in the stored style tables and in the fields.
        /// A later UpdateSettings then reads the same hidden state back instead of turning them on
        /// again. Returns early when the plugin has no settings object.
        /// </summary>
        private void SetCellsInvisible(View3D view)
        {
            Backbone.Services.SettingsServices.ObjectSettings objSettings;
            try
            {
                objSettings = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
            }
            catch (NullReferenceException)
            {
                return;
            }

            Backbone.Services.SettingsServices.ExternalSettings exSettings = objSettings.GetExternalSettings(ViewerId);
            PropertyTable styleSettingTable = exSettings.Value.GetByPath(StringKey.Path_Style);

            PropertyTable cellTable = (PropertyTable)styleSettingTable["/Style/Cells/General"];
            // Both cell visibility keys are cleared in the cells table.
            cellTable[StringKey.ShowAllOption] = false;
            cellTable[StringKey.ShowVerticeOption] = false;
            m_cellsVisible = (bool)cellTable[StringKey.ShowAllOption];

            PropertyTable lnTable = (PropertyTable)styleSettingTable["/Style/Lines/General"];
            lnTable[StringKey.ShowLineOption] = false;
            m_linesVisible = (bool)lnTable[StringKey.ShowLineOption];

            PropertyTable pntTable = (PropertyTable)styleSettingTable["/Style/Vertices/General"];
            pntTable[StringKey.ShowAllOption] = false;
            m_pointsVisible = (bool)pntTable[StringKey.ShowAllOption];

        }

        /// <summary>
        /// Stores a new attribute in the three-slice colour table. Zone attributes use the global
        /// palette. Any other attribute gets the render service's "Default" template colours,
        /// evenly spaced and stretched.
        /// </summary>
        private void MakeAttributeSettings(string newAttrName, PropertyTable tableTriColor)
        {
            tableTriColor[StringKey.AttributeKey] = newAttrName;

            bool isZoneAttribute = false;
            if (newAttrName != null && newAttrName.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("ZONE"))
            {
                tableTriColor[StringKey.GlobalTemplate] = true;
                isZoneAttribute = true;
            }
            else tableTriColor[StringKey.GlobalTemplate] = false;

            if (!isZoneAttribute)
            {
                SortedList<String, ColorTemplate> colorTemplates = Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates;
                ColorTemplate template = colorTemplates["Default"];

                Color[] colorTable = template.ColorTable.Values.ToArray();
                float[] posArr = new float[colorTable.Length];
                for (int i = 0; i < colorTable.Length; i++)
                    posArr[i] = 1f * i / (colorTable.Length - 1);
                tableTriColor[StringKey.PositionArray] = posArr;

                tableTriColor[StringKey.ColorTable] = colorTable;
                tableTriColor[StringKey.Stretched] = true;
            }
        }

        /// <summary>
        /// Applies three-slice and time changes from a name-to-value dictionary by writing them
        /// into the viewer's stored style tables. The closing Update then reads them back through
        /// UpdateSettings and rebuilds. Nothing happens without a view or settings object.
        /// </summary>
        public void SetGridIndexes(System.Collections.Generic.Dictionary<string, Object> pars)
        {
            Object obj = View3D.GetByGuid(ViewerId);
            if (obj as View3D == null) return;
            Backbone.Services.SettingsServices.ObjectSettings objSettings;
            try
            {
                objSettings = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
            }
            catch (NullReferenceException)
            {
                return;
            }

            Backbone.Services.SettingsServices.ExternalSettings exSettings = objSettings.GetExternalSettings(ViewerId);
            PropertyTable styleSettingTable = exSettings.Value.GetByPath(StringKey.Path_Style);
            PropertyTable TriSlicesTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/General"];
            PropertyTable tableTriColor = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Colors"];
            PropertyTable timeTable = (PropertyTable)styleSettingTable["/Style/Time/General"];

            View3D view = obj as View3D;
            view.RenderingContext.MakeCurrent();

            // "Init" hides cells, lines and points, and switches three slices to attribute
            // colouring before the other keys are applied.
            if (pars.ContainsKey("Init"))
            {
                SetCellsInvisible(view);

                TriSlicesTable[StringKey.ColorOption] = Backbone.Services.SettingsServices.Templates.ColorOption.Attribute;
            }
            // Three slices are switched on at every call. Only a "ShowGrid" of false combined with
            // wireframe turns them off again.
            TriSlicesTable[StringKey.ShowAllOption] = true;
            bool showGrid = true;

            // Keys are applied in the dictionary's order; a key that no case matches is ignored.
            foreach (string key in pars.Keys)
            {
                switch (key)
                {
                    // The current time goes into the time table. UpdateSettings then updates the
                    // label and the plugin's time.
                    case "CurrentDate":
                        double time = (double)pars["CurrentDate"];
                        timeTable[StringKey.CurrentTime] = time;
                        this.Updated = true;
                        break;
                    case "Layer":
                        // The case labels are literal names, while the values are read through the
                        // matching StringKey constants.
                        int layer = (int)pars[StringKey.Layer];
                        TriSlicesTable[StringKey.Layer] = layer;
                        this.Updated = true;
                        break; 
                    case "Row":
                        int row = (int)pars[StringKey.Row];
                        TriSlicesTable[StringKey.Row] = row;
                        this.Updated = true;
                        break;
                    case "Column":
                        int column = (int)pars[StringKey.Column];
                        TriSlicesTable[StringKey.Column] = column;
                        this.Updated = true;
                        break; 
                    case "ShowIsolines":
                        bool bVal = (bool)pars[StringKey.ShowIsolines];
                        TriSlicesTable[StringKey.ShowIsolines] = bVal;
                        this.Updated = true;
                        break; 
                    case "Wireframe":
                        bool bWire = (bool)pars[StringKey.Wireframe];
                        TriSlicesTable[StringKey.Wireframe] = bWire;
                        this.Updated = true;
                        break; 
                    case "AttributeKey":
                        // The attribute's colour table and palette flag are rebuilt by
                        // MakeAttributeSettings. The writes that follow repeat the same key and
                        // zone rule.
                        string key1 = (string)(pars[StringKey.AttributeKey]);

                        MakeAttributeSettings(key1, tableTriColor);
                        tableTriColor[StringKey.AttributeKey] = key1;

                        if (key1 != null && key1.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("ZONE"))
                            tableTriColor[StringKey.GlobalTemplate] = true;
                        else tableTriColor[StringKey.GlobalTemplate] = false;
                        this.Updated = true;
                        break; 
                    case "Presentation":
                        string key3 = (string)(pars[StringKey.Presentation]);
                        TriSlicesTable[StringKey.Presentation] = key3;
                        this.Updated = true;
                        break; 
                    case "GridType":
                        string key2 = (string)(pars["GridType"]);
                        // Only the exact, case-sensitive text "Virtual Grid" selects the virtual
                        // grid. Any other text selects the real grid.
                        TriSlicesTable[StringKey.UseVirtualGrid] = (key2 == "Virtual Grid");
                        this.Updated = true;
                        break; 
                    case "ShowGrid":
                        showGrid = (bool)(pars["ShowGrid"]);
                        // Hiding the grid turns the slices off only in wireframe mode. Filled
                        // slices stay visible.
                        if (!showGrid)
                        {
                            if ((bool)TriSlicesTable[StringKey.Wireframe])
                            {
                                TriSlicesTable[StringKey.ShowAllOption] = showGrid;
                                this.Updated = true;
                            }
                        }

                        break; 
                }
            }
            // Update re-reads the arrays and settings, then rebuilds whatever changed.
            this.Update();
        }

        /// <summary>
        /// Moves the plugin to the given time and stores the time in this viewer's time table. The
        /// rebuild happens on the next Update, which reads the time back through UpdateSettings.
        /// </summary>
        public override void SetTime(double time)
        {
            if (m_refObject != null && m_refObject is ITimeService)
            {
                (m_refObject as ITimeService).CurrentTime = new org.OpenMI.Backbone.TimeStamp(time);
            }

            var objSettings = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
            // No settings object means there is no time table to write, so only the plugin's time
            // has been changed.
            if (objSettings == null) return;
            Backbone.Services.SettingsServices.ExternalSettings exSettings = objSettings.GetExternalSettings(ViewerId);
            PropertyTable styleSettingTable = exSettings.Value.GetByPath(StringKey.Path_Style);

            PropertyTable timeTable = (PropertyTable)styleSettingTable["/Style/Time/General"];
            if (timeTable != null)
            {
                timeTable[StringKey.CurrentTime] = time;

                this.Updated = true;
                // Marks time-dependent features for rebuilding on the next MakeCompileList, even
                // if no other setting changes.
                m_timeUpdated = true;
            }
        }

        private bool VerifyProjectPalette()
        {
            return true;
        }

        /// <summary>
        /// Replaces the snapshot with the table's current entries. UpdateSettings compares the next
        /// table against these values rather than against the table object itself.
        /// </summary>
        private void StoreThreeIsolinesValues(PropertyTable table)
        {
            m_threeProperties.Clear();
            foreach (string key in table.PropertyValues.Keys)
                m_threeProperties[key] = table[key];
        }

        /// <summary>
        /// Adds default tables to a style table that lacks them: the three-slice general, colour,
        /// isoline and legend tables, and the legend tables for colormap, slice and cells. Tables
        /// already present are left unchanged.
        /// </summary>
        private void VerifyStyleSettingTable(PropertyTable styleSettingTable)
        {
            PropertyTable TriSlicesTable = (PropertyTable)styleSettingTable["/Style/ThreeSlices/General"];
            PropertyTable tableTriColor = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Colors"];
            PropertyTable tableTriIsolines = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Isolines"];
            PropertyTable tableTriLegend = (PropertyTable)styleSettingTable["/Style/ThreeSlices/Legend"];

            if( TriSlicesTable == null )
            {
                string strTriSlicesStyle = "/ThreeSlices";
                // The new table's own path is prefixed with "/Style" before it is registered and
                // stored under that path.
                Settings.SettingsGridTriSlice TriSlicesTable1 = new Settings.SettingsGridTriSlice();
                TriSlicesTable1.Path = "/Style" + TriSlicesTable1.Path;
                styleSettingTable.Properties.Add(new PropertySpec(TriSlicesTable1.Path, TriSlicesTable1.GetType(), "Style", "Grid Three Slices general"));
                TriSlicesTable1[StringKey.ShowAllOption] = false;
                TriSlicesTable1[StringKey.ColorOption] = Backbone.Services.SettingsServices.Templates.ColorOption.Default;
                TriSlicesTable1[StringKey.Transparency] = 0;
                TriSlicesTable1[StringKey.Color] = System.Drawing.Color.PowderBlue;
                TriSlicesTable1[StringKey.ShowActiveZone] = false;
                TriSlicesTable1[StringKey.ShowInCutaway] = false;
                TriSlicesTable1[StringKey.UseVirtualGrid] = true;
                TriSlicesTable1[StringKey.Wireframe] = false;
                TriSlicesTable1[StringKey.ShowLegend] = false;
                TriSlicesTable1[StringKey.Layer] = 1;
                TriSlicesTable1[StringKey.Row] = 1;
                TriSlicesTable1[StringKey.Column] = 1;
                TriSlicesTable1[StringKey.ShowIsolines] = false;
                TriSlicesTable1[StringKey.Presentation] = Backbone.Services.SettingsServices.Templates.ThreeSliceOption.Cells.ToString();
                styleSettingTable[TriSlicesTable1.Path] = TriSlicesTable1;
            }
            if( tableTriColor == null )
            {
                Settings.SettingsColor settingsColor = new Settings.SettingsColor();
                settingsColor.Path = "/Style/ThreeSlices" + settingsColor.Path;
                styleSettingTable.Properties.Add(new PropertySpec(settingsColor.Path, settingsColor.GetType(), "Style", "Color"));

                settingsColor[StringKey.Attribute] = 0;
                settingsColor[StringKey.Category] = "Elevation";
                settingsColor[StringKey.GlobalTemplate] = false;
                settingsColor[StringKey.Stretched] = true;
                // The class count of 7 is replaced by the class count of the template named by the
                // category, "Elevation".
                settingsColor[StringKey.NumOfClass] = 7;
                SortedList<String, ColorTemplate> colorTemplates = Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates;
                int nClass = colorTemplates[((String)settingsColor[StringKey.Category])].NumberOfClass;
                settingsColor[StringKey.NumOfClass] = nClass;
                Color[] colorTable = new Color[nClass];
                float[] pos = new float[nClass];
                // The category template fills the colour and position arrays with that many
                // classes. Only the colours are stored in the table.
                colorTemplates[((String)settingsColor[StringKey.Category])].InterpolateColors(ref pos, ref colorTable, (int)settingsColor[StringKey.NumOfClass]);
                settingsColor[StringKey.ColorTable] = colorTable;

                styleSettingTable[settingsColor.Path] = settingsColor;
            }
            if( tableTriIsolines == null )
            {
                Settings.SettingsGridIsolines isolinesSettings = new Settings.SettingsGridIsolines();
                isolinesSettings.Path = "/Style/ThreeSlices/Isolines";
                styleSettingTable.Properties.Add(new PropertySpec(isolinesSettings.Path, isolinesSettings.GetType(), "Style", "Isolines"));
                isolinesSettings[StringKey.ShowAllOption] = false;
                isolinesSettings[StringKey.ColorOption] = Backbone.Services.SettingsServices.Templates.ColorOption.Default;
                isolinesSettings[StringKey.Transparency] = 0;
                isolinesSettings[StringKey.Color] = System.Drawing.Color.Wheat;
                isolinesSettings[StringKey.ShowActiveZone] = false;
                isolinesSettings[StringKey.ShowInCutaway] = false;
                isolinesSettings[StringKey.UseVirtualGrid] = true;
                isolinesSettings[StringKey.NumberOfContour] = 8;
                isolinesSettings[StringKey.StartValue] = 0.0;
                isolinesSettings[StringKey.AttributeName] = "";
                isolinesSettings[StringKey.Interval] = 0.0;
                isolinesSettings[StringKey.SliceOption] = Backbone.Services.SettingsServices.Templates.SliceOption.ColumnK;
                isolinesSettings[StringKey.SliceNumber] = 0;
                isolinesSettings[StringKey.Polylines] = Guid.Empty;
                isolinesSettings[StringKey.PolylinesName] = "";
                isolinesSettings[StringKey.LineWidth] = 1;
                isolinesSettings[StringKey.LineTypeOption] = Backbone.Services.SettingsServices.Templates.LineSymbol.Continuous;
                isolinesSettings[StringKey.StartValue] = 0.0;
                isolinesSettings[StringKey.Interval] = 0.0;
                isolinesSettings[StringKey.UseNumberOfContours] = true;
                isolinesSettings[StringKey.NumOfDecimal] = 2;
                isolinesSettings[StringKey.ShowLabelOption] = true;
                isolinesSettings[StringKey.FontSize] = 14;
                isolinesSettings[StringKey.FontColor] = System.Drawing.Color.White;
                isolinesSettings[StringKey.Ax] = 0.0;
                isolinesSettings[StringKey.Ay] = 0.0;
                isolinesSettings[StringKey.Az] = 0.0;
                isolinesSettings[StringKey.Ad] = 0.0;
                styleSettingTable[isolinesSettings.Path] = isolinesSettings;
            }
            if( tableTriLegend == null )
            {
                Settings.SettingsGridColorLegend legendSettings = new Settings.SettingsGridColorLegend();
                legendSettings.Path = "/Style/ThreeSlices/Legend";
                styleSettingTable.Properties.Add(new PropertySpec(legendSettings.Path, legendSettings.GetType(), "Style", "Legend"));

                legendSettings[StringKey.Color] = System.Drawing.Color.White;
                legendSettings[StringKey.Size] = 12;
                legendSettings[StringKey.FontColor] = System.Drawing.Color.White;
                legendSettings[StringKey.FontSize] = 10;
                legendSettings[StringKey.X] = 5;
                legendSettings[StringKey.Y] = 5;
                legendSettings[StringKey.NumOfClass] = 8;
                legendSettings[StringKey.NumOfDecimal] = 2;
                styleSettingTable[legendSettings.Path] = legendSettings;
            }

            // Each feature legend that is missing gets the same defaults: white text, header size
            // 12, font size 10, position 5 and 5, 8 classes and 2 decimals.
            PropertyTable tableColormapLegend = (PropertyTable)styleSettingTable["/Style/Colormap/Legend"];
            PropertyTable tableCrossLegend = (PropertyTable)styleSettingTable["/Style/Slice/Legend"];
            PropertyTable tableCellsLegend = (PropertyTable)styleSettingTable["/Style/Cells/Legend"];
            if( tableColormapLegend == null )
            {
                Settings.SettingsGridColorLegend legendSettings = new Settings.SettingsGridColorLegend();
                legendSettings.Path = "/Style/Colormap/Legend";
                styleSettingTable.Properties.Add(new PropertySpec(legendSettings.Path, legendSettings.GetType(), "Style", "Legend"));

                legendSettings[StringKey.Color] = System.Drawing.Color.White;
                legendSettings[StringKey.Size] = 12;
                legendSettings[StringKey.FontColor] = System.Drawing.Color.White;
                legendSettings[StringKey.FontSize] = 10;
                legendSettings[StringKey.X] = 5;
                legendSettings[StringKey.Y] = 5;
                legendSettings[StringKey.NumOfClass] = 8;
                legendSettings[StringKey.NumOfDecimal] = 2;
                styleSettingTable[legendSettings.Path] = legendSettings;
            }
            if( tableCrossLegend == null )
            {
                Settings.SettingsGridColorLegend legendSettings = new Settings.SettingsGridColorLegend();
                legendSettings.Path = "/Style/Slice/Legend";
                styleSettingTable.Properties.Add(new PropertySpec(legendSettings.Path, legendSettings.GetType(), "Style", "Legend"));

                legendSettings[StringKey.Color] = System.Drawing.Color.White;
                legendSettings[StringKey.Size] = 12;
                legendSettings[StringKey.FontColor] = System.Drawing.Color.White;
                legendSettings[StringKey.FontSize] = 10;
                legendSettings[StringKey.X] = 5;
                legendSettings[StringKey.Y] = 5;
                legendSettings[StringKey.NumOfClass] = 8;
                legendSettings[StringKey.NumOfDecimal] = 2;
                styleSettingTable[legendSettings.Path] = legendSettings;
            }
            if (tableCellsLegend == null)
            {
                Settings.SettingsGridColorLegend legendSettings = new Settings.SettingsGridColorLegend();
                legendSettings.Path = "/Style/Cells/Legend";
                styleSettingTable.Properties.Add(new PropertySpec(legendSettings.Path, legendSettings.GetType(), "Style", "Legend"));

                legendSettings[StringKey.Color] = System.Drawing.Color.White;
                legendSettings[StringKey.Size] = 12;
                legendSettings[StringKey.FontColor] = System.Drawing.Color.White;
                legendSettings[StringKey.FontSize] = 10;
                legendSettings[StringKey.X] = 5;
                legendSettings[StringKey.Y] = 5;
                legendSettings[StringKey.NumOfClass] = 8;
                legendSettings[StringKey.NumOfDecimal] = 2;
                styleSettingTable[legendSettings.Path] = legendSettings;
            }
        }

        /// <summary>
        /// Clearing the surfaces makes UpdateIsosurfaces, which runs inside Update, recreate every
        /// surface from the settings.
        /// </summary>
        public override void ForceUpdate()
        {
            m_Surfaces.Clear();
            Update();
        }        

        #region isoSurface methods

        /// <summary>
        /// Removes every isosurface whose Name is not among the given keys, both from m_Surfaces
        /// and from the view's scene graph.
        /// </summary>
        private void DeleteNotUsedIsosurfaces( string[] keys )
        {
            // Walking from the end lets RemoveAt drop items without skipping the next one.
            for( int j = m_Surfaces.Count - 1; j >= 0; j-- )
            { 
                IsoSurface surface = m_Surfaces[j];
                string strName = surface.Name;
                bool needDelete = true;
                for( int i = 0; i < keys.Length; i++ )
                {
                    if( keys[i] == strName )
                    {
                        needDelete = false;
                        break;
                    }
                }

                if( needDelete ) 
                {
                    m_Surfaces.RemoveAt(j);
                    View3D view = View3D.GetByGuid(ViewerId);
                    // The view is looked up again for each removal and is expected to exist.
                    view.graph.Remove(surface);
                }
            }
        }

        /// <summary>
        /// Global palette used when a surface takes its colour from the attribute value.
        /// </summary>
        private ColorTemplate GetDefaultTemplate()
        {
            return Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates["Elevation"];
        }

        /// <summary>
        /// Applies visibility, cutaway, border, transparency and colour from each surface's
        /// settings entry, looked up by the surface Name. The loop returns at the first surface
        /// without an entry, so the surfaces after it keep their old settings.
        /// </summary>
        private void UpdateIsoSettings(PropertyTable tabIsoList)
        {
            for( int i = 0; i < m_Surfaces.Count; i++ )
            {
                IsoSurface surface = m_Surfaces[i];
                PropertyTable settings = (PropertyTable)tabIsoList[surface.Name];
                if (settings == null) return;
                surface.Visible = (bool)settings["Visible"];
                surface.ShowInCutaway = (bool)settings["ShowInCutaway"];
                bool colorFromGlobalPalette = (bool)settings["ColorFromPalette"];

                surface.ShowBorder = (bool)settings[StringKey.ShowBorder];
                surface.SetTransparency((int)settings[StringKey.Transparency]);

                // A time change recomputes the surface's attribute range and marks it for
                // rebuilding.
                if (surface.CurrentTime != m_currentTime)
                {
                    surface.CurrentTime = m_currentTime;
                    surface.GetAttributeMinMax();
                    surface.Updated = true;
                }

                if (colorFromGlobalPalette)
                {
                    ColorTemplate template= GetDefaultTemplate();
                    // The surface value is mapped to 0..1 within its attribute range. For example,
                    // min 10, max 30 and value 15 give 0.25.
                    double val = (surface.CurrentValue - surface.MinAttributeValue) / (surface.MaxAttributeValue - surface.MinAttributeValue);
                    Color c = template.GetColor(val);
                    surface.Color = Point3D.FromColor(c);
                }
                else
                {
                    surface.Color = Point3D.FromColor((Color)settings["Color"]);
                }

                // Each surface rebuilds itself, and its border refreshes too when it has one.
                surface.Update();
                if (surface.Border != null) surface.Border.UpdateSettings();
            }
        }

        /// <summary>
        /// Makes m_Surfaces match the "IsosurfacesInfo" table: stale surfaces are removed, existing
        /// ones get border and colour flags, and missing ones are created. UpdateIsoSettings then
        /// applies visibility and colour to all of them. Without a world minimum nothing can be
        /// placed, so it returns.
        /// </summary>
        private void UpdateIsosurfaces(PropertyTable isoStyle)
        {
            if (WorldMinPoint == null) return;
            Backbone.Services.SettingsServices.ObjectSettings objSettings = Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((this.m_refObject as IIdentifiable).Id);
            View3D view = View3D.GetByGuid(ViewerId);
            view.RenderingContext.MakeCurrent();
            Backbone.Services.SettingsServices.ExternalSettings exSettings = objSettings.GetExternalSettings(ViewerId);
            PropertyTable styleSettingTable = exSettings.Value.GetByPath(StringKey.Path_Style);
            PropertyTable isoTable = (PropertyTable)styleSettingTable["/Style/Surfaces/General"];

            if (isoTable == null) return;

            bool showIso = (bool)isoTable[StringKey.ShowIsosurfaces];

            PropertyTable tabIso = (PropertyTable)isoTable["IsosurfacesInfo"];
            // The table keys are copied into an array first, so surfaces can be added while the
            // keys are walked.
            String[] keys = new String[tabIso.PropertyValues.Keys.Count];
            System.Collections.IEnumerator keyEnum = tabIso.PropertyValues.Keys.GetEnumerator();
            int cntKeys = 0;
            while (keyEnum.MoveNext())
            {
                keys[cntKeys] = (keyEnum.Current).ToString();
                ++cntKeys;
            }

            // Deleting first means the loop below sees only surfaces that still have a settings
            // entry.
            DeleteNotUsedIsosurfaces(keys);

            // Each key is searched for among the current surfaces by exact Name.
            for (int i = 0; i < keys.Length; i++)
            {
                bool exits = false;
                int posKey = -1;
                for (int j = 0; j < m_Surfaces.Count; j++)
                {
                    string testKey = m_Surfaces[j].Name;
                    if (testKey == keys[i])
                    {
                        exits = true;
                        posKey = j;
                        break;
                    }
                }

                // An existing surface gets its flags updated. A border is created only when one is
                // newly requested.
                if (exits) // Change parameters
                {
                    PropertyTable settings = (PropertyTable)tabIso[keys[i]];
                    bool showBorder = (bool)settings["ShowBorder"];
                    bool colorFromPalette = (bool)settings[StringKey.ColorFromPalette];
                    bool cutaway = (bool)settings[StringKey.ShowInCutaway];
                    IsoSurface surface = m_Surfaces[posKey];
                    surface.ColorFromAttribute = colorFromPalette;
                    surface.ShowBorder = showBorder;
                    surface.ShowInCutaway = cutaway;

                    SortedList<String, ColorTemplate> dTemplates = Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates;
                    // Borders take the colour template whose key sorts first in the render
                    // service's list.
                    ColorTemplate dTemplate = dTemplates[dTemplates.Keys[0]];
                    if (showBorder && surface.Border == null)
                    {
                        BorderSurface3D border = new BorderSurface3D(m_refObject, m_GridPointsKey, ViewerId, surface.Name,
                            dTemplate, m_virtGrid);
                        surface.Border = border;
                        surface.Updated = true;
                        surface.Border.Updated = true;
                        surface.Update();
                        surface.Border.UpdateSettings();

                    }
                }

                // A new surface needs an attribute name and an iso level, read from its settings
                // entry.
                if (!exits) // New isosurface
                {
                    PropertyTable settings = (PropertyTable)tabIso[keys[i]];
                    string attrKeyName;
                    double isolevel = 0;
                    bool colorFromGlobalPalette = false;
                    try
                    {
                        attrKeyName = (string)settings["AttributeName"];
                        isolevel = (double)settings["Value"];
                        colorFromGlobalPalette = (bool)settings[StringKey.ColorFromPalette];
                    }
                    catch
                    {
                        // If the entry lacks these values, they are parsed from the key. For "Temp
                        // = 12.5", spaces become '=', giving "Temp===12.5", and the text before
                        // the first '=' is "Temp". Then '=' becomes space and the text after the
                        // first space, trimmed, is "12.5", read with the current culture.
                        string name = keys[i];
                        name = name.Replace(' ', '=');
                        attrKeyName = name.Substring(0, name.IndexOf('=')).Trim();
                        name = keys[i];
                        name = name.Replace('=', ' ');
                        name = name.Substring(name.IndexOf(' ')).Trim();
                        isolevel = Convert.ToDouble(name);
                    }

                    // The first three entries of the geometry object are taken as the X, Y and Z
                    // arrays.
                    Object[] geoData = ((IGeometry)m_refObject).GetObject(m_GridPointsKey);
                    IArray3D<double> X = (IArray3D<double>)geoData[0];
                    IArray3D<double> Y = (IArray3D<double>)geoData[1];
                    IArray3D<double> Z = (IArray3D<double>)geoData[2];

                    ICFValue attribútMap = ((ISpatialAttributes)(m_refObject))[attrKeyName];

                    // The virtual grid is created, or recreated when the default size has changed,
                    // and then pointed at this surface's attribute.
                    if (m_virtGrid == null || m_virtGrid.GridSize != Utilities.GetDefaultVirtualGridSize())
                        m_virtGrid = new VGrid(m_refObject, X, Y, Z, null, attribútMap, Utilities.GetDefaultVirtualGridSize(), attrKeyName, false);

                    if (m_virtGrid != null)
                        m_virtGrid.SetAttribute(attribútMap, attrKeyName);

                    IsoSurface surface = new IsoSurface(m_refObject,
                        X, Y, Z, null, attribútMap, isolevel, WorldMinPoint, attrKeyName,
                        m_virtGrid, colorFromGlobalPalette);
                    surface.ReferenceObject = m_refObject;
                    surface.ViewerId = ViewerId;
                    m_Surfaces.Add(surface);

                    Color childColor = (Color)settings["Color"];
                    surface.Color = Point3D.FromColor(childColor);
                    // This name must equal the settings key for later passes to find the surface.
                    // Otherwise DeleteNotUsedIsosurfaces removes it and it is created again.
                    surface.Name = attrKeyName + " = " + Utilities.Value2String(isolevel, 3);
                    surface.Border = null;

                    bool showBorder = (bool)settings["ShowBorder"];
                    SortedList<String, ColorTemplate> dTemplates = Backbone.Services.ServiceManager.Services.RenderService.ColorTemplates;
                    ColorTemplate dTemplate = dTemplates[dTemplates.Keys[0]];
                    // The border is attached here, but unlike the existing-surface branch its
                    // update is left to UpdateIsoSettings.
                    if (showBorder)
                    {
                        BorderSurface3D border = new BorderSurface3D(m_refObject, m_GridPointsKey, ViewerId, surface.Name,
                            dTemplate, m_virtGrid);
                        surface.Border = border;
                    }
                }

            }
            // Settings are applied to all surfaces, new and existing, in one pass.
            UpdateIsoSettings(tabIso);
        }

        #endregion

        /// <summary>
        /// Reloads the grid arrays, finds the current value range, reads the settings and rebuilds
        /// the GL data, in that order. The builders read both the fields and the Updated flags set
        /// by UpdateSettings. Without a view for ViewerId, nothing happens.
        /// </summary>
        public override void Update()
        {
            View3D view = View3D.GetByGuid(ViewerId);
            if (view == null) return;

            view.RenderingContext.MakeCurrent();
            Dictionary<Int32, CFValueDescr> CFValues = new Dictionary<int, CFValueDescr>();
            Object[] geoData = null;

            if(m_refObject != null)
            {
                IGeometry geomRW = m_refObject as IGeometry;
                if (geomRW == null) throw new System.Exception("IGeometry interface is required");
                // The selector locates the X, Y, Z and Active entries by name inside the geometry
                // object's array for the points key.
                Selector sel = new Selector(geomRW, m_GridPointsKey);

                int ind1 = sel.getNoByName("X");
                int ind2 = sel.getNoByName("Y");
                int ind3 = sel.getNoByName("Z");
                int ind4 = sel.getNoByName("Active");
                // The keys of these value descriptions are indexes into the same geometry array.
                CFValues = sel.GetCFValues();
                geoData = geomRW.GetObject(m_GridPointsKey);
                m_XValue = (IArray3D<double>)geoData[ind1];
                m_YValue = (IArray3D<double>)geoData[ind2];
                m_ZValue = (IArray3D<double>)geoData[ind3];
                m_ActiveValue = (IArray3D<bool>)geoData[ind4];
            }
            else if(m_grid != null)
            {
                m_XValue = m_grid.XArray;
                m_YValue = m_grid.YArray;
                m_ZValue = m_grid.ZArray;
                m_ActiveValue = m_grid.Active;
            }

            // Every array is indexed [k, j, i], so X's dimension 2 is the i count, Y's dimension 1
            // the j count and Z's dimension 0 the k count.
            m_nX = m_XValue.GetLength(2);
            m_nY = m_YValue.GetLength(1);
            m_nZ = m_ZValue.GetLength(0);

            // Gridded values exist only for plugin-backed grids. A grid-backed view keeps an empty
            // list and no value range.
            if(m_refObject != null)
            {
                foreach (KeyValuePair<Int32, CFValueDescr> cfv in CFValues)
                {
                    m_GridedValues.Add((IArray3D<double>)geoData[cfv.Key]);
                    m_CFValues.Add(cfv.Value);
                }
            }
            
            m_palette = new Palette();
            m_currMinCFValue = double.MaxValue;
            m_currMaxCFValue = double.MinValue;
            // The range starts inverted and is widened only by active nodes. With no active node,
            // it stays at MaxValue and MinValue.
            if (m_GridedValues.Count > 0)
            {
                m_currentCFV = m_GridedValues[0];
                m_currCFValue = m_currentCFV;
                for (int i = 0; i < m_nX; i++)
                    for (int j = 0; j < m_nY; j++)
                        for (int k = 0; k < m_nZ; k++)
                        {
                            if (m_ActiveValue != null && !m_ActiveValue[k, j, i])
                                continue;
                            if (m_currentCFV[k, j, i] > m_currMaxCFValue)
                                m_currMaxCFValue = m_currentCFV[k, j, i];
                            if (m_currentCFV[k, j, i] < m_currMinCFValue)
                                m_currMinCFValue = m_currentCFV[k, j, i];
                        }
                // The scanned range is then narrowed to the array's own bounds. For example, a
                // scan of 2 to 50 with MinValue 5 and MaxValue 40 ends as 5 to 40.
                if (m_currCFValue.MinValue >= m_currMinCFValue)
                    m_currMinCFValue = m_currCFValue.MinValue;
                if (m_currCFValue.MaxValue <= m_currMaxCFValue)
                    m_currMaxCFValue = m_currCFValue.MaxValue;
            }
            // Settings must be read before the builders run, because MakeCompileList decides what
            // to rebuild from the flags UpdateSettings sets.
            UpdateSettings();
            MakeCompileList();
        }

        public int AddIsoSurface(double value)
        {
            return 0;
        }

        public void RemoveIsoSurface(int index)
        {

        }

        public void ChangeIsoSurfaceLevel(int index, double newValue)
        {

        }


        /// <summary>
        /// Widens pmin and pmax to enclose every node, active or not. Callers pass in an inverted
        /// or already-filled box.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            for (int i = 0; i < m_nX; i++)
            {
                for (int j = 0; j < m_nY; j++)
                {
                    for (int k = 0; k < m_nZ; k++)
                    {
                        double ZV = m_ZValue[k, j, i];
                        // Z values beyond 1E+15 in magnitude are counted as 0, so such values
                        // cannot stretch the box.
                        if (Math.Abs(ZV) > 1.0E+15)
                            ZV = 0;

                        if (m_XValue[k, j, i] < pmin.X) pmin.X = m_XValue[k, j, i];
                        if (m_YValue[k, j, i] < pmin.Y) pmin.Y = m_YValue[k, j, i];
                        if (ZV < pmin.Z) pmin.Z = ZV;

                        if (m_XValue[k, j, i] > pmax.X) pmax.X = m_XValue[k, j, i];
                        if (m_YValue[k, j, i] > pmax.Y) pmax.Y = m_YValue[k, j, i];
                        if (ZV > pmax.Z) pmax.Z = ZV;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the Active array alone when at least one node is active. When none is, it is
        /// replaced by an all-true array of the same size, so the grid is drawn instead of
        /// vanishing.
        /// </summary>
        private void VerifyActiveArray()
        {
            if (m_ActiveValue == null) return;
            bool hasTruePoints = false;
            int dim0_ = m_ActiveValue.GetLength(0);
            int dim1_ = m_ActiveValue.GetLength(1);
            int dim2_ = m_ActiveValue.GetLength(2);
            for (int i = 0; i < dim0_; i++)
            {
                for (int j = 0; j < dim1_; j++)
                {
                    for (int k = 0; k < dim2_; k++)
                    {
                        if (m_ActiveValue[i, j, k]) hasTruePoints = true;
                    }
                }
            }
            if (hasTruePoints) return; 
            Array3D<bool> tmpActiveValue;
            tmpActiveValue = new Array3D<bool>(dim0_, dim1_, dim2_);
            for (int i = 0; i < dim0_; i++)
            {
                for (int j = 0; j < dim1_; j++)
                {
                    for (int k = 0; k < dim2_; k++)
                    {
                        tmpActiveValue[i, j, k] = true;
                    }
                }
            }
            m_ActiveValue = tmpActiveValue;
        }

        /// <summary>
        /// Samples the attribute at every node position and returns its minimum and maximum. Values
        /// of 1E+25 or more in magnitude are ignored.
        /// </summary>
        private void GetAttributeRange(ICFValue val,
            out double minValue, out double maxValue)
        {
            minValue = double.MaxValue;
            maxValue = double.MinValue;

            // A null attribute returns the inverted range MaxValue and MinValue. The points
            // builder's maxValue > minValue test then leaves points in their plain colour.
            if (val == null) return;
            for (int i = 0; i < m_nX; i++)
            {
                for (int j = 0; j < m_nY; j++)
                {
                    for (int k = 0; k < m_nZ; k++)
                    {
                        double x = m_XValue[k, j, i];
                        double y = m_YValue[k, j, i];
                        double z = m_ZValue[k, j, i];
                        if (Math.Abs(val[x, y, z]) < 1.0E+25)
                        {
                            if (val[x, y, z] > maxValue) maxValue = val[x, y, z];
                            if (val[x, y, z] < minValue) minValue = val[x, y, z];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node position for [k, j, i] and the attribute value sampled there, or 0
        /// without an attribute. The result is false when the value's magnitude reaches 1E+15.
        /// </summary>
        private bool GetPositionAndValue(ICFValue attr, int i, int j, int k, 
            out double x, out double y, out double z, out double val)
        {
            x = m_XValue[k, j, i];
            y = m_YValue[k, j, i];
            z = m_ZValue[k, j, i];
            val = 0;
            if (attr != null) val = attr[x, y, z];
            return Math.Abs(val) < 1.0E+15; 
        }

        /// <summary>
        /// Returns the node position and whether the node is active. The value output is always 0.
        /// </summary>
        private bool GetActiveValue(int i, int j, int k, 
            out double x, out double y, out double z, out double val)
        {
            x = m_XValue[k, j, i];
            y = m_YValue[k, j, i];
            z = m_ZValue[k, j, i];
            val = 0;
            return m_ActiveValue[k, j, i];
        }

        /// <summary>
        /// Collects the decimal digits at the end of the name. "Layer12" gives 12, while "abc" and
        /// "7a" give -1. A run of digits too large for an int makes Convert.ToInt32 throw
        /// OverflowException.
        /// </summary>
        private int GetChildNo( String name )
        {
            string s = "";
            int cnt = name.Length - 1;
            while (cnt >= 0 && char.IsNumber(name, cnt))
            {
                s = name[cnt] + s;
                --cnt;
            }
            if (s != "")
                return Convert.ToInt32(s);
            return -1;
        }

        /// <summary>
        /// Builds the colormap surface for the stored attribute. On a polyline option it is draped
        /// along the chosen polylines; otherwise it lies on one grid plane. Nothing is rebuilt
        /// unless settings or time changed, and nothing is built without an attribute.
        /// </summary>
        private void MakeColormap() //ShowColormap
        {
            if (!Updated && !m_timeUpdated) return;
            ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
            ICFValue cfValue = null;
            if (atSp != null && m_colormapAttributeKey != null && m_colormapAttributeKey != string.Empty)
                cfValue = atSp[this.m_colormapAttributeKey];
            if (cfValue == null) return;

            // A new display list id is allocated on each rebuild and handed to the surface object.
            uint compileList = OpenGL.gl.GenLists(1);

            IArray3D<double> XValue;
            IArray3D<double> YValue;
            IArray3D<double> ZValue;
            IArray3D<bool> ActiveValue;
            int n0, n1; 
            // The virtual grid must already exist when its flag is set. MakeCompileList creates it
            // before calling this.
            if (this.m_colormapUseVirtualGrid)
            {
                XValue = m_virtGrid.XValues;
                YValue = m_virtGrid.YValues;
                ZValue = m_virtGrid.ZValues;
                ActiveValue = m_virtGrid.ActiveValues;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }
            else
            {
                XValue = m_XValue;
                YValue = m_YValue;
                ZValue = m_ZValue;
                ActiveValue = m_ActiveValue;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }

            int numPos = 0;
            // Polyline colormaps are built on the surface-on-polylines object and drawn by
            // DrawColormap instead of the plane surface.
            if (m_colormapType == Backbone.Services.SettingsServices.Templates.SliceOption.OnPolylines)
            {
                m_colormapOnLines = new SurfaceOnPolylines(m_refObject, XValue, YValue, ZValue, ActiveValue, m_polylineGuid,
                    cfValue, m_colormapColorTemplate, compileList, WorldMinPoint, m_virtGrid);
                m_colormapOnLines.Wireframe = m_colormapWireframe;
            }
            else
            {
                // The stored plane index is mapped to an array position. For ColumnK it is counted
                // from the far end: with n1 = 20 and index 3, numPos = 20 - 3 - 1 = 16. RowJ adds
                // one, and any option not listed keeps 0.
                switch (m_colormapType)
                {
                    case Backbone.Services.SettingsServices.Templates.SliceOption.Unknown:
                        numPos = m_colormapPlaneIndex;
                        break;
                    case Backbone.Services.SettingsServices.Templates.SliceOption.ColumnK:
                        if(m_colormapUseVirtualGrid)
                            numPos = n1 - m_virtGrid.GetIndexRow(m_colormapPlaneIndex) - 1;
                        else
                            numPos = n1 - m_colormapPlaneIndex - 1;
                        break;
                    case Backbone.Services.SettingsServices.Templates.SliceOption.RowJ:
                        if(m_colormapUseVirtualGrid)
                            numPos = m_virtGrid.GetIndexColumn(m_colormapPlaneIndex + 1);
                        else
                            numPos = m_colormapPlaneIndex + 1;
                        break;
                }

                // An undefined bound is passed as 0.
                double minV = m_colormapMinValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined ? 0 : m_colormapMinValue;
                double maxV = m_colormapMaxValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined ? 0 : m_colormapMaxValue;

                m_colorMap = new SpecialSliceSurface(m_refObject, XValue, YValue, ZValue,
                    ActiveValue, null, m_colormapType, numPos, cfValue, m_colormapColorTemplate, compileList, WorldMinPoint,
                    -1, m_colormapAttributeKey, m_colormapUseDefaultPalette, System.Drawing.Color.Bisque, Backbone.Services.SettingsServices.Templates.ColorOption.Attribute,
                    m_childNo, m_colormapColorFName, minV, maxV, m_colormapTransparency);

                m_colorMap.Wireframe = m_colormapWireframe;

                // The legend is rebuilt with the surface's attribute range. Its position settings
                // are percents of the view.
                if (this.m_colormapShowLegend && m_colormapAttributeKey != null)
                {
                    m_colormapLegend = new DirectLegend3D(this.m_colormapLegendFontsize, this.m_colormapLegendHeaderFontsize,
                        ViewerId, m_colormapColorTemplate, m_colormapAttributeKey,
                        m_colorMap.MinAttributeValue, m_colorMap.MaxAttributeValue, m_colormapLegendColor, m_colormapLegendHeaderColor, m_colormapLegendDecimals);
                    // For example, a position setting of 5 becomes 0.05.
                    m_colormapLegend.XPosition = 0.01 * (double)this.m_colormapLegendXpos;
                    m_colormapLegend.YPosition = 0.01 * (double)this.m_colormapLegendYpos;
                }

                m_colormapUpdated = true;
            }
        }

        /// <summary>
        /// Builds isolines for the stored attribute on a grid plane or along polylines, then sets
        /// levels and label style. Zone attributes get no isolines at all. Nothing runs unless
        /// isolines are visible and settings or time changed.
        /// </summary>
        private void MakeIsolines()
        {
            if (!m_isolinesVisible)
                return;
            if (!Updated && !m_timeUpdated)
                return;
            // Any key that starts with "ZONE", in any letter case, clears the isolines.
            if (this.m_isolinesAttributeKey.StartsWith("ZONE", StringComparison.InvariantCultureIgnoreCase))
            {
                m_isolines = null;
                return;
            }
            ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
            ICFValue cfValue = null;
            if (atSp != null && m_isolinesAttributeKey != null && m_isolinesAttributeKey != string.Empty)
                cfValue = atSp[this.m_isolinesAttributeKey];
            if (cfValue == null) return;

            uint compileList = OpenGL.gl.GenLists(1);

            IArray3D<double> XValue;
            IArray3D<double> YValue;
            IArray3D<double> ZValue;
            IArray3D<bool> ActiveValue;
            int n0, n1; 
            if(m_isolinesUseVirtualGrid)
            {
                XValue = m_virtGrid.XValues;
                YValue = m_virtGrid.YValues;
                ZValue = m_virtGrid.ZValues;
                ActiveValue = m_virtGrid.ActiveValues;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }
            else
            {
                XValue = m_XValue;
                YValue = m_YValue;
                ZValue = m_ZValue;
                ActiveValue = m_ActiveValue;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }

            int numPos = 0;
            switch (m_isolinesType)
            {
                case Backbone.Services.SettingsServices.Templates.SliceOption.Unknown:
                    numPos = m_isolinesPlaneIndex;
                    break;
                case Backbone.Services.SettingsServices.Templates.SliceOption.ColumnK:
                    if (m_isolinesUseVirtualGrid)
                        numPos = n1 - m_virtGrid.GetIndexRow(m_isolinesPlaneIndex) - 1;
                    else
                        numPos = n1 - m_isolinesPlaneIndex - 1;
                    break;
                case Backbone.Services.SettingsServices.Templates.SliceOption.RowJ:
                    if (m_isolinesUseVirtualGrid)
                        numPos = m_virtGrid.GetIndexColumn(m_isolinesPlaneIndex + 1);
                    else
                        numPos = m_isolinesPlaneIndex + 1;
                    break;
                // For polylines, a surface is first draped along the lines with its own display
                // list, and the isolines are traced on that surface.
                case Backbone.Services.SettingsServices.Templates.SliceOption.OnPolylines:
                    uint compileList1 = OpenGL.gl.GenLists(1);
                    SurfaceOnPolylines surfaceOnPolylines = new SurfaceOnPolylines(m_refObject, XValue, YValue, ZValue, ActiveValue, m_isolinesPolylinesId,
                        cfValue, m_isolinesColorTemplate, compileList1, WorldMinPoint, m_virtGrid);
                    m_isolines = new GridIsolines(m_refObject, surfaceOnPolylines, 0.0, 0.0, 0, cfValue,
                        m_isolinesColorTemplate, compileList, m_isolinesColor, m_isolinesColorOption, WorldMinPoint, ViewerId, m_isolinesAttributeKey);
                    break;
            }

            // Every other option traces isolines on the grid plane at numPos.
            if (m_isolinesType != Backbone.Services.SettingsServices.Templates.SliceOption.OnPolylines)
            {
                m_isolines = new GridIsolines(m_refObject, XValue, YValue, ZValue, ActiveValue,
                                              m_isolinesType, numPos, 0.0, 0.0, 0, cfValue, m_isolinesColorTemplate,
                                              compileList, m_isolinesColor, m_isolinesColorOption,
                                              WorldMinPoint, m_isolinesAttributeKey, ViewerId);
            }

            // Levels come either from a contour count, for example 8 evenly chosen levels, or from
            // a start value and interval.
            if (m_isolinesUseNumOfContours)
                m_isolines.SetLevels(m_isolinesNumberOfContour);
            else
            {
                m_isolines.SetLevels(m_isolinesStartValue, m_isolinesInterval);
            }
            m_isolines.ShowLabels = m_isolinesShowLabels;
            m_isolines.LineWidth = m_isolinesLineWidth;
            m_isolines.LineStyle = m_isolinesLineStyle;
            m_isolines.DecimalDigits = m_isolinesNumOfDecimals;
            m_isolines.LabelColor = m_isolinesFontColor;
            m_isolines.LineColor = m_isolinesColor;
            m_isolines.FontSize = m_isolinesFontSize;
            m_isolines.LineStyle = m_isolinesLineStyle;

            // The isolines flag is cleared, but Updated stays set for the builders that follow.
            m_isolinesUpdated = false;
        }

        /// <summary>
        /// Builds the cross slice on one grid plane, coloured by attribute or with a plain colour,
        /// along with its legend. The display list id is allocated once and reused. Nothing runs
        /// unless the slice is visible and settings or time changed.
        /// </summary>
        private void MakeSlice()
        {
            if (!m_sliceVisible) return;

            if (!Updated && !m_timeUpdated) return;

            ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
            ICFValue cfValue = null;
            // The attribute is looked up only for the Attribute colour option. Otherwise the slice
            // gets a null attribute and the plain colour.
            if (atSp != null && m_sliceColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                m_sliceAttributeKey != null && m_sliceAttributeKey != string.Empty)
                cfValue = atSp[this.m_sliceAttributeKey];

            if (m_sliceCompileList == 0) m_sliceCompileList = OpenGL.gl.GenLists(1);

            IArray3D<double> XValue;
            IArray3D<double> YValue;
            IArray3D<double> ZValue;
            IArray3D<bool> ActiveValue;
            int n0, n1; 
            if(m_sliceUseVirtualGrid)
            {
                XValue = m_virtGrid.XValues;
                YValue = m_virtGrid.YValues;
                ZValue = m_virtGrid.ZValues;
                ActiveValue = m_virtGrid.ActiveValues;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
                // With the virtual grid, the slice attribute is set on it too, so its resampled
                // values match the slice.
                m_virtGrid.SetAttribute(cfValue, this.m_sliceAttributeKey);
            }
            else
            {
                XValue = m_XValue;
                YValue = m_YValue;
                ZValue = m_ZValue;
                ActiveValue = m_ActiveValue;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }

            int numPos = 0;
            switch (m_sliceType)
            {
                case Backbone.Services.SettingsServices.Templates.SliceOption.Unknown:
                    numPos = m_slicePlaneIndex;
                    break;
                // For the slice, ColumnK counts two positions back from the end: with n1 = 20 and
                // index 3, numPos = 20 - 3 - 2 = 15. RowJ uses the index directly.
                case Backbone.Services.SettingsServices.Templates.SliceOption.ColumnK:
                    if (m_sliceUseVirtualGrid)
                        numPos = n1 - m_virtGrid.GetIndexRow(m_slicePlaneIndex) - 2;
                    else
                        numPos = n1 - m_slicePlaneIndex - 2;

                    break;
                case Backbone.Services.SettingsServices.Templates.SliceOption.RowJ:
                    if (m_sliceUseVirtualGrid)
                        numPos = m_virtGrid.GetIndexColumn(m_slicePlaneIndex);
                    else
                        numPos = m_slicePlaneIndex;
                    break;
            }

            // Child grids pass their number, and root grids pass -1.
            int childNo = this.m_isChild ? this.m_childNo : -1;
            double minV = m_sliceMinValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined? 0 : m_sliceMinValue;
            double maxV = m_sliceMaxValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined ? 0 : m_sliceMaxValue;

            // The two branches differ only in whether the virtual grid is passed to the slice.
            if(m_sliceUseVirtualGrid)
                this.m_slice = new GridSlice(m_refObject, m_virtGrid, XValue, YValue, ZValue, 
                    ActiveValue, m_sliceType, null, (double)numPos,
                    WorldMinPoint, cfValue, m_sliceColorTemplate, m_sliceColor, 
                    m_sliceColorOption, m_sliceCompileList, m_sliceAttributeKey, m_sliceUseDefaultPalette, 
                    childNo, m_sliceColorFName, minV, maxV,m_sliceTransparency);

            else
                this.m_slice = new GridSlice(m_refObject, null, XValue, YValue, ZValue,
                    ActiveValue, m_sliceType, null, (double)numPos,
                    WorldMinPoint, cfValue, m_sliceColorTemplate, m_sliceColor,
                    m_sliceColorOption, m_sliceCompileList, m_sliceAttributeKey, m_sliceUseDefaultPalette, 
                    childNo, m_sliceColorFName, minV, maxV,m_sliceTransparency);

            this.m_slice.Wireframe = m_sliceWireframe;
            this.m_slice.UseDefaultPalette = m_sliceUseDefaultPalette;

            // The legend needs an attribute key, and its range comes from the built slice.
            if (this.m_sliceShowLegend && m_sliceAttributeKey != null)
            {
                m_sliceLegend = new DirectLegend3D(this.m_sliceLegendFontsize, this.m_sliceLegendHeaderFontsize,
                    ViewerId, m_sliceColorTemplate, m_sliceAttributeKey,
                    m_slice.MinAttributeValue, m_slice.MaxAttributeValue, m_sliceLegendColor, m_sliceLegendHeaderColor, m_sliceLegendDecimals);
                m_sliceLegend.XPosition = 0.01 * (double)this.m_sliceLegendXpos;
                m_sliceLegend.YPosition = 0.01 * (double)this.m_sliceLegendYpos;
            }

            m_sliceUpdated = false;
        }

        /// <summary>
        /// Emits GL_LINES vertex pairs for the outer frame of the grid, between the caller's Begin
        /// and End. Direction 0 draws the four edges for segment i1 to i1+1 along dimension 2,
        /// direction 1 the four edges for segment j1 to j1+1 along dimension 1, and direction 2 the
        /// four vertical corner edges from the first to the last layer. All vertices are placed
        /// relative to the world minimum.
        /// </summary>
        private void MakeLines(int i1, int j1, int k1, int direction,
                                IArray3D<double> xs, IArray3D<double> ys, IArray3D<double> zs)
        {
            double vx1, vx2, vx3, vx4, vy1, vy2, vy3, vy4, vz1, vz2, vz3, vz4;
            // n0, n1 and n2 are the sizes of dimensions 2, 1 and 0 of the Z array.
            int n0 = zs.GetLength(2);
            int n1 = zs.GetLength(1);
            int n2 = zs.GetLength(0);
            switch (direction)
            {
                // The segment is repeated at the four frame corners (j, k) = (0, 0), (n1-1, 0),
                // (n1-1, n2-1) and (n2-1, 0).
                case 0:
                    vx1 = xs[0, 0, i1];
                    vx2 = xs[0, 0, i1 + 1];
                    vy1 = ys[0, 0, i1];
                    vy2 = ys[0, 0, i1 + 1];
                    vz1 = zs[0, 0, i1];
                    vz2 = zs[0, 0, i1 + 1];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    vx2 = xs[0, n1 - 1, i1];
                    vx3 = xs[0, n1 - 1, i1 + 1];
                    vy2 = ys[0, n1 - 1, i1];
                    vy3 = ys[0, n1 - 1, i1 + 1];
                    vz2 = zs[0, n1 - 1, i1];
                    vz3 = zs[0, n1 - 1, i1 + 1];
                    vx2 -= WorldMinPoint.X;
                    vx3 -= WorldMinPoint.X;
                    vy2 -= WorldMinPoint.Y;
                    vy3 -= WorldMinPoint.Y;
                    vz2 -= WorldMinPoint.Z;
                    vz3 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    vx3 = xs[n2 - 1, n1 - 1, i1];
                    vx4 = xs[n2 - 1, n1 - 1, i1 + 1];
                    vy3 = ys[n2 - 1, n1 - 1, i1];
                    vy4 = ys[n2 - 1, n1 - 1, i1 + 1];
                    vz3 = zs[n2 - 1, n1 - 1, i1];
                    vz4 = zs[n2 - 1, n1 - 1, i1 + 1];
                    vx3 -= WorldMinPoint.X;
                    vx4 -= WorldMinPoint.X;
                    vy3 -= WorldMinPoint.Y;
                    vy4 -= WorldMinPoint.Y;
                    vz3 -= WorldMinPoint.Z;
                    vz4 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    OpenGL.gl.Vertex3d(vx4, vy4, vz4);
                    vx1 = xs[n2 - 1, 0, i1];
                    vx2 = xs[n2 - 1, 0, i1 + 1];
                    vy1 = ys[n2 - 1, 0, i1];
                    vy2 = ys[n2 - 1, 0, i1 + 1];


                    vz1 = zs[n2 - 1, 0, i1];
                    vz2 = zs[n2 - 1, 0, i1 + 1];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    break;
                // The segment is repeated at the corners (i, k) = (0, 0), (n0-1, 0), (n0-1, n2-1)
                // and (0, n2-1).
                case 1:
                    vx1 = xs[0, j1, 0];
                    vx2 = xs[0, j1 + 1, 0];
                    vy1 = ys[0, j1, 0];
                    vy2 = ys[0, j1 + 1, 0];
                    vz1 = zs[0, j1, 0];
                    vz2 = zs[0, j1 + 1, 0];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    vx2 = xs[0, j1, n0 - 1];
                    vx3 = xs[0, j1 + 1, n0 - 1];
                    vy2 = ys[0, j1, n0 - 1];
                    vy3 = ys[0, j1 + 1, n0 - 1];
                    vz2 = zs[0, j1, n0 - 1];
                    vz3 = zs[0, j1 + 1, n0 - 1];
                    vx2 -= WorldMinPoint.X;
                    vx3 -= WorldMinPoint.X;
                    vy2 -= WorldMinPoint.Y;
                    vy3 -= WorldMinPoint.Y;
                    vz2 -= WorldMinPoint.Z;
                    vz3 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    vx3 = xs[n2 - 1, j1, n0 - 1];
                    vx4 = xs[n2 - 1, j1 + 1, n0 - 1];
                    vy3 = ys[n2 - 1, j1, n0 - 1];
                    vy4 = ys[n2 - 1, j1 + 1, n0 - 1];
                    vz3 = zs[n2 - 1, j1, n0 - 1];
                    vz4 = zs[n2 - 1, j1 + 1, n0 - 1];
                    vx3 -= WorldMinPoint.X;
                    vx4 -= WorldMinPoint.X;
                    vy3 -= WorldMinPoint.Y;
                    vy4 -= WorldMinPoint.Y;
                    vz3 -= WorldMinPoint.Z;
                    vz4 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    OpenGL.gl.Vertex3d(vx4, vy4, vz4);
                    vx1 = xs[n2 - 1, j1, 0];
                    vx2 = xs[n2 - 1, j1 + 1, 0];
                    vy1 = ys[n2 - 1, j1, 0];
                    vy2 = ys[n2 - 1, j1 + 1, 0];
                    vz1 = zs[n2 - 1, j1, 0];
                    vz2 = zs[n2 - 1, j1 + 1, 0];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    break;
                // One call draws all four vertical edges, each from layer 0 to the last layer.
                case 2:
                    vx1 = xs[0, 0, 0];
                    vx2 = xs[n2 - 1, 0, 0];
                    vy1 = ys[0, 0, 0];
                    vy2 = ys[n2 - 1, 0, 0];
                    vz1 = zs[0, 0, 0];
                    vz2 = zs[n2 - 1, 0, 0];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    vx2 = xs[0, 0, n0 - 1];
                    vx3 = xs[n2 - 1, 0, n0 - 1];
                    vy2 = ys[0, 0, n0 - 1];
                    vy3 = ys[n2 - 1, 0, n0 - 1];
                    vz2 = zs[0, 0, n0 - 1];
                    vz3 = zs[n2 - 1, 0, n0 - 1];
                    vx2 -= WorldMinPoint.X;
                    vx3 -= WorldMinPoint.X;
                    vy2 -= WorldMinPoint.Y;
                    vy3 -= WorldMinPoint.Y;
                    vz2 -= WorldMinPoint.Z;
                    vz3 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    vx3 = xs[0, n1 - 1, n0 - 1];
                    vx4 = xs[n2 - 1, n1 - 1, n0 - 1];
                    vy3 = ys[0, n1 - 1, n0 - 1];
                    vy4 = ys[n2 - 1, n1 - 1, n0 - 1];
                    vz3 = zs[0, n1 - 1, n0 - 1];
                    vz4 = zs[n2 - 1, n1 - 1, n0 - 1];
                    vx3 -= WorldMinPoint.X;
                    vx4 -= WorldMinPoint.X;
                    vy3 -= WorldMinPoint.Y;
                    vy4 -= WorldMinPoint.Y;
                    vz3 -= WorldMinPoint.Z;
                    vz4 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx3, vy3, vz3);
                    OpenGL.gl.Vertex3d(vx4, vy4, vz4);
                    vx1 = xs[0, n1 - 1, 0];
                    vx2 = xs[n2 - 1, n1 - 1, 0];
                    vy1 = ys[0, n1 - 1, 0];
                    vy2 = ys[n2 - 1, n1 - 1, 0];
                    vz1 = zs[0, n1 - 1, 0];
                    vz2 = zs[n2 - 1, n1 - 1, 0];
                    vx1 -= WorldMinPoint.X;
                    vx2 -= WorldMinPoint.X;
                    vy1 -= WorldMinPoint.Y;
                    vy2 -= WorldMinPoint.Y;
                    vz1 -= WorldMinPoint.Z;
                    vz2 -= WorldMinPoint.Z;
                    OpenGL.gl.Vertex3d(vx1, vy1, vz1);
                    OpenGL.gl.Vertex3d(vx2, vy2, vz2);
                    break;
            }
        }

        /// <summary>
        /// Appends the twelve edges of one cell's outline to verts as 24 vertices: four edges of
        /// the layer-k ring, four of the layer-k+1 ring and four verticals. Each ring is drawn flat
        /// at one Z. Nothing is sent to GL here; DrawLines draws the list as a vertex array.
        /// </summary>
        private void MakeCell(int i, int j, int k,
                              IArray3D<double> xs, IArray3D<double> ys, IArray3D<double> zs, List<float> verts, IArray3D<double> elevations)
        {
            // bottom layer corners
            double bx1 = xs[k, j, i], by1 = ys[k, j, i], bz1 = zs[k, j, i];
            double bx2 = xs[k, j, i + 1], by2 = ys[k, j, i + 1], bz2 = zs[k, j, i + 1];
            double bx3 = xs[k, j + 1, i], by3 = ys[k, j + 1, i], bz3 = zs[k, j + 1, i];
            double bx4 = xs[k, j + 1, i + 1], by4 = ys[k, j + 1, i + 1], bz4 = zs[k, j + 1, i + 1];
            // top layer corners
            double tx1 = xs[k + 1, j, i], ty1 = ys[k + 1, j, i], tz1 = zs[k + 1, j, i];
            double tx2 = xs[k + 1, j, i + 1], ty2 = ys[k + 1, j, i + 1], tz2 = zs[k + 1, j, i + 1];
            double tx3 = xs[k + 1, j + 1, i], ty3 = ys[k + 1, j + 1, i], tz3 = zs[k + 1, j + 1, i];
            double tx4 = xs[k + 1, j + 1, i + 1], ty4 = ys[k + 1, j + 1, i + 1], tz4 = zs[k + 1, j + 1, i + 1];

            double zBottom, zTop;
            // Each ring's height comes from the cell-centred elevation array when there is one.
            // With the virtual grid, its VirtJ and VirtI tables map the resampled indexes back to
            // real cell indexes.
            if (elevations != null)
            {
                if (m_linesUseVirtualGrid)
                {
                    zBottom = elevations[k, m_virtGrid.VirtJ[j], m_virtGrid.VirtI[i]];
                    zTop = elevations[k + 1, m_virtGrid.VirtJ[j], m_virtGrid.VirtI[i]];
                }
                else
                {
                    zBottom = elevations[k, j, i];
                    zTop = elevations[k + 1, j, i];
                }
            }
            else
            {
                // Otherwise the ring height is the mean of its four corner Z values. For example,
                // corners at 10, 12, 14 and 16 give 13.
                zBottom = 0.25 * (bz1 + bz2 + bz3 + bz4);
                zTop = 0.25 * (tz1 + tz2 + tz3 + tz4);
            }

            // Coordinates are made relative to the shared world minimum, like every other object
            // drawn in the view.
            zBottom -= WorldMinPoint.Z;
            zTop -= WorldMinPoint.Z;
            bx1 -= WorldMinPoint.X;
            by1 -= WorldMinPoint.Y;
            bx2 -= WorldMinPoint.X;
            by2 -= WorldMinPoint.Y;
            bx3 -= WorldMinPoint.X;
            by3 -= WorldMinPoint.Y;
            bx4 -= WorldMinPoint.X;
            by4 -= WorldMinPoint.Y;
            tx1 -= WorldMinPoint.X;
            ty1 -= WorldMinPoint.Y;
            tx2 -= WorldMinPoint.X;
            ty2 -= WorldMinPoint.Y;
            tx3 -= WorldMinPoint.X;
            ty3 -= WorldMinPoint.Y;
            tx4 -= WorldMinPoint.X;
            ty4 -= WorldMinPoint.Y;

            // Four edges, two vertices each, around the layer-k ring at zBottom.
            AddVertex(verts, 1, bx1, by1, zBottom);
            AddVertex(verts, 1, bx2, by2, zBottom);
            AddVertex(verts, 1, bx2, by2, zBottom);
            AddVertex(verts, 1, bx4, by4, zBottom);
            AddVertex(verts, 1, bx4, by4, zBottom);
            AddVertex(verts, 1, bx3, by3, zBottom);
            AddVertex(verts, 1, bx3, by3, zBottom);
            AddVertex(verts, 1, bx1, by1, zBottom);

            // The same four edges around the layer-k+1 ring at zTop.
            AddVertex(verts, 1, tx1, ty1, zTop);
            AddVertex(verts, 1, tx2, ty2, zTop);
            AddVertex(verts, 1, tx2, ty2, zTop);
            AddVertex(verts, 1, tx4, ty4, zTop);
            AddVertex(verts, 1, tx4, ty4, zTop);
            AddVertex(verts, 1, tx3, ty3, zTop);
            AddVertex(verts, 1, tx3, ty3, zTop);
            AddVertex(verts, 1, tx1, ty1, zTop);

            // Verticals join matching corners of the two rings.
            AddVertex(verts, 1, bx1, by1, zBottom);
            AddVertex(verts, 1, tx1, ty1, zTop);
            AddVertex(verts, 1, bx2, by2, zBottom);
            AddVertex(verts, 1, tx2, ty2, zTop);
            AddVertex(verts, 1, bx3, by3, zBottom);
            AddVertex(verts, 1, tx3, ty3, zTop);
            AddVertex(verts, 1, bx4, by4, zBottom);
            AddVertex(verts, 1, tx4, ty4, zTop);
        }

        /// <summary>
        /// Builds the three orthogonal slices for the root grid only. When slices exist and exactly
        /// one plane index changed, that plane is updated in place. Otherwise the slices are kept
        /// unless Updated is set, and then rebuilt in full. When no slices exist yet, Updated is
        /// forced so the first visible pass builds them.
        /// </summary>
        private void MakeThreeSlice()
        {
            if (!m_threeVisible) return;

            if (m_isChild)
            {
                return; // Only for root grid!!!
            }            

            ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
            ICFValue cfValue = null;
            // The attribute is looked up only for attribute colouring. Without it, the legend is
            // not built.
            if (atSp != null && m_threeColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                m_threeAttributeKey != null && m_threeAttributeKey != string.Empty)
                cfValue = atSp[this.m_threeAttributeKey];

            // Settings that need no rebuild, such as isoline table, wireframe, isoline display and
            // plain colour, are pushed onto the existing slices first.
            if (m_threeSlices != null)
            {
                m_threeSlices.IsolineProperties = m_threeIsolinesProperties;
                m_threeSlices.Wireframe = m_threeWireframe;
                m_threeSlices.ShowIsolines = m_threeShowIsolines;
                m_threeSlices.TriColor = m_threeColor;

                // Only a single changed index (bit value 1, 2 or 4) takes the partial path.
                // Combined changes such as 3 or 6 fall through to a full rebuild.
                if (m_threeUpdated && m_threeUpdatedIndexes > 0 && 
                    (m_threeUpdatedIndexes == 1 || m_threeUpdatedIndexes == 2 || m_threeUpdatedIndexes == 4 ) )
                {
                    if (m_threeUpdatedIndexes == 1)
                        m_threeSlices.UpdateXY(m_threeLayer);
                    else if (m_threeUpdatedIndexes == 2)
                        m_threeSlices.UpdateXZ(m_threeRow);
                    else if (m_threeUpdatedIndexes == 4)
                        m_threeSlices.UpdateYZ(m_threeColumn);

                    if (this.m_threeShowLegend && cfValue != null && m_threeSlices != null)
                    {
                        m_threeLegend = new DirectLegend3D(this.m_threeLegendFontsize, this.m_threeLegendHeaderFontsize,
                            ViewerId, m_threeColorTemplate, m_threeAttributeKey,
                            m_threeSlices.MinAttributeValue, m_threeSlices.MaxAttributeValue, m_threeLegendColor,
                            m_threeLegendHeaderColor, m_threeLegendDecimals);
                        m_threeLegend.XPosition = 0.01 * (double)this.m_threeLegendXpos;
                        m_threeLegend.YPosition = 0.01 * (double)this.m_threeLegendYpos;
                    }

                    // After a partial update, the full rebuild below is skipped even when Updated
                    // is set.
                    return;
                

                }
            }
            else Updated = true;
            if (this.m_threeShowLegend && cfValue != null && m_threeSlices != null)
            {
                m_threeLegend = new DirectLegend3D(this.m_threeLegendFontsize, this.m_threeLegendHeaderFontsize,
                    ViewerId, m_threeColorTemplate, m_threeAttributeKey,
                    m_threeSlices.MinAttributeValue, m_threeSlices.MaxAttributeValue, m_threeLegendColor,
                    m_threeLegendHeaderColor, m_threeLegendDecimals);
                m_threeLegend.XPosition = 0.01 * (double)this.m_threeLegendXpos;
                m_threeLegend.YPosition = 0.01 * (double)this.m_threeLegendYpos;
            }
            // With no change in this pass, the existing slices and the legend just refreshed are
            // kept.
            if (!this.Updated) return;

            double minV = this.m_threeMinValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined ? 0 : this.m_threeMinValue;
            double maxV = this.m_threeMaxValue == GALMETRA.V3D.Settings.SettingsColor.NotDefined ? 0 : this.m_threeMaxValue;
            // The plane indexes are passed in column, row, layer order.
            int[] pos_arr = new int[] { m_threeColumn, m_threeRow, m_threeLayer };
            // The slices are built on the real grid arrays. The virtual grid flag and size are
            // passed for TriSlices to handle itself.
            m_threeSlices = new TriSlices(m_refObject, m_XValue, m_YValue, m_ZValue,
                m_ActiveValue, pos_arr, cfValue, m_threeColorTemplate, 0, WorldMinPoint, m_threePresentation,
                ViewerId, m_threeUseVirtualGrid, m_threeVirtualGridSize, m_threeAttributeKey, m_threeUseDefaultPalette,
                m_threeColor, m_childNo, m_threeColorFName, minV, maxV);

            m_threeSlices.IsolineProperties = m_threeIsolinesProperties;
            m_threeSlices.Wireframe = m_threeWireframe;
            m_threeSlices.ShowIsolines = m_threeShowIsolines;
            m_threeSlices.TriColor = m_threeColor;

            if (this.m_threeShowLegend && cfValue != null && m_threeSlices != null)
            {
                m_threeLegend = new DirectLegend3D(this.m_threeLegendFontsize, this.m_threeLegendHeaderFontsize,
                    ViewerId, m_threeColorTemplate, m_threeAttributeKey,
                    m_threeSlices.MinAttributeValue, m_threeSlices.MaxAttributeValue, m_threeLegendColor,
                    m_threeLegendHeaderColor, m_threeLegendDecimals);
                m_threeLegend.XPosition = 0.01 * (double)this.m_threeLegendXpos;
                m_threeLegend.YPosition = 0.01 * (double)this.m_threeLegendYpos;
            }
        }

        void ColorSettingsTest()
        {
        }
    
        /// <summary>
        /// Limits what a child grid can show. Cells, colormap and isolines are switched off. Slice,
        /// lines, three slices and points stay on only when they do not use attribute colouring,
        /// and the slice and three slices also only in wireframe, without isolines for the latter.
        /// The fields change here, not the stored settings, so the next settings pass restores them
        /// before they are limited again.
        /// </summary>
        void VerifyChildGridProperties()
        {
            if (!m_isChild)
                return;
            m_cellsVisible = false;
            m_colormapVisible = false;
            m_isolinesVisible = false;
            m_sliceVisible = m_sliceVisible && m_sliceColorOption != Backbone.Services.SettingsServices.Templates.ColorOption.Attribute
                && m_sliceWireframe;

            m_linesVisible = m_linesVisible && ( m_linesColorOption != Backbone.Services.SettingsServices.Templates.ColorOption.Attribute);

            m_threeVisible = m_threeVisible && m_threeWireframe
                && !m_threeShowIsolines
                && m_threeColorOption != Backbone.Services.SettingsServices.Templates.ColorOption.Attribute;
            m_pointsVisible = m_pointsVisible && m_pointsColorOption != Backbone.Services.SettingsServices.Templates.ColorOption.Attribute;
        }

        /// <summary>
        /// Rebuilds the GL data of each visible feature. The virtual grid comes first, then slice,
        /// three slices, colormap, isolines, points, lines and cells. Each builder runs in its own
        /// try block, and a failure switches that feature off until the settings turn it on again.
        /// The update flags are cleared at the end.
        /// </summary>
        private void MakeCompileList()
        {
            ColorSettingsTest();
            if (m_isChild)
                VerifyChildGridProperties();
 
            SortedList<String, String> listX0 = new SortedList<String, String>();

            // The virtual grid is recreated whenever the configured size differs from the current
            // one. A failure is swallowed, leaving the old grid or null.
            int size = Utilities.GetDefaultVirtualGridSize();
            if (m_virtGrid == null || m_virtGrid.GridSize != size)
            {
                try
                {
                    m_virtGrid = new VGrid(m_refObject, m_XValue, m_YValue, m_ZValue, m_ActiveValue, 
                        null, size, "", m_isChild);
                }
                catch (Exception) { }
            }
            // Without a world minimum nothing can be placed. The flags stay set, so the next call
            // builds everything.
            if (WorldMinPoint == null) return;

            if (m_sliceVisible)
            {
                try
                {
                    MakeSlice();
                }
                catch (Exception)
                {
                    m_sliceVisible = false;
                }
            }

            if(m_threeVisible)
            {
                try
                {
                    MakeThreeSlice();
                }
                catch (Exception)
                {
                    m_threeVisible = false;
                }
            }

            if (m_colormapVisible)
            {
                try
                {
                MakeColormap();
                }
                catch (Exception)
                {
                    m_colormapVisible = false;
                }
            }
            if (m_isolinesVisible)
            {
                try
                {
                    MakeIsolines();
                }
                catch (Exception)
                {
                    m_isolinesVisible = false;
                }
            }
            // Points are rebuilt only on settings changes, not on time changes alone.
            if (m_pointsVisible && Updated)
            {
                try
                {
                    ICFValue attribute = null;
                    double minValue = 0, maxValue = 0;
                    IArray3D<double> XValue;
                    IArray3D<double> YValue;
                    IArray3D<double> ZValue;
                    IArray3D<bool> ActiveValue;
                    int n0, n1; 
                    // Attribute colouring needs a key, a spatial-attribute plugin and the
                    // attribute's sampled range.
                    if (m_pointsColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                        m_pointsAttributeKey != "" && m_pointsAttributeKey != null)
                    {
                        ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
                        if (atSp != null)
                        {
                            attribute = atSp[m_pointsAttributeKey];
                            GetAttributeRange(attribute, out minValue, out maxValue);

                        }
                    }

                    // Points are taken from the virtual grid's nodes when its flag is set,
                    // otherwise from the real grid.
                    if(m_pointsUseVirtualGrid)
                    {
                        XValue = m_virtGrid.XValues;
                        YValue = m_virtGrid.YValues;
                        ZValue = m_virtGrid.ZValues;
                        ActiveValue = m_virtGrid.ActiveValues;
                        n0 = ZValue.GetLength(2);
                        n1 = ZValue.GetLength(1);
                    }
                    else
                    {
                        XValue = m_XValue;
                        YValue = m_YValue;
                        ZValue = m_ZValue;
                        ActiveValue = m_ActiveValue;
                        n0 = ZValue.GetLength(2);
                        n1 = ZValue.GetLength(1);
                    }

                    ColorGL c_gl = new ColorGL(m_pointsColor);

                    // The list id is allocated once. Later rebuilds recompile into the same id.
                    if (m_pointsCompileList == 0)
                        m_pointsCompileList = OpenGL.gl.GenLists(1);
                    // The list records smoothing on, lighting off and the base colour, so calling
                    // it applies them each time it is drawn.
                    OpenGL.gl.NewList(m_pointsCompileList, OpenGL.gl.COMPILE);
                    OpenGL.gl.Enable(OpenGL.gl.POINT_SMOOTH);
                    OpenGL.gl.Disable(OpenGL.gl.LIGHTING);
                    OpenGL.gl.Color3dv(c_gl.Colors);
                    ColorFunction cFunc = null;

                    OpenGL.gl.Begin(OpenGL.gl.POINTS);
                    // i runs over dimension 2 and j over dimension 1 of the chosen arrays, and k
                    // over the real grid's layer count.
                    for (int i = 0; i < n0; i++)
                        for (int j = 0; j < n1; j++)
                            for (int k = 0; k < m_nZ; k++)
                            {
                                // Per-point colours are set only when the attribute has a real
                                // range, maxValue above minValue. Otherwise every point keeps the
                                // base colour.
                                if (m_pointsColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                                    attribute != null && maxValue > minValue)
                                {
                                    double x = XValue[k, j, i];
                                    double y = YValue[k, j, i];
                                    double z = ZValue[k, j, i];

                                    double val = attribute[x, y, z];
                                    if( m_pointsUseDefaultPalette && cFunc != null)
                                    {
                                        System.Drawing.Color clr = cFunc.Template.GetColor((val - cFunc.Min) / (cFunc.Max - cFunc.Min));
                                        ColorGL valClr = new ColorGL(clr);
                                        OpenGL.gl.Color3dv(valClr.Colors);
                                    }
                                    else
                                    {
                                        // Values outside the sampled range skip the point
                                        // entirely, so it is not drawn.
                                        if (val < minValue || val > maxValue) continue;
                                        Point3D ptClr = Point3D.FromColor(m_pointsTemplate.GetColor((val - minValue) / (maxValue - minValue)));
                                        OpenGL.gl.Color3d(ptClr.X, ptClr.Y, ptClr.Z);
                                    }
                                }
                                // Point positions are relative to the world minimum.
                                double x1 = XValue[k, j, i] - WorldMinPoint.X;
                                double y1 = YValue[k, j, i] - WorldMinPoint.Y;
                                double z1 = ZValue[k, j, i] - WorldMinPoint.Z;
                                OpenGL.gl.Vertex3d(x1, y1, z1);
                            }
                    OpenGL.gl.End();
                    OpenGL.gl.EndList();

                    // These calls run after EndList, so they reset the live GL state and are not
                    // recorded in the list.
                    OpenGL.gl.Enable(OpenGL.gl.LIGHTING);
                    OpenGL.gl.PointSize(1.0f);
                    OpenGL.gl.Disable(OpenGL.gl.POINT_SMOOTH);
                }
                catch(Exception)
                {
                    m_linesVisible = false;
                }
            }

            // Line outlines are also rebuilt only on settings changes. The list holds the GL
            // state, and the outline vertices go into m_gridLines.
            if(m_linesVisible && Updated)
            {
                try
                {
                    ICFValue attribute = null;
                    double minValue = 0, maxValue = 0;
                    ColorGL c_gl = new ColorGL(m_linesColor);
                    if (m_linesColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                        m_linesAttributeKey != "" && m_linesAttributeKey != null)
                    {
                        ISpatialAttributes atSp = this.m_refObject as ISpatialAttributes;
                        if (atSp != null)
                        {
                            attribute = atSp[m_linesAttributeKey];
                            GetAttributeRange(attribute, out minValue, out maxValue);
                        }
                    }

                    // Cell-centred elevations give each ring its height in MakeCell. A child grid
                    // looks up its own cell grid by number.
                    ICellCenteredGrid cellGrid = null; 
                    if(m_isChild)
                    {
                        cellGrid = (ICellCenteredGrid)Utilities.GetCellCenteredGridChild(m_refObject, m_childNo);
                    }
                    else
                    {
                        cellGrid = Utilities.GetCellCenteredGrid(m_refObject);
                    }
                    IArray3D<double> elevations = cellGrid == null ? null : cellGrid.Elevation;

                    IArray3D<double> XValue;
                    IArray3D<double> YValue;
                    IArray3D<double> ZValue;
                    IArray3D<bool> ActiveValue;
                    int n0, n1; 
                    if(m_linesUseVirtualGrid)
                    {
                        XValue = m_virtGrid.XValues;
                        YValue = m_virtGrid.YValues;
                        ZValue = m_virtGrid.ZValues;
                        ActiveValue = m_virtGrid.ActiveValues;
                        n0 = ZValue.GetLength(2);
                        n1 = ZValue.GetLength(1);
                    }
                    else
                    {
                        XValue = m_XValue;
                        YValue = m_YValue;
                        ZValue = m_ZValue;
                        ActiveValue = m_ActiveValue;
                        n0 = ZValue.GetLength(2);
                        n1 = ZValue.GetLength(1);
                    }

                    // The list id is allocated once and reused on later rebuilds.
                    if (m_linesCompileList == 0)
                        m_linesCompileList = OpenGL.gl.GenLists(1);

                    List<float> verts = new List<float>();
                    List<float> normals = new List<float>();
                    List<float> cols = new List<float>();

                    // The list records lighting off, the line colour and the width. DrawLines
                    // calls it before drawing the vertex array.
                    OpenGL.gl.NewList(m_linesCompileList, OpenGL.gl.COMPILE);
                    OpenGL.gl.Disable(OpenGL.gl.LIGHTING);
                    OpenGL.gl.Color3dv(c_gl.Colors);
                    OpenGL.gl.LineWidth(m_linesWidth);
                    // Frame mode sends only the outer edges to GL: one segment per step along i
                    // and along j at each frame corner, plus the four verticals.
                    if (m_linesOnlyFrame)
                    {
                        OpenGL.gl.Begin(OpenGL.gl.LINES);
                        for (int i = 0; i < n0 - 1; i++)
                        {
                            MakeLines(i, 0, 0, 0, XValue, YValue, ZValue);
                        }
                        for (int j = 0; j < n1 - 1; j++)
                        {
                            MakeLines(0, j, 0, 1, XValue, YValue, ZValue);
                        }
                        MakeLines(0, 0, 0, 2, XValue, YValue, ZValue);
                        OpenGL.gl.End();
                    }
                    else
                    {
                        // Full mode collects the outline of every active cell through MakeCell
                        // into verts.
                        OpenGL.gl.Begin(OpenGL.gl.LINES);
                        for (int i = 0; i < n0 - 1; i++)
                            for (int j = 0; j < n1 - 1; j++)
                                for (int k = 0; k < m_nZ - 1; k++)
                                {
                                    // Inactive cells get no outline.
                                    if (!ActiveValue[k, j, i])
                                        continue;
                                    MakeCell(i, j, k, XValue, YValue, ZValue, verts, elevations);
                                }
                        OpenGL.gl.End();
                    }
                    OpenGL.gl.LineWidth(1.0f);
                    OpenGL.gl.Enable(OpenGL.gl.LIGHTING);
 
                    OpenGL.gl.EndList();

                    // The vertex count is the float count divided by three. Ten active cells give
                    // 240 vertices, 720 floats.
                    m_gridLines = verts.ToArray();
                    m_gridLinesNumber = verts.Count / 3;
                }
                catch (Exception)
                {
                    m_linesVisible = false;
                }
            }

            // Cells are the last builder. MakeCellsCompileList checks the flags itself and clears
            // Updated at the end.
            if (m_cellsVisible)
            {
                try
                {
                    MakeCellsCompileList();
                }
                catch (Exception)
                {
                    m_cellsVisible = false;
                } 
            }

            // The flags are cleared only after every builder has run, so each one sees the same
            // change state.
            Updated = false;
            m_timeUpdated = false;
        }

        /// <summary>
        /// Appends the given values to the list cnt times, as floats. AddVertex(normals, 4, 0, 0,
        /// 1) appends 12 floats, one normal for each corner of a quad.
        /// </summary>
        void AddVertex(List<float> lst, int cnt, params double[] vals)
        {
            for (int i = 0; i < cnt; i++)
            {
                for (int j = 0; j < vals.Length; j++)
                {
                    lst.Add((float)vals[j]);
                }
            }
        }

        /// <summary>
        /// Builds the filled-cell arrays: for each cell, up to six quad faces with one normal and
        /// one RGBA colour per vertex. The colour comes from the cell's attribute value through the
        /// cells template, or from the plain cell colour. With boundary display on, only faces
        /// flagged in the border mask are emitted at their true corner heights. Otherwise every
        /// face is emitted with each layer flattened to its mean height.
        /// </summary>
        private void MakeCellsCompileList()
        {
            if (!Updated && !m_timeUpdated) return;
            IArray3D<double> attrVals = null;

            object[] attrObj = null;
            // The geometry entry for the attribute is fetched only in attribute mode.
            if (m_cellsAttributeKey != null && m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute)
                attrObj = (this.m_refObject as IGeometry).GetObject(m_cellsAttributeKey);

            double minV = m_cellsMinValue;
            double maxV = m_cellsMaxValue;
            // When either bound is undefined, the attribute's full range is computed by the
            // utility and replaces both bounds.
            if (minV==GALMETRA.V3D.Settings.SettingsColor.NotDefined || maxV == GALMETRA.V3D.Settings.SettingsColor.NotDefined)
                Utilities.GetMinMaxAttribute(m_refObject, m_cellsAttributeKey, out minV, out maxV);
            ICFValue cfValue = null;
            ISpatialAttributes atSp = m_refObject as ISpatialAttributes;
            // The cell attribute is looked up whenever a key is set, even outside attribute mode.
            if (atSp != null && !String.IsNullOrEmpty(m_cellsAttributeKey))
            {
                cfValue = atSp[this.m_cellsAttributeKey];
            }

            ColorTemplate cellTemplate = m_cellColorTemplate;
            ColorGL col2 = new ColorGL(System.Drawing.Color.Olive);
            IArray3D<double> XValue;
            IArray3D<double> YValue;
            IArray3D<double> ZValue;
            IArray3D<bool> ActiveValue;
            IArray3D<double> AttrValue;
            ICellCenteredGrid cg = Utilities.GetCellCenteredGrid(m_refObject);

            int n0, n1; 
            List<float> verts;
            List<float> normals;
            List<float> colors;
            String nm;
            ColorFunction cFunc;
            bool bVal = false;
            int unusedColor;
            int[,,] borderVals;
            // With the virtual grid, its resampled nodes, active flags and attribute values are
            // used. The grid is reused when its size still matches, otherwise rebuilt for this
            // attribute.
            if (m_cellsUseVirtualGrid)
            {
                if (m_virtGrid != null && m_virtGrid.GridSize == Utilities.GetDefaultVirtualGridSize())
                {
                    VGrid vg = m_virtGrid;
                    vg.SetAttribute(cfValue, this.m_cellsAttributeKey);
                    m_virtGrid = vg;
                    XValue = vg.XValues;
                    YValue = vg.YValues;
                    ZValue = vg.ZValues;
                    ActiveValue = vg.ActiveValues;
                    AttrValue = vg.AttrValues;
                    n0 = ZValue.GetLength(2);
                    n1 = ZValue.GetLength(1);
                }
                else
                {
                    int size = Utilities.GetDefaultVirtualGridSize();
                    VGrid vg = new VGrid(m_refObject, m_XValue, m_YValue, m_ZValue, m_ActiveValue,
                        cfValue, size, this.m_cellsAttributeKey, false);
                    m_virtGrid = vg;
                    XValue = vg.XValues;
                    YValue = vg.YValues;
                    ZValue = vg.ZValues;
                    ActiveValue = vg.ActiveValues;
                    AttrValue = vg.AttrValues;
                    n0 = ZValue.GetLength(2);
                    n1 = ZValue.GetLength(1);
                }
            }
            else
            {
                // On the real grid, no per-node attribute array is used. AttrValue is null, which
                // disables the default-palette and Olive branches below.
                XValue = m_XValue;
                YValue = m_YValue;
                ZValue = m_ZValue;
                ActiveValue = m_ActiveValue;
                AttrValue = attrVals;
                n0 = ZValue.GetLength(2);
                n1 = ZValue.GetLength(1);
            }

            if (m_gridSurfaceCompileList == 0)
                m_gridSurfaceCompileList = OpenGL.gl.GenLists(1);

            verts = new List<float>();
            normals = new List<float>();
            colors = new List<float>();

            nm = (m_cellsColorFName != null && m_cellsColorFName != "") ? m_cellsColorFName : m_cellsAttributeKey;
            cFunc = null;
            bVal = false;
            unusedColor = - 100;
            // The border mask gives one bit per cell face: 4 and 8 for the two faces across i, 16
            // and 32 for the two across j, 1 for the layer-k face and 2 for the layer-k+1 face.
            borderVals = Utilities.GetBorderValues(ActiveValue);
            IArray3D<double> CFV_array = null;
            // In attribute mode, values are read as a cell-centred array built from the cell grid.
            if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute && cfValue != null)
                CFV_array = new Backbone.Arrays.CFValueArray3D(m_refObject, cg, cfValue, this.m_cellsAttributeKey);

            // The list only brackets an empty QUADS block. The quads themselves go into the float
            // arrays that DrawCells draws.
            OpenGL.gl.NewList(m_gridSurfaceCompileList, OpenGL.gl.COMPILE);

            OpenGL.gl.Begin(OpenGL.gl.QUADS);
            // Loops run over cells, one fewer than nodes in each direction.
            for (int i = 0; i < n0 - 1; i++)
                for (int j = 0; j < n1 - 1; j++)
                    for (int k = 0; k < m_nZ - 1; k++)
                    {
                        // Inactive cells are skipped only when the active-only option is on.
                        // Otherwise they are drawn in the unused colour.
                        if (!ActiveValue[k, j, i] && m_showOnlyActiveCells)
                            continue;
                        int s0_sh0, s0_sh1, s0_sh2, s0_sh3, s0_sh4, s0_sh5;
                        s0_sh0 = s0_sh1 = s0_sh2 = s0_sh3 = s0_sh4 = s0_sh5 = 1;
                        // A set bit marks that face for drawing, by clearing its flag to 0.
                        if (m_cellsShowBoundary)
                        {
                            if ((borderVals[k, j, i] & 4) != 0) s0_sh0 = 0;
                            if ((borderVals[k, j, i] & 8) != 0) s0_sh1 = 0;
                            if ((borderVals[k, j, i] & 16) != 0) s0_sh2 = 0;
                            if ((borderVals[k, j, i] & 32) != 0) s0_sh3 = 0;
                            if ((borderVals[k, j, i] & 1) != 0) s0_sh4 = 0;
                            if ((borderVals[k, j, i] & 2) != 0) s0_sh5 = 0;

                        }

                        // vx1..vx4 are the X of the four layer-k corners and vy1..vy4 the X of the
                        // layer-k+1 corners. w_ and u_ hold the matching Y values, z_ and v the Z
                        // values, all numbered 1 (i, j), 2 (i+1, j), 3 (i, j+1) and 4 (i+1, j+1).
                        double vx1 = XValue[k, j, i];
                        double vx2 = XValue[k, j, i + 1];
                        double vx3 = XValue[k, j + 1, i];
                        double vx4 = XValue[k, j + 1, i + 1];
                        double vy1 = XValue[k + 1, j, i];
                        double vy2 = XValue[k + 1, j, i + 1];
                        double vy3 = XValue[k + 1, j + 1, i];
                        double vy4 = XValue[k + 1, j + 1, i + 1];

                        double w_1 = YValue[k, j, i];
                        double w_2 = YValue[k, j, i + 1];
                        double w_3 = YValue[k, j + 1, i];
                        double w_4 = YValue[k, j + 1, i + 1];
                        double u_1 = YValue[k + 1, j, i];
                        double u_2 = YValue[k + 1, j, i + 1];
                        double u_3 = YValue[k + 1, j + 1, i];
                        double u_4 = YValue[k + 1, j + 1, i + 1];

                        double z_1 = ZValue[k, j, i];
                        double z_2 = ZValue[k, j, i + 1];
                        double z_3 = ZValue[k, j + 1, i];
                        double z_4 = ZValue[k, j + 1, i + 1];
                        double v1 = ZValue[k + 1, j, i];
                        double v2 = ZValue[k + 1, j, i + 1];
                        double v3 = ZValue[k + 1, j + 1, i];
                        double v4 = ZValue[k + 1, j + 1, i + 1];

                        // A sample point used only when the attribute has to be read by position:
                        // mid i-edge X, mid j-edge Y, mid vertical Z at the first corner.
                        double x_1 = 0.5 * (vx1 + vx2);
                        double y_1 = 0.5 * (w_1 + w_3);
                        double z_1_ = 0.5 * (z_1 + v1);
                        double val_ = 0;
                        // The cell value comes from the first source available: virtual-grid cell
                        // values, the cell-centred array, the utility's cell lookup on the real
                        // grid, or the attribute sampled at the point above.
                        if (m_cellsUseVirtualGrid && m_virtGrid.CellCenteredValue != null)
                        {
                            val_ = m_virtGrid.CellCenteredValue[k, j, i]; 
                        }
                        else if( CFV_array != null )
                        {
                            // Some arrays store rows reversed. With 10 rows, j = 2 reads row 7.
                            if (CFV_array.ReverseRows) val_ = CFV_array[k, CFV_array.GetLength(1) - j - 1, i];
                            else val_ = CFV_array[k, j, i];
                        }
                        else if (!this.m_cellsUseVirtualGrid && cfValue != null)
                        {
                            val_ = Utilities.GetAttributeValue(k, j, i, cg, cfValue);
                        }
                        else if (cfValue != null) val_ = cfValue[x_1, y_1, z_1_];
                        double clrFactor = 0;
                        if (m_cellsUseDefaultPalette && AttrValue != null && cFunc != null)
                        {
                            if (!bVal)
                            {
                                if (Math.Abs(val_) < 1.0E+15)
                                {
                                    clrFactor = cFunc.Max == cFunc.Min ? 0 : (val_ - cFunc.Min) / (cFunc.Max - cFunc.Min);
                                }
                                else clrFactor = unusedColor;
                            }
                        }
                        else // From project
                        {
                            // The value is placed within the bounds: with min 0 and max 100, 25
                            // gives 0.25. Equal bounds give 0, and values of 1E+15 or more in
                            // magnitude get the unused factor -100.
                            if (Math.Abs(val_) < 1.0E+15)
                            {
                                if (minV == maxV) clrFactor = 0;
                                else
                                    clrFactor = (val_ - minV) / (maxV - minV);
                            }
                            else clrFactor = unusedColor;
                        }
                        // Inactive cells get the unused factor whatever their value.
                        if (!ActiveValue[k, j, i]) clrFactor = unusedColor;
                        // All corners are made relative to the world minimum. vy holds X values,
                        // so it is offset by X.
                        vx1 -= WorldMinPoint.X;
                        vx2 -= WorldMinPoint.X;
                        vx3 -= WorldMinPoint.X;
                        vx4 -= WorldMinPoint.X;
                        vy1 -= WorldMinPoint.X;
                        vy2 -= WorldMinPoint.X;
                        vy3 -= WorldMinPoint.X;
                        vy4 -= WorldMinPoint.X;

                        w_1 -= WorldMinPoint.Y;
                        w_2 -= WorldMinPoint.Y;
                        w_3 -= WorldMinPoint.Y;
                        w_4 -= WorldMinPoint.Y;
                        u_1 -= WorldMinPoint.Y;
                        u_2 -= WorldMinPoint.Y;
                        u_3 -= WorldMinPoint.Y;
                        u_4 -= WorldMinPoint.Y;

                        z_1 -= WorldMinPoint.Z;
                        z_2 -= WorldMinPoint.Z;
                        z_3 -= WorldMinPoint.Z;
                        z_4 -= WorldMinPoint.Z;
                        v1 -= WorldMinPoint.Z;
                        v2 -= WorldMinPoint.Z;
                        v3 -= WorldMinPoint.Z;
                        v4 -= WorldMinPoint.Z;

                        // Mean heights of the layer-k and layer-k+1 corners, used for the
                        // flattened faces.
                        double y_2 = 0.25 * (z_1 + z_2 + z_3 + z_4);
                        double y_3 = 0.25 * (v1 + v2 + v3 + v4);
                        // Every cell starts in the plain cell colour. Attribute mode replaces it
                        // with the template colour for the factor.
                        ColorGL cc = new ColorGL(m_cellsColor);
                        if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute)
                        {
                            System.Drawing.Color clr;
                            if (m_cellsUseDefaultPalette && cFunc != null)
                            {
                                if (bVal)
                                    clr = cFunc.GetColor(val_);
                                else
                                    clr = cFunc.Template.GetColor(clrFactor);
                            }
                            else
                                clr = cellTemplate.GetColor(clrFactor);
                            cc = new ColorGL(clr);
                            if (clrFactor < 0 && m_showOnlyActiveCells)
                                cc.Colors[3] = 0;
                        }
                        // With per-node attribute data, a huge value paints the cell Olive.
                        if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute &&
                            AttrValue != null && Math.Abs(val_) > 1.0E+15)
                            cc = col2; // For isolines				
                        // Transparency is a percent: 30 gives alpha (100 - 30) / 100 = 0.7. This
                        // is written after every earlier alpha change.
                        cc.Colors[3] = ((double)(100-this.m_cellsTransparency)) / 100.0;
                        // The layer-k face may not be planar, so it is drawn as two triangles,
                        // each written as a quad whose first vertex is repeated: corners 1-2-4 and
                        // 3-1-4. That needs eight normals, colours and vertices.
                        if (s0_sh4 == 0)
                        {
                            AddVertex(normals, 4, 0, 0, 1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(normals, 4, 0, 0, 1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vx1, w_1, z_1);
                            AddVertex(verts, 1, vx2, w_2, z_2);
                            AddVertex(verts, 1, vx4, w_4, z_4);
                            AddVertex(verts, 1, vx1, w_1, z_1);
                            AddVertex(verts, 1, vx3, w_3, z_3);
                            AddVertex(verts, 1, vx1, w_1, z_1);
                            AddVertex(verts, 1, vx4, w_4, z_4);
                            AddVertex(verts, 1, vx3, w_3, z_3);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            // A flattened layer-k face is a single quad at the mean height y_2.
                            AddVertex(normals, 4, 0, 0, 1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vx1, w_1, y_2);
                            AddVertex(verts, 1, vx2, w_2, y_2);
                            AddVertex(verts, 1, vx4, w_4, y_2);
                            AddVertex(verts, 1, vx3, w_3, y_2);
                        }

                        // The face across j at j, from the i corner to the i+1 corner, with normal
                        // (0, -1, 0). The other side faces follow the same pattern.
                        if (s0_sh2 == 0)
                        {
                            AddVertex(normals, 4, 0, -1, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vx1, w_1, z_1);
                            AddVertex(verts, 1, vy1, u_1, v1);
                            AddVertex(verts, 1, vy2, u_2, v2);
                            AddVertex(verts, 1, vx2, w_2, z_2);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            AddVertex(normals, 4, 0, -1, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(verts, 1, vx1, w_1, y_2);
                            AddVertex(verts, 1, vy1, u_1, y_3);
                            AddVertex(verts, 1, vy2, u_2, y_3);
                            AddVertex(verts, 1, vx2, w_2, y_2);
                        }
                        // The face across i at i+1, with normal (1, 0, 0).
                        if (s0_sh1 == 0)
                        {
                            AddVertex(normals, 4, 1, 0, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vx2, w_2, z_2);
                            AddVertex(verts, 1, vy2, u_2, v2);
                            AddVertex(verts, 1, vy4, u_4, v4);
                            AddVertex(verts, 1, vx4, w_4, z_4);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            AddVertex(normals, 4, 1, 0, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(verts, 1, vx2, w_2, y_2);
                            AddVertex(verts, 1, vy2, u_2, y_3);
                            AddVertex(verts, 1, vy4, u_4, y_3);
                            AddVertex(verts, 1, vx4, w_4, y_2);
                        }
                        // The face across j at j+1, with normal (0, 1, 0).
                        if (s0_sh3 == 0)
                        {
                            AddVertex(normals, 4, 0, 1, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(verts, 1, vx4, w_4, z_4);
                            AddVertex(verts, 1, vy4, u_4, v4);
                            AddVertex(verts, 1, vy3, u_3, v3);
                            AddVertex(verts, 1, vx3, w_3, z_3);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            AddVertex(normals, 4, 0, 1, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(verts, 1, vx4, w_4, y_2);
                            AddVertex(verts, 1, vy4, u_4, y_3);
                            AddVertex(verts, 1, vy3, u_3, y_3);
                            AddVertex(verts, 1, vx3, w_3, y_2);
                        }

                        // The face across i at i, with normal (-1, 0, 0).
                        if (s0_sh0 == 0)
                        {
                            AddVertex(normals, 4, -1, 0, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(verts, 1, vx3, w_3, z_3);
                            AddVertex(verts, 1, vy3, u_3, v3);
                            AddVertex(verts, 1, vy1, u_1, v1);
                            AddVertex(verts, 1, vx1, w_1, z_1);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            AddVertex(normals, 4, -1, 0, 0);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
 
                            AddVertex(verts, 1, vx3, w_3, y_2);
                            AddVertex(verts, 1, vy3, u_3, y_3);
                            AddVertex(verts, 1, vy1, u_1, y_3);
                            AddVertex(verts, 1, vx1, w_1, y_2);
                        }
                        // The layer-k+1 face, split into the triangles 1-3-4 and 1-2-4 like the
                        // layer-k face, with normal (0, 0, -1).
                        if (s0_sh5 == 0)
                        {
                            AddVertex(normals, 4, 0, 0, -1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);
                            AddVertex(normals, 4, 0, 0, -1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vy1, u_1, v1);
                            AddVertex(verts, 1, vy3, u_3, v3);
                            AddVertex(verts, 1, vy4, u_4, v4);
                            AddVertex(verts, 1, vy1, u_1, v1);
                            AddVertex(verts, 1, vy2, u_2, v2);
                            AddVertex(verts, 1, vy1, u_1, v1);
                            AddVertex(verts, 1, vy4, u_4, v4);
                            AddVertex(verts, 1, vy2, u_2, v2);
                        }
                        else if (!this.m_cellsShowBoundary)
                        {
                            AddVertex(normals, 4, 0, 0, -1);
                            AddVertex(colors, 4, cc.Colors[0], cc.Colors[1], cc.Colors[2], cc.Colors[3]);

                            AddVertex(verts, 1, vy1, u_1, y_3);
                            AddVertex(verts, 1, vy3, u_3, y_3);
                            AddVertex(verts, 1, vy4, u_4, y_3);
                            AddVertex(verts, 1, vy2, u_2, y_3);
                        }
                    }
            OpenGL.gl.End();

            OpenGL.gl.EndList();
      
            // Vertex count is floats divided by three. Normals and colours hold one entry per
            // vertex, so DrawCells can draw all three arrays in step.
            m_gridCellsVertices = verts.ToArray();
            m_gridCellsNumber = verts.Count / 3;
            verts = null;
            m_gridCellsNormals = normals.ToArray();
            normals = null;

            m_gridCellsColors = colors.ToArray();
            colors = null;

            // The legend spans the bounds used for colouring.
            if(m_cellsShowLegend)
            {
                double leftV = (m_cellsUseDefaultPalette && cFunc != null) ? cFunc.Min : minV;
                double rightV = (m_cellsUseDefaultPalette && cFunc != null) ? cFunc.Max : maxV;
                if (bVal)
                {
                    leftV = minV;
                    rightV = maxV;
                
                }
                m_cellsLegend = new DirectLegend3D(this.m_cellsLegendFontsize, this.m_cellsLegendHeaderFontsize,
                    ViewerId, m_cellColorTemplate, m_cellsAttributeKey,
                    leftV, rightV, m_cellsLegendColor, m_cellsLegendHeaderColor, m_cellsLegendDecimals);
                m_cellsLegend.XPosition = 0.01 * (double)this.m_cellsLegendXpos;
                m_cellsLegend.YPosition = 0.01 * (double)this.m_cellsLegendYpos;
            }
            // Cleared here as well as at the end of MakeCompileList.
            Updated = false;
        }

        #region draw

        /// <summary>
        /// Draws for one cutaway pass. A plain draw shows everything. HideTops draws only the
        /// features not marked for cutaway, and HideBottoms only those marked, plus the time label.
        /// Three slices and isosurfaces appear only in the plain draw.
        /// </summary>
        public void DrawObjects(CutOptions option)
        {
            switch (option)
            {
                case CutOptions.CommonDraw:
                    Draw();
                    break;
                case CutOptions.HideTops:
                    if (!m_pointsShowInCutaway)
                        DrawPoints();
                    if (!m_linesShowInCutaway)
                        DrawLines();
                    if (!m_cellsShowInCutaway)
                        DrawCells(); 
                    if (!m_sliceShowInCutaway)
                        DrawCross();
                    if (!m_colormapShowInCutaway)
                        DrawColormap();
                    if (!m_isolinesShowInCutaway)
                        DrawIsolines();
                    break;
                case CutOptions.HideBottoms:
                    if (m_pointsShowInCutaway)
                        DrawPoints();
                    if (m_linesShowInCutaway)
                        DrawLines();
                    if (m_cellsShowInCutaway)
                        DrawCells();
                    if (m_sliceShowInCutaway)
                        DrawCross();
                    if (m_colormapShowInCutaway)
                        DrawColormap();
                    if (m_isolinesShowInCutaway)
                        DrawIsolines();
                    DrawTimeLabel();
                    break;
            }
        }
 
        private void DrawIsolines()
        {
            if (m_isolines != null && m_isolinesVisible)
                m_isolines.Draw();
        }

        /// <summary>
        /// The stored size is doubled, so size 3 gives 6-pixel points. Point size and lighting are
        /// reset afterwards even when nothing was drawn.
        /// </summary>
        private void DrawPoints()
        {
            if(m_pointsVisible)
            {
                OpenGL.gl.PointSize(2 * m_pointSize);
                OpenGL.gl.CallList(m_pointsCompileList);
            }
            
            OpenGL.gl.PointSize(1.0f);
            OpenGL.gl.Enable(OpenGL.gl.LIGHTING);
        }

        /// <summary>
        /// Calls the lines list, which holds the GL state and any frame-mode segments, then draws
        /// the collected cell outlines as a vertex array. All attributes are pushed and popped, so
        /// texture, stipple and width do not leak.
        /// </summary>
        private void DrawLines()
        {
            if(m_linesVisible)
            {
                OpenGL.gl.PushAttrib(OpenGL.gl.ALL_ATTRIB_BITS);
                // Attribute colouring binds the lines palette as a nearest-filtered, clamped 1D
                // texture modulated with the line colour.
                if (m_linesColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute)
                {
                    OpenGL.gl.TexParameteri(OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_WRAP_S, OpenGL.gl.CLAMP);
                    OpenGL.gl.TexParameteri(OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_MAG_FILTER, OpenGL.gl.NEAREST);
                    OpenGL.gl.TexParameteri(OpenGL.gl.TEXTURE_1D, OpenGL.gl.TEXTURE_MIN_FILTER, OpenGL.gl.NEAREST);
                    OpenGL.gl.TexEnvi(OpenGL.gl.TEXTURE_ENV, OpenGL.gl.TEXTURE_ENV_MODE, OpenGL.gl.MODULATE);
                    OpenGL.gl.TexImage1D(OpenGL.gl.TEXTURE_1D, 0, 3, m_linesPalette.Size, 0, OpenGL.gl.RGBA, OpenGL.gl.UNSIGNED_BYTE, m_linesPalette.Bytes1D);
                    OpenGL.gl.Enable(OpenGL.gl.TEXTURE_1D);
                }
                // Dashed lines use a fixed stipple pattern with factor 1.
                if (m_linesOption == Backbone.Services.SettingsServices.Templates.LineSymbol.Dashed)
                {
                    ushort pattern = 0x0F0F;
                    OpenGL.gl.LineStipple(1, pattern);
                    OpenGL.gl.Enable(OpenGL.gl.LINE_STIPPLE);
                }

                OpenGL.gl.CallList(m_linesCompileList);

                // The texture is switched off before the vertex array, so the outlines come out in
                // the plain line colour.
                OpenGL.gl.Disable(OpenGL.gl.TEXTURE_1D);
                ColorGL c_gl = new ColorGL(m_linesColor);
                OpenGL.gl.Color3dv(c_gl.Colors);
                OpenGL.gl.LineWidth(m_linesWidth);
                OpenGL.gl.EnableClientState(OpenGL.gl.VERTEX_ARRAY);
                OpenGL.gl.VertexPointer(3, OpenGL.gl.FLOAT, 0, m_gridLines);
                OpenGL.gl.DrawArrays(OpenGL.gl.LINES, 0, m_gridLinesNumber);
                OpenGL.gl.LineWidth(1.0f);
                OpenGL.gl.DisableClientState(OpenGL.gl.VERTEX_ARRAY);
                OpenGL.gl.PopAttrib();
            }
        }

        /// <summary>
        /// Draws the filled cells from the three arrays. A colour array is used in attribute mode;
        /// otherwise the plain cell colour applies to every quad.
        /// </summary>
        private void DrawCells()
        {
            if (!m_cellsVisible)
                return;
            ColorGL c_gl = new ColorGL(m_cellsColor);
            OpenGL.gl.PushAttrib(OpenGL.gl.ALL_ATTRIB_BITS);
            OpenGL.gl.Color4d(c_gl.Colors[0], c_gl.Colors[1], c_gl.Colors[2], c_gl.Colors[3]);
            // Filled polygons are pushed slightly back in depth, so lines drawn on the same faces
            // stay visible.
            OpenGL.gl.Enable(OpenGL.gl.POLYGON_OFFSET_FILL);
            OpenGL.gl.PolygonOffset(1, 1);

            OpenGL.gl.EnableClientState(OpenGL.gl.VERTEX_ARRAY);
            OpenGL.gl.EnableClientState(OpenGL.gl.NORMAL_ARRAY);
            if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute && m_cellsAttributeKey != null)
                OpenGL.gl.EnableClientState(OpenGL.gl.COLOR_ARRAY);

            OpenGL.gl.VertexPointer(3, OpenGL.gl.FLOAT, 0, m_gridCellsVertices);
            OpenGL.gl.NormalPointer(OpenGL.gl.FLOAT, 0, m_gridCellsNormals);
            if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute && m_cellsAttributeKey != null)
                OpenGL.gl.ColorPointer(4, OpenGL.gl.FLOAT, 0, m_gridCellsColors);

            // The vertex count built by MakeCellsCompileList, drawn as quads.
            OpenGL.gl.DrawArrays(OpenGL.gl.QUADS, 0, m_gridCellsNumber);
            OpenGL.gl.DisableClientState(OpenGL.gl.VERTEX_ARRAY);
            OpenGL.gl.DisableClientState(OpenGL.gl.NORMAL_ARRAY);
            if (m_cellsOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute && m_cellsAttributeKey != null)
                OpenGL.gl.DisableClientState(OpenGL.gl.COLOR_ARRAY);

            OpenGL.gl.Disable(OpenGL.gl.POLYGON_OFFSET_FILL);
            OpenGL.gl.PopAttrib();

            if(   m_cellsShowLegend && m_cellsLegend != null)
            {
                this.m_cellsLegend.Draw();
            }
        }

        /// <summary>
        /// Shows the polyline variant or the plane variant, according to the current option. The
        /// legend belongs to the plane variant only.
        /// </summary>
        private void DrawColormap()
        {
            if (m_colormapOnLines != null && m_colormapVisible && m_colormapType == Backbone.Services.SettingsServices.Templates.SliceOption.OnPolylines)
                m_colormapOnLines.Draw();
            if (m_colorMap != null && m_colormapVisible && m_colormapType != Backbone.Services.SettingsServices.Templates.SliceOption.OnPolylines)
                m_colorMap.Draw();
            if (m_colorMap != null && m_colormapVisible && m_colormapShowLegend && m_colormapLegend != null)
            {
                m_colormapLegend.Draw();
            }
        }

        /// <summary>
        /// The legend is drawn only with the slice itself.
        /// </summary>
        private void DrawCross()
        {
            if (m_slice != null && m_sliceVisible)
                m_slice.Draw();

            if (m_slice != null && m_sliceVisible && this.m_sliceShowLegend && m_sliceLegend != null)
            {
                m_sliceLegend.Draw();
            }
        }

        /// <summary>
        /// The legend is drawn only for attribute colouring.
        /// </summary>
        private void DrawThreeSlices()
        {
            if (m_threeSlices != null && m_threeVisible)
                m_threeSlices.Draw();

            if (m_threeSlices != null && m_threeVisible && this.m_threeShowLegend && m_threeColorOption == Backbone.Services.SettingsServices.Templates.ColorOption.Attribute 
                && m_threeLegend != null)
            {
                m_threeLegend.Draw();
            }
        }

        private void DrawTimeLabel()
        {
            if (m_timeLabel != null && m_timeLabel.Visible)
                m_timeLabel.Draw();
        }

        /// <summary>
        /// Turns a 0..1 colour into bytes by truncation: 0.5 gives 127.
        /// </summary>
        private System.Drawing.Color getColorFromGL(Point3D pnt)
        {
            int R = (int)(255 * pnt.X);
            int G = (int)(255 * pnt.Y);
            int B = (int)(255 * pnt.Z);
            return System.Drawing.Color.FromArgb(R, G, B);
        }

        /// <summary>
        /// A new legend of all surface names and colours is built on every draw, at 5 percent from
        /// the view edge.
        /// </summary>
        private void DrawIsosurfacesLegend()
        {
            if (!m_isosurfacesShowLegend) return;
            IsosurfacesLegend isoLegend;
            string[] names = new string[m_Surfaces.Count];
            System.Drawing.Color[] colors = new System.Drawing.Color[ names.Length ];
            for (int i = 0; i < m_Surfaces.Count; i++)
            {
                IsoSurface childSurf = m_Surfaces[i];
                colors[i] = this.getColorFromGL( childSurf.Color);
                names[i] = childSurf.Name;
            }
            isoLegend = new IsosurfacesLegend(16, 16, ViewerId, names, colors, System.Drawing.Color.White, System.Drawing.Color.White, 8, 3);
            isoLegend.XPosition = 0.05;
            isoLegend.YPosition = 0.05;
            isoLegend.Draw();
        }

        /// <summary>
        /// The legend is drawn before the surfaces, and only when there is at least one surface.
        /// </summary>
        private void DrawIsosurfaces()
        {
            if (m_Surfaces != null && m_showIsosurfaces && m_Surfaces.Count > 0)
            {
                DrawIsosurfacesLegend();
                foreach (IsoSurface surface in m_Surfaces)
                    surface.Draw();
            }
        }
        #endregion

        /// <summary>
        /// Draws the five main features three times. The first pass passes only opaque fragments
        /// (alpha exactly 1). The next two draw translucent fragments with blending and no depth
        /// writes, back faces first and then front faces, so translucent geometry blends in
        /// back-to-front order within each object.
        /// </summary>
        private void DrawWithTransparency()
        {
            OpenGL.gl.Enable(OpenGL.gl.ALPHA_TEST);
            OpenGL.gl.AlphaFunc(OpenGL.gl.EQUAL, 1);

            DrawPoints();
            DrawLines();
            DrawCells();
            DrawCross();
            DrawColormap();

            // From here on, only fragments with alpha below 1 pass.
            OpenGL.gl.AlphaFunc(OpenGL.gl.LESS, 1);

            // Culling front faces leaves the back faces for this pass.
            OpenGL.gl.Enable(OpenGL.gl.CULL_FACE);
            OpenGL.gl.CullFace(OpenGL.gl.FRONT);
            OpenGL.gl.FrontFace(OpenGL.gl.CCW);
            OpenGL.gl.DepthMask(false);

            OpenGL.gl.Enable(OpenGL.gl.BLEND);
            OpenGL.gl.BlendFunc(OpenGL.gl.SRC_ALPHA, OpenGL.gl.ONE_MINUS_SRC_ALPHA);

            DrawPoints();
            DrawLines();
            DrawCells();
            DrawCross();
            DrawColormap();

            // Culling back faces leaves the front faces, blended over the back faces drawn before.
            OpenGL.gl.Enable(OpenGL.gl.CULL_FACE);
            OpenGL.gl.CullFace(OpenGL.gl.BACK);
            OpenGL.gl.DepthMask(false);
            OpenGL.gl.Enable(OpenGL.gl.BLEND);
            OpenGL.gl.BlendFunc(OpenGL.gl.SRC_ALPHA, OpenGL.gl.ONE_MINUS_SRC_ALPHA);
            DrawPoints();
            DrawLines();
            DrawCells();
            DrawCross();
            DrawColormap();

            // Depth writes are restored for later drawing. Blending stays on until Draw pops the
            // attributes.
            OpenGL.gl.DepthMask(true);
            OpenGL.gl.Disable(OpenGL.gl.CULL_FACE);
            OpenGL.gl.DepthMask(true);
            OpenGL.gl.Disable(OpenGL.gl.ALPHA_TEST);
           
        }
       
        /// <summary>
        /// Draws the grid's features in fixed order: the transparency passes, isolines, three
        /// slices, isosurfaces and the time label. One push and pop of all attributes keeps every
        /// state change inside this draw.
        /// </summary>
        public override void Draw()
        {
            OpenGL.gl.PushAttrib(OpenGL.gl.ALL_ATTRIB_BITS);

            DrawWithTransparency();
            DrawIsolines();
            DrawThreeSlices();
            DrawIsosurfaces();

            DrawTimeLabel();
            OpenGL.gl.PopAttrib();
        }

        #endregion

        #region Members IListener, IPlugin

        /// <summary>
        /// Refreshes the whole view when its own plugin reports all values. Events from other
        /// senders are ignored.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            if (event_arg.Type == Event_Type.OPENMI_ALL_VALUES)
 			{
				object sender = event_arg.Sender;
				if (sender == this.m_refObject)
					this.Update();
			}
        }

        public PluginType Type
        {
            get { return PluginType.PlugInGridArray; }
        }

        /// <summary>
        /// Subscribes to all items on the bus once. Later calls are ignored until Unregister runs.
        /// </summary>
        public void Register(IMessageBus message_bus)
        {
            if (!m_registered)
            {
                m_message_bus = message_bus;
                m_message_bus.Subscribe( this, Event_Type.ALL_ITEMS);
                m_registered = true;
            }
        }

        /// <summary>
        /// Safe to call more than once. Only a registered instance unsubscribes.
        /// </summary>
        public void Unregister()
        {
            if (m_message_bus != null && m_registered)
            {
                m_message_bus.Unsubscribe( this, Event_Type.ALL_ITEMS);
                m_message_bus = null;
                m_registered = false;
            }
        }

        #endregion

        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        // Grid settings & presents
        private string m_GridPointsKey;
        /// <summary>
        /// Settings path chosen by the constructors. With no per-viewer settings, UpdateSettings
        /// compares it to the style path to pick its colouring branch.
        /// </summary>
        private string m_SettingsPath;
        /// <summary>
        /// Schema element supplied by the element constructors. Its name gives the child number and
        /// its sub-element count marks child grids.
        /// </summary>
        private GALMETRA.V3D.Schemas.Geometry.TElement m_Element;

        Dictionary<string, double[]> m_projectPalette = new Dictionary<string, double[]>();

    }
}
