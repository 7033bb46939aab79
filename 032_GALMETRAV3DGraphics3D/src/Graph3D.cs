/*
 * Holds a list of 3D scene elements, draws them, keeps one bounding box for the whole set, and
 * passes picking, update, time and rendering-context calls on to each element. Drawing goes
 * through DrawWithCutoffs, which chooses either the plain single-pass Draw or multi-pass drawing,
 * with or without cutaway planes. In the multi-pass case each pass draws fully opaque fragments
 * first and translucent ones after, with depth writes off. The bounds in minPoint and maxPoint are
 * shared state: Insert widens them, ResizeWorld and GetMinMax rebuild them, Remove drops them when
 * the list empties, and Draw and VerifyUpdate(Guid) pass the minimum on.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// Elements are reached by index through Count and GetElement, so every loop here walks the
	/// list by position.
	/// </summary>
	public class Graph3D : Generic3D
	{
		/// <summary>
		/// View handed to the second constructor; the parameterless constructor leaves it null.
		/// </summary>
		View3D scene;

        /// <summary>
        /// Lower corner of the bounding box over all elements; null until the first Insert or
        /// recompute, and set back to null when the last element is removed.
        /// </summary>
        Point3D minPoint = null;
        /// <summary>
        /// Upper corner of the same bounding box, created, reset and dropped together with
        /// minPoint.
        /// </summary>
        Point3D maxPoint = null;

        /// <summary>
        /// Handle cube that Draw places at the world minimum and draws before the elements;
        /// DeactivatePick clears it.
        /// </summary>
        public HandleCube          m_cubeHandle = new HandleCube();
        /// <summary>
        /// When false, Insert adds elements without widening the bounds, and ResizeWorld() must be
        /// called to bring them up to date.
        /// </summary>
        public bool                resizeWorld  = true;  // this is the default

        /// <summary>
        /// When true, the next DrawWithCutoffs calls VerifyView on every element once and then
        /// clears the flag.
        /// </summary>
        public bool                m_zoom       = false;

		public Graph3D() 
		{
		}
		public Graph3D(View3D view)
		{
			scene = view;
		}
		/// <summary>
		/// Three passes over all elements with the given cut option: opaque fragments first, then
		/// translucent fragments twice under opposite winding settings. Object3D elements apply the
		/// option themselves; other elements are filtered here by ShowInCutaway.
		/// </summary>
		private void DrawObjects(GALMETRA.V3D.Interface.CutOptions option)
		{
			try
			{
                // trial to unify draw for old and new opengl
                OpenGL.gl.Enable(OpenGL.gl.GL_ALPHA_TEST);
                // Only fragments with alpha exactly 1.0 pass, so this first pass draws the fully
                // opaque parts alone.
                OpenGL.gl.AlphaFunc(OpenGL.gl.GL_EQUAL, 1.0f);
                OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
                OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);

                // non-transparent first
                for (int i = 0; i < this.Count; i++)
                {
                    Generic3D e = GetElement(i);
                    // Object3D elements handle the cut option themselves; every other element is
                    // filtered below by its ShowInCutaway flag.
                    if (e as Object3D != null)
                    {
                        (e as Object3D).DrawObjects(option);
                    }
                    else
                    {
                        switch (option)
                        {
                            case GALMETRA.V3D.Interface.CutOptions.DontApplyCutting:
                                e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.OutsideAreaCutting:
                                // Outside-area cutting draws only elements that are not shown in
                                // the cutaway.
                                if (!e.ShowInCutaway)
                                    e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.InsideAreaCutting:
                                // Inside-area cutting draws only elements flagged to appear in the
                                // cutaway.
                                if (e.ShowInCutaway)
                                    e.Draw();
                                break;
                        }
                    }
                }

                // From here on only fragments with alpha below 1.0 pass, so the following passes
                // draw just the translucent parts that the first pass skipped.
                OpenGL.gl.AlphaFunc(OpenGL.gl.GL_LESS, 1.0f);
				OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
				OpenGL.gl.CullFace(OpenGL.gl.GL_FRONT);
				// With clockwise as the front winding and front faces culled, this pass draws only
				// counter-clockwise polygons.
				OpenGL.gl.FrontFace(OpenGL.gl.GL_CW);
				// Depth writes are switched off so translucent surfaces blend over one another
				// instead of hiding each other by depth.
				OpenGL.gl.DepthMask(false);
				OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
				OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
                for (int i = 0; i < this.Count; i++)
                {
                    Generic3D e = GetElement(i);
                    if (e as Object3D != null)
                    {
                        (e as Object3D).DrawObjects(option);
                    }
                    else
                    {
                        switch (option)
                        {
                            case GALMETRA.V3D.Interface.CutOptions.DontApplyCutting:
                                e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.OutsideAreaCutting:
                                if (!e.ShowInCutaway)
                                    e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.InsideAreaCutting:
                                if (e.ShowInCutaway)
                                    e.Draw();
                                break;
                        }
                    }
                }
				OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
				OpenGL.gl.CullFace(OpenGL.gl.GL_FRONT);
				// Switching the front winding to counter-clockwise while still culling front faces
				// makes this pass draw the clockwise polygons the previous pass culled.
				OpenGL.gl.FrontFace(OpenGL.gl.GL_CCW);
				OpenGL.gl.DepthMask(false);
				OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
				OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
                for (int i = 0; i < this.Count; i++)
                {
                    Generic3D e = GetElement(i);
                    if (e as Object3D != null)
                    {
                        (e as Object3D).DrawObjects(option);
                    }
                    else
                    {
                        switch (option)
                        {
                            case GALMETRA.V3D.Interface.CutOptions.DontApplyCutting:
                                e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.OutsideAreaCutting:
                                if (!e.ShowInCutaway)
                                    e.Draw();
                                break;

                            case GALMETRA.V3D.Interface.CutOptions.InsideAreaCutting:
                                if (e.ShowInCutaway)
                                    e.Draw();
                                break;
                        }
                    }
                }
				// Restores depth writes and turns culling and the alpha test off, so later drawing
				// starts from the default state.
				OpenGL.gl.DepthMask(true);
				OpenGL.gl.Disable(OpenGL.gl.GL_CULL_FACE);
				OpenGL.gl.DepthMask(true);

                OpenGL.gl.Disable(OpenGL.gl.GL_ALPHA_TEST);
			}
            catch (NullReferenceException e)
            {
                // A null element ends the drawing with a console message; the passes not yet run
                // are skipped.
                Console.WriteLine(e.Message);
            }
		}
        /// <summary>
        /// For an Object3D, the outside part is drawn once for each cut that NextCut yields, then
        /// the inside part once. Other elements flagged ShowInCutaway are drawn once with no cut
        /// loop; the rest are drawn once per cut. BeginCut must come before the NextCut loop.
        /// </summary>
        public void DrawObjectWithCutoffs(Generic3D fig, CutAways cuts)
        {
            Object3D o3d = fig as Object3D;

            if (o3d != null)
            {
                cuts.BeginCut();

                while (cuts.NextCut())
                {
                    o3d.DrawObjects(V3D.Interface.CutOptions.OutsideAreaCutting);
                }
                o3d.DrawObjects(V3D.Interface.CutOptions.InsideAreaCutting);
            }
            else
            {
                if (fig.ShowInCutaway)
                {
                    fig.Draw();
                }
                else
                {
                    cuts.BeginCut();

                    while (cuts.NextCut())
                    {
                        fig.Draw();
                    }
                }
            }
        }
        
        /// <summary>
        /// Entry point for drawing the scene. With no usable cuts it falls back to Draw or
        /// DrawWithTransparency; otherwise every element goes through DrawObjectWithCutoffs.
        /// </summary>
        public void DrawWithCutoffs(CutAways cuts, bool isSavingToBmp)
        {
            if (m_zoom)
            {
                for (int i = 0; i < Count; i++)
                {
                    Generic3D e = GetElement(i);
                    e.VerifyView();
                }
                m_zoom = false;
            }

            // Cuts count only when the object exists, is active and has at least one of its XY, YZ
            // or XZ planes switched on. If none of these holds, no cutting is applied.
            if (cuts == null || !cuts.Active || (!cuts.XYActive && !cuts.YZActive && !cuts.XZActive))
            {
                // Saving to a bitmap or using the MS driver takes the single-pass Draw with no
                // alpha ordering; otherwise the opaque-then-translucent passes run.
                if( isSavingToBmp || View3D.UseMSDriver )
                    Draw();
                else
                    DrawWithTransparency();
            }
            else
            {
                bool m_isSavingToBmp = isSavingToBmp || View3D.UseMSDriver;
                // In this single-pass branch the cut drawing runs once, with no alpha test or
                // blending state changed.
                if(m_isSavingToBmp)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        Generic3D e = GetElement(i);
                        DrawObjectWithCutoffs(e, cuts);
                    }
                }
                else
                {
                    OpenGL.gl.Enable(OpenGL.gl.GL_ALPHA_TEST);
                    OpenGL.gl.AlphaFunc(OpenGL.gl.GL_EQUAL, 1.0f);
                    for (int i = 0; i < this.Count; i++)
                    {
                        Generic3D e = GetElement(i);
                        DrawObjectWithCutoffs(e, cuts);
                    }

                    OpenGL.gl.AlphaFunc(OpenGL.gl.GL_LESS, 1.0f);
                    OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
                    // Culling back faces with counter-clockwise as front draws the front faces of
                    // translucent geometry in this pass.
                    OpenGL.gl.CullFace(OpenGL.gl.GL_BACK);
                    OpenGL.gl.FrontFace(OpenGL.gl.GL_CCW);
                    OpenGL.gl.DepthMask(false);
                    OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
                    OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
                    for (int i = 0; i < this.Count; i++)
                    {
                        Generic3D e = GetElement(i);
                        DrawObjectWithCutoffs(e, cuts);
                    }
                    OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
                    // The front winding is still counter-clockwise, so culling front faces now
                    // draws the back faces that the previous pass skipped.
                    OpenGL.gl.CullFace(OpenGL.gl.GL_FRONT);
                    OpenGL.gl.DepthMask(false);
                    OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
                    OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
                    for (int i = 0; i < this.Count; i++)
                    {
                        Generic3D e = GetElement(i);
                        DrawObjectWithCutoffs(e, cuts);
                    }
                }
                // Reset runs after both branches, so depth writes, culling and the alpha test end
                // in the same state whichever branch was taken.
                OpenGL.gl.DepthMask(true);
                OpenGL.gl.Disable(OpenGL.gl.GL_CULL_FACE);
                OpenGL.gl.DepthMask(true);

                OpenGL.gl.Disable(OpenGL.gl.GL_ALPHA_TEST);
            }           
        }

        /// <summary>
        /// Same opaque, front-face, back-face sequence as the cut drawing above, but each element
        /// is drawn whole with no cut filtering.
        /// </summary>
        private void DrawWithTransparency()
        {

            OpenGL.gl.Enable(OpenGL.gl.GL_ALPHA_TEST);
            OpenGL.gl.AlphaFunc(OpenGL.gl.GL_EQUAL, 1.0f);
            for (int i = 0; i < this.Count; i++)
            {
                Generic3D e = GetElement(i);
                e.Draw();
            }

            OpenGL.gl.AlphaFunc(OpenGL.gl.GL_LESS, 1.0f);
            OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
            OpenGL.gl.CullFace(OpenGL.gl.GL_BACK);
            OpenGL.gl.FrontFace(OpenGL.gl.GL_CCW);
            OpenGL.gl.DepthMask(false);
            OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
            OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
            for (int i = 0; i < this.Count; i++)
            {
                Generic3D e = GetElement(i);
                e.Draw();
            }
            OpenGL.gl.Enable(OpenGL.gl.GL_CULL_FACE);
            OpenGL.gl.CullFace(OpenGL.gl.GL_FRONT);
            OpenGL.gl.DepthMask(false);
            OpenGL.gl.Enable(OpenGL.gl.GL_BLEND);
            OpenGL.gl.BlendFunc(OpenGL.gl.GL_SRC_ALPHA, OpenGL.gl.GL_ONE_MINUS_SRC_ALPHA);
            for (int i = 0; i < this.Count; i++)
            {
                Generic3D e = GetElement(i);
                e.Draw();
            }
            OpenGL.gl.DepthMask(true);
            OpenGL.gl.Disable(OpenGL.gl.GL_CULL_FACE);
            OpenGL.gl.DepthMask(true);       
            OpenGL.gl.Disable(OpenGL.gl.GL_ALPHA_TEST);
        }

		/// <summary>
		/// Positions and draws the handle cube at the current world minimum, then draws the
		/// elements from last to first. MinPoint may be null if the graph is empty.
		/// </summary>
		public override void Draw()
		{
            m_cubeHandle.SetWorldMinPoint( this.MinPoint);
            m_cubeHandle.Draw();

			try
			{
				// Elements are drawn in reverse insertion order.
				for (int i = Count-1; i>=0; i--)
					GetElement(i).Draw();
			}
            catch (NullReferenceException e)
            {
                Console.WriteLine(e.Message);
            }

		}
		/// <summary>
		/// Each element gets its own index in this graph as its pick id; the id argument is not
		/// passed on.
		/// </summary>
		public override void PickDraw(int id, double radius)
		{
			for (int i = 0; i < Count; i ++)
			{
				GetElement(i).PickDraw(i, radius);
			}
		}
		/// <summary>
		/// every sub-element have to implement this function
		/// 
		/// </summary>
		public override void ActivatePick(int activeKey)
		{
			for (int i = 0; i < Count; i++)
			{
                GetElement(i).ActivatePick(activeKey);
			}
		}
		/// <summary>
		/// every sub-element have to implement this function
		/// 
		/// </summary>
		public override void DeactivatePick()
		{
			for (int i = 0; i < Count; i++)
			{
				GetElement(i).DeactivatePick();
			}

            // Besides deactivating picking on every element, the handle cube is cleared.
            m_cubeHandle.Clear();
		}
        /// <summary>
        /// every sub-element have to implement this function
        /// 
        /// </summary>
        public override void SelectFeatures(int[] keys)
        {
            for (int i = 0; i < Count; i++)
            {
                GetElement(i).SelectFeatures(keys);
            }
        }

		/// <summary>
		/// The element is inserted before the bounds are widened, so Count is at least 1 when
		/// ResizeWorld(obj) runs.
		/// </summary>
		public override int Insert(Generic3D obj)
		{
            int res = base.Insert (obj);

            if (resizeWorld)
			    ResizeWorld(obj);

			return res;
		}
        /// <summary>
        /// Rebuilds the bounds from scratch over all elements; on an empty graph it returns and
        /// leaves the current bounds untouched.
        /// </summary>
        public void ResizeWorld()
        {
            if (this.Count == 0)
                return;

            if (this.minPoint == null)
            {
                this.minPoint = new Point3D();
            }

            if (this.maxPoint == null)
            {
                this.maxPoint = new Point3D();
            }

            // Min starts at +1e35 and max at -1e35 so that the first real coordinates an element
            // reports through GetMinMax replace them.
            this.minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            this.maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

            for (int i = 0; i < this.Count; i++)
            {
                Generic3D e = GetElement(i);
                e.GetMinMax(ref this.minPoint, ref this.maxPoint);
            }
        }
        /// <summary>
        /// Widens the existing bounds by one element without rescanning the others. The sentinels
        /// are set only when a point is first created, so earlier extents are kept.
        /// </summary>
        private void ResizeWorld(Generic3D obj)
        {
            if (this.Count == 0)
                return;

            if (this.minPoint == null)
            {
                this.minPoint = new Point3D();
                this.minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            }

            if (this.maxPoint == null)
            {
                this.maxPoint = new Point3D();
                this.maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);
            }

            obj.GetMinMax(ref this.minPoint, ref this.maxPoint);
        }

        /// <summary>
        /// Bounds are not shrunk when an element goes; they are dropped only when the list becomes
        /// empty, and ResizeWorld() must be called to fit them to the remaining elements.
        /// </summary>
        public override void Remove(Generic3D obj)
        {
           base.Remove(obj);

            // remove the point if there are no elements any more
            if ((this.Count == 0))
            {
                this.minPoint = null;
                this.maxPoint = null;
            }
        }

        /// <summary>
        /// Removes every element whose GetData() is the same object reference as plugin, after
        /// calling Unregister on it. Returns the removed element if exactly one matched, and null
        /// if none or several matched.
        /// </summary>
        public object RemoveByPlugin(object plugin)
        {
            object res = null;
            // Matches are collected first and removed afterwards, so removing does not shift the
            // indexes the search loop is still walking.
            List<Generic3D> al = new List<Generic3D>();

            for (int i = 0; i < this.Count; i++)
            {
                Generic3D e = GetElement(i);
                
                if (e.GetData() == plugin)
                {
                    res = e;
                    al.Add(e);
                }
            }
            if (res != null)
            {
                foreach (Generic3D e in al)
                {
                    (e as V3D.Interface.IPlugin).Unregister();
                    Remove(e);
                }
            }

            // With two or more matches, the last match was stored in res; it is discarded so the
            // caller gets null.
            if( al.Count > 1)
                res = null;

            return res;
        }

		/// <summary>
		/// Marks every element as updated and asks each to update itself.
		/// </summary>
		public void VerifyUpdate()
		{
			for (int i = 0; i < Count; i++)
			{
				Generic3D e = GetElement(i);
                e.Updated = true; e.Update();
			}
		}

        /// <summary>
        /// Updates only the elements whose reference object is IIdentifiable with an Id equal to
        /// businessObjId.
        /// </summary>
        public void VerifyUpdateBasedOnId(Guid businessObjId)
        {
            for (int i = 0; i < Count; i++)
            {
                Generic3D e = GetElement(i);

                if (e.ReferenceObject is V3D.Interface.IIdentifiable)
                {
                        if (businessObjId == (e.ReferenceObject as V3D.Interface.IIdentifiable).Id)
                        {
                            e.Updated = true;
                            e.Update();
                        }
                }
            }
        }

		/// <summary>
		/// Forces an update of the elements whose identifiable reference object has Id gid. If any
		/// matched, the bounds are rebuilt from all elements and the new minimum is pushed to every
		/// element.
		/// </summary>
		public void VerifyUpdate(Guid gid)
		{
            // sanity check
            bool updateWorldMinMax = false;
            for (int i = 0; i < Count; i++)
			{
				Generic3D e = GetElement(i);

                object o = e.ReferenceObject;

                // Only visualizations of types identifiable needs update
                if (o is V3D.Interface.IIdentifiable)
                {
                    if ((o as V3D.Interface.IIdentifiable).Id.Equals(gid))
                    {
                        e.Updated = true;
                        e.ForceUpdate();
                        // This widens the bounds by the updated element, but the full
                        // ResizeWorld() after the loop recomputes them anyway, so extents that
                        // shrank are also taken into account.
                        this.ResizeWorld(e);
                        updateWorldMinMax = true;
                    }
                }
			}

            if( updateWorldMinMax)
            {
                ResizeWorld();
                SetWorldMinPoint(minPoint);
            }
		}

        public override void ForceUpdate()
        {
            for (int i = 0; i < Count; i++)
            {
                Generic3D e = GetElement(i);
                e.ForceUpdate();
            }
        }

		/// <summary>
		/// Each element is disposed before the base list is emptied.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < Count; i++)
			{
                Generic3D e = GetElement(i);
                
                e.Dispose();
			}
			base.Clear();                         
		}

		/// <summary>
		/// Recomputes the graph's own bounds exactly as ResizeWorld() does; the pmin and pmax
		/// arguments are left untouched.
		/// </summary>
		public override void GetMinMax(ref Point3D pmin, ref Point3D pmax)
		{
			if (Count == 0)
                return;

            if (this.minPoint == null)
                this.minPoint = new Point3D();

            if (this.maxPoint == null)
                this.maxPoint = new Point3D();

            this.minPoint.SetPosition(1e+35, 1e+35, 1e+35);
            this.maxPoint.SetPosition(-1e+35, -1e+35, -1e+35);

			for (int i = 0; i < this.Count; i++)
			{
                Generic3D e = GetElement(i);
                e.GetMinMax(ref this.minPoint, ref this.maxPoint);
			}
		}

		[XmlIgnoreAttribute]
		[BrowsableAttribute(false)]
		public bool HasValidMinMax
		{
			get
			{
				// False when the graph is empty, when either bound is missing, or when minPoint
				// still holds the +1e35 sentinel on all three axes, meaning no element reported
				// extents.
				if (Count == 0 )
					return false;
				else if (maxPoint == null || minPoint == null)
					return false;
				else if (minPoint.X == 1e+35 && minPoint.Y == 1e+35 && minPoint.Z == 1e+35)
					return false;
				else if (maxPoint.X == 1e+35 && maxPoint.Y == 1e+35 && maxPoint.Z == 1e+35)
					return false;
				else
					return true;
			}
		}

		/// <summary>
		/// Each element folds its time range and period count into the shared ref arguments in
		/// turn.
		/// </summary>
		public override void GetTimeInterval(ref org.OpenMI.Standard.ITimeStamp minTime, ref org.OpenMI.Standard.ITimeStamp maxTime, ref int periods)
		{
			for (int i = 0; i < this.Count; i++)
				GetElement(i).GetTimeInterval(ref minTime, ref maxTime, ref periods);
		}
		public override void SetTime(double time)
		{
			for (int i = 0; i < this.Count; i++)
				GetElement(i).SetTime(time);
		}

		/// <summary>
		/// Sends the same world minimum to every element; Draw does the same for the handle cube.
		/// </summary>
		public override void SetWorldMinPoint(Point3D worldMin)
		{
			for (int i = 0; i < this.Count; i++)
				GetElement(i).SetWorldMinPoint(worldMin);
		}

		[XmlIgnoreAttribute]
		[BrowsableAttribute(false)]
		public Point3D MaxPoint
		{
			get
			{
				return maxPoint;
			}			
		}

		[XmlIgnoreAttribute]
		[BrowsableAttribute(false)]
		public Point3D MinPoint
		{
			get
			{
				return minPoint;
			}
		}
		
		public double Radius
		{			    
			get 
			{
				// Length of the bounding box diagonal, not half of it; for min (0,0,0) and max
				// (3,4,12) it is sqrt(9+16+144) = 13. It is 0 when the bounds are missing.
				if (minPoint == null || maxPoint == null )
					return 0;
				else
					return Math.Sqrt((maxPoint.X - minPoint.X)*(maxPoint.X - minPoint.X) +
						(maxPoint.Y - minPoint.Y)*(maxPoint.Y - minPoint.Y) +
						(maxPoint.Z - minPoint.Z)*(maxPoint.Z - minPoint.Z));
			}

		}

        public void SetGridIndexes(Dictionary<string,object> pars)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // The direct cast requires every element to be an Object3D; any other element
                // throws InvalidCastException here.
                Object3D obj = (Object3D)GetElement(i);
                obj.SetGridIndexes(pars);
            }
        }

        /// <summary>
        /// Since a renderingcontext has disappeared you have to reset any variables which were for a certain renderingcontext
        /// </summary>
        internal void ViewRenderingContextReset()
        {
            // Passes the reset to the elements from last to first.
            for (int i = Count -1; i >= 0; i--)
            {
                GetElement(i).ViewRenderingContextReset();
            }
        }

    }
}
