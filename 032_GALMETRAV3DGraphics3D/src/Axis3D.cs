/*
 * Draws a labelled 3D axis system around an axis-aligned box with OpenGL immediate-mode calls.
 * SetMinMaxPoint stores the box corners and uses DefineLogicalAxe to work out a tick layout for
 * each of X, Y and Z. Draw then runs each frame. It finds the box corner nearest the viewer from
 * the current matrices and optionally draws a white frame that leaves out the edges touching that
 * corner. It runs the X and Y axes along the bottom face through that corner and stands Z axes at
 * the screen-leftmost and screen-rightmost corners. Tick marks and labels are pushed outward from
 * the box, using the label text size as the length unit, and every vertex is sent relative to a
 * world minimum point.
 */
using OpenGL;
using System;
using System.Drawing;
using System.Linq;

namespace GALMETRA.V3D.Graphics3D
{
    /// <summary>
    /// Трехмерная система осей
    /// </summary>
    public class Axis3D : Generic3D
    {
        #region Open properties
        /// <summary>
        /// Показывать рамку или нет
        /// </summary>
        public bool ShowFrame
        {
            get
            {
                return m_ShowFrame;
            }
            // Read by Draw on every frame. When it is true, the twelve box edges are drawn in
            // white, except those that touch the corner nearest the viewer.
            set
            {
                m_ShowFrame = value;
            }
        }

        /// <summary>
        /// Размер шрифта для меток осей
        /// </summary>
        public float LabelFontSize
        {
            get
            {
                return m_LabelFontSize;
            }
            // The value is a fraction of the box's X plus Y extent, not a point size. DrawXAxe
            // sets the text size to this value times |dx + dy| / 2, so 0.035 with a 10 by 6 box
            // gives 0.28 world units. Every tick length and label offset on all three axes is a
            // multiple of that size.
            set
            {
                m_LabelFontSize = value;
            }
        }

        /// <summary>
        /// Масштаб агрегата
        /// </summary>
        public double Scale
        {
            get
            {
                return m_scale;
            }
            // Copied into the 3D text object's Scale while drawing. The axis lines, tick positions
            // and label offsets computed in this class do not read it.
            set
            {
                m_scale = value;
            }
        }

        /// <summary>
        /// Цвет меток на осях
        /// </summary>
        public Point3D LabelColor
        {
            get
            {
                return m_LabelColor;
            }
            // Components are red, green and blue in the 0 to 1 range. SetLabelColor overwrites the
            // X, Y and Z of the value held here.
            set
            {
                m_LabelColor = value;
            }
        }

