/*
 * Draws a layer of polygons as filled, colour-graded triangles and forwards picking to a
 * PickupPolygonsWithTextures helper. Update reads point columns from the referenced geometry
 * object and splits the point stream into runs by part key and primary id. It triangulates each
 * run, tags the triangles with the part key shifted right by 8 bits, and recompiles an OpenGL
 * display list. UpdateSettings pulls visibility, fill colour, label and interpretation options for
 * the current viewer from the settings service, and Draw replays the list plus optional labels. A
 * GEOMETRY_CHANGE event from the source object triggers Update again.
 */
using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using OpenGL;
using System.Xml;
using System.Drawing;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Graphics3D
{
   class PolygonsWithTextures3D : Generic3D, IListener, IPlugin
    {
       /// <summary>
       /// Display-list name; 0 means none has been allocated yet, so Update generates one on first
       /// use and recompiles it on every call.
       /// </summary>
       uint compileList;

       /// <summary>
       /// Bounding box widened by Update; each constructor starts it inverted at ±1e35, so the
       /// first point sets both corners, and GetMinMax leaves callers' bounds unchanged until then.
       /// </summary>
       Point3D minPoint = new Point3D();
       Point3D maxPoint = new Point3D();

       ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Green);
       ColorGL m_fillColor = new ColorGL(System.Drawing.Color.Aqua);

       /// <summary>
       /// Picking helper, created by ActivatePick and dropped by DeactivatePick; while it is null,
       /// Touch and both Inside overloads return false.
       /// </summary>
       PickupPolygonsWithTextures m_pickup = null;

       IMessageBus m_message_bus;

       /// <summary>
       /// Triangles of the last Update; m_keys holds, at the same index, the shifted part key that
       /// selects each triangle's gradient colour.
       /// </summary>
       private List<GALMETRA.V3D.Business.Model.Triangle> m_primitives = new List<GALMETRA.V3D.Business.Model.Triangle>();
       private List<Int32> m_keys = new List<Int32>();

       private KeyPalette palette = new KeyPalette();

       private GALMETRA.V3D.Interface.IModel m_model;
       private string m_PolyPointsKey;
       private string m_SettingsPath;
       private GALMETRA.V3D.Schemas.Geometry.TElement m_element;
       private bool m_showLabels;
       /// <summary>
       /// Gradient built only by the schema-element constructor; while it is null, the compiled
       /// list records no colours and the fill colour set in Draw applies.
       /// </summary>
       private GALMETRA.V3D.Backbone.ColorTemplate m_colorTemplate = null;

       /// <summary>
       /// Created once by UpdateSettings from the CrossSectionLabels object and drawn only when
       /// m_showLabels is set.
       /// </summary>
       private GALMETRA.V3D.Graphics3D.Texts3D m_Labels;

       private bool m_registered = false;

       public PolygonsWithTextures3D(object plugin)
       {
           m_refObject = plugin;

           minPoint.SetPosition(1e35, 1e35, 1e35);
           maxPoint.SetPosition(-1e35, -1e35, -1e35);

           this.Update();
       }

       /// <summary>
       /// Reads the point-object name from the Key attribute of a Sub child and an optional
       /// SettingsPath text; without a Sub child it returns before Update, leaving the layer with
       /// no geometry.
       /// </summary>
       public PolygonsWithTextures3D(object plugin, XmlElement elem)
       {
           m_refObject = plugin;

           minPoint.SetPosition(1e35, 1e35, 1e35);
           maxPoint.SetPosition(-1e35, -1e35, -1e35);

           m_XmlElement = elem;

           XmlElement n = (XmlElement)m_XmlElement.SelectSingleNode("Sub");

           if (n == null)
               return;

           m_PolyPointsKey = n.GetAttribute("Key");

           n = (XmlElement)m_XmlElement.SelectSingleNode("SettingsPath");

           if (n == null)
               m_SettingsPath = "";
           else
               m_SettingsPath = n.InnerText;

           this.Update();
       }

       /// <summary>
       /// Takes the point-object name from the first sub-element and defaults the settings path to
       /// /Style. It builds a gradational colour template from the CrossSection palette, falling
       /// back to the default palette when that list is null or empty. Each entry is parsed with
       /// the invariant Color converter, so every string must be one the converter accepts.
       /// </summary>
       public PolygonsWithTextures3D(object plugin, GALMETRA.V3D.Schemas.Geometry.TElement elem, Guid viewerId)
       {
           m_refObject = plugin;

           ViewerId = viewerId;

           minPoint.SetPosition(1e35, 1e35, 1e35);
           maxPoint.SetPosition(-1e35, -1e35, -1e35);

           m_element = elem;

           this.AddProperty("Name", elem.Name);

           GALMETRA.V3D.Schemas.Geometry.TSubElement n = elem.SubCollection[0];

           m_PolyPointsKey = n.Key;

           if (elem.SettingsPathCollection.Count == 0)
               m_SettingsPath = "/Style";
           else
               m_SettingsPath = elem.SettingsPathCollection[0];

           GALMETRA.V3D.Interface.IDefaultService defaultService = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.DefaultService;

           GALMETRA.V3D.Interface.PluginType type = (m_refObject as GALMETRA.V3D.Interface.IPlugin).Type;

           string[] colors = defaultService[new string[] { "Styles", "CrossSection", "ColorPalette" }];

           if (colors == null || colors.Length == 0)
               colors = defaultService[new string[] { "Styles", "ColorPalette", "Default" }];

           System.ComponentModel.TypeConverter color_converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color));   

           System.Drawing.Color[] palette = new System.Drawing.Color[colors.Length];

           for (int col = 0; col < colors.Length; col++)
           {
               palette[col] = (System.Drawing.Color)color_converter.ConvertFromInvariantString(colors[col]);
           }

           if (palette != null)
               m_colorTemplate = new GALMETRA.V3D.Backbone.ColorTemplate("", GALMETRA.V3D.Backbone.ColorTemplate.ColorTemplateType.Gradational, palette);

           Update();
       }

       /// <summary>
       /// Reuses one helper across activations but always rebuilds its triangles for the new active
       /// key.
       /// </summary>
       public override void ActivatePick(int activeKey)
       {
           if (m_pickup == null)
           {
               m_pickup = new PickupPolygonsWithTextures(this);
           }

           m_pickup.Update(m_refObject as GALMETRA.V3D.Interface.IGeometry, activeKey, m_PolyPointsKey);
       }

       /// <summary>
       /// Lets the helper run its own deactivation, drops it so picking returns false, and
       /// reapplies the current settings.
       /// </summary>
       public override void DeactivatePick()
       {
           if (m_pickup != null)
               m_pickup.DeactivatePick();

           m_pickup = null;

           UpdateSettings();
       }

       /// <summary>
       /// In Clear mode the layer's own geometry is rebuilt first; zPosition is 0.0 when no helper
       /// exists, otherwise the helper reports a window depth.
       /// </summary>
       public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
       {
           if (mode == SelectManipulator.PickupMode.Clear)
               this.Update();

           zPosition = 0.0;

           if (m_pickup != null)
               return m_pickup.Touch(x, y, radius, out zPosition, mode);
           else
               return false;
       }

       public override bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
       {
           if (m_pickup != null)
               return m_pickup.Inside(rectangle, mode);
           else
               return false;
       }

       public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
       {
           if (m_pickup != null)
               return m_pickup.Inside(polygon, mode);
           else
               return false;
       }


       
 
        /// <summary>
        /// Records the triangles into display list clist, shifted by WorldMinPoint so coordinates
        /// stay near the origin; while WorldMinPoint is null nothing is compiled, yet the method
        /// still returns true.
        /// </summary>
        public bool MakeCompileList(uint clist)
        {

            if(WorldMinPoint==null)
                return true;

            // Create a compiled list
            gl.DeleteLists(clist, 1);
            gl.NewList(clist, gl.GL_COMPILE);

            // Draw the triangles
            gl.Begin(gl.GL_TRIANGLES);
            // Colours map key / maxKey onto the gradient. Example: keys 0 to 4 give maxKey 4, so
            // key 2 samples the template at 0.5; when every key is 0 or below, maxKey is forced to
            // 1 to avoid dividing by zero.
            int maxKey = 0;

            if (m_keys.Count > 0)
                for (int i = 0; i < m_keys.Count; i++)
                    if (m_keys[i] > maxKey)
                        maxKey = m_keys[i];

            if (maxKey == 0)
                maxKey = 1;

                for (int j = 0; j < m_primitives.Count; j++)
                {
                    Point3D[] p = new Point3D[3];

                    for (int k = 0; k < 3; k++)
                      {
                          p[k] = new Point3D(m_primitives[j].GetPoint(k).X, m_primitives[j].GetPoint(k).Y, m_primitives[j].GetPoint(k).Z);
                      } 
                    
                    // Colour calls are recorded into the list, so they override the fill colour
                    // that Draw sets before CallList; without a template no colour is recorded and
                    // that fill colour is used.
                    if (m_keys.Count > 0 && m_colorTemplate != null)
                    {
                        System.Drawing.Color clr = m_colorTemplate.GetColor((double)m_keys[j] / (double)maxKey);

                        ColorGL cl = Utilities.MakeColor(clr);
                        gl.Color3dv(cl.Colors);
                    }

                    Point3D normal = Utilities.MakeNormal(Utilities.SubPoints(p[1], p[0]), Utilities.SubPoints(p[2], p[0]));
                    gl.Normal3d(normal.X, normal.Y, normal.Z);

                    for (int f = 0; f < p.Length; f++)
                    {

                        gl.Vertex3d(p[f].X-WorldMinPoint.X, p[f].Y - WorldMinPoint.Y, p[f].Z - WorldMinPoint.Z);


                    }

                }
            gl.End();
            gl.EndList();
            return true;
        }

        /// <summary>
        /// Rebuilds triangles, keys and bounds from the point object named m_PolyPointsKey, then
        /// recompiles the display list; it throws if the referenced object is not an IGeometry.
        /// </summary>
        public override void Update()
        {
            IGeometry geo = m_refObject as IGeometry;

            if (geo == null)
                throw new System.Exception("IGeometry interface is required");

            m_primitives.Clear();
            m_keys.Clear();

            Selector selector = new Selector(geo, m_PolyPointsKey);

            // Columns are read by fixed position: 0 to 2 are coordinates, 3 primary ids as Guids,
            // and 4 part keys as ints; column 6 holds texture keys and is read only when more than
            // six columns exist.
            int key_x = 0;
            int key_y = 1;
            int key_z = 2;
            int key_primary = 3;
            int key_parts = 4;

            if (key_x < 0 || key_y < 0 || key_z < 0)
                throw new ApplicationException("XYZ coordinates are required for visualization");

            if (key_primary < 0 || key_parts < 0)
                throw new ApplicationException("Primary id and parts keys are required for visualization");

     
            object[] keys = geo.GetObject(m_PolyPointsKey);

            double[] x = (double[])keys[key_x];
            double[] y = (double[])keys[key_y];
            double[] z = (double[])keys[key_z];
            Guid[] primaries = (Guid[])keys[key_primary];
            int[] parts = (int[])keys[key_parts];
            int[] keyInfo = (int[])keys[key_parts];

            int[] textureKey_array = null;

            if (keys.Length > 6)
                textureKey_array = (int[])keys[6];


            // assemble the keys of each triangle (concatenating adjacent parts with same keys)
            List<List<int>> partsArrayArray = new List<List<int>>();

            Guid prim = Guid.Empty;
            int key_cur = -1;
            bool first = true;
            int count = 0;

            List<int> partsArray = new List<int>();
            List<int> keyInfoList = new List<int>();
            List<int> keyTextures = new List<int>();
            int oldValue = -1;
            int oldTexValue = -1;
            int texValue = -1;

            // Splits the point stream into runs wherever the part key or primary id changes; each
            // run becomes one ring group. Every point also widens the bounds GetMinMax reports.
            for (int i = 0; i < x.Length; i++)
            {
                Guid primNow = primaries[i];
                int key_now = parts[i];

                texValue = textureKey_array != null ? textureKey_array[i] : -1;

                // Each change of part key or primary closes the current run: its count is
                // appended, the run is pushed as its own group, and the key of the run just ended,
                // key_cur >> 8, goes into keyInfoList at the same position. Example: a part key of
                // 1280 is stored as 5, and every key from 1280 to 1535 maps to 5. Unlike in the
                // pickup helper, every run here is a separate single-ring group.
                if (key_now != key_cur || primNow != prim)
                {
                    if (!first)
                      {
                          partsArray.Add(count);
                      }

                    oldValue= key_cur;

                    key_cur = key_now;
                    count = 0;

                    partsArrayArray.Add(partsArray);

                    keyInfoList.Add(oldValue>>8);

                    keyTextures.Add(oldTexValue);

                    partsArray = new List<int>();

                    prim = primNow;

                    oldTexValue = texValue;
                }

                first = false;

                count++;

                // Bounds are only ever widened here and never reset, so they cover every point
                // read since construction.
                if (x[i] < minPoint.X) minPoint.X = x[i];
                if (y[i] < minPoint.Y) minPoint.Y = y[i];
                if (z[i] < minPoint.Z) minPoint.Z = z[i];
                if (x[i] > maxPoint.X) maxPoint.X = x[i];
                if (y[i] > maxPoint.Y) maxPoint.Y = y[i];
                if (z[i] > maxPoint.Z) maxPoint.Z = z[i];

            }

            // The final run is never closed inside the loop, so its count, key and texture value
            // are added here; an empty point stream adds nothing.
            if (count > 0)
                {
                    partsArray.Add(count);   
                }


            if (partsArray.Count > 0)
            {
                partsArrayArray.Add(partsArray);

                keyInfoList.Add(key_cur >> 8);

                keyTextures.Add(texValue);
            }


            int index = 0;

            List<GALMETRA.V3D.Business.Model.Triangle> primitives = new List<GALMETRA.V3D.Business.Model.Triangle>();

            // traverse all parts
            for (int i = 0; i < partsArrayArray.Count; i++)
            {
                List<int> pal = partsArrayArray[i];

                // Every point of a run becomes a vertex, unlike in the pickup helper, so index
                // advances by exactly the run length.
                GALMETRA.V3D.Business.Model.Vertex[][] polygons = new GALMETRA.V3D.Business.Model.Vertex[pal.Count][];

                // traverse the rings in each part
                for (int k = 0; k < pal.Count; k++)
                {
                    // initialize array
                    polygons[k] = new GALMETRA.V3D.Business.Model.Vertex[pal[k]];

                    // fill the array with point coordinates
                    for (int j = 0; j < pal[k]; j++)
                    {
                        polygons[k][j] = new GALMETRA.V3D.Business.Model.Vertex(x[index], y[index], z[index]);
                        index++;
                    }

                }

                // triangulate all rings assuming that fist ring is an outer ring and others are inner rings
                List<GALMETRA.V3D.Business.Model.Triangle> trs = GALMETRA.V3D.Business.Model.Triangle.MakeTrianglesArray(polygons, -1.0f, pal.Count);

                // Every triangle of group i gets keyInfoList[i], which keeps m_keys parallel to
                // the triangle list for colouring in MakeCompileList.
                foreach (GALMETRA.V3D.Business.Model.Triangle tr in trs)
                    m_keys.Add(keyInfoList[i]);

                primitives.AddRange(trs);   
            }

            m_primitives = primitives;

            // The list name is allocated once and reused by later updates.
            if(compileList==0) compileList = gl.GenLists(1);
            MakeCompileList(compileList);
        }

        /// <summary>
        /// Builds the label set from an object array whose columns 1 to 7 hold names, positions and
        /// facing normals; each label is oriented from its normalized normal, a fixed down vector
        /// (0, 0, 1) and a right vector from Point3D.VectMultiply(normal, down).
        /// </summary>
        private void MakeLabels(object[] anames, View3D view)
        {
            if (anames != null)
            {
                if (m_Labels == null) m_Labels = new Texts3D();

                Font3D font = view.FontManager.GetFont("Arial", 0f, true, FontStyle.Regular);

                m_Labels.Clear();

                m_Labels.ViewerId = view.Id;

                m_Labels.TextSize = 0.045;

                m_Labels.TextColor = new ColorGL(System.Drawing.Color.Yellow);

                string[] names = (string[])anames[1];

                double[] ax = (double[])anames[2];
                double[] ay = (double[])anames[3];
                double[] az = (double[])anames[4];

                double[] u = (double[])anames[5];
                double[] v = (double[])anames[6];
                double[] w = (double[])anames[7];

                for (int i = 0; i < names.Length; i++)
                {
                    Text3D txt = new Text3D(font, 0.03f, ViewerId);
                    txt.Text = names[i];

                    txt.Position = new Point3D(ax[i], ay[i], az[i]);

                    Point3D normal = new Point3D(u[i], v[i], w[i]);

                    normal = normal.Normalize();

                    Point3D down = new Point3D(0.0, 0.0, 1.0);

                    Point3D right = Point3D.VectMultiply(normal, down);

                    txt.SetMatrix(normal, down, right);

                    m_Labels.Add(txt);
                }
            }
        }

        /// <summary>
        /// Flag i controls label i; labels beyond the flags array keep their visibility, and extra
        /// flags are ignored.
        /// </summary>
        private void SetVisibleLabels(int[] flags)
        {
            if (m_Labels == null)
                return;

            for (int i = 0; i < m_Labels.Count; i++)
            {
                if (i < flags.Length)
                    m_Labels[i].Visible = (flags[i] > 0);
            }
        }

       /// <summary>
       /// Applies viewer-specific settings. It returns early when no View3D is registered under
       /// ViewerId, when the settings lookup throws a NullReferenceException, or when this viewer
       /// has no external settings. Any other exception is printed and rethrown.
       /// </summary>
       public override void UpdateSettings()
       {
           try
           {
               View3D currentView = null;

               object gs = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);

               if (gs as View3D == null)
               {
                   return;
               }

               currentView = gs as View3D;

               currentView.RenderingContext.MakeCurrent();

               GALMETRA.V3D.Backbone.Services.SettingsServices.ObjectSettings objectSettings = null;

               try
               {
                   objectSettings = GALMETRA.V3D.Backbone.Services.ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
               }
               catch (NullReferenceException)
               {
                   return;
               }

               GALMETRA.V3D.Backbone.Services.SettingsServices.ExternalSettings extSettings = objectSettings.GetExternalSettings(ViewerId);

               if (extSettings == null) return;

               GALMETRA.V3D.Backbone.PropertyTable settings = extSettings.Value.GetByPath(m_SettingsPath);
               GALMETRA.V3D.Backbone.PropertyTable g = (GALMETRA.V3D.Backbone.PropertyTable)objectSettings.Value["/General"];

               GALMETRA.V3D.Backbone.PropertyTable info = (GALMETRA.V3D.Backbone.PropertyTable)g["/General/Info"];

               object vis = settings["XSVisibility"];

               System.Data.DataTable dVisibility = (System.Data.DataTable)vis;

               // One flag per row of the XSVisibility table, set to 1 when its Visible column is
               // true; SetVisibleLabels pairs the flags with labels by row index.
               int[] aOn = new int[dVisibility.Rows.Count];

               int i = 0;

               foreach (System.Data.DataRow row in dVisibility.Rows)
               {
                   if ((bool)row["Visible"])
                   {
                       aOn[i] = 1;
                   }
                   i++;
               }

               GALMETRA.V3D.Interface.IGeometry g1 = m_refObject as GALMETRA.V3D.Interface.IGeometry;

               // Labels are built only on the first call that finds them missing; later calls
               // change only their visibility.
               if (g1 != null && m_Labels == null)
               {
                   object[] anames = g1.GetObject("CrossSectionLabels");

                   this.MakeLabels(anames, currentView);
               }

               SetVisibleLabels(aOn);

               m_showLabels = (bool)settings[GALMETRA.V3D.Backbone.Utility.StringKey.ShowLabelOption];

               GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption colorOption = (GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption)settings[GALMETRA.V3D.Backbone.Utility.StringKey.ColorOption];

               // Specific takes the colour stored in these settings; any other option takes the
               // colour from /General/Info.
               if (colorOption == GALMETRA.V3D.Backbone.Services.SettingsServices.Templates.ColorOption.Specific)
                   m_fillColor = new ColorGL((System.Drawing.Color)settings[GALMETRA.V3D.Backbone.Utility.StringKey.Color]);
               else
                   m_fillColor = new ColorGL((System.Drawing.Color)info[GALMETRA.V3D.Backbone.Utility.StringKey.Color]);

               bool bShowFill = false;

               string sType = (string)GetProperty("Name");

               // Fill is shown only when the interpretation type matches this layer's Name: 0 with
               // Model, 1 with Geology, 2 with Hydrogeology; any other type hides it. Example:
               // type 1 with Name Geology and the area-fill option set makes the layer visible.
               int type = (int)settings["InterpretationType"];

               switch (type)
               {
                   case 0: if (sType.CompareTo("Model") == 0) bShowFill = true; break;
                   case 1: if (sType.CompareTo("Geology") == 0) bShowFill = true; break;
                   case 2: if (sType.CompareTo("Hydrogeology") == 0) bShowFill = true; break;
               }

               this.Visible = (bool)settings[GALMETRA.V3D.Backbone.Utility.StringKey.ShowAreaFillOption] && bShowFill;

           }
           catch (Exception ex)
           {
               Console.WriteLine(ex.Message);
               throw;
           }
       }

        public override void Draw()
        {
            
            if (!this.Visible) 
                return;

            // Saving all attributes lets the fill colour, and whatever the list or labels change,
            // be restored by PopAttrib; labels receive WorldMinPoint so they shift the same way as
            // the compiled triangles.
            gl.PushAttrib(gl.GL_ALL_ATTRIB_BITS);

            gl.Color3dv(m_fillColor.Colors);

            gl.CallList(compileList);

            if (m_Labels != null && m_showLabels)
            {
                m_Labels.SetWorldMinPoint(this.WorldMinPoint);
                m_Labels.Draw();
            }

            gl.PopAttrib();

            return;

            
        }

        /// <summary>
        /// Widens the caller's box by this layer's bounds. Example: pmin.X 0 and minPoint.X -5 give
        /// -5; before any point is read, the inverted ±1e35 box changes nothing.
        /// </summary>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {

            if (minPoint.X < pmin.X) pmin.X = minPoint.X;
            if (minPoint.Y < pmin.Y) pmin.Y = minPoint.Y;
            if (minPoint.Z < pmin.Z) pmin.Z = minPoint.Z;
            if (maxPoint.X > pmax.X) pmax.X = maxPoint.X;
            if (maxPoint.Y > pmax.Y) pmax.Y = maxPoint.Y;
            if (maxPoint.Z > pmax.Z) pmax.Z = maxPoint.Z;
        }

       /// <summary>
       /// Only geometry changes sent by the referenced object trigger a rebuild; VISIBILITY_CHANGE
       /// events are received but not acted on here.
       /// </summary>
       public void Command(IEvent event_arg)
       {
           if (event_arg.Type == Event_Type.GEOMETRY_CHANGE)
           {
               object sender = event_arg.Sender;

               if (sender == m_refObject)
                   Update();
           }
       }

        public PluginType Type
        {
            get
            {
                return PluginType.Graphics;
            }
        }

        /// <summary>
        /// Subscribes once; repeated calls while registered keep the first bus and do nothing.
        /// </summary>
        public void Register(GALMETRA.V3D.Interface.IMessageBus message_bus)
        {
            if (!m_registered)
            {
                m_message_bus = message_bus;

                m_message_bus.Subscribe(this, GALMETRA.V3D.Interface.Event_Type.VISIBILITY_CHANGE);
                m_message_bus.Subscribe(this, GALMETRA.V3D.Interface.Event_Type.GEOMETRY_CHANGE);

                m_registered = true;
            }
        }



        /// <summary>
        /// Unsubscribes both event types and clears the bus, so a later Register subscribes again.
        /// </summary>
        public void Unregister()
        {
            if (m_message_bus != null && m_registered)
            {
                m_message_bus.Unsubscribe(this, GALMETRA.V3D.Interface.Event_Type.VISIBILITY_CHANGE);
                m_message_bus.Unsubscribe(this, GALMETRA.V3D.Interface.Event_Type.GEOMETRY_CHANGE);

                m_message_bus = null;

                m_registered = false;
            }
        }

        public GALMETRA.V3D.Interface.IModel Model
        {
            get
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
        }
    }
}
