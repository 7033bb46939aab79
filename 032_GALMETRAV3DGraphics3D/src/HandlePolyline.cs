using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone;
using System.Collections;
using System.Diagnostics;
using OpenGL;
using System.ComponentModel;
using System.Data;

namespace GALMETRA.V3D.Graphics3D
{
    //Класс отвечает за редактирование полилиний
    //Здесь же содержится массив точек для отображения на графике опорных (узловых) точек контура
    public class HandlePolyline : IPolyline, IPlugin, IListener, IDraggable, IEdit, IIdentifiable
    {
        /// <summary>
        /// Редактируемый объект -линия или элемент массива линий
        /// </summary>
        object m_editObject;
        System.Data.DataRow m_attrs;
        /// <summary>
        /// Индекс активной точки
        /// </summary>
        int m_active = -1;
        /// <summary>
        /// Флаг, предназначенный для распознавания начала операции переноса точки с помощью мыши
        /// </summary>
        bool m_moving = false;
        /// <summary>
        /// Массив опорных точек для отображения в 3D
        /// </summary>
        ArrayList m_points = new ArrayList();
        /// <summary>
        /// Чувствительность
        /// </summary>
        float m_sensitivity = 120.0f;

        /// <summary>
        /// Слой для отображения опорных точек
        /// </summary>
        public Layer2D layer = null;
        /// <summary>
        /// Конструктор класса HandlePolyline
        /// Инициализация переменных - массива точек и слоя для их отображения
        /// </summary>
        public HandlePolyline()
        {
            m_listPoly = new List<IPoints>();
            layer = new Layer2D();
        }

        Guid m_id;
        /// <summary>
        /// Получение опорных точек и преобразование их в удобную форму - в частности в массив
        /// </summary>
        private void GetPoints()
        {
            // Only objects that implement IPolyline are read. For anything else the previous
            // points and sizes are kept.
            IPolyline line = m_editObject as IPolyline;
            if (line == null)
                 return;

            // Both lists and m_sizes are rebuilt together, so the flat order of m_points stays
            // part by part. SetPoint depends on that order to map a flat index back to a part.
            m_points.Clear();
            m_listPoly.Clear();
            m_sizes = new int[line.PartCount];
            // The XY bounds are gathered for every point but not used after the loop.
            double xmin = 1e30;
            double ymin = 1e30;
            double xmax = -1e30;
            double ymax = -1e30;

            for (int i = 0; i < line.PartCount; i++)
            {
                IPoints parts = line.Parts[i];
                PointList partsPointList = new PointList();

                // One size is stored per part, even when the part is empty, so PartCount matches
                // the source line's PartCount.
                m_sizes[i] = parts.Count;
                for (int j = 0; j < parts.Count; j++)
                {
                    IPoint pt = parts.GetPoint(j);
                    Point3D point = new Point3D();
                    point.SetPosition(pt.X, pt.Y, pt.Z);
                    m_points.Add(point);

                    partsPointList.Add(point);

                    if (point.X > xmax)
                        xmax = point.X;
                    if (point.Y > ymax)
                        ymax = point.Y;

                    if (point.X < xmin)
                        xmin = point.X;
                    if (point.Y < ymin)
                        ymin = point.Y;
                }
                m_listPoly.Add(partsPointList);
            }

            layer.Clear();
            RectList2D rect = new RectList2D(m_points);
            layer.AddFigure(rect);
            // The size and transform are set after the figure is added to the layer, which works
            // only because the layer holds the figure by reference.
            rect.RectSize = m_pointSize;
            rect.Transform = layer.Transform;
        }
        /// <summary>
        /// Реакция мф событие извенения координат точки
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeEvent(object obj)
        {
        }
        /// <summary>
        /// Установка точки
        /// </summary>
        /// <param name="index">порядковый номер</param>
        private void SetPoint(int index)
        {
            Point3D point = (Point3D)m_points[index];
            int firstIndex = 0;
            int part = 0;
            // Walks the part sizes to find the part that holds the flat index. For sizes {3, 4}
            // and index 5, part 0 covers 0..2, so the walk stops at part 1 with firstIndex 3, and
            // the local index is 2.
            while (part < m_sizes.Length && firstIndex + m_sizes[part] < index + 1)
            {
                firstIndex += m_sizes[part];
                part++;
            }

            // If index lies past the last part, no part is updated and only the display is
            // rebuilt.
            if (part < m_sizes.Length)
            {
                // m_listPoly holds the same Point3D objects as m_points, so this copy rewrites X
                // and Y on a node that already carries them. Z is left as it was.
                PointList partList = ((PointList)m_listPoly[part]);
                Point3D pointInPart = (Point3D)partList.GetPoint(index - firstIndex);
                pointInPart.X = point.X;
                pointInPart.Y = point.Y;
            }

            // The layer is rebuilt from scratch so the squares show the moved node. Unlike
            // GetPoints, the layer transform is not assigned to the new figure here.
            layer.Clear();
            RectList2D rect = new RectList2D(m_points);
            rect.RectSize = m_pointSize;
            layer.AddFigure(rect);
        }
        /// <summary>
        /// Признак перемещения точки
        /// </summary>
        public bool Active
        {
            get { return m_moving; }
        }
        /// <summary>
        /// Индекс активной точки
        /// </summary>
        public int ActivePoint
        {
            get { return m_active; }
        }
        double m_pointSize = 0.0;
        /// <summary>
        /// Размер опорной точки отображения
        /// </summary>
        public double RectSize
        {
            get { return m_pointSize; }
            set { m_pointSize = value; }
        }
        /// <summary>
        /// Подписка на зарагистрированное событие
        /// </summary>
        IMessageBus m_messageBus;
        
