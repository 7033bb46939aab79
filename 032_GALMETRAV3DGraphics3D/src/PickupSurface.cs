/*
 * Turns a geometry's flat vertex and normal arrays into triangles or quads that can be picked, and
 * keeps the set of selected feature keys. Update must run first: it fills the primitives, their
 * normals, one key per primitive and one id per run of equal keys, all kept in the same order.
 * Touch and the two Inside overloads project every primitive to window coordinates with the
 * current OpenGL matrices and change the selection by pickup mode. Draw then paints only the
 * primitives whose key is selected, and ModifySelectedList reports the matching ids to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenGL;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Graphics3D
{
	class PickupSurface : Generic3D
	{
		/// <summary>
		/// One entry per primitive, each holding power vertices; index k here matches index k in
		/// m_normales and m_keys.
		/// </summary>
		List<Point3D[]> m_primitives = new List<Point3D[]>();
		List<Point3D[]> m_normales = new List<Point3D[]>();
		List<int> m_keys = new List<int>();
		List<int> m_selected = new List<int>();
	    /// <summary>
	    /// Vertices per primitive: 3 gives triangles, and any other value is drawn as quads.
	    /// </summary>
	    int m_power = 3;
		int m_selectedKey;
		KeyPalette palette = new KeyPalette();
		int m_usedKey;
	    /// <summary>
	    /// One id per run of equal consecutive keys, so a key that appears in two separate runs
	    /// gets two ids.
	    /// </summary>
	    List<ShapeIdentifier> m_primitivesIds = new List<ShapeIdentifier>();

		public void Update(IGeometry geo, int power, int keyNo, string facetsKey, string normalsKey)
		{
			// m_primitivesIds is cleared here, so ids from earlier calls do not remain.
			m_primitivesIds.Clear();
			m_primitives.Clear();
			m_normales.Clear();
			m_keys.Clear();
			m_selected.Clear();

			m_power = power;
			m_usedKey = keyNo;
			object[] os = geo.GetObject(facetsKey);
			if(os == null) return;
			double[] xVertexArray = (double[])os[0];
			double[] yVertexArray = (double[])os[1];
			double[] zVertexArray = (double[])os[2];

			int[] keys = null;
			// The first three entries are the x, y and z arrays, so key set keyNo is found at os[3
			// + keyNo]; an index outside that range leaves the primitives without keys.
			if(keyNo >= 0 && keyNo < os.Length - 3)
			{
				keys = (int[])os[3 + keyNo];
			}
			int i;
			int currentKey = -1;
			// With power 3 and nine coordinates, primitives start at i = 0, 3 and 6; the arrays
			// must hold a multiple of power entries, or i + j runs past the end.
			for(i = 0; i < xVertexArray.Length; i += power)
			{
				Point3D[] points = new Point3D[power];
				for(int j = 0; j < power; j++)
				{
					points[j] = new Point3D(xVertexArray[i + j], yVertexArray[i + j], zVertexArray[i + j]);
				}
				m_primitives.Add(points);
				if(keys != null)
				{
					// A primitive takes the key of its first vertex, keys[i]; with keys[0],
					// keys[3], keys[6] = 5, 5, 7, m_keys becomes 5, 5, 7 and ids are made for 5
					// and 7.
					m_keys.Add(keys[i]);
					if(currentKey != keys[i])
					{
						ShapeIdentifier id = new ShapeIdentifier(Guid.Empty, 0, keys[i]);
						m_primitivesIds.Add(id);
						currentKey = keys[i];
					}
				}
			}
			os = geo.GetObject(normalsKey);
			// If the normals are missing, the primitives stay loaded without normals, and Draw and
			// MakeCompileList, which read m_normales[k], need them.
			if(os == null) return;
			double[] xCoord = (double[])os[0];
			double[] yCoord = (double[])os[1];
			double[] zCoord = (double[])os[2];
			for(i = 0; i < xCoord.Length; i += power)
			{
				Point3D[] normals = new Point3D[power];
				for(int j = 0; j < power; j++)
				{
					normals[j] = new Point3D(xCoord[i + j], yCoord[i + j], zCoord[i + j]);
				}
				m_normales.Add(normals);
			}
		}

		public override void ModifySelectedList(List<ShapeIdentifier> selectedIds)
		{
			// Each selected key adds every id that carries it, and the Contains check skips ids
			// already in the caller's list.
			foreach(int i in m_selected)
			{
				for(int j = 0; j < m_primitivesIds.Count; j++)
				{
					ShapeIdentifier id = m_primitivesIds[j];
					if(id.Key == i && !selectedIds.Contains(id))
						selectedIds.Add(id);
				}
			}
		}

		/// <summary>
		/// Replaces the selection with those keys that have an id; a key with several matching ids
		/// is added once.
		/// </summary>
		public override void SelectFeatures(int[] keys)
		{
			try
			{
				m_selected.Clear();
				// Keys with no id are dropped, so the selection only holds keys that exist in the
				// loaded geometry.
				for(int i = 0; i < keys.Length; i++)
				{
					int key = keys[i];
					for(int j = 0; j < m_primitivesIds.Count; j++)
					{
						ShapeIdentifier id = m_primitivesIds[j];
						if(key == id.Key)
						{
							m_selected.Add(key);
							break;
						}
					}
				}
			}
			catch(NullReferenceException)
			{
				throw;
			}
		}
		public override bool Touch(double x, double y, double radius, out double zPosition, SelectManipulator.PickupMode mode)
		{
			// Clear mode empties the selection and reports a hit at the far depth, 1, without
			// projecting anything.
			if (mode == SelectManipulator.PickupMode.Clear)
			{
				m_selected.Clear();
				zPosition = 1;
				return true;
			}

			double[] mvMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];
			gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, mvMatrix);
			gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(gl.GL_VIEWPORT, viewport);
			// Four slots cover both triangles and quads, the largest primitive sizes. The depths
			// take one slot per vertex, so their mean holds only the primitive's own vertices.
			double[] px = new double[4];
			double[] py = new double[4];
			double[] pz = new double[m_power];

			// Window depths from glu.Project lie between 0 and 1, so starting at 1 lets any
			// primitive in front of the far plane win, and the nearest one is kept.
			double zMin = 1;
			bool isFound = false;
			int selectedKey = -1;
			zPosition = 1;
			for (int k = 0; k < m_primitives.Count; k++)
			{
				Point3D[] points = m_primitives[k];
				Point2D[] pe = new Point2D[points.Length];
				for (int j = 0; j < points.Length; j++)
				{
				    // Vertices are shifted by WorldMinPoint in the same way as in Draw, so the
				    // projected shape matches what is on screen.
				    glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y,
				                points[j].Z - WorldMinPoint.Z, mvMatrix, projMatrix, viewport, out px[j], out py[j],
				                out pz[j]);
				    // glu.Project counts y up from the bottom of the viewport; subtracting from
				    // the height gives top-down coordinates, which is how x and y are compared.
				    py[j] = viewport[3] - py[j];
					pe[j] = new Point2D(px[j], py[j]);
				}
				if (Utilities.InsidePoly(x, y, pe))
				{
					// The primitive's depth is the mean of its vertex depths, and a smaller value
					// is nearer the viewer.
					double z = Utilities.Mean(pz);
					if (z < zMin)
					{
						zMin = z;
						// Without keys, selectedKey stays -1, and that value is what the mode
						// switch records.
						if(m_keys.Count > 0) selectedKey = m_keys[k];
						isFound = true;
					}
				}
			}
			if (isFound)
			{
				// Normal replaces the selection with the hit key, Additive adds it once, and
				// Exclusive toggles it.
				switch (mode)
				{
					case SelectManipulator.PickupMode.None:
						break;
					case SelectManipulator.PickupMode.Normal:
						{
							m_selected.Clear();
							m_selected.Add(selectedKey);
							break;
						}
					case SelectManipulator.PickupMode.Additive:
						{
							if(!m_selected.Contains(selectedKey))
								m_selected.Add(selectedKey);
							break;
						}
					case SelectManipulator.PickupMode.Exclusive:
						if (m_selected.Contains(selectedKey))
							m_selected.Remove(selectedKey);
						else
							m_selected.Add(selectedKey);
						break;

				}
				m_selectedKey = selectedKey;
				zPosition = zMin;
			}
			return isFound;
		}
		public override bool Inside(RectangleF rectangle, SelectManipulator.PickupMode mode)
		{
			if (mode == SelectManipulator.PickupMode.Clear)
			{
				m_selected.Clear();
				return true;
			}
			// Collects each key hit once, then merges the set into the selection according to the
			// mode.
			SetList<int> pickupList = new SetList<int>();
			double[] mvMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];
			gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, mvMatrix);
			gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(gl.GL_VIEWPORT, viewport);
			Point2D[] polygon = new Point2D[4];
			double[] px = new double[4];
			double[] py = new double[4];
			double[] pz = new double[4];
			bool isFound = false;
			for (int k = 0; k < m_primitives.Count; k++)
			{
				Point3D[] points = m_primitives[k];
				PointF[] pe = new PointF[points.Length];
				for (int j = 0; j < points.Length; j++)
				{
					
				    glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, 
				        points[j].Z - WorldMinPoint.Z, mvMatrix, projMatrix, viewport, out px[j], out py[j],out pz[j]);
				    py[j] = viewport[3] - py[j];
					pe[j] = new PointF((float)px[j], (float)py[j]);

				}
				// Tests each projected primitive against the window-space rectangle; the shape is
				// passed as a triangle whatever power is.
				if (Utilities.IntersectRectWithTriangle(rectangle, pe))
				{
					if(m_keys.Count > 0) pickupList.Add(m_keys[k]);
					isFound = true;
				}

			}
			if (isFound)
			{
				SelectManipulator.Merge(m_selected, pickupList, mode);
			}
			return isFound;
		}

		public override bool Inside(PointF[] polygon, SelectManipulator.PickupMode mode)
		{
			if (mode == SelectManipulator.PickupMode.Clear)
			{
				m_selected.Clear();
				return true;
			}
			// Works like the rectangle overload, but the test is against a freehand polygon in the
			// same top-down window coordinates.
			SetList<int> pickupList = new SetList<int>();
			double[] mvMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];
			gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, mvMatrix);
			gl.GetDoublev(gl.GL_PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(gl.GL_VIEWPORT, viewport);
			Point2D[] poly = new Point2D[4];
			double[] px = new double[4];
			double[] py = new double[4];
			double[] pz = new double[4];
			bool isFound = false;
			for (int k = 0; k < m_primitives.Count; k++)
			{
				Point3D[] points = m_primitives[k];
				PointF[] pf = new PointF[points.Length];
				for (int j = 0; j < points.Length; j++)
				{
				    glu.Project(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, 
				        points[j].Z - WorldMinPoint.Z, mvMatrix, projMatrix, viewport,out px[j], out py[j],out pz[j]);
				    py[j] = viewport[3] - py[j];
					pf[j] = new PointF((float)px[j], (float)py[j]);

				}
				if (Utilities.IntersectPolygonWithTriangle(polygon, pf))
				{
					if(m_keys.Count > 0) pickupList.Add(m_keys[k]);
					isFound = true;
				}

			}
			if (isFound)
			{
					SelectManipulator.Merge(m_selected, pickupList, mode);
			}
			return isFound;
		}

		/// <summary>
		/// Recompiles the given display list from scratch, coloring each primitive from the palette
		/// by its key; it always returns true.
		/// </summary>
		public bool MakeCompileList(uint clist)
		{
			gl.DeleteLists(clist, 1);
			gl.NewList(clist, gl.GL_COMPILE);
			if(m_power == 3)
				gl.Begin(gl.GL_TRIANGLES);
			else
				gl.Begin(gl.GL_QUADS);
			for (int k = 0; k < m_primitives.Count; k++)
			{
				if(m_keys.Count > 0)
				{
					Color color = palette.GetColor(m_keys[k]);
					ColorGL cg = Utilities.MakeColor(color);
					gl.Color3d(cg.Colors[0], cg.Colors[1], cg.Colors[2]);
				}
				Point3D[] points = m_primitives[k];
				Point3D[] normals = m_normales[k];
				for (int j = 0; j < points.Length; j++)
				{
					gl.Normal3d(normals[j].X, normals[j].Y, normals[j].Z);
					gl.Vertex3d(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z);
				}
			}
			gl.End();
			gl.EndList();
			return true;
		}

		public override void Draw()
		{
			if (!Visible) return;
			// The negative offset pulls the filled highlight toward the viewer, so it shows over
			// the surface drawn at the same depth.
			gl.PolygonOffset(-1, -2);
			gl.Enable(gl.GL_POLYGON_OFFSET_FILL);
			// An alpha of 0.8 with this blend function lets the underlying surface show through
			// the highlight.
			gl.Color4d(1, 1, 0.8, 0.8);
				
			gl.Enable(gl.GL_BLEND); 
			gl.BlendFunc(gl.GL_SRC_ALPHA, gl.GL_ONE_MINUS_SRC_ALPHA);
			if(m_power == 3)
				gl.Begin(gl.GL_TRIANGLES);
			else
				gl.Begin(gl.GL_QUADS);

				for (int k = 0; k < m_primitives.Count; k++)
				{
					// Without keys nothing can be selected, so nothing is drawn.
					if(m_keys.Count == 0 || !m_selected.Contains(m_keys[k])) continue;
					Point3D[] points = m_primitives[k];
					Point3D[] normals = m_normales[k];
					for (int j = 0; j < points.Length; j++)
					{
						gl.Normal3d(normals[j].X, normals[j].Y, normals[j].Z);
						gl.Vertex3d(points[j].X - WorldMinPoint.X, points[j].Y - WorldMinPoint.Y, points[j].Z - WorldMinPoint.Z);
					}
				}
			gl.End();
			gl.Disable(gl.GL_POLYGON_OFFSET_FILL);
			gl.Disable(gl.GL_BLEND); 
		
		}
	}
}
