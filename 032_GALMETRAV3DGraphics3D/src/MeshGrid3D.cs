  /*
   * Renders a layered mesh as OpenGL points, outline lines and filled cells, where every layer of
   * nodes shares one 2D face layout, and lets each part be shown or hidden in cutaway views. A
   * constructor records the geometry keys, taken from XML or from a TElement's sub-elements.
   * Update then uses those keys to fetch the dimensions, the node coordinate arrays, the facet
   * arrays and the boundary index arrays from the referenced IGeometry object, and rebuilds the
   * display lists. UpdateSettings reads the viewer's style pages into visibility, color and size
   * fields, so it must run before Update for those flags to decide which lists get compiled. Draw
   * and DrawObjects only replay the compiled lists, and all vertices are stored relative to
   * WorldMinPoint.
   */
  using System;
  using System.Collections.Generic;
  using GALMETRA.V3D.Interface;
  using GALMETRA.V3D.Backbone;
  using GALMETRA.V3D.Schemas;
  using GALMETRA.V3D.Schemas.Geometry;
  using System.Drawing.Drawing2D;
  using System.Drawing;
  using GALMETRA.V3D.Backbone.Services;
  using GALMETRA.V3D.Backbone.Utility;
  using System.Xml;
  using GALMETRA.V3D.Backbone.Services.SettingsServices;
  using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

  namespace GALMETRA.V3D.Graphics3D
  {
    internal class MeshGrid3D : Generic3D, IListener, IPlugin, IDrawableWithCutaway
    {
      /// <summary>
      /// Numeric OpenGL enum values, passed to the gl wrapper's raw int parameters.
      /// </summary>
      private const int GL_ALL_ATTRIB_BITS = 0x000FFFFF;
      private const int GL_COMPILE = 0x1300;
      private const int GL_POINT_SMOOTH = 0x0B10;
      private const int GL_LIGHTING = 0x0B50;
      private const int GL_TEXTURE_1D = 0x0DE0;
      private const int GL_POINTS = 0;
      private const int GL_LINE_LOOP = 2;
      private const int GL_LINE_STRIP = 3;
      private const int GL_TRIANGLES = 4;
      private const int GL_QUADS = 7;

      IMessageBus m_message_bus;
      String m_SettingsPath;
      TElement m_Element;

      String m_MeshPolylinesKey;
      String m_MeshDimensionsKey;
      String m_MeshNodesKey;
      String m_MeshFacetsKey;
      String m_MeshBoundaryKey;

      /// <summary>
      /// Node coordinates are indexed [layer, node], with layers running from 0 through
      /// m_LayersCount inclusive, so there are m_LayersCount + 1 node layers.
      /// </summary>
      IArray2D<double> m_NodeX;
      IArray2D<double> m_NodeY;
      IArray2D<double> m_NodeZ;
      /// <summary>
      /// One array per vertex slot of a face: m_Facets[v][f] is the 1-based node number of vertex v
      /// of 2D face f, and the same face layout is reused on every layer.
      /// </summary>
      IArray1D<int>[] m_Facets;
      /// <summary>
      /// 1-based node numbers of the boundary nodes; each one is drawn as a vertical strip through
      /// all layers.
      /// </summary>
      IArray1D<int> m_Boundary;

      int m_LayersCount;
      int m_Node2DCount;
      int m_Face2DCount;
      int m_VerticesPerFace;
      int m_BoundaryNodeCount;

      ColorTemplate m_colorTemplate;
      /// <summary>
      /// Start inverted, with the minimum huge and the maximum hugely negative, so the first real
      /// coordinate compared replaces both.
      /// </summary>
      Point3D minPoint = new Point3D();
      Point3D maxPoint = new Point3D();
      Palette m_palette;
      List<GridArrayStyle> m_Styles = new List<GridArrayStyle>();
      List<IsoSurface> m_Surfaces = new List<IsoSurface>();

      // точки
      bool m_pointsVisible;
      bool m_linesVisible;
      Color m_pointsColor;
      Color m_linesColor;
      int m_linesWidth;
      int m_pointSize;
      int m_pointsAttributeNo;
      int m_linesAttributeNo;
      PointSymbol m_pointStyle;
      byte[] m_pointsBitmapGL;
      ColorOption m_pointsColorOption;
      ColorOption m_linesColorOption;
      LineSymbol m_linesOption;
      string m_pointsAttributeKey;
      string m_linesAttributeKey;
      private bool m_linesShowInCutaway;
      private bool m_pointsShowInCutaway;
      private bool m_cellsShowInCutaway;

      PaletteGL m_linesPalette;
      ColorTemplate m_pointsTemplate;

      /// <summary>
      /// Display list ids; 0 means no list has been allocated yet, so the first compile calls
      /// GenLists and later compiles overwrite the same id.
      /// </summary>
      uint m_pointsCompileList = 0;
      uint m_linesCompileList = 0;
      bool m_showIsosurfaces = true;
      double m_currentTime = 0;
      uint m_gridSurfaceCompileList = 0;

      bool m_cellsVisible = false;
      ColorTemplate m_cellColorTemplate = null;
      string m_cellsAttributeKey = "";
      ColorOption m_cellsOption = ColorOption.Default;
      bool m_showOnlyActiveCells = false;
      Color m_cellsColor = System.Drawing.Color.Wheat;

      public MeshGrid3D(object plugin)
      {
        m_refObject = plugin;
        // The bounds start inverted so any real coordinate tightens them.
        minPoint.SetPosition(1e+35, 1e+35, 1e+35);
        maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
        // The first Update call runs with no keys read and no settings loaded, so it relies on the
        // defaults of the fields.
        Update();
      }

      public MeshGrid3D(object plugin, XmlElement elem)
      {
        m_refObject = plugin;
        minPoint.SetPosition(1e+35, 1e+35, 1e+35);
        maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
        XmlElement root_el = elem;

        // Each required mesh part is a Sub child whose Type names the part and whose Key is later
        // passed to IGeometry.GetObject; a missing Sub aborts construction.
        XmlElement node_el = (XmlElement) root_el.SelectSingleNode("Sub[@Type='MeshDimensions']");
        if (node_el == null)
        {
          throw new ApplicationException("Not found needed XmlElement Sub");
        }

        m_MeshDimensionsKey = node_el.GetAttribute("Key");

        node_el = (XmlElement) root_el.SelectSingleNode("Sub[@Type='MeshNodes']");
        if (node_el == null)
        {
          throw new ApplicationException("Not found needed XmlElement Sub");
        }

        m_MeshNodesKey = node_el.GetAttribute("Key");

        node_el = (XmlElement) root_el.SelectSingleNode("Sub[@Type='MeshFacets']");
        if (node_el == null)
        {
          throw new ApplicationException("Not found needed XmlElement Sub");
        }

        m_MeshFacetsKey = node_el.GetAttribute("Key");

        node_el = (XmlElement) root_el.SelectSingleNode("Sub[@Type='MeshBoundary']");
        if (node_el == null)
        {
          throw new ApplicationException("Not found needed XmlElement Sub");
        }

        m_MeshBoundaryKey = node_el.GetAttribute("Key");

        // The settings path is optional and defaults to an empty string.
        node_el = (XmlElement) m_XmlElement.SelectSingleNode("SettingsPath");
        if (node_el == null) m_SettingsPath = "";
        else m_SettingsPath = node_el.InnerText;


        Update();
      }

      public MeshGrid3D(object plugin, TElement elem, Guid viewerId)
      {
        m_refObject = plugin;
        minPoint.SetPosition(1e+35, 1e+35, 1e+35);
        maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
        ViewerId = (viewerId);
        m_Element = elem;

        // Unknown sub types are ignored, and a missing type leaves its key null until Update asks
        // the geometry for it.
        foreach (TSubElement sub in (System.Collections.ArrayList)elem.SubCollection)
        {
          switch (sub.Type)
          {
            case "MeshDimensions": m_MeshDimensionsKey = sub.Key; break;
            case "MeshNodes": m_MeshNodesKey = sub.Key; break;
            case "MeshFacets": m_MeshFacetsKey = sub.Key; break;
            case "MeshBoundary": m_MeshBoundaryKey = sub.Key; break;
          }
        }

        m_SettingsPath = "";

        // Settings are read first so that the visibility flags are set when Update compiles the
        // display lists.
        UpdateSettings();
        Update();

      }

      /// <summary>
      /// Passes the same origin on to every iso-surface so that they and this mesh use one shared
      /// offset.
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

      public override void UpdateSettings()
      {

        // If the viewer is not registered, only the object's default color from /General/Info is
        // applied, and the style fields keep their previous values.
        View3D viewer = null;
        Object obj = View3D.GetByGuid(ViewerId);
        if (obj as View3D == null)
        {
          ObjectSettings obs = (ServiceManager.Services.SettingsService.Store).GetObject((m_refObject as IIdentifiable).Id);
          PropertyTable pt = (PropertyTable)obs.Value["/General"];
          PropertyTable pl = (PropertyTable)pt["/General/Info"];
          Color def_color = (Color)pl[StringKey.Color];
          Color = new Point3D(def_color.R / 255.0, def_color.G / 255.0, def_color.B / 255.0);
        }
        else
        {
          viewer = obj as View3D;
          // The viewer's GL context is made current before any GL-related work in this viewer.
          viewer.RenderingContext.MakeCurrent();

          ObjectSettings s;
          try
          {
            s = (ServiceManager.Services.SettingsService.Store).GetObject((m_refObject as IIdentifiable).Id);
          }
          catch (NullReferenceException)
          {
            // When the settings store cannot be reached, the mesh falls back to cyan (0, 1, 1) and
            // keeps its previous style fields.
            Color = new Point3D(0, 1, 1);
            return;
          }


          // External settings are stored per viewer; when none exist, only the object color is
          // taken, or red if /General is absent.
          ExternalSettings es = s.GetExternalSettings(ViewerId);

          if (es == null)
          {
            ObjectSettings obs = (ServiceManager.Services.SettingsService.Store).GetObject((m_refObject as IIdentifiable).Id);
            PropertyTable pt = (PropertyTable)obs.Value["/General"];
            if (pt != null)
            {
              PropertyTable pl = (PropertyTable)pt["/General/Info"];
              Color def_color = (Color)pl[StringKey.Color];
              Color = new Point3D(def_color.R / 255.0, def_color.G / 255.0, def_color.B / 255.0);
            }
            else
            {
              Color = Point3D.FromColor(System.Drawing.Color.Red);
            }
          }
          else
          {
            PropertyTable ExPageNames = es.Value.GetByPath(StringKey.Path_Style);
            // Bisque is used only when the object has no /General page; otherwise the object's own
            // color becomes the fallback for parts that are not solid-colored.
            Color defColor = System.Drawing.Color.Bisque;
            PropertyTable def_pl = (PropertyTable)s.Value["/General"];
            if (def_pl != null)
            {
              PropertyTable _pproperty = (PropertyTable)def_pl["/General/Info"];
              defColor = (Color)_pproperty[StringKey.Color];
            }
            PropertyTable pointPage = null;
            PropertyTable pointColorPage = null;
            PropertyTable linePage = null;
            PropertyTable lineColorPage = null;
            PropertyTable cellPage = null;
            PropertyTable cellColorPage = null;

            // Matches each style page to a mesh part by its Page name or by the suffix of its
            // Value path. Vertices/General is tested first, then Lines/General, then the Colors
            // and Cells pages; a Value that matches none of them is ignored.
            foreach (TSettings set_el in (System.Collections.ArrayList)m_Element.SettingsCollection)
            {
              if (set_el.Page == "/Vertices/General" || set_el.Value.EndsWith("/Vertices/General"))
                pointPage = (PropertyTable)ExPageNames[set_el.Value];
              else
                if (set_el.Page == "/Lines/General" || set_el.Value.EndsWith("/Lines/General"))
                  linePage = (PropertyTable)ExPageNames[set_el.Value];
                else if (set_el.Value.EndsWith("/Vertices/Colors"))
                  pointColorPage = (PropertyTable)ExPageNames[set_el.Value];
                else if (set_el.Value.EndsWith("/Lines/Colors"))
                  lineColorPage = (PropertyTable)ExPageNames[set_el.Value];
                else if (set_el.Value.EndsWith("/Cells/General"))
                  cellPage = (PropertyTable)ExPageNames[set_el.Value];
                else if (set_el.Value.EndsWith("/Cells/Colors"))
                  cellColorPage = (PropertyTable)ExPageNames[set_el.Value];
            }

            // pointPage and linePage are read without a null check, so the element must list both
            // General pages.
            m_pointsVisible = (bool)pointPage[StringKey.ShowVerticeOption];
            if (m_pointsVisible)
            {
              ColorOption newColorOption = (ColorOption)pointPage[StringKey.ColorOption];
              // Only the Solid option uses the page's color; Default and ByAttribute start from
              // the object's color.
              if (newColorOption == ColorOption.Solid)
                m_pointsColor = (Color)pointPage[StringKey.Color];
              else m_pointsColor = defColor;

              m_pointsColorOption = newColorOption;
              m_pointSize = (int)pointPage[StringKey.Size];
              m_pointStyle = (PointSymbol)pointPage[StringKey.SymbolOption];
              if (pointColorPage != null)
              {
                m_pointsAttributeKey = (String)pointColorPage[StringKey.AttributeKey];
                m_pointsAttributeNo = (int)pointColorPage[StringKey.Attribute];
              }
              else
              {
                m_pointsAttributeKey = ""; m_pointsAttributeNo = -1;
              }


              // ByAttribute without an attribute key cannot be resolved, so points fall back to
              // the Default option with the object color.
              if (m_pointsColorOption == ColorOption.ByAttribute && (m_pointsAttributeKey == null || m_pointsAttributeKey == ""))
              {
                m_pointsColor = defColor;
                m_pointsColorOption = ColorOption.Default;
              }
              if (pointColorPage != null)
              {
                Color[] newColorTable = (Color[])pointColorPage[StringKey.ColorTable];
                bool isStretched = (bool)pointColorPage[StringKey.Stretched];
                // A stretched color table becomes a Scalable template, and an unstretched one
                // becomes Step.
                ColorTemplate.ColorTemplateType newColorType = ColorTemplate.ColorTemplateType.Scalable;
                if (!isStretched)
                  newColorType = ColorTemplate.ColorTemplateType.Step;
                ColorTemplate newvalue = new ColorTemplate("default", newColorType, newColorTable);
                m_pointsTemplate = newvalue;
              }
              m_pointsShowInCutaway = (bool)pointPage[StringKey.ShowInCutaway];
            }

            m_linesVisible = (bool)linePage[StringKey.ShowLineOption];
            if (m_linesVisible)
            {
              ColorOption newColorOption = (ColorOption)linePage[StringKey.ColorOption];
              if (newColorOption == ColorOption.Solid)
                m_linesColor = (Color)linePage[StringKey.Color];
              else m_linesColor = defColor;

              m_linesColorOption = newColorOption;
              m_linesWidth = (int)linePage[StringKey.LineWidth];
              m_linesOption = (LineSymbol)linePage[StringKey.LineTypeOption];
              m_linesShowInCutaway = (bool)linePage[StringKey.ShowInCutaway];
              if (lineColorPage != null)
              {
                m_linesAttributeKey = (String)lineColorPage[StringKey.AttributeKey];
                m_linesAttributeNo = (int)lineColorPage[StringKey.Attribute];
              }
              // The same fallback as for points: ByAttribute with no key turns into Default with
              // the object color.
              if (m_linesColorOption == ColorOption.ByAttribute && (m_linesAttributeKey == null || m_linesAttributeKey == ""))
              {
                m_linesColor = defColor;
                m_linesColorOption = ColorOption.Default;
              }
              if (lineColorPage != null)
              {
                Color[] newColorTable = (Color[])lineColorPage[StringKey.ColorTable];
                bool isStretched = (bool)lineColorPage[StringKey.Stretched];
                ColorTemplate.ColorTemplateType newColorType = ColorTemplate.ColorTemplateType.Scalable;
                if (!isStretched)
                  newColorType = ColorTemplate.ColorTemplateType.Step;
                ColorTemplate newvalue = new ColorTemplate("default", newColorType, newColorTable);
                // For lines, the template is wrapped in a PaletteGL instead of being stored
                // directly.
                m_linesPalette = new PaletteGL(newvalue);
              }

            }

            // The cells become visible whenever a Cells/General page exists; there is no show flag
            // read from it.
            if (cellPage != null)
            {
              ColorOption newColorOption = (ColorOption)cellPage[StringKey.ColorOption];
              if (newColorOption == ColorOption.Solid)
                m_cellsColor = (Color)cellPage[StringKey.Color];
              else m_cellsColor = defColor;

              m_cellsOption = newColorOption;
              m_cellsVisible = true;
              m_showOnlyActiveCells = false;
              m_cellsShowInCutaway = (bool)cellPage[StringKey.ShowInCutaway];
            }

            if (cellColorPage != null)
            {

              m_cellsAttributeKey = (string)cellColorPage[StringKey.AttributeKey];
              Color[] newColorTable = (Color[])cellColorPage[StringKey.ColorTable];
              bool isStretched = (bool)cellColorPage[StringKey.Stretched];
              ColorTemplate.ColorTemplateType newColorType = ColorTemplate.ColorTemplateType.Scalable;
              if (!isStretched)
                newColorType = ColorTemplate.ColorTemplateType.Step;
              ColorTemplate newvalue = new ColorTemplate("default", newColorType, newColorTable);
              m_cellColorTemplate = newvalue;

            }
          }
        }
      }

      /// <summary>
      /// The geometry is fetched again on every call, so a change to the source arrays shows up
      /// after the next Update or ForceUpdate.
      /// </summary>
      public override void Update()
      {
        View3D viewer = View3D.GetByGuid(ViewerId);
        // The context is made current so the display lists are created in this viewer's GL
        // context.
        viewer.RenderingContext.MakeCurrent();

        IGeometry geom_ref = m_refObject as IGeometry;
        if (geom_ref == null) throw new Exception("IGeometry interface is required");
        object[] obj = null;

        obj = geom_ref.GetObject(m_MeshDimensionsKey);
        if (obj == null) throw new ApplicationException("Dimensions is required for MeshData");

        //Get dimensions
        int[] arr = (int[])obj[0];
        m_LayersCount = arr[0];
        m_Node2DCount = arr[1];
        m_Face2DCount = arr[2];
        m_VerticesPerFace = arr[3];
        m_BoundaryNodeCount = arr[4];


        obj = geom_ref.GetObject(m_MeshNodesKey);
        // At least three arrays are required, X, Y and Z, in that order.
        if (obj == null || obj.Length < 3) throw new ApplicationException("Nodes are required for MeshData");
        m_NodeX = (IArray2D<double>)obj[0];
        m_NodeY = (IArray2D<double>)obj[1];
        m_NodeZ = (IArray2D<double>)obj[2];

        obj = geom_ref.GetObject(m_MeshFacetsKey);
        if (obj == null) throw new ApplicationException("Facets are required for MeshData");
        // One facet array is taken for each vertex slot, so the facets object must hold at least
        // m_VerticesPerFace arrays.
        m_Facets = new IArray1D<int>[m_VerticesPerFace];
        for (int i = 0; i < m_VerticesPerFace; i++)
        {
          m_Facets[i] = (IArray1D<int>)obj[i];
        }


        obj = geom_ref.GetObject(m_MeshBoundaryKey);
        if (obj == null) throw new ApplicationException("Boundary is required for MeshData");
        m_Boundary = (IArray1D<int>)obj[0];



        // The lists are recompiled last, once all the arrays and counts are consistent.
        MakeCompileList();
      }

      public override void Draw()
      {
        // Saving and restoring every attribute keeps the lighting, point size and color changes
        // made by the parts out of the objects drawn afterwards.
        OpenGL.gl.PushAttrib(GL_ALL_ATTRIB_BITS);
        DrawPoints();
        DrawLines();
        DrawCells();
        OpenGL.gl.PopAttrib();

      }

      public override void ForceUpdate()
      {
        Update();
      }

      /// <summary>
      /// Only widens the bounds passed in by the caller, so the caller seeds them, and several
      /// objects can be folded into one box by calling each in turn.
      /// </summary>
      public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
      {

        // The bound is inclusive because there are m_LayersCount + 1 node layers.
        for (int l = 0; l <= m_LayersCount; l++)
        {
          for (int i = 0; i < m_Node2DCount; i++)
          {
            if (m_NodeX[l, i] < pmin.X) pmin.X = m_NodeX[l, i];
            if (m_NodeX[l, i] > pmax.X) pmax.X = m_NodeX[l, i];
            if (m_NodeY[l, i] < pmin.Y) pmin.Y = m_NodeY[l, i];
            if (m_NodeY[l, i] > pmax.Y) pmax.Y = m_NodeY[l, i];
            if (m_NodeZ[l, i] < pmin.Z) pmin.Z = m_NodeZ[l, i];
            if (m_NodeZ[l, i] > pmax.Z) pmax.Z = m_NodeZ[l, i];
          }
        }

      }


      void MakeCompileList()
      {
        // Nothing is compiled until the world origin is known, since every vertex is stored as its
        // offset from WorldMinPoint.
        if (WorldMinPoint == null) return;

        if (m_pointsVisible)
        {
          // points
          ColorGL color = new ColorGL(m_pointsColor);

          // The list is allocated once and then recompiled in place on later updates.
          if (m_pointsCompileList == 0) m_pointsCompileList = OpenGL.gl.GenLists(1);
          OpenGL.gl.NewList(m_pointsCompileList, GL_COMPILE);
          OpenGL.gl.Enable(GL_POINT_SMOOTH);
          OpenGL.gl.Disable(GL_LIGHTING);
          OpenGL.gl.Color3dv(color.Colors);
          OpenGL.gl.Begin(GL_POINTS);

          // Every node of every layer becomes one point, for (m_LayersCount + 1) × m_Node2DCount
          // points in all.
          for (int l = 0; l <= m_LayersCount; l++)
          {
            for (int i = 0; i < m_Node2DCount; i++)
            {
              // The coordinates are shifted by the world origin; for example, a node X of 5000.5
              // with an origin X of 5000 is stored as 0.5.
              double vert_x = m_NodeX[l, i] - WorldMinPoint.X;
              double vert_y = m_NodeY[l, i] - WorldMinPoint.Y;
              double vert_z = m_NodeZ[l, i] - WorldMinPoint.Z;
              OpenGL.gl.Vertex3d(vert_x, vert_y, vert_z);
            }
          }
          OpenGL.gl.End();
          OpenGL.gl.EndList();
          // These calls come after EndList, so they run at once and are not recorded in the list;
          // DrawPoints restores the state itself at draw time.
          OpenGL.gl.Enable(GL_LIGHTING);
          OpenGL.gl.PointSize(1f);	// default size
          OpenGL.gl.Disable(GL_POINT_SMOOTH); // default
        }

        if (m_linesVisible)
        {
          // lines
          ColorGL color = new ColorGL(m_linesColor);

          if (m_linesCompileList == 0) m_linesCompileList = OpenGL.gl.GenLists(1);
          // The line width is recorded in the list, so a change to m_linesWidth takes effect only
          // after the next recompile.
          OpenGL.gl.NewList(m_linesCompileList, GL_COMPILE);

          OpenGL.gl.Disable(GL_LIGHTING);
          OpenGL.gl.Color3dv(color.Colors);
          OpenGL.gl.LineWidth((float)m_linesWidth);

          // horizontal faces lines
          for (int l = 0; l <= m_LayersCount; l++)
          {
            for (int f = 0; f < m_Face2DCount; f++)
            {
              // Each 2D face is drawn as a closed outline on every layer.
              OpenGL.gl.Begin(GL_LINE_LOOP);
              for (int v = 0; v < m_VerticesPerFace; v++)
              {
                // The stored node numbers are 1-based; for example, a facet entry of 7 addresses
                // column 6 of the node arrays.
                int node = m_Facets[v][f] - 1;
                double vert_x = m_NodeX[l, node] - WorldMinPoint.X;
                double vert_y = m_NodeY[l, node] - WorldMinPoint.Y;
                double vert_z = m_NodeZ[l, node] - WorldMinPoint.Z;
                OpenGL.gl.Vertex3d(vert_x, vert_y, vert_z);
              }
              OpenGL.gl.End();
            }
          }
          // A boundary strip joins the same boundary node from layer 0 up to the top layer, giving
          // the vertical edges of the mesh's side walls.
          for (int i = 0; i < m_BoundaryNodeCount; i++)
          {
            OpenGL.gl.Begin(GL_LINE_STRIP);
            for (int l = 0; l <= m_LayersCount; l++)
            {
              int node = m_Boundary[i] - 1;
              double vert_x = m_NodeX[l, node] - WorldMinPoint.X;
              double vert_y = m_NodeY[l, node] - WorldMinPoint.Y;
              double vert_z = m_NodeZ[l, node] - WorldMinPoint.Z;
              OpenGL.gl.Vertex3d(vert_x, vert_y, vert_z);
            }
            OpenGL.gl.End();
          }
          // These resets come before EndList, so they are replayed each time the list is called
          // and restore the default width and lighting after the lines.
          OpenGL.gl.LineWidth(1f);	// default size
          OpenGL.gl.Enable(GL_LIGHTING);
          OpenGL.gl.EndList();
        }

        if (m_cellsVisible)
        {

          if (m_gridSurfaceCompileList == 0)
            m_gridSurfaceCompileList = OpenGL.gl.GenLists(1);
          OpenGL.gl.NewList(m_gridSurfaceCompileList, GL_COMPILE);
          // Three vertices per face gives triangles; any other count is emitted as quads, four
          // vertices per primitive.
          if (m_VerticesPerFace == 3)
          {
            OpenGL.gl.Begin(GL_TRIANGLES);
          }
          else
          {
            OpenGL.gl.Begin(GL_QUADS);
          }
          // All faces of all layers go into a single Begin/End block, since each primitive takes
          // exactly m_VerticesPerFace vertices.
          for (int l = 0; l <= m_LayersCount; l++)
          {
            for (int f = 0; f < m_Face2DCount; f++)
            {
              // Every face gets an upward normal, so lighting treats each layer as a horizontal
              // surface.
              OpenGL.gl.Normal3d(0d, 0d, 1d);
              for (int v = 0; v < m_VerticesPerFace; v++)
              {
                int node = m_Facets[v][f] - 1;
                double vert_x = m_NodeX[l, node] - WorldMinPoint.X;
                double vert_y = m_NodeY[l, node] - WorldMinPoint.Y;
                double vert_z = m_NodeZ[l, node] - WorldMinPoint.Z;
                OpenGL.gl.Vertex3d(vert_x, vert_y, vert_z);
              }
            }
          }
          OpenGL.gl.End();
          OpenGL.gl.EndList();
        }

      }

      void DrawPoints()
      {
        if (m_pointsVisible)
        {
          // The size is doubled at draw time; for example, a configured size of 3 draws 6-pixel
          // points.
          OpenGL.gl.PointSize((float)(2 * m_pointSize));
          OpenGL.gl.CallList(m_pointsCompileList);
        }
        // Point size and lighting are reset even when points are hidden, so the later parts start
        // from defaults.
        OpenGL.gl.PointSize(1f); // default size
        OpenGL.gl.Enable(GL_LIGHTING);
      }

      void DrawLines()
      {
        if (m_linesVisible)
        {
          OpenGL.gl.CallList(m_linesCompileList);
          OpenGL.gl.Disable(GL_TEXTURE_1D);
        }
      }

      void DrawCells()
      {
        if (m_cellsVisible)
        {
          // The cell color is not stored in the list, so it is set right before the call and a
          // change to m_cellsColor applies without a recompile.
          ColorGL color = new ColorGL(m_cellsColor);
          OpenGL.gl.Color4dv(color.Colors);
          OpenGL.gl.CallList(m_gridSurfaceCompileList);
        }
      }



      #region IListener Members

      public void Command(GALMETRA.V3D.Interface.IEvent event_arg)
      {
        // Only a property change whose sender is this object's own source reloads the geometry and
        // the lists.
        if (event_arg.Type == Event_Type.PropertyPaneChanged)
        {
          Object s = event_arg.Sender;
          if (s == m_refObject)
            Update();
        }

      }


      #endregion


      #region IPlugin Members

      public PluginType Type
      {
        get { return PluginType.Three_dim_drawable; }
      }

      bool m_registered = false;

      public void Register(IMessageBus message_bus)
      {
        // The flag keeps a second call from subscribing this object twice.
        if (m_registered != true)
        {
          m_message_bus = message_bus;
          m_message_bus.Subscribe(this, Event_Type.GraphicsChanged);
          m_registered = true;
        }
      }

      public void Unregister()
      {
        // Unsubscribes only after a successful Register, and clears the bus so Register can run
        // again later.
        if (m_message_bus != null && m_registered == true)
        {
          m_message_bus.Unsubscribe(this, Event_Type.GraphicsChanged);
          m_message_bus = null;
          m_registered = false;
        }
      }

      public IModel Model
      {
        get { throw new Exception("The method or operation is not implemented."); }
      }

      #endregion

      #region IDrawableWithCutaway Members

      /// <summary>
      /// Both cutaway modes together draw each visible part exactly once: CutawayExceptObjects
      /// draws the parts not flagged for cutaway, and CutawayObjects draws the flagged ones. Only
      /// the All case goes through Draw, so only that case saves and restores the GL attributes.
      /// </summary>
      public void DrawObjects(CutOptions option)
      {
        switch (option)
        {
          case CutOptions.All:
            this.Draw();
            break;
          case CutOptions.CutawayExceptObjects:
            if (!m_pointsShowInCutaway)
              DrawPoints();
            if (!m_linesShowInCutaway)
              DrawLines();
            if (!m_cellsShowInCutaway)
              DrawCells();
            break;
          case CutOptions.CutawayObjects:
            if (m_pointsShowInCutaway)
              DrawPoints();
            if (m_linesShowInCutaway)
              DrawLines();
            if (m_cellsShowInCutaway)
              DrawCells();
            break;
        }
      }
      #endregion
  }


  }