        public PluginType Type
        {
            get
            {
                return PluginType.edit;
            }
        }

        public void Register(IMessageBus message_bus)
        {
            m_messageBus = message_bus;
            // Only change-object requests are subscribed to. Unregister assumes that Register has
            // already run.
            m_messageBus.Subscribe(this, Event_Type.Change_Object_Request_Event);
        }

        public void Unregister()
        {
            m_messageBus.Unsubscribe(this, Event_Type.Change_Object_Request_Event);
        }

        public IModel Model
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void Command(IEvent event_arg)
        {
        }

        /// <summary>
        /// Поиск точки, захваченной курсором мыши
        /// </summary>
        /// <param name="x">координаты x курсора, исходной точки</param>
        /// <param name="y">координаты y курсора, исходной точки</param>
        /// <returns>найдена точка или нет (результат)</returns>
        public bool Catch(int x, int y)
        {
            bool res = false;
            m_active = -1;
            Point3D p;
            double minDistance = 1e20;
            //точки, лежащие в m_points, проецируются в экранные координаты
            for (int i = 0; i < m_points.Count; i++)
            {
                p = ((Point3D)m_points[i]);

                // The matrices are read from the current OpenGL state, so Catch must run while the
                // viewer's context and transforms are current.
                double[] m = new double[4 * 4];
                double[] pr = new double[4 * 4];
                int[] vp = new int[4];
                gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, m);
                gl.GetDoublev(gl.GL_PROJECTION_MATRIX, pr);
                gl.GetIntegerv(gl.GL_VIEWPORT, vp);
                double resx = 0.0;
                double resy = 0.0;
                double resz = 0.0;

                // Nodes are projected with Z = 0, so picking ignores each point's stored Z and
                // works in the XY plane only.
                glu.Project(p.X, p.Y, 0, m, pr, vp, out resx, out resy, out resz);

                // OpenGL window coordinates count Y up from the bottom of the viewport, while the
                // cursor's Y counts down from the top, so the projected Y is flipped before
                // comparing.
                resy = vp[3] - resy;
                double distance = (resx - x) * (resx - x) + (resy - y) * (resy - y);
                // minDistance is only traced; it does not decide which node becomes active.
                if (minDistance > distance)
                    minDistance = distance;
                distance = (resx - x) * (resx - x) + (resy - y) * (resy - y);
                // The threshold is compared against a squared pixel distance, so 120 means a
                // radius of about 11 pixels. When several nodes are within range, the last one in
                // m_points wins, not the nearest.
                if (distance < m_sensitivity)
                {
                    res = true;
                    m_active = i;
                }
            }
            m_moving = res;
            Trace.WriteLine(String.Format("Catch: minDistance: {0} m_moving:{1}", minDistance, m_moving.ToString()));
            return res;
        }

