/*
 * Edits a point set taken from an IPoints object. SelectObject stores the object and GetPoints
 * copies its coordinates into Point3D objects in points. Draw shows the copies as spheres. Catch
 * picks the point nearest the mouse in screen space, Drag moves it and reshapes the surface, and
 * Drop finishes the gesture. The IMessageBus members pass calls on to the bus stored by Register,
 * so Register has to be called before they are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using OpenGL;

using GALMETRA.V3D.Interface;


namespace GALMETRA.V3D.Graphics3D
{
	public class HandlePntSurface : Generic3D, IPoints, IPlugin, IModule, IListener, IControls, IMessageBus, IDraggable, IModel, IEdit, IIdentifiable
	{
		public double SensRadius {
			get { return m_SensRadius; }
			set { m_SensRadius = value; }
		}

		public bool Active {
			get { return moving; }
		}

		public int ActivePoint {
			get { return active; }
		}

		ArrayList points = new ArrayList();
		PointStyle style = PointStyle.sphere;
		double size = 0.05;
		double sensitivity = 20;
		int active = -1;
		bool moving = false;

		
		/// <summary>
		/// This is the falloff radius in world units used by DragZ. The SensRadius property reads
		/// and writes it.
		/// </summary>
		public double m_SensRadius = 0.2;

		public HandlePntSurface()
		{
			// One quadric is created here and reused for every sphere that Draw renders.
			quad = OpenGL.glu.NewQuadric();

			Color.SetColor(0.9, 0.3, 0.0);
		}

		public void GetPoints()
		{
			// If the object is not an IPoints, the method returns early and the points from the
			// last selection stay in place.
			IPoints plugin = edit_object as IPoints;
			if (plugin == null)
				return;

			points.Clear();

			for (int i = 0; i < plugin.Count; i++)
			{
				IPoint p = plugin.GetPoint(i);
				// New Point3D copies are made, so dragging changes these copies and not the edited
				// object.
				Point3D point = new Point3D();
				point.SetPosition(p.X, p.Y, p.Z);

				points.Add(point);
			}
		}

		public override void Apply()
		{
			if (Graph != null)
			{
				Graph3D g = (Graph3D)Graph;
				// The sphere size is 1% of the graph radius. For example, a radius of 50 gives a
				// size of 0.5. The cast throws if Graph is not a Graph3D.
				size = 0.01 * g.Radius;
			}
		}

		public override void Draw()
		{
			OpenGL.gl.Enable(OpenGL.gl.COLOR_MATERIAL);
			OpenGL.gl.Color3d(Color.X, Color.Y, Color.Z);
			int i = 0;
			foreach (Point3D point in points)
			{
				// Only points whose 1-based position is a multiple of 7 are drawn, such as the 7th
				// and the 14th.
				if (++i % 7 == 0)
				{
					gl.PushMatrix();
					gl.Translated(point.X, point.Y, point.Z);
					glu.Sphere(quad, size, 10, 10);
					gl.PopMatrix();
				}
			}

			//draw activated point
			if (active >= 0)
			{
				Point3D point = points[active] as Point3D;

				gl.PushMatrix();
				gl.Translated(point.X, point.Y, point.Z);
				gl.Enable(OpenGL.gl.COLOR_MATERIAL);
				gl.Color3d(1, 0, 0.3);
				// The active point is drawn 10% larger and in its own colour, so it shows even
				// when it is not one of every seventh point.
				glu.Sphere(quad, 1.1 * size, 10, 10);
				gl.PopMatrix();
			}
		}

		public bool Catch(int x, int y)
		{
			bool found = false;

			// active is reset first, so a miss leaves no point selected.
			active = -1;

			for (int i = 0; i < points.Count; i++)
			{
				Point3D p = (Point3D)points[i];

				double[] modelMatrix = new double[16];
				double[] projMatrix = new double[16];
				int[] viewport = new int[4];

				gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelMatrix);
				gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projMatrix);
				gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

				double winX = 0, winY = 0, winZ = 0;
				glu.Project(p.X, p.Y, p.Z, modelMatrix, projMatrix, viewport, out winX, out winY, out winZ);
				// glu.Project measures Y from the bottom of the viewport, while the mouse y is
				// measured from the top, so Y is flipped.
				winY = ((int)viewport[3]) - winY;

				// This compares squared pixel distance, so a sensitivity of 20 means a radius of
				// about 4.5 pixels. The first point inside that radius wins.
				if ((winX - x) * (winX - x) + (winY - y) * (winY - y) < sensitivity)
				{
					found = true;
					active = i;
					break;
				}
			}

			moving = found;
			return found;
		}

		public bool DragXY(int x, int y)
		{
			if (!moving)
				return false;

			Point3D p = (Point3D)points[active];

			double[] modelMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];

			gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelMatrix);
			gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

			double winX = 0, winY = 0, winZ = 0;
			// winZ keeps the point's current depth. Unprojecting the mouse at that depth moves the
			// point in a plane parallel to the screen, and only X and Y are written back.
			glu.Project(p.X, p.Y, p.Z, modelMatrix, projMatrix, viewport, out winX, out winY, out winZ);

			double posX = 0, posY = 0, posZ = 0;
			glu.UnProject(x, viewport[3] - y, winZ, modelMatrix, projMatrix, viewport, out posX, out posY, out posZ);

			p.X = posX;
			p.Y = posY;
			this.ChangeEvent();
			return true;
		}

		public bool DragZ(int x, int y)
		{
			if (!moving)
				return false;

			Point3D p = (Point3D)points[active];

			double[] modelMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];

			gl.GetDoublev(OpenGL.gl.MODELVIEW_MATRIX, modelMatrix);
			gl.GetDoublev(OpenGL.gl.PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(OpenGL.gl.VIEWPORT, viewport);

			double winX = 0, winY = 0, winZ = 0;
			glu.Project(p.X, p.Y, p.Z, modelMatrix, projMatrix, viewport, out winX, out winY, out winZ);

			double posX = 0, posY = 0, posZ = 0;
			glu.UnProject(x, viewport[3] - y, winZ, modelMatrix, projMatrix, viewport, out posX, out posY, out posZ);
			// dz is how far the point's depth would move in world Z at the mouse position.
			double dz = posZ - p.Z;

			foreach (Point3D point in points)
			{
				double r2 = (point.X-p.X)*(point.X-p.X)+(point.Y-p.Y)*(point.Y-p.Y);
				// The weight R²/(r²+R²) uses only the XY distance r. With R = 0.2, the active
				// point moves by dz, a point 0.2 away moves by dz/2, and a point 0.4 away moves by
				// dz/5. Updating p inside the loop does not change later weights, because Z is not
				// part of r.
				point.Z += dz * SensRadius * SensRadius / (r2 + SensRadius * SensRadius);
			}

			this.ChangeEvent();
			return true;
		}

		public bool Drag(int x, int y)
		{
			// A drag always reshapes in Z. DragXY is not used here.
			return DragZ(x, y);
		}

		public bool Drop(int x, int y)
		{
			// A final drag applies the drop position before the active state is cleared.
			bool dragged = Drag(x, y);

			moving = false;
			active = -1;

			if (dragged)
				this.ChangeEvent();
			return dragged;
		}

		private void ChangeEvent()
		{ 

		}


		#region IPoints Members

		public IPoint GetPoint(int index)
		{
			// This cast throws if the entry is not an IPoint, while the explicit IPoints.GetPoint
			// below returns null in that case.
			return (IPoint)points[index];
		}

		#endregion

		#region IPlugin Members
		private DataRow attrs;

		public DataRow Attributes
		{
			get { return attrs; }
		}

		public PluginType Type
		{
			get { return PluginType.Controller; }
		}

		public void Register(IMessageBus message_bus)
		{
			m_message_bus = message_bus;
			m_message_bus.Subscribe((IListener)this, Event_Type.Command);

		}

		public void Unregister()
		{
			
		}

		#endregion

		#region IModule Members

		public IModel Model
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public void Deactivate()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Activate()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IListener Members

		public void HandleEvent(IEvent event_arg)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Command(IEvent event_arg)
		{
		}

		#endregion

		#region IControls Members

		public IControl GetControl(int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IMessageBus Members

		void IMessageBus.Subscribe(IListener listener, Event_Type event_type)
		{
			m_message_bus.Subscribe(listener, event_type);
		}

		void IMessageBus.Unsubscribe(IListener listener, Event_Type event_type)
		{
			m_message_bus.Unsubscribe(listener, event_type);
		}

		void IMessageBus.SendEvent(IEvent event_arg)
		{
			m_message_bus.SendEvent(event_arg);
		}
		#endregion

		#region IPoints Members

		int IPoints.Count
		{
			get { return points.Count; }
		}

		IPoint IPoints.GetPoint(int index)
		{
			return points[index] as IPoint;
		}

		DataRow IPoints.Attributes
		{
			get { return null; }
		}

		#endregion

		private Guid m_id;
		#region IModel Members

		Guid IModel.Add(object plugin_data)
		{
			edit_object = plugin_data;
			// plugin_data must implement IIdentifiable, because its Id is read straight after the
			// as-cast.
			return (plugin_data as IIdentifiable).Id;
		}

		void IModel.Remove(Guid id)
		{
			edit_object = null;
		}

		object IModel.GetObjectById(Guid id)
		{
			return edit_object;
		}

		object IModel.GetObjectByIndex(int index)
		{
			throw new Exception("Method not implemented");
		}

		/// <summary>
		/// The model holds at most one object, the one being edited, so the count is 0 or 1.
		/// </summary>
		int IModel.Count
		{
			get
			{
				if (edit_object == null)
					return 0;
				else
					return 1;
			}
		}

		#endregion

		#region IEdit Members

		bool IEdit.CanEdit(object model_data)
		{
			if (model_data is IPoints)
				return true;
			else
				return false;
		}

		bool IEdit.IsDirty
		{
			get
			{
				return false;
			}
		}

		void IEdit.Commit() { }
		void IEdit.Rollback() { }

		void IEdit.SelectObject(object model_object)
		{
			edit_object = model_object;
			GetPoints();
		}

		#endregion

		#region IIdentifiable Members

		Guid IIdentifiable.Id
		{
			get 
			{
				if (m_id == Guid.Empty)
				{
					// The Id is created on the first read and kept for the life of the object.
					m_id = Guid.NewGuid();
				}
				return m_id; 
			}
			set
			{ 
				throw new Exception("The method or operation is not implemented.");
			}
		}

		string IIdentifiable.Caption
		{
			get
			{
				return "XYSurface editor";
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		string IIdentifiable.Description
		{
			get { return null; }
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		#endregion

		IntPtr quad;

		object edit_object;

		IMessageBus m_message_bus;
	}
}
