/*
 * Draws line geometry from an IGeometry model as an OpenGL display list, with optional per-line
 * attribute colouring and text labels, and hands picking work to a PickupPolylines helper. A
 * constructor records the model and key, then calls Update, which runs UpdateSettings: it reads
 * the viewer's style tables, refreshes labels, colour ramp values, line width, style and
 * visibility, and finally calls MakeCompileList to rebuild the list and widen the bounding box.
 * Draw replays that list together with labels and pickup highlights. An UpdatePlugin message from
 * the referenced model object repeats the Update path. Dispose deletes the list in the owning
 * view's rendering context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Diagnostics;
using OpenGL;

using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Schemas.Geometry;
using GALMETRA.V3D.Backbone.Services.SettingsServices;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Backbone.Services;


namespace GALMETRA.V3D.Graphics3D
{
    class Polylines3D : Generic3D, IListener, IPlugin
    {      
        private IMessageBus m_message_bus;
        /// <summary>
        /// OpenGL display list id; 0 means none has been generated yet, so MakeCompileList
        /// allocates one on first use and reuses it on every later rebuild.
        /// </summary>
        private uint compileList;
        /// <summary>
        /// Key passed to IGeometry.GetObject to fetch the vertex arrays, feature ids and auxiliary
        /// keys.
        /// </summary>
        private string m_PolyPointsKey;
        /// <summary>
        /// Bounding box of every vertex seen by MakeCompileList; it starts at the ±1e+35 sentinels
        /// set in the constructors and is only widened, never reset.
        /// </summary>
        private Point3D minPoint = new Point3D();
        private Point3D maxPoint = new Point3D();
        private string m_SettingsPath = string.Empty;
        /// <summary>
        /// Element description whose Type, SubCollection, SettingsCollection and CFValueCollection
        /// drive geometry, settings lookup, labels and attribute colouring.
        /// </summary>
        internal TElement m_Element;
        internal float m_lineWidth = 1.0f; 
        private ColorGL m_lineColor = new ColorGL(System.Drawing.Color.Bisque);
        private LineSymbol m_lineStyle = LineSymbol.Solid;

        /// <summary>
        /// Created by ActivatePick and dropped by DeactivatePick; while it is null every pick query
        /// returns false.
        /// </summary>
        private PickupPolylines m_pickup = null;
        private ColorOption m_colorOption;
        private bool m_ShowLabels = false;
        private float m_fontSize;
        private string m_currentLabelAttribute = string.Empty;
        /// <summary>
        /// Key of the attribute whose values are loaded in m_currentAttributeValues;
        /// UpdateAttributes skips reloading while the requested key equals it.
        /// </summary>
        private string m_currentAttributeKey;

        /// <summary>
        /// One value per line run, indexed in the same order MakeCompileList starts new line
        /// primitives.
        /// </summary>
        private double[] m_currentAttributeValues = null;
        private ColorTemplate m_colorTemplate;

        /// <summary>
        /// Guards Register and Unregister so that repeated calls subscribe or unsubscribe only
        /// once.
        /// </summary>
        private bool m_registered = false;
        private DirectTexts3D m_Labels = null;

        #region Constructor
        /// <summary>
        /// create polylines without cummunication with Graphics3D plugin
        /// </summary>
        /// <param name="plugin">id of plugin</param>
        public Polylines3D(System.Object plugin)
        {
            // No element or key is set here, so Update can only read settings; no geometry is
            // loaded through this constructor.
            m_refObject = plugin;

            // Inverted sentinels make the first real vertex replace both corners, and GetMinMax
            // leaves a caller's box untouched while no vertex has been seen.
            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

            Update();
        }
        /// <summary>
        /// Reads the points key from the Key attribute of a "Sub" child and the settings path from
        /// a "SettingsPath" child, defaulting to "/Style".
        /// </summary>
        public Polylines3D(System.Object plugin, XmlElement elem)
        {
            m_refObject = plugin;

            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

            m_XmlElement = elem;
            // Without a "Sub" child the constructor returns before Update, so nothing is read or
            // compiled.
            XmlElement subElements = (XmlElement)m_XmlElement.SelectSingleNode("Sub");

            if (subElements == null) return;

            m_PolyPointsKey = subElements.GetAttribute("Key");            

            subElements = (XmlElement)m_XmlElement.SelectSingleNode("SettingsPath");

            if (subElements == null) m_SettingsPath = "/Style"; else m_SettingsPath = subElements.InnerText;

            Update();
        }
        /// <summary>
        /// Builds the object from a TElement for a specific viewer; the points key comes from the
        /// first sub-element.
        /// </summary>
        public Polylines3D(System.Object plugin, TElement elem, Guid viewerId)
        {
            m_refObject = plugin;
            // Instances owned by a clipper plugin start hidden.
            if (m_refObject is IPlugin)
                if ((m_refObject as IPlugin).Type == PluginType.Clipper)
                    this.Visible = false;

            this.ViewerId = viewerId;
            

            minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

            m_Element = elem;
            // SubCollection[0] throws if the collection is empty; that exception is not one of
            // those caught below.
            m_PolyPointsKey = elem.SubCollection[0].Key;

            m_SettingsPath = "/Style";

            string geomType = elem.Type;
            try
            {
                // For polyline element types the first settings entry is the path; for other types
                // each polyline sub-element that has settings paths overwrites it, so the last
                // such sub-element wins.
                if (string.Compare(geomType, "polylines", true) == 0 || string.Compare(geomType, "polyline", true) == 0)
                    m_SettingsPath = elem.SettingsCollection[0].Value;
                else
                {
                    //check collection of Polygons
                    int count = elem.SubCollection.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        TSubElement se = elem.SubCollection[i];
                        if (string.Compare(se.Type, "polylines", true) == 0 || string.Compare(se.Type, "polyline", true) == 0)
                        {
                            if (se.SettingsPathCollection.Count > 0)
                            {
                                m_SettingsPath = se.SettingsPathCollection[0];
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                // Index errors from the settings collections are rethrown as InternalException
                // with ARGUMENT_BAD_VALUE, keeping the original as the inner exception.
                throw new InternalException(InternalException.Errors.ARGUMENT_BAD_VALUE, "SettingsPathCollection is empty", ex);
            }
            catch (System.IndexOutOfRangeException ex)
            {
                throw new InternalException(InternalException.Errors.ARGUMENT_BAD_VALUE, "SettingsPathCollection is empty?", ex);
            }

            // Marks the object as needing a rebuild before the first Update.
            Updated = true;
            Update();
        }
        #endregion
        #region overrides
        /// <summary>
        /// initiate creation of pickup list
        /// </summary>
        public override void Update()
        {
            // Errors from UpdateSettings are only written to debug output, so a failed settings
            // read leaves the previous list and colours in place.
            try
            {
                UpdateSettings();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
        /// <summary>
        /// Make compile list and fill minPoint and maxPoint data.
        /// The method loads data from polyline IGeometry data model object
        /// </summary>
        private void MakeCompileList()
        {
            {
                // Returns before touching OpenGL until a world origin has been assigned; vertices
                // are always shifted by it below.
                if (WorldMinPoint == null) return;

                IGeometry model = m_refObject as IGeometry;
                if (model == null) throw new Exception("IGeometry interface is required");

                bool useStrip = false;

                // Polygon element types are drawn as closed outlines; every other type is drawn as
                // open lines.
                if (this.m_Element.Type == "Polygon" || this.m_Element.Type == "Polygons" ||
                    this.m_Element.Type == "PolygonWithTextures"|| this.m_Element.Type == "PolygonsWithTextures")
                    useStrip = true;


                // The returned array holds X, Y and Z coordinate arrays at 0–2, a Guid per vertex
                // at 3 and an int key per vertex at 4, all of equal length.
                object[] data = model.GetObject(m_PolyPointsKey);
                if (data == null) return;

                double[] pointsX = (double[])data[0];
                double[] pointsY = (double[])data[1];
                double[] pointsZ = (double[])data[2];

                System.Guid[] featureId = (Guid[])data[3];
                int[] auxKey = (int[])data[4];

                // gl.GenLists needs a current context, which UpdateSettings sets with MakeCurrent
                // before calling here.
                if (compileList == 0) compileList = gl.GenLists(1);

                double maxValue = double.MinValue;
                double minValue = double.MaxValue;

                 // Finds the range of the loaded attribute values for normalising colours. For
                 // example values {2, 6, 4} give minValue 2 and maxValue 6, so a line with value 4
                 // maps to (4−2)/(6−2) = 0.5 on the ramp.
                 if (this.m_colorOption == ColorOption.ColorAttribute && m_currentAttributeValues != null && m_currentAttributeValues.Length > 0)
                {
                    for (int i = 0; i < m_currentAttributeValues.Length; ++i)
                    {
                        if (m_currentAttributeValues[i] > maxValue)
                            maxValue = m_currentAttributeValues[i];
                        if (m_currentAttributeValues[i] < minValue)
                            minValue = m_currentAttributeValues[i];
                    }
                }

                // Avoids a zero-width range when all values are equal. For example all values 5
                // give maxValue 1.1·5+1 = 6.5, so each line maps to (5−5)/1.5 = 0.
                if (maxValue == minValue)
                    maxValue = 1.1 * minValue + 1;

                // Above 10000 vertices polygons are drawn as open strips, like polylines.
                if (pointsX.Length > 10000) useStrip = false;

                // COMPILE records the commands without drawing; Draw replays them with CallList.
                gl.NewList(compileList, OpenGL.gl.COMPILE);

                OpenGL.gl.PointSize(5);

                Guid currentId = Guid.Empty;
                int currentKey = -1;
                int j = 0;
            
                for (int i = 0; i < pointsX.Length; i++)
                {
                    Guid fid = featureId[i];
                    int key = auxKey[i];

                    // A new line primitive starts whenever the feature id or the auxiliary key
                    // changes between consecutive vertices. For example ids A,A,B with keys 0,0,0
                    // give two lines: vertices 0–1 and vertex 2. The previous primitive is closed
                    // first; none is open before the first vertex while currentId is still empty.
                    if (!fid.Equals(currentId) || currentKey != key)
                    {
                        //creates curve
                        if (!currentId.Equals(Guid.Empty)) OpenGL.gl.End();

                        // LINE_LOOP joins the last vertex back to the first; LINE_STRIP leaves the
                        // ends open.
                        if (useStrip)
                            OpenGL.gl.Begin(OpenGL.gl.LINE_LOOP); // closed outline
                        else
                            OpenGL.gl.Begin(OpenGL.gl.LINE_STRIP); // open line

                        currentId = fid;
                        currentKey = key;

                        // Colour per line comes from the ramp only in attribute mode; otherwise no
                        // colour is recorded, and the colour set in Draw applies.
                        if (this.m_colorOption == ColorOption.ColorAttribute && m_currentAttributeValues != null && j < m_currentAttributeValues.Length)
                        {
                            Color cl = m_colorTemplate.GetColor((m_currentAttributeValues[j] - minValue) / (maxValue - minValue));
                            ColorGL col = new ColorGL(cl);
                            OpenGL.gl.Color3dv(col.Colors);
                        }
                        // j counts started lines, so attribute value j belongs to the j-th run of
                        // equal feature id and key.
                        j++;

                    }

                    // The box is tracked in untranslated model coordinates, while the vertices are
                    // emitted shifted by WorldMinPoint.
                    if (pointsX[i] > this.maxPoint.X) this.maxPoint.X = pointsX[i];
                    if (pointsY[i] > this.maxPoint.Y) this.maxPoint.Y = pointsY[i];
                    if (pointsZ[i] > this.maxPoint.Z) this.maxPoint.Z = pointsZ[i];

                    if (pointsX[i] < this.minPoint.X) this.minPoint.X = pointsX[i];
                    if (pointsY[i] < this.minPoint.Y) this.minPoint.Y = pointsY[i];
                    if (pointsZ[i] < this.minPoint.Z) this.minPoint.Z = pointsZ[i];

                    // Subtracting WorldMinPoint places vertices relative to the world origin
                    // shared with labels and pickup, which receive the same point through
                    // SetWorldMinPoint.
                    if (WorldMinPoint == null)
                        OpenGL.gl.Vertex3d(pointsX[i], pointsY[i], pointsZ[i]);
                    else
                        OpenGL.gl.Vertex3d(pointsX[i] - WorldMinPoint.X, pointsY[i] - WorldMinPoint.Y, pointsZ[i] - WorldMinPoint.Z);
                }

                OpenGL.gl.End();

                OpenGL.gl.EndList();

                // Clears the rebuild flag once the list holds the current geometry.
                Updated = false;
            }
        }

        /// <summary>
        /// check selected features and remove features if need
        /// </summary>
        /// <param name="selectedIds">list of indeces of selected shapes</param>
        public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
        {
            if (m_pickup != null) m_pickup.ModifySelectedList(selectedIds);
        }

        /// <summary>
        /// select features by their keys
        /// </summary>
        /// <param name="keys">keys of features</param>
        public override void SelectFeatures(int[] keys)
        {
            if (m_pickup != null) m_pickup.SelectFeatures(keys);
        }

        /// <summary>
        /// drow on render context
        /// </summary>
        public override void Draw()
        {
            if (!this.Visible) return;

            // Saves all GL attributes so the width, colour, stipple and lighting changes below are
            // undone by PopAttrib at the end.
            gl.PushAttrib(gl.ALL_ATTRIB_BITS);

            gl.LineWidth(m_lineWidth);
            gl.Color3dv(m_lineColor.Colors);

            // The pattern alternates runs of four set bits and four clear bits, which with factor
            // 1 draws four-pixel dashes separated by four-pixel gaps.
            if (m_lineStyle == LineSymbol.Dot)
            {
                ushort pattern = Convert.ToUInt16("0000111100001111", 2);
                gl.LineStipple(1, pattern);
                gl.Enable(gl.LINE_STIPPLE);
            }

            // Lighting is turned off so lines show their flat colour.
            gl.Disable(gl.LIGHTING);

            // Labels get the current world origin on every draw, so they follow origin changes
            // made after they were built.
            if (m_ShowLabels && m_Labels != null)
            {
                m_Labels.SetWorldMinPoint(this.WorldMinPoint);
                m_Labels.Draw();
            }

            // Colours recorded in the list for attribute mode override the colour set above, line
            // by line.
            gl.CallList(compileList);
            gl.Enable(gl.LIGHTING);
            gl.LineWidth(1);
            gl.Disable(gl.LINE_STIPPLE);

            // Pickup highlights are drawn after the lines so they appear over them.
            if (m_pickup != null) m_pickup.Draw();

            // Restores the attribute state saved by PushAttrib.
            gl.PopAttrib();
        }

        /// <summary>
        /// returns minimum and max points of polylines
        /// </summary>
        /// <param name="pmin">point of max corner</param>
        /// <param name="pmax">point of min corner</param>
        public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
        {
            // Merges this object's box into the caller's running box. With no vertex seen yet, the
            // ±1e+35 sentinels change nothing.
            if (this.minPoint.X < pmin.X) pmin.X = this.minPoint.X;
            if (this.minPoint.Y < pmin.Y) pmin.Y = this.minPoint.Y;
            if (this.minPoint.Z < pmin.Z) pmin.Z = this.minPoint.Z;

            if (this.maxPoint.X > pmax.X) pmax.X = this.maxPoint.X;
            if (this.maxPoint.Y > pmax.Y) pmax.Y = this.maxPoint.Y;
            if (this.maxPoint.Z > pmax.Z) pmax.Z = this.maxPoint.Z;
        }

        /// <summary>
        /// make active object in selected feature
        /// </summary>
        /// <param name="activeKey">0 - not active; 1 - for building a regions; 2 - for select on screen</param>
        public override void ActivatePick(int activeKey)
        {
            IGeometry model = m_refObject as IGeometry;
            if (model == null) throw new Exception("IGeometry interface is required");
            // The pickup helper is created lazily and kept between calls; it receives the model,
            // the mode, the points key, the world origin and the shared display list id.
            if (m_pickup == null)
                m_pickup = new PickupPolylines(this); //create for pickup functionality
            Updated = true;
            m_pickup.Update(model, activeKey, m_PolyPointsKey);
            m_pickup.SetWorldMinPoint(this.WorldMinPoint);
            m_pickup.MakeCompileList(compileList); 
        }

        public override void DeactivatePick()
        {
            if (m_pickup != null)
            {
                // Deactivates and drops the helper, then rebuilds through UpdateSettings so the
                // list is compiled again without pickup state.
                m_pickup.DeactivatePick();
                m_pickup = null;
            }
            Updated = true;
            UpdateSettings();
        }
        #endregion
        #region pick functions
        public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
        {
            // A Clear request rebuilds settings and geometry before the pickup helper is asked.
            if (mode == SelectManipulator.PickupMode.Clear) Update();

            if (m_pickup != null) 
                return m_pickup.Touch(x, y, radius, out zPosition, mode);
            else {
                zPosition = 0.0;
                return false;
            }
        }
        /// <summary>
        /// check if the features are within this rectangle
        /// </summary>
        /// <param name="rectangle">qurrency rectangle</param>
        /// <param name="mode">type of mode</param>
        /// <returns></returns>
        public override bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
        {
            if (m_pickup != null) return m_pickup.Inside(rectangle, mode); else return false;
        }
        /// <summary>
        /// check if the features are within this polygon
        /// </summary>
        /// <param name="polygon">qurrency polygon</param>
        /// <param name="mode">type of mode</param>
        /// <returns></returns>
        public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
        {
            if (m_pickup != null) return m_pickup.Inside(polygon, mode); else return false;
        }
        #endregion

        #region IListener Members

        /// <summary>
        /// handle events
        /// </summary>
        /// <param name="event_arg">event info</param>
        public void Command(IEvent event_arg)
        {
            // Only UpdatePlugin events whose sender is the model object passed to the constructor
            // trigger a refresh; all others are ignored.
            if (event_arg.Type == Event_Type.UpdatePlugin)
            {
                object sender = event_arg.Sender;
                
                if (sender == m_refObject) 
                    this.Update();
            }
        }
        /// <summary>
        /// Plugin type
        /// </summary>
        public PluginType Type
        {
            get { return GALMETRA.V3D.Interface.PluginType.Drawable; }
        }
        /// <summary>
        /// Sign up in message bus
        /// </summary>
        /// <param name="message_bus">global message bus</param>
        public void Register(IMessageBus message_bus)
        {
            // The first bus passed in is kept; later calls are ignored until Unregister clears the
            // flag.
            if (!m_registered)
            {
                m_message_bus = message_bus;             
                m_message_bus.Subscribe(this, Event_Type.UpdatePlugin);
                m_registered = true;
            }
        }
        /// <summary>
        /// Sign off from any message
        /// </summary>
        public void Unregister()
        {
            // Unsubscribes only when a bus is held and registration succeeded, so repeated calls
            // are harmless.
            if (m_message_bus != null && m_registered)
            {              
                m_message_bus.Unsubscribe(this, Event_Type.UpdatePlugin);                
                m_message_bus = null;
                m_registered = false;
            }
        }
        #endregion

        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #region labels functions
        /// <summary>
        /// update labels
        /// </summary>
        /// <param name="attrNo">the number of attribute</param>
        private void UpdateLabels(int attrNo, View3D view, PropertyTable tabLabels, PropertyTable tabPosition)
        {
            // attrNo indexes CFValueCollection; out-of-range numbers leave the existing labels
            // unchanged.
            if (m_Element.CFValueCollection.Count == 0) return;
            if (attrNo >= m_Element.CFValueCollection.Count) return;

            IGeometry model = m_refObject as IGeometry;

            m_currentLabelAttribute = m_Element.CFValueCollection[attrNo].Key;
            object[] data = model.GetObject(m_currentLabelAttribute);

            // Defaults used when no placement table is found: labels at the start of each line,
            // above it.
            LabelLocationAlongLine labelLocationAlongLine = LabelLocationAlongLine.Start;
            LabelPositionToLine labelPositionToLine = LabelPositionToLine.Above;
            if (tabPosition != null)
            {
                labelLocationAlongLine = (LabelLocationAlongLine)tabPosition[StringKey.LabelLocationAlongLine];
                labelPositionToLine = (LabelPositionToLine)tabPosition[StringKey.LabelPosition];
            }

            if (data != null)
            {
                int arr_pos = 0;
                // When the attribute object holds more than one array, the label values are taken
                // from the second.
                if (data.Length > 1) arr_pos = 1;
                object[] labels = (object[])data[arr_pos];


                object[] data2 = model.GetObject(m_PolyPointsKey);
                double[] pointsX = (double[])data2[0];
                double[] pointsY = (double[])data2[1];
                double[] pointsZ = (double[])data2[2];

                System.Guid[] featureId = (Guid[])data2[3];

                if (m_Labels == null) m_Labels = new DirectTexts3D();
                
                // Font pixel size is 1.2 times the configured size, truncated. For example a size
                // of 10 gives 12.
                int size = (int)(1.2 * m_fontSize);

                DirectFont3D dfont = view.FontManager.GetDirectFont("Tahoma", size, FontStyle.Regular); 

                m_Labels.Clear();
                m_Labels.ViewerId = view.Id;
                m_Labels.TextColor = new ColorGL((Color)tabLabels[StringKey.FontColor]);
                m_Labels.SetWorldMinPoint(this.WorldMinPoint);

                int j = 0;
                int count = 0;
                // One label is made per label value, walking the vertex arrays in order; j carries
                // over between labels, so label i belongs to the i-th run of equal feature ids.
                Guid currentId = featureId[0];

                double X = 0, Y = 0, Z = 0;
                Point3D posZ = new Point3D(1, 0, 0);
                Point3D posX = new Point3D(0, 1, 0);
                Point3D posY = new Point3D(0, 0, -1);

                AttributeType atType = m_Element.CFValueCollection[attrNo].AttributeType;

                // Each iteration consumes one run of vertices sharing a feature id and places one
                // text at the start, end or average of that run.
                for (int i = 0; i < labels.Length; i++)
                {
                    count = 0;

                    // Start uses the first vertex of the run, read before j moves.
                    if (labelLocationAlongLine == LabelLocationAlongLine.Start)
                    {
                        X = pointsX[j];
                        Y = pointsY[j];
                        Z = pointsZ[j];
                    }

                    currentId = featureId[j];
                    // The loop stops one short of the array end, so the final vertex of the data
                    // is never visited. For example vertices x = 0, 2, 4 for feature A then 10, 20
                    // for feature B give A a Middle position of 6/3 = 2 and End 4, while B gets 10
                    // for both.
                    while (j < featureId.Length - 1 && featureId[j] == currentId)
                    {
                        switch (labelLocationAlongLine)
                        {
                            case LabelLocationAlongLine.End:
                                X = pointsX[j];
                                Y = pointsY[j];
                                Z = pointsZ[j];
                                break;
                            case LabelLocationAlongLine.Middle:
                                X += pointsX[j];
                                Y += pointsY[j];
                                Z += pointsZ[j];
                                count++;
                                break;
                        }
                        j++;
                    }

                    DirectText3D tex = new DirectText3D(dfont, this.ViewerId);
                    switch (atType)
                    {
                        case AttributeType.DateTime:
                            tex.Text = labels[i].ToString();
                            break;
                        case AttributeType.Float:
                            // "{0:F}" formats fixed-point with the culture's default precision,
                            // two decimals for the invariant culture, so 3.14159 becomes "3.14".
                            tex.Text = String.Format("{0:F}", labels[i]);
                            break;
                        default:
                            tex.Text = labels[i].ToString();
                            break;
                    }
                    // Middle divides the summed coordinates by the number of vertices visited in
                    // the run.
                    if (labelLocationAlongLine == LabelLocationAlongLine.Middle)
                    {
                        X = X / count;
                        Y = Y / count;
                        Z = Z / count;
                    }
                    tex.Position = new Point3D(X, Y, Z);

                    m_Labels.Add(tex);

                    X = 0;
                    Y = 0;
                    Z = 0;
                }
            }
        }
        #endregion

        void UpdateAttributes(int attrNo)
        {
            IGeometry model = m_refObject as IGeometry;

            // Out-of-range attribute numbers and the already loaded key both return without
            // changing colour state.
            if (attrNo >= m_Element.CFValueCollection.Count) return;
            // Storing the key before the type check below means a later call with the same key
            // returns early, even if the values were cleared.
            if (m_Element.CFValueCollection[attrNo].Key.Equals(this.m_currentAttributeKey)) return;

            this.m_currentAttributeKey = m_Element.CFValueCollection[attrNo].Key;

            object attrType = m_Element.CFValueCollection[attrNo].AttributeType;
                        
            // The attribute type comes from the element description, not from the loaded data.
            AttributeType at = (AttributeType)attrType;
            // Only float attributes can be mapped to a colour ramp. Any other type falls back to
            // the Colored option and clears the previous values.
            if (at != AttributeType.Float)
            {
                this.m_colorOption = ColorOption.Colored;
                m_currentAttributeValues = null;
                return;
            }

            // Uses the same layout as labels: the second array when more than one is present,
            // otherwise the first.
            object[] data = model.GetObject(m_currentAttributeKey);
            if (data != null)
            {
                int arr_pos = 0;
                if (data.Length > 1) arr_pos = 1;
                object[] values = (object[])data[arr_pos];

                // Each value is unboxed as double, so the model must store boxed doubles here;
                // other boxed numeric types throw an InvalidCastException.
                m_currentAttributeValues = new double[values.Length];
                for (int i = 0; i < values.Length; ++i)
                    m_currentAttributeValues[i] = (double)values[i];
            }
            else
                m_currentAttributeValues = null;
        }

        /// <summary>
        /// Maps a ".../General" path to its labels table. For example "/Lines/General" becomes
        /// "/Lines/Labels/General". Paths not ending in "/General" return null.
        /// </summary>
        private PropertyTable GetPropertyLabelsFromGeneral(PropertyTable props, string path)
        {
            string pathEnd = @"/General";

            if (!path.EndsWith(pathEnd)) return null;

            string newPath = path.Substring(0, path.Length - pathEnd.Length) + @"/Labels" + pathEnd;

            return (PropertyTable)props[newPath];

        }

        /// <summary>
        /// For example "/Lines/General" becomes "/Lines/Labels/Placement"; other endings return
        /// null.
        /// </summary>
        private PropertyTable GetPropertyLabelsPlacementFromGeneral(PropertyTable props, string path)
        {
            string pathEnd = @"/General";

            if (!path.EndsWith(pathEnd)) return null;
            string newPath = path.Substring(0, path.Length - pathEnd.Length) + @"/Labels/Placement";

            return (PropertyTable)props[newPath];
        }

        /// <summary>
        /// For example "/Lines/General" becomes "/Lines/Colors"; other endings return null.
        /// </summary>
        private PropertyTable GetPropertyColorsFromGeneral(PropertyTable props, string path)
        {
            string pathEnd = @"/General";

            if (!path.EndsWith(pathEnd)) return null;
            string newPath = path.Substring(0, path.Length - pathEnd.Length) + @"/Colors";

            return (PropertyTable)props[newPath];
        } 

        /// <summary>
        /// For example "/Lines/General" becomes "/Lines/Labels/Format"; other endings return null.
        /// </summary>
        private PropertyTable GetPropertyLabelsFormatFromGeneral(PropertyTable props, string path)
        {
            string pathEnd = @"/General";

            if (!path.EndsWith(pathEnd)) return null;
            string newPath = path.Substring(0, path.Length - pathEnd.Length) + @"/Labels/Format";

            return (PropertyTable)props[newPath];
        }

        public override void UpdateSettings()
        {
            try
            {
                View3D m_view = null;


                // Without a live view for ViewerId no GL context is available, so only the line
                // colour is refreshed from "/General/Info" when in Colored mode, and nothing is
                // compiled.
                object v = View3D.GetByGuid(ViewerId);
                if (v as View3D == null)
                {

                    ObjectSettings os = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);
                    PropertyTable intab = (PropertyTable)os.Value["/General"];
                    PropertyTable tab = (PropertyTable)intab["/General/Info"];
                    if (m_colorOption == ColorOption.Colored)
                        m_lineColor = new ColorGL((Color)tab[StringKey.Color]);
                    return;
                }

                m_view = v as View3D;
                // Display list and font calls below act on the current context, so the view's
                // context must be made current first.
                m_view.RenderingContext.MakeCurrent();


                ObjectSettings objSettings;

                // If the settings store cannot be reached, lines are compiled with a fixed Aqua
                // colour and no other settings.
                try
                {
                    objSettings = ServiceManager.Services.SettingsService.Store.GetObject((m_refObject as IIdentifiable).Id);

                }
                catch (NullReferenceException)
                {
                    m_lineColor = new ColorGL(System.Drawing.Color.Aqua);
                    MakeCompileList();
                    return;
                }
                // Default colour used when the tables below do not set one.
                m_lineColor = new ColorGL(System.Drawing.Color.LightBlue);

                // Settings are looked up per viewer, so the same object can be styled differently
                // in each view.
                ExternalSettings extSettings = objSettings.GetExternalSettings(ViewerId);

                if (extSettings != null)
                {
                    PropertyTable tabStyle = extSettings.Value.GetByPath(@"/Style");
                    PropertyTable tab = null;
                    PropertyTable tabLabels = null;
                    PropertyTable tabLabelsPlacement = null;
                    PropertyTable tabColor = null;

                    string dirPathSettingsTypeSpecific = "";
                    // The entry on page "/Lines/General" names the main style table; only the
                    // first match is used.
                    foreach (TSettings set in m_Element.SettingsCollection)
                    {
                        if (set.Page == "/Lines/General")
                        {
                            tab = (PropertyTable)tabStyle[set.Value];
                            int pos = set.Value.LastIndexOf("General");
                            // Removes "General" to get the folder holding the related tables. For
                            // example "/Lines/General" becomes "/Lines/", giving "/Lines/Color",
                            // "/Lines/Labels/General" and "/Lines/Labels/Placement" below.
                            if (pos >= 0) dirPathSettingsTypeSpecific = set.Value.Remove(pos);

                            break;
                        }
                    }

                    // If no folder was found these tables stay null and the m_SettingsPath
                    // fallbacks below are tried.
                    if (dirPathSettingsTypeSpecific != "")
                    {
                        tabColor = (PropertyTable)tabStyle[dirPathSettingsTypeSpecific + @"Color"];
                        tabLabels = (PropertyTable)tabStyle[dirPathSettingsTypeSpecific + @"Labels/General"];
                        tabLabelsPlacement = (PropertyTable)tabStyle[dirPathSettingsTypeSpecific + @"Labels/Placement"];
                    }

                    // Without a main style table the geometry is compiled with the current colour,
                    // width and style.
                    if (tab == null)
                    {
                        MakeCompileList();
                        return;
                    }

                    // Labels are rebuilt before colouring is read, and only when a labels table
                    // was found.
                    if (tabLabelsPlacement == null) tabLabelsPlacement = GetPropertyLabelsPlacementFromGeneral(tabStyle, this.m_SettingsPath);
                    if (tabLabels == null) tabLabels = GetPropertyLabelsFromGeneral(tabStyle, this.m_SettingsPath); 

                    if (tabLabels != null)
                    {
                        int attr = (int)tabLabels[StringKey.LabelField];
                        m_ShowLabels = (bool)tabLabels[StringKey.ShowLabelOption];
                        this.m_fontSize = (float)tabLabels[StringKey.FontSize];
                        UpdateLabels(attr, m_view, tabLabels, tabLabelsPlacement);
                    }

                    if (tabColor == null) tabColor = GetPropertyColorsFromGeneral(tabStyle, this.m_SettingsPath);

                    // A colour table sets a new ramp and loads the chosen attribute's values;
                    // UpdateAttributes may also switch the option to Colored, but the option read
                    // from the style table below overwrites it.
                    if (tabColor != null) // check feature attribute for coloring
                    {
                        System.Drawing.Color[] colValTable = (Color[])tabColor[StringKey.ColorTable];
                        bool colStretched = (bool)tabColor[StringKey.Stretched];

                        ColorTemplate.ColorTemplateType tt = ColorTemplate.ColorTemplateType.Discreet;
                        // Stretched tables blend between colours (Varying); others use discrete
                        // steps (Discreet).
                        if (colStretched == true) tt = ColorTemplate.ColorTemplateType.Varying;

                         ColorTemplate ct = new ColorTemplate("default", tt, colValTable);
                         this.m_colorTemplate = ct;
                        int colAttr = (int)tabColor[StringKey.Attribute];
                        // Must run before the colour option is read, so the check below sees
                        // whether values were loaded.
                        UpdateAttributes(colAttr);
                    }
  
                    

                    // The width is stored as an int in the table and widened to float.
                    m_lineWidth = (int)tab[StringKey.LineWidth];
                    m_lineStyle = (LineSymbol)tab[StringKey.LineTypeOption];
                    ColorOption colOpt = (ColorOption)tab[StringKey.ColorOption];

                    m_colorOption = colOpt;
                    // Attribute colouring without loaded values falls back to a single colour from
                    // the style table.
                    if (m_colorOption == ColorOption.ColorAttribute && m_currentAttributeValues == null)
                        m_colorOption = ColorOption.Colored;

                    if (m_colorOption == ColorOption.Colored || m_colorOption == ColorOption.SingleColor)
                        m_lineColor = new ColorGL((Color)tab[StringKey.Color]);

                    Visible = (bool)tab[StringKey.ShowLineOption];
                    // A missing ShowInCutaway entry is written back as false, so the cast below
                    // cannot fail on null.
                    if (tab[StringKey.ShowInCutaway] == null) tab[StringKey.ShowInCutaway] = false;

                    ShowInCutaway = (bool)tab[StringKey.ShowInCutaway];

            }

                // Flags a rebuild and recompiles with the settings just read; this is also reached
                // when no external settings exist.
                Updated = true;
                MakeCompileList();
            }
            catch (Exception x)
            {
                // The message is logged and the exception rethrown; Update catches it, but
                // DeactivatePick calls this method directly and lets it propagate.
                System.Console.WriteLine(x.Message);
                throw;
            }
        }

       
        #region Dispose Member

        /// <summary>
        /// dispose all information about 3d data
        /// </summary>
        public override void Dispose()
        {
            // Finished makes repeated Dispose calls do nothing.
            if (Finished) return;
            
            if (m_pickup != null) m_pickup.Dispose();
            if (m_Labels != null)
            {
                m_Labels.Dispose();
                m_Labels = null;
            }

            Unregister();

            View3D m_view = View3D.GetByGuid(ViewerId);
            if (m_view != null)
            {
                // The list belongs to the view's context, so that context is made current before
                // deleting it.
                m_view.RenderingContext.MakeCurrent();

                OpenGL.gl.DeleteLists(compileList, 1);

                // Releases the current context after the deletion.
                OpenGL.wgl.MakeCurrent(0, 0);
            }

            
            
            Finished = true;
        }
        #endregion


    }
}