        /// <summary>
        /// Перетаскивание точки
        /// </summary>
        /// <param name="x">координаты x курсора, конечной точки</param>
        /// <param name="y">координаты y курсора, конечной точки</param>
        /// <returns>перемещена точка или нет (результат)</returns>
        public bool Drag(int x, int y)
        {
            Trace.WriteLine(String.Format("Drag: m_moving:{0}", m_moving.ToString()));
            // Drag does nothing unless a preceding Catch found a node within range.
            if (!m_moving) return false;
            Point3D p = ((Point3D)m_points[m_active]);
            
            double[] m = new double[4 * 4];
            double[] pr = new double[4 * 4];
            int[] vp = new int[4];
            gl.GetDoublev(gl.GL_MODELVIEW_MATRIX, m);
            gl.GetDoublev(gl.GL_PROJECTION_MATRIX, pr);
            gl.GetIntegerv(gl.GL_VIEWPORT, vp);
            double resx = 0.0;
            double resy = 0.0;
            double resz = 0.0;

            glu.Project(p.X, p.Y, 0, m, pr, vp, out resx, out resy, out resz);

            double newx = 0.0;
            double newy = 0.0;
            double newz = 0.0;
            // Unprojecting at the node's own projected depth keeps the dragged node on the same
            // depth plane. The cursor's Y is flipped to the bottom-up window origin for the same
            // reason as in Catch.
            glu.UnProject(x, (vp[3] - y), resz, m, pr, vp, out newx, out newy, out newz);
            p.X = newx;
            p.Y = newy;
            SetPoint(m_active);
            
            ChangeEvent(null);
            
            return true;
        }
        /// <summary>
        /// Сохранение точки после перетаскивания
        /// </summary>
        /// <param name="x">координаты x курсора, конечной точки</param>
        /// <param name="y">координаты y курсора, конечной точки</param>
        /// <returns>точка перемещена или нет (результат)</returns>
        public bool Drop(int x, int y)
        {
            // Drop applies the final cursor position through Drag, then ends the move. The active
            // index is reset even when nothing was moved.
            bool res = Drag(x,y);
            Trace.WriteLine(String.Format("Drop: res:{0}", res.ToString()));
            
            m_moving = false;
            m_active = -1;
            if (res)
                ChangeEvent(null);
            return res;
        }
        //--------------------------------------------------------
        //Реализация интерфейса IEdit
        public bool CanEdit(object model_data)
        {
            // Only objects that GetPoints can read, that is IPolyline, are accepted for editing.
            IPolyline data = model_data as IPolyline;
            return data != null;
        }

        #region IEdit Members

        public bool IsDirty
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public void Commit()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Rollback()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SelectObject(object model_object)
        {
            m_editObject = model_object;
            GetPoints();
        }

        #endregion
        #region IIdentifiable Members

        public Guid Id
        {
            get
            {
                // The identifier is issued lazily on first read and then kept. The setter ignores
                // assigned values.
                if (m_id == Guid.Empty)
                {
                    m_id = AutoNumber.NextId();
                }
                return m_id;
            }
            set
            {
            }
        }

        public string Caption
        {
            get
            {
                return "PolylineEditor";
            }
            set
            {
            }
        }

        public string Description
        {
            get
            {
                return "Polyline Editor";
            }
            set
            {
            }
        }
        
        #endregion

        #region IPolyline Members

        int[] m_sizes;
        /// <summary>
        /// Количество частей линии
        /// </summary>
        public int PartCount
        {
            // This property throws until SelectObject has loaded an IPolyline, because m_sizes is
            // created only in GetPoints.
            get { return m_sizes.Length; }
        }

        List<IPoints> m_listPoly;
        /// <summary>
        /// Координаты линии
        /// </summary>
        public List<IPoints> Parts
        {
            get
            {
                return m_listPoly;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public DataRow Attributes()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
