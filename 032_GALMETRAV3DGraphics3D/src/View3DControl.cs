/*
 * Hosts a View3D scene inside a WinForms UserControl and exposes it to callers. The constructor
 * creates the view and subscribes to its object-change and drawing-error events. The Load handler
 * then inserts the view into panel1 and refreshes its toolbars, so the view is only embedded once
 * the control loads. Most members forward to the view, several behind a null check on m_view,
 * while the min/max getters and the clearing method add logic of their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Serves as ILegendManager and IGraphMinMaxProvider by passing the calls on to the wrapped
    /// View3D.
    /// </summary>
    public class View3DControl : UserControl, ILegendManager, IGraphMinMaxProvider
    {
        public delegate void ViewObjectsChangedEventHandler(object sender, EventArgs<List<IGeometry>> e);

        /// <summary>
        /// Created in the constructor and not reassigned anywhere in this class.
        /// </summary>
        View3D m_view;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;
        public event ViewObjectsChangedEventHandler ViewObjectsChanged;

        public View3DControl()
        {
            InitializeComponent();
            m_view = new View3D();
            // Object changes from the view are raised again unchanged through ViewObjectsChanged;
            // drawing errors go to m_view_OnDrawingError.
            m_view.ViewObjectsChanged += m_view_ViewObjectsChanged;

            m_view.OnDrawingError += m_view_OnDrawingError;

            Dock = DockStyle.Fill;
        }

        public Guid ViewId { get { return m_view.Id; } }

        public bool ShowBottomToolbar
        {
            get { return m_view == null ? false : m_view.ShowBottomToolbar; }
            set { if (m_view != null) m_view.ShowBottomToolbar = value; }
        }

        public bool ShowSelectShapeMenu
        {
            get { return m_view == null ? false : m_view.ShowSelectShapeMenu; }
            set { if (m_view != null) m_view.ShowSelectShapeMenu = value; }
        }

        public bool ShowClearCacheMenu
        {
            get { return m_view == null ? false : m_view.ShowClearCacheMenu; }
            set { if (m_view != null) m_view.ShowClearCacheMenu = value; }
        }

        public bool ShowSceneParametersMenu
        {
            get { return m_view == null ? false : m_view.ShowSceneParametersMenu; }
            set { if (m_view != null) m_view.ShowSceneParametersMenu = value; }
        }

        public bool ShowAxes
        {
            get { return m_view.ShowAxes; }
            set { m_view.ShowAxes = value; }
        }

        /// <summary>
        /// Static and write-only; it sets View3D.UseMSDriver on the View3D type, not only on this
        /// control's view.
        /// </summary>
        public static bool UseMSDriver
        {
            set
            {
                View3D.UseMSDriver = value;
            }
        }

        /// <summary>
        /// Integer setter whose value is passed to View3D.VerticalExaggeration.
        /// </summary>
        public int Exaggeration { set { m_view.VerticalExaggeration = value; } }

        public IExternalObjectConverter ObjectConverter { set { m_view.ObjectConverter = value; } }

        public GALMETRA.V3D.Interface.IPoint GraphMin
        {
            get
            {
                GALMETRA.V3D.Interface.IPoint graphMin = new GALMETRA.V3D.Backbone.PointData(0.0, 0.0, 0.0);
                // GraphMinMaxPoint is called on every read, and element 0 is the minimum; when it
                // is null the getter returns the origin (0, 0, 0) instead of null.
                var minmax = m_view.GraphMinMaxPoint();
                if (minmax[0] != null)
                {
                    graphMin.X = minmax[0].X;
                    graphMin.Y = minmax[0].Y;
                    graphMin.Z = minmax[0].Z;
                }
                return graphMin;
            }
        }

        public GALMETRA.V3D.Interface.IPoint GraphMax
        {
            get
            {
                GALMETRA.V3D.Interface.IPoint graphMax = new GALMETRA.V3D.Backbone.PointData(0.0, 0.0, 0.0);
                // Element 1 is the maximum, copied coordinate by coordinate into a new PointData.
                var minmax = m_view.GraphMinMaxPoint();
                if (minmax[1] != null)
                {
                    graphMax.X = minmax[1].X;
                    graphMax.Y = minmax[1].Y;
                    graphMax.Z = minmax[1].Z;
                }
                return graphMax;
            }
        }

        public void LoadSceneSettings(string fileName)
        {
            // Reads a persisted settings object from the file and applies it to the view.
            View3DPersistable persistable = View3DPersistable.LoadFromFile(fileName);
            m_view.SetSceneSettings(persistable);
        }

        public void SaveSceneSettings(string fileName)
        {
            ((IPersistable)m_view).Save(fileName);
        }

        public List<object> VisibleObjects
        {
            get
            {
                return m_view.VisibleObjects;
            }
        }

        /// <summary>
        /// The top and bottom toolbars are refreshed after each add so they reflect the new object.
        /// </summary>
        public Guid Add(object data)
        {
            var id = m_view.Add(data);
            m_view.SetTopBottomToolBar();
            return id;
        }

        public void Update()
        {
            ((IView3D)m_view).Update();
        }

        public void UpdateObject(Guid objectId)
        {
            ((IView3D)m_view).UpdateObject(objectId);
        }

        public void Remove(Guid id)
        {
            m_view.Remove(id);
        }

        /// <summary>
        /// Showing adds the object without refreshing the toolbars, unlike Add; hiding removes it
        /// by its IIdentifiable Id.
        /// </summary>
        public void Visualize(object viewObject, bool visible)
        {
            if (visible)
            {
                m_view.Add(viewObject);
            }
            else
            {
                m_view.Remove((viewObject as IIdentifiable).Id);
            }
        }

        public void ClearAllObjectsInView(bool viewClosing = false)
        {
            // When the view is closing, a single ClearView call takes the place of per-object
            // removal, legend clearing and the toolbar refresh.
            if (viewClosing)
            {
                m_view.ClearView();
            }
            else
            {
                // Objects are copied into a list first, because removing while indexing up to
                // m_view.Count would shift later indices and skip objects. Objects that are not
                // IIdentifiable stay in the view.
                var toRemove = new List<object>();
                for (int i = 0; i < m_view.Count; i++)
                {
                    var gdata = m_view.GetObjectByIndex(i);
                    toRemove.Add(gdata);
                }
                foreach (var se in toRemove)
                {
                    if (se is IIdentifiable)
                    {
                        m_view.Remove((se as IIdentifiable).Id);
                    }
                }
                m_view.ClearLegends();

                m_view.SetTopBottomToolBar();
            }
        }

        public void ClearCache()
        {
            m_view.ClearCache();
        }

        public Bitmap ExportToImage(string fileName, int width, int height, bool backgroundWhite)
        {
            // Renders at the requested size, saves the image to the path and returns the bitmap
            // without disposing it, so the caller holds it.
            Bitmap bitmap = m_view.GetImageAsBitmap(width, height, backgroundWhite);
            bitmap.Save(fileName); 
            return bitmap;
        }

        public void Reset3DViewRenderingContext()
        {
            if (m_view != null) m_view.ResetRenderingContext();
        }

        public void ResetView()
        {
            if (m_view != null) m_view.ResetView();
        }

        public void ResizeWorld()
        {
            if (m_view != null) m_view.ResizeWorld();
        }

        private void View3DControl_DragDrop(object sender, DragEventArgs e)
        {
        }

        private void View3DControl_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts any drag and allows every drop effect.
            e.Effect = DragDropEffects.All;
        }

        private void m_view_OnDrawingError(object sender, ErrorEventArgs e)
        {
            // A subscriber to OnDrawingError takes over error handling completely; only when there
            // is none does the control show a message box, with its own text for
            // OutOfMemoryException.
            if (OnDrawingError != null)
                OnDrawingError(sender, e);
            else
            {
                Exception ex = e.GetException();
                if (ex is OutOfMemoryException)
                {
                    MessageBox.Show(Graphics3D.Properties.Resources.OutOfMemoryWhileDrawing, Graphics3D.Properties.Resources.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(Graphics3D.Properties.Resources.UnexpectedErrorWhileDrawing, Graphics3D.Properties.Resources.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void m_view_ViewObjectsChanged(object sender, EventArgs<List<IGeometry>> e)
        {
            if (ViewObjectsChanged != null)
            {
                ViewObjectsChanged(sender, e);
            }
        }

        private void View3DControl_Load(object sender, EventArgs e)
        {
            // The view is embedded on Load rather than in the constructor, and its toolbars are
            // refreshed once it sits in panel1.
            m_view.InsertIn(panel1);
            m_view.SetTopBottomToolBar();
        }

        public event System.IO.ErrorEventHandler OnDrawingError;

        public void AddTexturedLegend(string legendKey)
        {
            if (m_view != null) m_view.AddTexturedLegend(legendKey);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(275, 230);
            this.panel1.TabIndex = 0;
            // 
            // View3DControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "View3DControl";
            this.Size = new System.Drawing.Size(275, 230);
            this.Load += new System.EventHandler(this.View3DControl_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.View3DControl_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.View3DControl_DragEnter);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
