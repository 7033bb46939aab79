using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using OpenGL;


using GALMETRA.V3D.Interface;
using System.Timers;

using GALMETRA.V3D.Backbone;

namespace GALMETRA.V3D.Graphics3D
{
	///<summary>
	///Измеритель координат для полигонов
	///</summary>
	public class HandlePolygon : IPolygon, IPlugin, IListener, IDraggable
	{
		#region IPolygon Members

		///<summary>
		///Количество частей полигона
		///</summary>
		public int PartCount
		{
			get { return m_sizes.Length; }
		}

		///<summary>
		///Части полигона
		///</summary>
		public List<IPoints> Parts
		{
			get { return m_listPoly; }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region IPlugin Members

		///<summary>
		///Тип плагина
		///</summary>
		public PluginType Type
		{
			get { return PluginType.Controller; }
		}

		///<summary>
		///Регистрация плагина в шине
		///</summary>
		///<param name="message_bus"></param>
		public void Register(IMessageBus message_bus)
		{
			m_messageBus = message_bus;
			m_messageBus.Subscribe((IListener) this, Event_Type.Command);
		}

		///<summary>
		///Выгрузка плагина из шины
		///</summary>
		public void Unregister()
		{
			m_messageBus.Unsubscribe((IListener) this, Event_Type.Command);
		}

		#endregion

		#region IModule Members

		///<summary>
		///Модель плагина
		///</summary>
		public IModel Model
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region IListener Members

		///<summary>
		///Обработчик динамических событий
		///</summary>
		///<param name="event_arg"></param>
		public void Command(IEvent event_arg)
		{

		}

		#endregion

		#region IDraggable Members

		bool m_moving = false;
		int m_active = -1;
		ArrayList m_points = new ArrayList();
		/// <summary>
		/// Compared with the squared pixel distance, so 120 means a radius of about 11 pixels.
		/// </summary>
		float m_sensitivity = 120;

		public Layer2D layer = null;

		/// <summary>
		/// Computed again on every GetPoints from the polygon's extent.
		/// </summary>
		private double m_pointSize = 0;

		///<summary>
		///Конструктор
		///</summary>
		public HandlePolygon()
		{
			m_listPoly = new List<IPoints>();
			layer = new Layer2D();
		}

		///<summary>
		///Признак активности
		///</summary>
		public bool Active
		{
			get { return m_moving; }
		}

		///<summary>
		///Активная точка
		///</summary>
		public int ActivePoint
		{
			get { return m_active; }
		}

		///<summary>
		///Размер точки в метрах
		///</summary>
		public double RectSize
		{
			get { return m_pointSize; }
			set { m_pointSize = value; }
		}

		///<summary>
		///Получение точек из объекта
		///</summary>
		private void GetPoints()
		{
			IPolygon plugin = m_editObject as IPolygon;

			if (plugin == null)
				return;

			m_points.Clear();
			m_listPoly.Clear();
			// m_sizes keeps the point count of each part, so an index into the flat m_points can
			// be mapped back to its part and position.
			m_sizes = new int[plugin.PartCount];

			// Starts past any real coordinate so the first point sets both min and max.
			double xmin = 1e+30, ymin = 1e+30;
			double xmax = -1e+30, ymax = -1e+30;

			for (int m = 0; m < plugin.PartCount; m++)
			{
				IPoints pnts = plugin.Parts[m];

				PointList poly = new PointList();
				m_sizes[m] = pnts.Count;

				for (int i = 0; i < pnts.Count; i++)
				{
					IPoint p = pnts.GetPoint(i);
					Point3D point = new Point3D();
					point.SetPosition(p.X, p.Y, p.Z);

					m_points.Add(point);

					poly.Add(point);

					if (point.X > xmax)
						xmax = point.X;
					if (point.Y > ymax)
						ymax = point.Y;
					if (point.X < xmin)
						xmin = point.X;
					if (point.Y < ymin)
						ymin = point.Y;
				}

				// poly holds the same Point3D objects as m_points, but SetPoint still copies X and
				// Y across explicitly.
				m_listPoly.Add((IPoints)poly);
			}

			layer.Clear();
			RectList2D rects = new RectList2D(m_points);

			layer.AddFigure(rects);
		
			// Marker size is 0.3% of width plus height: a 1000 by 500 extent gives 4.5. An empty
			// polygon leaves the seeds in place and gives a huge negative size.
			m_pointSize = 0.003*(xmax-xmin+ymax-ymin);
			rects.RectSize = m_pointSize;
			rects.Transform = layer.Transform;
		}

		///<summary>
		///Обработчик события
		///</summary>
		///<param name="obj"></param>
		private void ChangeEvent(object obj)
		{

		}

		///<summary>
		///Перенос точки с заданным индексом
		///</summary>
		///<param name="index"></param>
		private void SetPoint(int index)
		{
			Point3D p = (Point3D)m_points[index];

			int curr_size = 0;
			int m = 0;
			// Walks the part sizes until the running total passes index. With sizes {4,3}, index 5
			// gives m = 1 and position 5 - 4 = 1.
			while (m < m_sizes.Length && curr_size + m_sizes[m] < index + 1)
			{
				curr_size += m_sizes[m];
				m++;
			}

			if (m < m_sizes.Length)
			{
				PointList pnts = (PointList)m_listPoly[m];

				Point3D point = (Point3D)pnts.GetPoint(index - curr_size);
				point.X = p.X;
				point.Y = p.Y;
			}

			// The marker layer is rebuilt on every drag step so the squares follow the moved
			// point. Unlike GetPoints, it does not copy layer.Transform onto the new rects.
			layer.Clear();
			RectList2D rects = new RectList2D(m_points);
			rects.RectSize = m_pointSize;
			layer.AddFigure(rects);
		}

		///<summary>
		///Захват точки
		///</summary>
		///<param name="x"></param>
		///<param name="y"></param>
		///<returns></returns>
		public bool Catch(int x, int y)
		{
			bool found = false;

			m_active = -1;

			double mindist = 1e+20;
			for (int i = 0; i < m_points.Count; i++)
			{
				Point3D p = (Point3D) m_points[i];

				double[] modelMatrix = new double[16];
				double[] projMatrix = new double[16];
				int[] viewport = new int[4];

				gl.GetDoublev(gl.MODELVIEW_MATRIX, modelMatrix);
				gl.GetDoublev(gl.PROJECTION_MATRIX, projMatrix);
				gl.GetIntegerv(gl.VIEWPORT, viewport);

				double winX = 0, winY = 0, winZ = 0;
				// Projects with Z = 0, so picking works on the flat XY position whatever height
				// the vertex has.
				glu.Project(p.X, p.Y, 0, modelMatrix, projMatrix, viewport, out winX, out winY, out winZ);
				winY = ((int) viewport[3]) - winY;

				double dist = (winX - x) * (winX - x) + (winY - y) * (winY - y);
				if (mindist > dist)
					mindist = dist;

				dist = (winX - x) * (winX - x) + (winY - y) * (winY - y);

				// There is no break, so the last point in range wins, not the nearest one; mindist
				// is only traced.
				if (dist < m_sensitivity)
				{
					found = true;
					m_active = i;
				}
			}

			m_moving = found;
			Trace.WriteLine(string.Format("Catch: minDistance: {0} m_moving:{1}", mindist, m_moving));

			return found;
		}

		///<summary>
		///Перетаскивание точки
		///</summary>
		///<param name="x"></param>
		///<param name="y"></param>
		///<returns></returns>
		public bool Drag(int x, int y)
		{
			Trace.WriteLine(string.Format("Drag: m_moving:{0}", m_moving));

			if (!m_moving)
				return false;

			Point3D p = (Point3D) m_points[m_active];

			double[] modelMatrix = new double[16];
			double[] projMatrix = new double[16];
			int[] viewport = new int[4];

			gl.GetDoublev(gl.MODELVIEW_MATRIX, modelMatrix);
			gl.GetDoublev(gl.PROJECTION_MATRIX, projMatrix);
			gl.GetIntegerv(gl.VIEWPORT, viewport);

			double winX = 0, winY = 0, winZ = 0;
			glu.Project(p.X, p.Y, 0, modelMatrix, projMatrix, viewport, out winX, out winY, out winZ);

			double posX = 0, posY = 0, posZ = 0;
			// Unprojecting at the depth of the Z = 0 projection keeps the vertex in the ground
			// plane while it follows the cursor.
			glu.UnProject(x, viewport[3] - y, winZ, modelMatrix, projMatrix, viewport, out posX, out posY, out posZ);

			p.X = posX;
			p.Y = posY;
			// Copies the new position into the part list and redraws the markers; m_active has to
			// be valid here, and Catch makes sure of that.
			SetPoint(m_active);

			this.ChangeEvent(null);

			return true;
		}

		///<summary>
		///Окончательная установка на место точки
		///</summary>
		///<param name="x"></param>
		///<param name="y"></param>
		///<returns></returns>
		public bool Drop(int x, int y)
		{
			// The final drag runs before the state is reset, so the drop position is applied.
			bool resdr = Drag(x, y);

			Trace.WriteLine(string.Format("Drop: res:{0}", resdr));
			m_moving = false;
			m_active = -1;

			if (resdr)
				this.ChangeEvent(null);
			return resdr;
		}

		#endregion

		#region IModel Members

		///<summary>
		///Додать трехмерный объект
		///</summary>
		///<param name="plugin_data"></param>
		///<returns></returns>
		public Guid Add(object plugin_data)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Удалить трехмерный объект
		///</summary>
		///<param name="id"></param>
		public void Remove(Guid id)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Найти объект по заданному индексу
		///</summary>
		///<param name="index"></param>
		///<returns></returns>
		public object GetObject(Guid index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Найти объект по заданному индефикатору
		///</summary>
		///<param name="index"></param>
		///<returns></returns>
		public object GetObjectById(Guid index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Найти объект по заданному порядковому номеру
		///</summary>
		///<param name="index"></param>
		///<returns></returns>
		public object GetObjectByIndex(Int32 index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Количество объектов в модели
		///</summary>
		public int Count
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		///<summary>
		///Проверка возможности редактировании объекта
		///</summary>
		///<param name="model_data"></param>
		///<returns></returns>
		public bool CanEdit(object model_data)
		{
			IPolygon polygon = model_data as IPolygon;

			return polygon != null;
		}

		///<summary>
		///Признак загрязненности данных
		///</summary>
		public bool IsDirty
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		///<summary>
		///Сохранение объекта
		///</summary>
		public void Commit()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		///<summary>
		///Возврат в исходное состояние
		///</summary>
		public void Rollback()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		private object m_editObject;

		///<summary>
		///Выбор объекта для редактирования
		///</summary>
		///<param name="model_object"></param>
		public void SelectObject(object model_object)
		{
			m_editObject = model_object;
			GetPoints();
		}

		#endregion

		#region IIdentifiable Members

		///<summary>
		///Description
		///</summary>
		public string Description
		{
			get { return "Polygon Editor"; }
			set { }
		}

		///<summary>
		///Название задачи/модуля
		///</summary>
		public String Caption
		{
			get { return "PolygonEditor"; }
			set { }
		}

		//-------------- IDentify member section ------
		Guid m_id;

		///<summary>
		///Глобальный уникальный идентификатор
		///</summary>
		public Guid Id
		{
			get
			{
				if (m_id == Guid.Empty)
				{
					// Takes the next number from AutoNumber once, on first read; the setter
					// ignores any value it is given.
					m_id = AutoNumber.NextId();
				}
				return m_id;
			}
			set { }
		}

		///<summary>
		///Возвращает описательный раздел объекта
		///</summary>
		///<returns></returns>
		public DataRow Attributes()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		private DataRow m_attrs;

		private int[] m_sizes;
		private List<IPoints> m_listPoly;

		private IMessageBus m_messageBus;
	}
}