        /// <summary>
        /// Цвет осей
        /// </summary>
        public Point3D AxisColor
        {
            get
            {
                return m_AxisColor;
            }
            // Components are red, green and blue in the 0 to 1 range. Coords is handed to
            // gl.Color3dv for axis lines and tick marks, while the optional frame is drawn in
            // white regardless.
            set
            {
                m_AxisColor = value;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// метка X оси
        /// </summary>
        private string m_XLabel = "X";
        /// <summary>
        /// метка Y оси
        /// </summary>
        private string m_YLabel = "Y";
        /// <summary>
        /// метка Z оси
        /// </summary>
        private string m_ZLabel = "Z";
        /// <summary>
        /// цвет текста меток осей
        /// </summary>
        private Point3D m_LabelColor = new Point3D(1, 1, 0);
        /// <summary>
        /// цвет осей и черточек
        /// </summary>
        private Point3D m_AxisColor = new Point3D(1,1,1);
        /// <summary>
        /// минимальная точка всего агрегата
        /// </summary>
        private Point3D m_MinPoint = new Point3D();
        /// <summary>
        /// максимальная точка всего агрегата
        /// </summary>
        private Point3D m_MaxPoint = new Point3D();

        /// <summary>
        /// Текст
        /// </summary>
        private Text3D m_Text = null;
        /// <summary>
        /// Шрифт для агрегата
        /// </summary>
        private Font3D m_Font = null;

        /// <summary>
        /// Текст
        /// </summary>
        private DirectText3D m_dText = null;
        /// <summary>
        /// Шрифт для агрегата
        /// </summary>
        private DirectFont3D m_dFont = null;

        /// <summary>
        /// размер текста на осях
        /// </summary>
        private float m_LabelFontSize = 0.035f;
        /// <summary>
        /// масштаб 3д агрегата
        /// </summary>
        private double m_scale = 1.0;
        /// <summary>
        /// рисовать рамочку вокруг агрегата
        /// </summary>
        private bool m_ShowFrame = false;

        /// <summary>
        /// координаты и параметры оси X
        /// </summary>
        private LogicalAxe m_XAxe;
        /// <summary>
        /// координаты и параметры оси Y
        /// </summary>
        private LogicalAxe m_YAxe;
        /// <summary>
        /// координаты и параметры оси Z
        /// </summary>
        private LogicalAxe m_ZAxe;
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Конструктор
        /// </summary>
        public Axis3D(View3D viewer)
        {
            // Only the viewer's Id is kept. Update later finds the viewer again through
            // View3D.GetByGuid with this Id, so the viewer must still be reachable under it.
            ViewerId = viewer.Id;
            // Two text paths are built. One is a Text3D whose Size later serves as the length unit
            // for ticks and offsets. The other is a DirectText3D at size 18, which is the one the
            // axis methods call Draw on.
            m_Font = viewer.FontManager.GetFont("Arial", 0, true, FontStyle.Regular);
            m_Text = new Text3D(m_Font, 1.0f, ViewerId);
            m_dFont = viewer.FontManager.GetDirectFont("Arial", 18, FontStyle.Regular);
            m_dText = new DirectText3D(m_dFont, ViewerId);
            // Labels start out centred on their anchor. The Y and Z axis code switches horizontal
            // alignment to Left or Right per label, depending on which side of the box it falls.
            m_dText.AlignHor = TextAlignHor.Center;
            m_dText.AlignVert = TextAlignVert.Center;
            ShowInCutaway = true;
        }
        #endregion

        #region Agregate methods
        /// <summary>
        /// Пересоздает шрифты и тексты для отрисовки системы координат
        /// </summary>
        public override void Update()
        {
            // Looks the viewer up again and rebuilds both fonts and both text objects exactly as
            // the constructor does. Any size, position, colour, world origin or alignment set on
            // the old objects is dropped; Draw and the axis methods assign those again on every
            // frame.
            View3D viewer = View3D.GetByGuid(ViewerId);
            m_Font = viewer.FontManager.GetFont("Arial", 0, true, FontStyle.Regular);
            m_Text = new Text3D(m_Font, 1.0f, ViewerId);
            m_dFont = viewer.FontManager.GetDirectFont("Arial", 18, FontStyle.Regular);
            m_dText = new DirectText3D(m_dFont, ViewerId);
            m_dText.AlignHor = TextAlignHor.Center;
            m_dText.AlignVert = TextAlignVert.Center;
        }

        /// <summary>
        /// Рисует 3D прямую, если ни один из её концов не совпадает с точкой q
        /// </summary>
        private void DrawLineExclude3D(Double p1X, Double p1Y, Double p1Z,
                                        Double p2X, Double p2Y, Double p2Z, Double qX, Double qY, Double qZ)
        {
            // WorldMinPoint falls back to the box minimum the first time it is found null and
            // stays set after that. Both line helpers subtract it from every vertex before it
            // reaches OpenGL.
            if (WorldMinPoint == null)
                WorldMinPoint = m_MinPoint;
            // The edge is skipped when either endpoint equals q in all three components. Draw
            // passes the corner nearest the viewer as q, so the edges meeting there are left out.
            // Exact double equality holds in that use because q's components are copied from the
            // same corner values.
            if ((p1X != qX || p1Y != qY || p1Z != qZ) && (((p2X != qX) || (p2Y != qY)) || (p2Z != qZ)))
            {
                // Each call opens and closes its own Begin/End pair holding one segment.
                gl.Begin(gl.LINES);
                gl.Vertex3d(p1X - WorldMinPoint.X, p1Y - WorldMinPoint.Y, p1Z - WorldMinPoint.Z);
                gl.Vertex3d(p2X - WorldMinPoint.X, p2Y - WorldMinPoint.Y, p2Z - WorldMinPoint.Z);
                gl.End();
            }
        }

        /// <summary>
        /// Находит ближайшую вершину куба к наблюдателю
        /// </summary>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <returns></returns>
        private Point3D GetNearestVertex(Point3D minPoint, Point3D maxPoint)
        {
            // Builds, axis by axis, the corner whose coordinate lies nearer the viewer. It
            // projects the min corner and the corner moved to the max along one axis, then keeps
            // whichever end has the smaller window depth. It reads the current matrices, so it
            // only gives a sensible answer when called while the scene's transforms are in effect,
            // as from Draw.
            Point3D nearVertex = new Point3D();
            // The matrix stack is only read here, so the push and the matching pop leave the
            // current matrix as it was.
            gl.PushMatrix();
            double[] model_matrix = new double[16];
            gl.GetDoublev(gl.MODELVIEW_MATRIX, model_matrix);
            double[] proj_matrix = new double[16];
            gl.GetDoublev(gl.PROJECTION_MATRIX, proj_matrix);
            int[] view_port = new int[4];
            gl.GetIntegerv(gl.VIEWPORT, view_port);
            double scrX, scrY, scrZ;
            // Points are offset by m_MinPoint before projecting, which matches the offset the line
            // helpers apply when WorldMinPoint is the box minimum.
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            double scrX2, scrY2, scrZ2;
            glu.Project(maxPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            // With the usual projection and depth range, window depth grows away from the viewer,
            // so equal or larger depth at the max end keeps min. For example, depth 0.40 at min X
            // and 0.45 at max X gives nearVertex.X = minPoint.X.
            if ((scrZ2 >= scrZ))
                nearVertex.X = minPoint.X;
            else
                nearVertex.X = maxPoint.X;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            // Same test along Y: only the Y of the second projected point moves to the max, and X
            // and Z stay at the min corner.
            glu.Project(minPoint.X - m_MinPoint.X, maxPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if ((scrZ2 >= scrZ))
                nearVertex.Y = minPoint.Y;
            else
                nearVertex.Y = maxPoint.Y;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            // Same test along Z. The three choices are independent, so the result is always one of
            // the eight box corners.
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, maxPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if ((scrZ2 >= scrZ))
                nearVertex.Z = minPoint.Z;
            else
                nearVertex.Z = maxPoint.Z;
            gl.PopMatrix();
            return nearVertex;
        }

        /// <summary>
        /// Находит самую левую вершину куба на текущем экране
        /// </summary>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <returns></returns>
        public Point3D GetMostLeftVertex(Point3D minPoint, Point3D maxPoint)
        {
            // Builds the corner with the smallest window X, again one axis at a time. It compares
            // the projected X of the min corner with that of the corner shifted to max along the
            // axis. Unlike GetNearestVertex, it does not push the matrix stack, and it only reads
            // the current GL matrices and viewport.
            Point3D mostLeft = new Point3D();
            double[] model_matrix = new double[16];
            gl.GetDoublev(gl.MODELVIEW_MATRIX, model_matrix);
            double[] proj_matrix = new double[16];
            gl.GetDoublev(gl.PROJECTION_MATRIX, proj_matrix);
            int[] view_port = new int[4];
            gl.GetIntegerv(gl.VIEWPORT, view_port);
            double scrX, scrY, scrZ;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            double scrX2, scrY2, scrZ2;
            glu.Project(maxPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            // The min coordinate is kept only when shifting to max moves the point right on
            // screen, and a tie picks max because the test is strict. For example, window X 120 at
            // min and 180 at max gives mostLeft.X = minPoint.X.
            if (scrX2 > scrX)
                mostLeft.X = minPoint.X;
            else
                mostLeft.X = maxPoint.X;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            glu.Project(minPoint.X - m_MinPoint.X, maxPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if (scrX2 > scrX)
                mostLeft.Y = minPoint.Y;
            else
                mostLeft.Y = maxPoint.Y;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, maxPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if (scrX2 > scrX)
                mostLeft.Z = minPoint.Z;
            else
                mostLeft.Z = maxPoint.Z;
            return mostLeft;
        }

        /// <summary>
        /// Находит самую правую вершину куба на текущем экране
        /// </summary>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <returns></returns>
        public Point3D GetMostRightVertex(Point3D minPoint, Point3D maxPoint)
        {
            // Mirror of GetMostLeftVertex that picks the corner furthest right on screen.
            // DrawRightZAxe stands its Z axis there, opposite the one DrawLeftZAxe places at the
            // leftmost corner.
            Point3D mostRight = new Point3D();
            double[] model_matrix = new double[16];
            gl.GetDoublev(gl.MODELVIEW_MATRIX, model_matrix);
            double[] proj_matrix = new double[16];
            gl.GetDoublev(gl.PROJECTION_MATRIX, proj_matrix);
            int[] view_port = new int[4];
            gl.GetIntegerv(gl.VIEWPORT, view_port);
            double scrX, scrY, scrZ;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            double scrX2, scrY2, scrZ2;
            glu.Project(maxPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            // The min coordinate is kept only when shifting to max moves the point left on screen,
            // and ties pick max. For example, window X 120 at min and 80 at max gives mostRight.X
            // = minPoint.X.
            if (scrX2 < scrX)
                mostRight.X = minPoint.X;
            else
                mostRight.X = maxPoint.X;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            glu.Project(minPoint.X - m_MinPoint.X, maxPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if (scrX2 < scrX)
                mostRight.Y = minPoint.Y;
            else
                mostRight.Y = maxPoint.Y;
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, minPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX, out scrY, out scrZ);
            glu.Project(minPoint.X - m_MinPoint.X, minPoint.Y - m_MinPoint.Y, maxPoint.Z - m_MinPoint.Z,
            model_matrix, proj_matrix, view_port, out scrX2, out scrY2, out scrZ2);
            if (scrX2 < scrX)
                mostRight.Z = minPoint.Z;
            else
                mostRight.Z = maxPoint.Z;
            return mostRight;
        }

        /// <summary>
        /// Определяет семантические параметры оси: количество меток, первая метка, расстояние...
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <returns></returns>
        public static LogicalAxe DefineLogicalAxe(double x1, double x2)
        {
            // Chooses a tick layout for an interval. Delta is the step, a tenth, fifth or half of
            // a power of ten. First is the first tick, at or above the lower end. NPoints is the
            // tick count, and labels go on every NDelta-th tick starting at the 1-based index
            // NFirst. The method is static and makes no GL calls.
            LogicalAxe ret;
            ret = new LogicalAxe();
            // Ends are rounded to two decimals first, so ends closer than about 0.01 can collapse;
            // for example, 1.001 and 1.004 both become 1.00. The method then returns with Delta 0
            // and no other field set here.
            x1 = Math.Round(x1, 2);
            x2 = Math.Round(x2, 2);
            if (x1 == x2)
            {
                ret.Delta = 0;
                return ret;
            }
            double m;
            double t;
            m = 1;
            int za;
            // Reversed input is swapped, so the layout does not depend on argument order.
            if (x1 > x2)
            {
                double t1 = x1;
                x1 = x2;
                x2 = t1;
            }
            t = x2 - x1;
            // An infinite span, from ends of huge opposite sign, is replaced by 1. Otherwise the
            // loop that divides by ten would never leave infinity.
            if ((t == 0) || Double.IsInfinity(t))
                t = 1;
            // These loops bring the span into [1, 10) while m records the power of ten removed, so
            // span = t * m. For example, a span of 0.37 gives t 3.7 and m 0.1, and a span of 700
            // gives t 7 and m 100.
            while (t < 1)
            {
                m /= 10;
                t *= 10;
            }
            while (t >= 10)
            {
                m *= 10;
                t /= 10;
            }
            // A normalised span below 2.5 steps by m/10, labelling every 5th tick. NPoints starts
            // at about span/Delta + 2 and is trimmed later. For example, 0 to 1.5 gives t 1.5,
            // Delta 0.1, NPoints 17 and NDelta 5.
            if (t < 2.5)
            {
                ret.NPoints = (int)Math.Round(10 * t) + 2;
                ret.NDelta = 5;
                ret.Delta = m / 10;
            }
            else
                if (t <= 5)
            {
                // Spans from 2.5 to 5 step by m/5. For example, 0 to 4 gives t 4, Delta 0.2,
                // NPoints 22, and labels every 5 ticks, i.e. every 1.0.
                ret.NPoints = (int)Math.Round(5 * t) + 2;
                ret.NDelta = 5;
                ret.Delta = m / 5;
            }
            else
            {
                // Larger spans step by m/2 and label every 4th tick. For example, 0 to 7 gives t
                // 7, Delta 0.5 and NPoints 16, so labels are 2.0 apart.
                ret.NPoints = (int)Math.Round(2 * t) + 2;
                ret.NDelta = 4;
                ret.Delta = m / 2;
            }
            // za is x1 counted in steps and rounded, and First starts at za * Delta. For za of
            // zero or more, NFirst is the number of steps from za to the next multiple of NDelta
            // above it. For example, za 1 with NDelta 4 gives 3.
            za = (int)Math.Round(x1 / ret.Delta);
            // For negative za the C# remainder is negative, which makes NFirst larger than NDelta
            // here. The check further down folds that case back by subtracting NDelta.
            ret.NFirst = ret.NDelta - za % ret.NDelta;
            ret.First = za * ret.Delta;
            // If rounding left First below x1, it moves up one step at a time and NFirst drops by
            // one with each step. The labelled ticks therefore keep the same values.
            while (ret.First < x1)
            {
                ret.First = ret.First + ret.Delta;
                ret.NFirst--;
            }
            // Drops ticks from the top until the last one, First + (NPoints - 1) * Delta, is at
            // most x2 plus a hundredth of a step; that slack absorbs floating-point error. For
            // example, 0 to 7 with Delta 0.5 trims 16 ticks to 15, so the last tick is 7.0.
            while (ret.First + ret.NPoints * ret.Delta - ret.Delta > x2 + ret.Delta / 100.0)
                ret.NPoints--;
            // Folds NFirst into 1..NDelta, and the final increment turns it into the 1-based index
            // the draw loops test. Tracing 0 to 7: NFirst is 4, then 5, so labels sit on ticks 5,
            // 9 and 13, at values 2, 4 and 6.
            if (ret.NFirst < 1)
                ret.NFirst += ret.NDelta;
            if (ret.NFirst > ret.NDelta)
                ret.NFirst -= ret.NDelta;
            ret.NFirst++;
            return ret;
        }

        /// <summary>
        /// Рисует 3D прямую
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="z1"></param>
        /// <param name="x2"></param>
        /// <param name="y2"></param>
        /// <param name="z2"></param>
        private void DrawLine3D(double x1, double y1, double z1,
                                double x2, double y2, double z2)
        {
            // Same vertex offsetting as DrawLineExclude3D but with no endpoint test. The segment
            // takes whatever colour was last set with gl.Color3d or gl.Color3dv.
            if (WorldMinPoint == null)
                WorldMinPoint = m_MinPoint;
            gl.Begin(gl.LINES);
            gl.Vertex3d(x1 - WorldMinPoint.X, y1 - WorldMinPoint.Y, z1 - WorldMinPoint.Z);
            gl.Vertex3d(x2 - WorldMinPoint.X, y2 - WorldMinPoint.Y, z2 - WorldMinPoint.Z);
            gl.End();
        }

        /// <summary>
        /// Устанавливает цвет для подписей осей
        /// </summary>
        /// <param name="wcolor"></param>
        public void SetLabelColor(Color wcolor)
        {
            // Turns 0 to 255 byte channels into the 0 to 1 range stored in the colour; for
            // example, R 255, G 128, B 0 becomes 1.0, about 0.502, and 0.0. Alpha is ignored. The
            // change shows on the next Draw.
            m_LabelColor.X = wcolor.R / 255.0;
            m_LabelColor.Y = wcolor.G / 255.0;
            m_LabelColor.Z = wcolor.B / 255.0;
        }

        /// <summary>
        /// Устанавливает цвет для осей и маркерных линий
        /// </summary>
        /// <param name="wcolor"></param>
        public void SetAxisColor(Color wcolor)
        {
            // Same conversion for the colour of axis lines and tick marks.
            m_AxisColor.X = wcolor.R / 255.0;
            m_AxisColor.Y = wcolor.G / 255.0;
            m_AxisColor.Z = wcolor.B / 255.0;
        }

        /// <summary>
        /// рисует ось Х
        /// </summary>
        private void DrawXAxe()
        {
            // A flat X extent returns before anything is drawn, including the X name and the text
            // size update below.
            if (m_MaxPoint.X == m_MinPoint.X)
                return;
            // The X axis runs at the nearest corner's Y but always on the bottom face, because Z
            // is forced to the box minimum.
            Point3D nearPoint = GetNearestVertex(m_MinPoint, m_MaxPoint);
            nearPoint.Z = m_MinPoint.Z;
            // Text size is set only here, from the X and Y extents: 0.035 and a 10 by 6 box give
            // 0.035 * 16 / 2 = 0.28. The Y and Z axes use whatever size this leaves, so DrawXAxe
            // has to run before them.
            m_Text.Size = (float)((m_LabelFontSize * Math.Abs(m_MaxPoint.X - m_MinPoint.X +
                m_MaxPoint.Y - m_MinPoint.Y)) / 2.0);
            gl.Color3dv(m_AxisColor.Coords);
            DrawLine3D(m_MinPoint.X, nearPoint.Y, nearPoint.Z,
                m_MaxPoint.X, nearPoint.Y, nearPoint.Z);
            m_Text.AlignHor = TextAlignHor.Center;
            // The axis name is centred over the tick span, at First plus half of (NPoints - 1)
            // steps. With ticks from 0 to 7 it sits at 3.5.
            m_Text.Position.X = m_XAxe.First + (m_XAxe.Delta * (m_XAxe.NPoints - 1)) / 2.0;
            m_dText.AlignHor = TextAlignHor.Center;
            m_dText.AlignVert = TextAlignVert.Center;
            m_dText.Position.X = m_XAxe.First + (m_XAxe.Delta * (m_XAxe.NPoints - 1)) / 2.0;
            Point3D up = new Point3D(0.0f, 180.0f, 0.0f);
            Point3D vect1 = new Point3D(1, 0, 0);
            Point3D vect2 = new Point3D(0, 0, 1);
            Point3D vect3 = new Point3D(0, -1, 0);
            m_Text.SetMatrix(vect1, vect3, vect2);
            // Labels go outward from the box: toward smaller Y when the axis lies on the min-Y
            // edge and toward larger Y otherwise. The name sits 3.8 sizes out, beyond the tick
            // labels.
            if (nearPoint.Y == m_MinPoint.Y)
            {
                m_Text.Position.Y = nearPoint.Y - 3.8 * m_Text.Size;
                m_dText.Position.Y = nearPoint.Y - 3.8 * m_Text.Size;
            }
            else
            {
                m_Text.Position.Y = nearPoint.Y + 3.8 * m_Text.Size;
                m_dText.Position.Y = nearPoint.Y + 3.8 * m_Text.Size;
            }
            m_Text.Position.Z = nearPoint.Z;
            m_Text.Text = m_XLabel;
            m_Text.Color = m_LabelColor;
            m_Text.Scale = m_scale;
            m_dText.Position.Z = nearPoint.Z;
            m_dText.Text = m_XLabel;
            m_dText.Color = m_LabelColor;
            // This is the only place the world minimum is passed to the direct text object. The Y
            // and Z axis methods reuse the same object and rely on it having been set here first.
            m_dText.SetWorldMinPoint(WorldMinPoint);
            m_dText.Draw();
            // a holds the 1-based index of the next labelled tick. Each hit advances it by NDelta,
            // so labelled ticks recur every NDelta steps and the ticks between them get short
            // unlabelled marks.
            int a = m_XAxe.NFirst;
            for (int z = 1; z <= m_XAxe.NPoints; z++)
                if (z == a)
                {
                    a += m_XAxe.NDelta;
                    m_Text.AlignHor = TextAlignHor.Center;
                    // Convert.ToString formats the double with the current culture, so the decimal
                    // separator follows the user's locale settings.
                    m_Text.Text = Convert.ToString(m_XAxe.First + (z - 1) * m_XAxe.Delta);
                    m_Text.Position.X = m_XAxe.First + (z - 1) * m_XAxe.Delta;
                    m_dText.AlignHor = TextAlignHor.Center;
                    m_dText.Text = Convert.ToString(m_XAxe.First + (z - 1) * m_XAxe.Delta);
                    m_dText.Position.X = m_XAxe.First + (z - 1) * m_XAxe.Delta;
                    // Labelled ticks are 1.5 sizes long. The label sits 2.8 sizes out on the min-Y
                    // side and 2.3 sizes out on the max-Y side.
                    if (nearPoint.Y == m_MinPoint.Y)
                    {
                        m_Text.Position.Y = nearPoint.Y - 2.8 * m_Text.Size;
                        m_dText.Position.Y = nearPoint.Y - 2.8 * m_Text.Size;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(m_Text.Position.X, nearPoint.Y, nearPoint.Z,
                                   m_Text.Position.X, nearPoint.Y - 1.5 * m_Text.Size, nearPoint.Z);
                    }
                    else
                    {
                        m_Text.Position.Y = nearPoint.Y + 2.3 * m_Text.Size;
                        m_dText.Position.Y = nearPoint.Y + 2.3 * m_Text.Size;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(m_Text.Position.X, nearPoint.Y, nearPoint.Z,
                                   m_Text.Position.X, nearPoint.Y + 1.5 * m_Text.Size, nearPoint.Z);
                    }
                    m_Text.Position.Z = nearPoint.Z;
                    m_Text.Color = m_LabelColor;
                    m_Text.Scale = m_scale;
                    m_dText.Position.Z = nearPoint.Z;
                    m_dText.Color = m_LabelColor;
                    m_dText.AlignHor = TextAlignHor.Center;
                    m_dText.Draw();
                }
                else
                {
                    // Unlabelled ticks are 0.8 sizes long and point the same way as the labelled
                    // ones.
                    if (nearPoint.Y == m_MinPoint.Y)
                    {
                        double v = m_XAxe.First + (z - 1) * m_XAxe.Delta;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(v, nearPoint.Y, nearPoint.Z,
                                   v, nearPoint.Y - 0.8 * m_Text.Size, nearPoint.Z);
                    }
                    else
                    {
                        double v = m_XAxe.First + (z - 1) * m_XAxe.Delta;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(v, nearPoint.Y, nearPoint.Z,
                                   v, nearPoint.Y + 0.8 * m_Text.Size, nearPoint.Z);
                    }
                }
        }

        /// <summary>
        /// рисует ось Y
        /// </summary>
        private void DrawYAxe()
        {
            // A flat Y extent draws nothing. Otherwise the axis runs along Y at the nearest
            // corner's X, on the bottom face.
            if (m_MaxPoint.Y == m_MinPoint.Y)
                return;
            Point3D nearPoint = GetNearestVertex(m_MinPoint, m_MaxPoint);
            nearPoint.Z = m_MinPoint.Z;
            gl.Color3dv(m_AxisColor.Coords);
            DrawLine3D(nearPoint.X, m_MinPoint.Y, nearPoint.Z,
                       nearPoint.X, m_MaxPoint.Y, nearPoint.Z);
            m_Text.AlignHor = TextAlignHor.Center;
            m_dText.AlignHor = TextAlignHor.Center;
            Point3D up = new Point3D(0, 1, 0);
            Point3D vect2 = new Point3D(0, 0, -1);
            Point3D vect3 = new Point3D(1, 0, 0);
            Point3D vect1 = new Point3D(0.0f, 1, 0);
            Point3D rvect1 = new Point3D(1, 0, 0);
            Point3D rvect2 = new Point3D(0, 0, -1);
            m_Text.SetMatrix(vect1, rvect1, vect2);
            // The name is placed 3.8 sizes out in X: toward smaller X when the axis lies on the
            // min-X edge, toward larger X otherwise.
            if (nearPoint.X == m_MinPoint.X)
            {
                m_Text.Position.X = nearPoint.X - 3.8 * m_Text.Size;
                m_dText.Position.X = nearPoint.X - 3.8 * m_Text.Size;
            }
            else
            {
                m_Text.Position.X = nearPoint.X + 3.8 * m_Text.Size;
                m_dText.Position.X = nearPoint.X + 3.8 * m_Text.Size;
                m_Text.SetMatrix(vect1, rvect1, rvect2);
            }
            // Like the X name, the Y name is centred over its tick span, at the bottom Z.
            m_Text.Position.Y = m_YAxe.First + (m_YAxe.Delta * (m_YAxe.NPoints - 1)) / 2.0;
            m_Text.Position.Z = nearPoint.Z;
            m_dText.Position.Y = m_YAxe.First + (m_YAxe.Delta * (m_YAxe.NPoints - 1)) / 2.0;
            m_dText.Position.Z = nearPoint.Z;
            m_Text.Text = m_YLabel;
            m_Text.Color = m_LabelColor;
            m_dText.Text = m_YLabel;
            m_dText.Color = m_LabelColor;
            m_dText.Draw();
            // Same labelled/unlabelled tick scheme as DrawXAxe. Here labelled ticks are 1.3 sizes
            // long and unlabelled ones 0.8.
            int a = m_YAxe.NFirst;
            for (int d = 1; d <= m_YAxe.NPoints; d++)
                if (d == a)
                {
                    a += m_YAxe.NDelta;
                    m_Text.AlignHor = TextAlignHor.Center;
                    m_Text.Text = Convert.ToString(m_YAxe.First + (d - 1) * m_YAxe.Delta);
                    m_dText.AlignHor = TextAlignHor.Center;
                    m_dText.Text = Convert.ToString(m_YAxe.First + (d - 1) * m_YAxe.Delta);
                    double c = m_YAxe.First + (d - 1) * m_YAxe.Delta;
                    // On the min-X side labels are right-aligned 2.8 sizes out, so the text ends
                    // toward the tick. On the max-X side they are left-aligned 2.0 sizes out, so
                    // it starts toward the tick.
                    if (nearPoint.X == m_MinPoint.X)
                    {
                        m_Text.Position.X = nearPoint.X - 2.8 * m_Text.Size;
                        m_dText.Position.X = nearPoint.X - 2.8 * m_Text.Size;
                        m_dText.AlignHor = TextAlignHor.Right;
                        m_Text.SetMatrix(vect1, rvect1, vect2);
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(nearPoint.X, c, nearPoint.Z,
                                   nearPoint.X - 1.3 * m_Text.Size, c, nearPoint.Z);
                    }
                    else
                    {
                        m_Text.Position.X = nearPoint.X + 2.8 * m_Text.Size;
                        m_dText.Position.X = nearPoint.X + 2.0 * m_Text.Size;
                        m_Text.SetMatrix(vect1, rvect1, vect2);
                        m_dText.AlignHor = TextAlignHor.Left;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(nearPoint.X, c, nearPoint.Z,
                                   nearPoint.X + 1.3 * m_Text.Size, c, nearPoint.Z);
                    }
                    m_Text.Position.Y = m_YAxe.First + (d - 1) * m_YAxe.Delta;
                    m_Text.Position.Z = nearPoint.Z;
                    m_Text.Color = m_LabelColor;
                    m_Text.Scale = m_scale;
                    m_dText.Position.Y = m_YAxe.First + (d - 1) * m_YAxe.Delta;
                    m_dText.Position.Z = nearPoint.Z;
                    m_dText.Color = m_LabelColor;
                    m_dText.Draw();
                }
                else
                {
                    double c = m_YAxe.First + (d - 1) * m_YAxe.Delta;
                    if (nearPoint.X == m_MinPoint.X)
                    {
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(nearPoint.X, c, nearPoint.Z,
                                   nearPoint.X - 0.8 * m_Text.Size, c, nearPoint.Z);
                    }
                    else
                    {
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(nearPoint.X, c, nearPoint.Z,
                                   nearPoint.X + 0.8 * m_Text.Size, c, nearPoint.Z);
                    }
                }
        }


        /// <summary>
        /// рисует ось Z
        /// </summary>
        private void DrawLeftZAxe()
        {
            // A flat Z extent draws nothing. Otherwise a vertical axis stands at the corner
            // furthest left on screen, from the bottom of the box to the top.
            if (m_MaxPoint.Z == m_MinPoint.Z)
                return;
            Point3D nearPoint = GetNearestVertex(m_MinPoint, m_MaxPoint);
            Point3D mostLeft = GetMostLeftVertex(m_MinPoint, m_MaxPoint);
            // No colour is set before this line, so it is drawn in whatever colour the preceding
            // GL calls left current.
            DrawLine3D(mostLeft.X, mostLeft.Y, m_MinPoint.Z, mostLeft.X, mostLeft.Y, m_MaxPoint.Z);
            m_Text.AlignHor = TextAlignHor.Center;
            m_dText.AlignHor = TextAlignHor.Center;
            m_dText.AlignVert = TextAlignVert.Center;
            Point3D up = new Point3D(0, 0, -1);
            Point3D vect1 = new Point3D(-1, 0, 0);
            Point3D vect2 = new Point3D(0, -1, 0);
            Point3D dvect1 = new Point3D(-1, 0, 0);
            Point3D dvect2 = new Point3D(0, 0, 1);
            Point3D dvect3 = new Point3D(0, 1, 0);
            m_Text.SetMatrix(dvect2, vect1, vect2);
            // Chooses the side for the name and labels. If the nearest corner shares Y with the
            // leftmost one, they go out along X: toward smaller X on the min-Y side, larger X
            // otherwise. If not, they go out along Y: toward larger Y when the nearest corner is
            // on min X, smaller Y when not.
            if (nearPoint.Y == mostLeft.Y)
            {
                if (nearPoint.Y == m_MinPoint.Y)
                {
                    Point3D nm = Point3D.VectMultiply(up, vect1);
                    m_Text.SetMatrix(vect1, up, nm);
                    m_Text.Position.X = mostLeft.X - 4.2 * m_Text.Size;
                    m_Text.Position.Y = mostLeft.Y;
                    m_dText.Position.X = mostLeft.X - 4.2 * m_Text.Size;
                    m_dText.Position.Y = mostLeft.Y;
                    m_dText.AlignHor = TextAlignHor.Right;
                }
                else
                {
                    Point3D nm = Point3D.VectMultiply(up, dvect1);
                    m_Text.SetMatrix(dvect1, up, nm);
                    m_Text.Position.X = mostLeft.X + 4.2 * m_Text.Size;
                    m_Text.Position.Y = mostLeft.Y;
                    m_dText.Position.X = mostLeft.X + 4.2 * m_Text.Size;
                    m_dText.Position.Y = mostLeft.Y;
                    m_dText.AlignHor = TextAlignHor.Left;
                }
            }
            else
                if (nearPoint.X == m_MinPoint.X)
            {
                Point3D nm = Point3D.VectMultiply(up, dvect3);
                m_Text.SetMatrix(dvect3, up, nm);
                m_Text.Position.X = mostLeft.X;
                m_Text.Position.Y = mostLeft.Y + 4.2 * m_Text.Size;
                m_dText.Position.X = mostLeft.X;
                m_dText.Position.Y = mostLeft.Y + 4.2 * m_Text.Size;
                m_dText.AlignHor = TextAlignHor.Right;
            }
            else
            {
                Point3D nm = Point3D.VectMultiply(dvect2, dvect3);
                m_Text.SetMatrix(dvect3, dvect2, nm);
                m_Text.Position.X = mostLeft.X;
                m_Text.Position.Y = mostLeft.Y - 4.2 * m_Text.Size;
                m_dText.Position.X = mostLeft.X;
                m_dText.Position.Y = mostLeft.Y - 4.2 * m_Text.Size;
                m_dText.AlignHor = TextAlignHor.Left;
            }
            // The name sits at First plus the tick span divided by 2.5, i.e. 40 percent of the way
            // up. With ticks from 0 to 7 that is 2.8, below the midpoint where the X and Y names
            // go.
            m_Text.Position.Z = m_ZAxe.First + (m_ZAxe.Delta * (m_ZAxe.NPoints - 1)) / 2.5;
            m_Text.Text = m_ZLabel;
            m_Text.Color = m_LabelColor;
            m_dText.Position.Z = m_ZAxe.First + (m_ZAxe.Delta * (m_ZAxe.NPoints - 1)) / 2.5;
            m_dText.Text = m_ZLabel;
            m_dText.Color = m_LabelColor;
            m_dText.Draw();
            // Same labelled/unlabelled scheme as the other axes. Labelled ticks are 1.3 sizes long
            // with labels 2 sizes out, unlabelled ticks are 0.8 sizes, and all point in the
            // direction chosen above.
            int a = m_ZAxe.NFirst;
            for (int q = 1; q <= m_ZAxe.NPoints; q++)
                if (q == a)
                {
                    a += m_ZAxe.NDelta;
                    m_Text.AlignHor = TextAlignHor.Center;
                    m_Text.Text = Convert.ToString(m_ZAxe.First + (q - 1) * m_ZAxe.Delta);
                    m_dText.AlignHor = TextAlignHor.Center;
                    m_dText.Text = Convert.ToString(m_ZAxe.First + (q - 1) * m_ZAxe.Delta);
                    double p = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    if (nearPoint.Y == mostLeft.Y)
                    {
                        if (nearPoint.Y == m_MinPoint.Y)
                        {
                            Point3D nm = Point3D.VectMultiply(up, vect1);
                            m_Text.SetMatrix(vect1, up, nm);
                            m_Text.Position.X = mostLeft.X - 2 * m_Text.Size;
                            m_Text.Position.Y = mostLeft.Y;
                            m_dText.Position.X = mostLeft.X - 2 * m_Text.Size;
                            m_dText.Position.Y = mostLeft.Y;
                            m_dText.AlignHor = TextAlignHor.Right;
                            gl.Color3dv(m_AxisColor.Coords);
                            DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                       mostLeft.X - 1.3 * m_Text.Size, mostLeft.Y, p);
                        }
                        else
                        {
                            Point3D nm = Point3D.VectMultiply(dvect2, dvect1);
                            m_Text.SetMatrix(dvect1, dvect2, nm);
                            m_Text.Position.X = mostLeft.X + 2 * m_Text.Size;
                            m_Text.Position.Y = mostLeft.Y;
                            m_dText.Position.X = mostLeft.X + 2 * m_Text.Size;
                            m_dText.Position.Y = mostLeft.Y;
                            m_dText.AlignHor = TextAlignHor.Left;
                            gl.Color3dv(m_AxisColor.Coords);
                            DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                       mostLeft.X + 1.3 * m_Text.Size, mostLeft.Y, p);
                        }
                    }
                    else
                        if (nearPoint.X == m_MinPoint.X)
                    {
                        Point3D nm = Point3D.VectMultiply(up, dvect3);
                        m_Text.SetMatrix(dvect3, up, nm);
                        m_Text.Position.X = mostLeft.X;
                        m_Text.Position.Y = mostLeft.Y + 2 * m_Text.Size;
                        m_dText.Position.X = mostLeft.X;
                        m_dText.Position.Y = mostLeft.Y + 2 * m_Text.Size;
                        m_dText.AlignHor = TextAlignHor.Left;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                   mostLeft.X, mostLeft.Y + 1.3 * m_Text.Size, p);
                    }
                    else
                    {
                        Point3D nm = Point3D.VectMultiply(dvect2, dvect3);
                        m_Text.SetMatrix(dvect3, dvect2, nm);
                        m_Text.Position.X = mostLeft.X;
                        m_Text.Position.Y = mostLeft.Y - 2 * m_Text.Size;
                        m_dText.Position.X = mostLeft.X;
                        m_dText.Position.Y = mostLeft.Y - 2 * m_Text.Size;
                        m_dText.AlignHor = TextAlignHor.Right;
                        gl.Color3dv(m_AxisColor.Coords);
                        DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                   mostLeft.X, mostLeft.Y - 1.3 * m_Text.Size, p);
                    }
                    m_Text.Position.Z = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    m_Text.Color = m_LabelColor;
                    m_Text.Scale = m_scale;
                    m_dText.Position.Z = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    m_dText.Color = m_LabelColor;
                    m_dText.Draw();
                }
                else
                {
                    double p = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    gl.Color3dv(m_AxisColor.Coords);
                    if (nearPoint.Y == mostLeft.Y)
                    {
                        if (nearPoint.Y == m_MinPoint.Y)
                            DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                       mostLeft.X - 0.8 * m_Text.Size, mostLeft.Y, p);
                        else
                            DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                       mostLeft.X + 0.8 * m_Text.Size, mostLeft.Y, p);
                    }
                    else
                        if (nearPoint.X == m_MinPoint.X)
                        DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                   mostLeft.X, mostLeft.Y + 0.8 * m_Text.Size, p);
                    else
                        DrawLine3D(mostLeft.X, mostLeft.Y, p,
                                   mostLeft.X, mostLeft.Y - 0.8 * m_Text.Size, p);
                }
        }


        /// <summary>
        /// рисует ось Z
        /// </summary>
        private void DrawRightZAxe()
        {
            // Counterpart of DrawLeftZAxe at the corner furthest right on screen. Under the same
            // conditions, the name, labels and ticks point the opposite way, so the two Z axes
            // face outward on either side of the box.
            if (m_MaxPoint.Z == m_MinPoint.Z)
                return;
            Point3D nearPoint = GetNearestVertex(m_MinPoint, m_MaxPoint);
            Point3D mostRight = GetMostRightVertex(m_MinPoint, m_MaxPoint);
            Point3D up = new Point3D(0, 0, -1);
            Point3D vect1 = new Point3D(1, 0, 0);
            Point3D nvect1 = new Point3D(-1, 0, 0);
            Point3D nvect2 = new Point3D(0, -1, 0);
            Point3D dvect2 = new Point3D(0, 0, -1);
            Point3D dvect3 = new Point3D(0, 1, 0);

            gl.Color3dv(m_AxisColor.Coords);
            DrawLine3D(mostRight.X, mostRight.Y, m_MinPoint.Z, mostRight.X, mostRight.Y, m_MaxPoint.Z);
            m_Text.AlignHor = TextAlignHor.Center;
            if (nearPoint.Y == mostRight.Y)
            {
                if (nearPoint.Y == m_MinPoint.Y)
                {
                    Point3D nm = Point3D.VectMultiply(up, vect1);
                    m_Text.SetMatrix(vect1, up, nm);
                    m_Text.Position.X = mostRight.X + 4.2 * m_Text.Size;
                    m_Text.Position.Y = mostRight.Y;
                    m_dText.Position.X = mostRight.X + 4.2 * m_Text.Size;
                    m_dText.Position.Y = mostRight.Y;
                    m_dText.AlignHor = TextAlignHor.Left;
                }
                else
                {
                    Point3D nm = Point3D.VectMultiply(up, vect1);
                    m_Text.SetMatrix(vect1, up, nm);
                    m_Text.Position.X = mostRight.X - 4.2 * m_Text.Size;
                    m_Text.Position.Y = mostRight.Y;
                    m_dText.Position.X = mostRight.X - 4.2 * m_Text.Size;
                    m_dText.Position.Y = mostRight.Y;
                    m_dText.AlignHor = TextAlignHor.Right;
                }
            }
            else
                if (nearPoint.X == m_MinPoint.X)
            {
                Point3D nm = Point3D.VectMultiply(up, dvect3);
                m_Text.SetMatrix(dvect3, up, nm);
                m_Text.Position.X = mostRight.X;
                m_Text.Position.Y = mostRight.Y - 4.2 * m_Text.Size;
                m_dText.Position.X = mostRight.X;
                m_dText.Position.Y = mostRight.Y - 4.2 * m_Text.Size;
                m_dText.AlignHor = TextAlignHor.Right;
            }
            else
            {
                Point3D nm = Point3D.VectMultiply(up, nvect2);
                m_Text.SetMatrix(nvect2, up, nm);
                m_Text.Position.X = mostRight.X;
                m_Text.Position.Y = mostRight.Y + 4.2 * m_Text.Size;
                m_dText.Position.X = mostRight.X;
                m_dText.Position.Y = mostRight.Y + 4.2 * m_Text.Size;
                m_dText.AlignHor = TextAlignHor.Left;
            }
            // The name uses the same 40 percent point of the tick span as the left Z axis.
            m_Text.Position.Z = m_ZAxe.First + (m_ZAxe.Delta * (m_ZAxe.NPoints - 1)) / 2.5;
            m_Text.Text = m_ZLabel;
            m_Text.Color = m_LabelColor;
            m_Text.Scale = m_scale;
            m_dText.Position.Z = m_ZAxe.First + (m_ZAxe.Delta * (m_ZAxe.NPoints - 1)) / 2.5;
            m_dText.Text = m_ZLabel;
            m_dText.Color = m_LabelColor;
            m_dText.Draw();
            int a = m_ZAxe.NFirst;
            // Colour is set once before the loop, because labelled ticks set none of their own;
            // unlabelled ticks set it again each time.
            gl.Color3dv(m_AxisColor.Coords);
            for (int q = 1; q <= m_ZAxe.NPoints; q++)
                if (q == a)
                {
                    a += m_ZAxe.NDelta;
                    m_Text.AlignHor = TextAlignHor.Center;
                    m_Text.Text = Convert.ToString(m_ZAxe.First + (q - 1) * m_ZAxe.Delta);
                    m_dText.Text = Convert.ToString(m_ZAxe.First + (q - 1) * m_ZAxe.Delta);
                    double p = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    // Side choice repeats the one made for the name, with labels 2 sizes out and
                    // labelled ticks 1.3 sizes long.
                    if (nearPoint.Y == mostRight.Y)
                    {
                        if (nearPoint.Y == m_MinPoint.Y)
                        {
                            Point3D nm = Point3D.VectMultiply(up, nvect1);
                            m_Text.SetMatrix(nvect1, up, nm);
                            m_Text.Position.X = mostRight.X + 2.0 * m_Text.Size;
                            m_Text.Position.Y = mostRight.Y;
                            m_dText.Position.X = mostRight.X + 2.0 * m_Text.Size;
                            m_dText.Position.Y = mostRight.Y;
                            m_dText.AlignHor = TextAlignHor.Left;
                            DrawLine3D(mostRight.X, mostRight.Y, p,
                                       mostRight.X + 1.3 * m_Text.Size, mostRight.Y, p);
                        }
                        else
                        {
                            Point3D nm = Point3D.VectMultiply(up, vect1);
                            m_Text.SetMatrix(vect1, up, nm);
                            m_Text.Position.X = mostRight.X - 2.0 * m_Text.Size;
                            m_Text.Position.Y = mostRight.Y;
                            m_dText.Position.X = mostRight.X - 2.0 * m_Text.Size;
                            m_dText.Position.Y = mostRight.Y;
                            m_dText.AlignHor = TextAlignHor.Right;
                            DrawLine3D(mostRight.X, mostRight.Y, p,
                                       mostRight.X - 1.3 * m_Text.Size, mostRight.Y, p);
                        }
                    }
                    else
                        if (nearPoint.X == m_MinPoint.X)
                    {
                        Point3D nm = Point3D.VectMultiply(up, dvect3);
                        m_Text.SetMatrix(dvect3, up, nm);
                        m_Text.Position.X = mostRight.X;
                        m_Text.Position.Y = mostRight.Y - 2.0 * m_Text.Size;
                        m_dText.Position.X = mostRight.X;
                        m_dText.Position.Y = mostRight.Y - 2.0 * m_Text.Size;
                        m_dText.AlignHor = TextAlignHor.Right;
                        DrawLine3D(mostRight.X, mostRight.Y, p,
                                   mostRight.X, mostRight.Y - 1.3 * m_Text.Size, p);
                    }
                    else
                    {
                        Point3D nm = Point3D.VectMultiply(up, nvect2);
                        m_Text.SetMatrix(nvect2, up, nm);
                        m_Text.Position.X = mostRight.X;
                        m_Text.Position.Y = mostRight.Y + 2.0 * m_Text.Size;
                        m_dText.Position.X = mostRight.X;
                        m_dText.Position.Y = mostRight.Y + 2.0 * m_Text.Size;
                        m_dText.AlignHor = TextAlignHor.Left;
                        DrawLine3D(mostRight.X, mostRight.Y, p,
                                   mostRight.X, mostRight.Y + 1.3 * m_Text.Size, p);
                    }
                    m_Text.Position.Z = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    m_Text.Color = m_LabelColor;
                    m_Text.Scale = m_scale;
                    m_dText.Position.Z = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    m_dText.Color = m_LabelColor;
                    m_dText.Draw();
                }
                else
                {
                    double p = m_ZAxe.First + (q - 1) * m_ZAxe.Delta;
                    gl.Color3dv(m_AxisColor.Coords);
                    if (nearPoint.Y == mostRight.Y)
                    {
                        if (nearPoint.Y == m_MinPoint.Y)
                            DrawLine3D(mostRight.X, mostRight.Y, p,
                                       mostRight.X + 0.8 * m_Text.Size, mostRight.Y, p);
                        else
                            DrawLine3D(mostRight.X, mostRight.Y, p,
                                       mostRight.X - 0.8 * m_Text.Size, mostRight.Y, p);
                    }
                    else
                        if (nearPoint.X == m_MinPoint.X)
                        DrawLine3D(mostRight.X, mostRight.Y, p,
                                   mostRight.X, mostRight.Y - 0.8 * m_Text.Size, p);
                    else
                        DrawLine3D(mostRight.X, mostRight.Y, p,
                                   mostRight.X, mostRight.Y + 0.8 * m_Text.Size, p);
                }
        }


        /// <summary>
        /// подготовка и отрисовка текста на всех осях
        /// </summary>
        public override void Draw()
        {
 			// A hidden axis system returns before any GL state is saved, so there is nothing to
 			// restore.
 			if (!Visible)
                return;

            // The box minimum goes to the 3D text object as its origin. The direct text object
            // receives WorldMinPoint later, inside DrawXAxe.
            m_Text.SetWorldMinPoint(m_MinPoint);

            // All attributes are saved, so disabling lighting and line smoothing and changing
            // colours here do not carry into later drawing. PopAttrib at the end restores them.
            gl.PushAttrib(gl.ALL_ATTRIB_BITS);

            gl.Disable(gl.LIGHTING);
            // The nearest corner is found once here, for the frame. Each axis method looks it up
            // again for itself.
            Point3D bPoint = GetNearestVertex(m_MinPoint, m_MaxPoint);

            // The frame is drawn in white whatever AxisColor is.
            gl.Color3d(1.0, 1.0, 1.0);
            Point3D mincorner = m_MinPoint;
            Point3D maxcorner = m_MaxPoint;
            // Four bottom edges, four top edges, then four vertical edges. DrawLineExclude3D drops
            // those that touch the corner nearest the viewer.
            if (m_ShowFrame)
            {
                DrawLineExclude3D(mincorner.X, mincorner.Y, mincorner.Z, maxcorner.X, mincorner.Y, mincorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, mincorner.Y, mincorner.Z, maxcorner.X, maxcorner.Y, mincorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, maxcorner.Y, mincorner.Z, mincorner.X, maxcorner.Y, mincorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(mincorner.X, maxcorner.Y, mincorner.Z, mincorner.X, mincorner.Y, mincorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(mincorner.X, mincorner.Y, maxcorner.Z, maxcorner.X, mincorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, mincorner.Y, maxcorner.Z, maxcorner.X, maxcorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, maxcorner.Y, maxcorner.Z, mincorner.X, maxcorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(mincorner.X, maxcorner.Y, maxcorner.Z, mincorner.X, mincorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);

                DrawLineExclude3D(mincorner.X, mincorner.Y, mincorner.Z, mincorner.X, mincorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(mincorner.X, maxcorner.Y, mincorner.Z, mincorner.X, maxcorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, maxcorner.Y, mincorner.Z, maxcorner.X, maxcorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
                DrawLineExclude3D(maxcorner.X, mincorner.Y, mincorner.Z, maxcorner.X, mincorner.Y, maxcorner.Z, bPoint.X, bPoint.Y, bPoint.Z);
            }
            // Order matters here, because DrawXAxe sets the text size and the direct text's world
            // origin that the later axes reuse.
            DrawXAxe();
            DrawYAxe();
            DrawLeftZAxe();
            DrawRightZAxe();
            gl.Disable(gl.LINE_SMOOTH);

            gl.PopAttrib();
        }

        /// <summary>
        /// устанавливает минимальную и максимальную точки агрегата и
        /// в соответствии с этими точками определяет параметры осей
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void SetMinMaxPoint(Point3D min, Point3D max)
        {
            // The corners are stored as passed. All three axis layouts are recomputed here rather
            // than in Draw, so this has to be called again whenever the box changes.
            m_MinPoint = min;
            m_MaxPoint = max;
            m_XAxe = DefineLogicalAxe(m_MinPoint.X, m_MaxPoint.X);
            m_YAxe = DefineLogicalAxe(m_MinPoint.Y, m_MaxPoint.Y);
            m_ZAxe = DefineLogicalAxe(m_MinPoint.Z, m_MaxPoint.Z);
        }
        #endregion
    }
}
