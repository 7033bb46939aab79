using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.V3D.Interface;
using OpenGL;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.V3D.Graphics3D
{
    //Класс Изолинии. Создает определенные значения линий уровня, как функция от атрибута.
    class GridIsolines : Generic3D
    {
        private const int GL_ALL_ATTRIB_BITS = 0x000FFFFF;
        private const int GL_LIGHTING = 0x0B50;
        private const double EmptyValueLimit = 1e+15;

        private uint m_compileList = 0;
        private ICellCenteredGrid m_ccGrid = null;//cell-centered, node-centered grid
        private IGrid3D<double> m_genericGrid = null;
        private ICFValue m_Values;// данные в центрах ячеек(не предназначен для поиска значений в точке)

        SliceOption m_sliceOption;
        private IArray3D<double> m_XValue;
        private IArray3D<double> m_YValue;
        private IArray3D<double> m_ZValue;
        private IArray3D<bool> m_ActiveValue;
          
        private int m_nX, m_nY, m_nZ;
        private double m_currMinValue;
        private double m_currMaxValue;
        private double m_startValue;
        private double m_incrValue;
        private int m_numLines;
        private double m_CurrentValue;
        private string m_name;
        private double m_currentTime;
        private Color m_currColor;
        private ICFValue m_attrValue;
        private ColorOption m_colorOption;
        private ColorTemplate m_colorTemplate;
        private int m_transparency;
        private GridSurface m_gridSurface = null;
        private double m_radius;
        private SpecialSliceSurface m_surface = null;
        private SurfaceOnPolylines m_surfPolylines = null;
        private string m_attrName;
        private bool m_showLabel;

        /// <summary>
        /// true - показать значения линий уровня
        /// </summary>
        public bool ShowLabels
        {
            get { return m_showLabel; }
            set { m_showLabel = value; }
        }

        public int LineNo
        {
            get { return m_lineNo; }
            set { m_lineNo = value; }
        }

        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        /// <summary>
        /// максимальное кол-во цифр после запятой
        /// </summary>
        public int DecimalDigits
        {
            get { return m_labelDecimalDigits; }
            set { m_labelDecimalDigits = value; }
        }

        /// <summary>
        /// размер шрифта
        /// </summary>
        public int FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        /// <summary>
        /// параметр линии - сплошная/пунктирная
        /// </summary>
        public LineSymbol LineStyle
        {
            get { return m_lineStyle; }
            set { m_lineStyle = value; }
        }

        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        public Color LabelColor
        {
            get { return m_labelColor; }
            set { m_labelColor = value; }
        }

        /// <summary>
        /// Список граней Quad3D объединенных в массив поверхностей
        /// </summary>
        private List<Quad3D> m_surfaceQuads = null;

        /// <summary>
        /// список точек формирующий весь Isoline
        /// </summary>
        private List<GIsoline> m_isoLines = null;

        /// <summary>
        /// таблица относительного расположения изоляний 
        /// в зависимости от получаемых значений на концах граней
        /// п - номер изолинии и определяется как k путем вычисления по формуле 
        /// k |= (v[i] > val ? Ni : 0);
        /// где v[i] - значение атрибута в i-м углу куба, 
        /// val - выбранный атрибут по которому определяется изолиния
        /// Ni - номер вершины куба ( i = 0  - > N0 = 1 ..........  i = 3 - > N3 = 8 ............ вершине (0-3) соответствует N(i+1))
        /// </summary>
        private int[,] m_QuadEdges = new int[,]
        {{0, 0, 0, 0, 0}, //0,	
        { 1, 0, 3, 0, 0}, //1
        { 1, 1, 0, 0, 0}, //2
        { 1, 1, 3, 0, 0}, //3
        { 1, 2, 1, 0, 0}, //4
        { 2, 2, 1, 0, 3}, //5
        { 1, 2, 0, 0, 0}, //6
        { 1, 2, 3, 0, 0}, //7
        { 1, 3, 2, 0, 0}, //8
        { 1, 0, 2, 0, 0}, //9
        { 2, 3, 2, 1, 0}, //10
        { 1, 1, 2, 0, 0}, //11
        { 1, 3, 1, 0, 0}, //12
        { 1, 0, 1, 0, 0}, //13
        { 1, 3, 0, 0, 0}, //14
        { 0, 0, 0, 0, 0}  //15
        };

        private Point3D m_SurfaceColor = new Point3D(1, 1, 0);
        private double m_Transparency = 1;

        private int m_lineNo;
        private int m_lineWidth;
        private int m_labelDecimalDigits;
        private LineSymbol m_lineStyle;
        private Color m_lineColor;
        private Color m_labelColor;

        private int m_fontSize;

        private Font3D m_font = null;

        public GridIsolines(object grid, //модель
                            IArray3D<double> xvalues, //это грани или вершины ячеек, а не центры
                            IArray3D<double> yvalues, //это грани или вершины ячеек, а не центры
                            IArray3D<double> zvalues, //это грани или вершины ячеек, а не центры
                            IArray3D<bool> actives, //это грани или вершины ячеек, а не центры
                            SliceOption type, double value, //на среднем срезе
                            double start, double incr, int nlines, // три параметра определяющие выбранный диапазон атрибута и кол-во линий уровня
                            ICFValue attrValue, //данные в центрах ячеек(не предназначен для поиска значений в точке)
                            ColorTemplate template, uint compileList,
                            Color color, ColorOption option,//цвет заданный фиксированный в color, если выбран template, то свой цвет из шаблона.
                            Point3D worldMin,
                            string attrName, Guid viewerId)
        {
            m_refObject = grid;
            m_sliceOption = type;
            m_XValue = xvalues;
            m_YValue = yvalues;
            m_ZValue = zvalues;
            m_ActiveValue = actives;
            m_startValue = start;
            m_incrValue = incr;
            m_numLines = nlines;
            m_colorTemplate = template;
            m_attrValue = attrValue;
            m_compileList = compileList;
            at = worldMin;
            m_CurrentValue = value;
            m_currColor = color;
            m_colorOption = option;
            m_attrName = attrName;
            
            // The arrays are indexed [k, j, i], so dimension 2 is X and dimension 0 is Z.
            m_nX = m_ZValue.GetLength(2);
            m_nY = m_ZValue.GetLength(1);
            m_nZ = m_ZValue.GetLength(0);
            // Half the X extent plus half the Y extent of the first layer. It sets the join
            // tolerance, the label size and the length a line needs to get a label.
            m_radius = 0.5 * (m_XValue[0, 0, m_nX - 1] - m_XValue[0, 0, 0]) + 0.5 * (m_YValue[0, m_nY - 1, 0] - m_YValue[0, 0, 0]);

            m_isoLines = new List<GIsoline>(); // инициализация массива изолиний
            this.ViewerId = viewerId;
            View3D view3D = View3D.GetByGuid(ViewerId);
            m_font = view3D.FontManager.GetFont("Tahoma", 0.0f, true, FontStyle.Regular);

            // на основе полученных данных формируем срез
            int size = Utilities.GetDefaultVirtualGridSize();
            // The slice is built once here. Its quads are fixed for the life of this object, and
            // later Update calls only change the levels.
            m_surface = new SpecialSliceSurface(grid, m_XValue, m_YValue, m_ZValue, m_ActiveValue, null,
                                                m_sliceOption, m_CurrentValue, m_attrValue, //атрибут уже 3D	
                                                m_colorTemplate, 0, at, -1,
                                                "", false, System.Drawing.Color.Bisque, ColorOption.Gradual, -1,
                                                "", 0, 0, 0);
            m_surfaceQuads = m_surface.GetQuads();

            Utilities.GetMinMaxAttribute(m_refObject, m_attrName, out m_currMinValue, out m_currMaxValue);

            Update();
        }

        public GridIsolines(object grid, 
                            object surface, //это сама поверхность и ничего больше
                            double start, double incr, int nlines, // три параметра определяющие выбранный диапазон атрибута и кол-во линий уровня
                            ICFValue attrValue, //данные в центрах ячеек(не предназначен для поиска значений в точке)
                            ColorTemplate template, uint compileList,
                            Color color, ColorOption option,//цвет заданный фиксированный в color, если выбран template, то свой цвет из шаблона.
                            Point3D worldMin,
                            Guid viewerId, string attrName)
        {
            m_refObject = grid;

            // Only these two surface types give quads. Any other object leaves m_surfaceQuads
            // null, and Update then does nothing.
            if (surface is SpecialSliceSurface)
                m_surface = surface as SpecialSliceSurface;
            if (surface is SurfaceOnPolylines)
                m_surfPolylines = surface as SurfaceOnPolylines;

            m_startValue = start;
            m_incrValue = incr;
            m_numLines = nlines;
            m_colorTemplate = template;
            m_attrValue = attrValue;
            m_compileList = compileList;
            at = worldMin;
            m_CurrentValue = 0;
            m_currColor = color;
            m_colorOption = option;
            m_attrName = attrName;
            ViewerId = viewerId;
            View3D view3D = View3D.GetByGuid(ViewerId);
            m_font = view3D.FontManager.GetFont("Tahoma", 0.0f, true, FontStyle.Regular);
            if (m_surface != null)
                m_surfaceQuads = m_surface.GetQuads();
            if (m_surfPolylines != null)
                m_surfaceQuads = m_surfPolylines.GetQuads();

            // The grid object must be an IGrid3D<double>; GetRadius uses it without checking.
            m_radius = GetRadius();
            Update();
        }

       
        /// <summary>
        /// рассчитать и изменить начальное значение и интервал
        /// </summary>
        /// <param name="numLines">нужное кол-во линий уровня</param>
        public void SetLevels(int numLines)
        {
            double currmin, currmax;
            Utilities.GetMinMaxAttribute(m_refObject, m_attrName, out currmin, out currmax);

            // Splits the full attribute range into numLines equal steps and puts each level in the
            // middle of its step. Example: min 0, max 100, 4 lines gives incr 25 and levels 12.5,
            // 37.5, 62.5, 87.5. A flat range gives incr 0 and leaves the settings unchanged.
            // numLines = 0 divides by zero and gives an infinite step.
            double newincr = (currmax - currmin) / numLines;
            if (newincr == 0)
                return;

            m_startValue = currmin + newincr / 2;
            m_incrValue = newincr;
            m_numLines = numLines;

            Update();
        }
        /// <summary>
        /// установить начальное значение и интервал
        /// </summary>
        /// <param name="initValue">начальное значение</param>
        /// <param name="incr">интервал</param>
        public void SetLevels(double initValue, double incr)
        {
            if (incr <= 0)
                return;

            double currmin, currmax;
            Utilities.GetMinMaxAttribute(m_refObject, m_attrName, out currmin, out currmax);

            if (initValue >= currmax)
                return;

            // Counts how many levels lie below the maximum, starting at initValue, rounded up. Example:
            // init 10, incr 25, max 100 gives ceil(90 / 25) = 4 lines: 10, 35, 60, 85.
            int numLines = (int)Math.Ceiling((currmax - initValue) / incr);
            m_startValue = initValue;
            m_incrValue = incr;
            m_numLines = numLines;

            Update();
        }

        /// <summary>
        /// Вычислить Исолинии. Вызывается всякий раз как изменяется срез, или значения атрибута, или задаются новые значения изолинии
        /// </summary>
        public override void Update()
        {
            // A zero or negative step would draw no lines or repeat the same level, so nothing is
            // rebuilt until a positive step is set.
            if (m_incrValue <= 0 || m_surfaceQuads == null )
                return;

            // вычисляем Isolines
            m_isoLines = new List<GIsoline>(); // действительно создаем массив изолиний
            for (int iLine = 0; iLine < m_numLines; iLine++)
            {
                List<Line3D> movedLines = new List<Line3D>();
                double val = m_startValue + iLine * m_incrValue;
                // The colour worked out here is not used; Draw works out the colour again for each
                // isoline.
                Color color = new Color();
                if (m_colorOption == ColorOption.Gradual && m_colorTemplate != null)
                {
                    // Gives 0 for the first level and (n-1)/n for the last, so the top of the
                    // palette is never reached. Example: 4 lines gives 0, 0.25, 0.5, 0.75.
                    double percent = (val - m_startValue)/(m_incrValue*m_numLines);
                    color = m_colorTemplate.GetColor(percent);
                }

                foreach (Quad3D quad in m_surfaceQuads)
                {
                    AddLineFromQuad(movedLines, quad, val);
                }
                ReArrangeIsoline(movedLines, m_isoLines, val);
            }
        }

        public override void Draw()
        {
            if (!Visible)
                return;

            // All GL state is saved so that lighting, line width and stipple changes here do not
            // reach other objects; PopAttrib at the end restores them.
            gl.PushAttrib(GL_ALL_ATTRIB_BITS);

            ColorGL standardColor = new ColorGL(LineColor);
            gl.Color3dv(standardColor.Colors);
            gl.Disable(GL_LIGHTING);

            for (int iLine = 0; iLine < m_isoLines.Count; iLine++)
            {
                GIsoline gIsoline = m_isoLines[iLine];
                Color color;
                if (m_colorOption == ColorOption.Gradual && m_colorTemplate != null)
                {
                    double percent = (gIsoline.Value - m_startValue)/(m_incrValue*m_numLines);
                    color = m_colorTemplate.GetColor(percent);
                }
                else
                    color = m_currColor;

                // Settings are copied to each isoline before every draw, so changes to the
                // properties here show up without calling Update.
                gIsoline.SetWorldMinPoint(at);
                gIsoline.Color = new Point3D(new ColorGL(color).Colors);
                gIsoline.ShowLabel = m_showLabel;
                gIsoline.SetWorldMinPoint(at);
                gIsoline.LineStyle = LineStyle;
                gIsoline.LineWidth = LineWidth;
                gIsoline.DecimalDigits = DecimalDigits;
                gIsoline.LabelColor = LabelColor;
                gIsoline.FontSize = FontSize;
                gIsoline.Draw();
            }

            gl.Enable(GL_LIGHTING);
            gl.PopAttrib();
        }

        #region service getMinMaxAttribute

        /// <summary>
        /// Определить минимальное и максимальное значения Атрибута
        /// </summary>
        /// <param name="attrValue"></param>
        /// <param name="quads"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        private void GetMinMaxAttribute(ICFValue attrValue, List<Quad3D> quads, ref double minValue, ref double maxValue)
        {
            double currmin = System.Double.MaxValue;
            double currmax = System.Double.MinValue;

            foreach (Quad3D quad in quads)
            {
                for (int i = 0; i < 4; ++i)
                {
                    double value = attrValue[quad.Points[i].X, quad.Points[i].Y, quad.Points[i].Z];
                    if (System.Math.Abs(value) > EmptyValueLimit)
                        continue;
                    if (value > currmax)
                        currmax = value;
                    if (value < currmin)
                        currmin = value;
                }
            }

            // Stays at Double.MaxValue/MinValue when every corner value is empty or there are no
            // quads, so callers get min greater than max.
            minValue = currmin;
            maxValue = currmax;
        }
        /// <summary>
        /// Определить минимальное и максимальное значения Атрибута
        /// </summary>
        private void GetMinMaxAttribute()
        {
            double currmin = System.Double.MaxValue;
            double currmax = System.Double.MinValue;

            for (int i = 0; i < m_nX; ++i)
            {
                for (int j = 0; j < m_nY; ++j)
                {
                    for (int k = 0; k < m_nZ; ++k)
                    {
                        double x, y, z;
                        x = m_XValue[0, 0, i];
                        y = m_YValue[0, j, 0];
                        z = m_ZValue[k, j, i];
                        double value = m_attrValue[x, y, z];

                        if (System.Math.Abs(value) > EmptyValueLimit)
                            continue;

                        if (value > currmax)
                            currmax = value;
                        if (value < currmin)
                            currmin = value;
                    }
                }
            }

            // With no usable cells the result is min = Double.MaxValue and max = Double.MinValue;
            // only values with magnitude up to EmptyValueLimit count.
            m_currMinValue = currmin;
            m_currMaxValue = currmax;
        }
        #endregion

        #region service SetMeanPoint

        /// <summary>
        /// рассчитать правильную точку пересечения ребра литнией уровня
        /// </summary>
        /// <param name="val">целевое значение изолинии</param>
        /// <param name="p1">первая точка</param>
        /// <param name="p2">вторая точка</param>
        /// <param name="v1">значение атрибута в первой точке</param>
        /// <param name="v2">значение атрибута во второй точке</param>
        /// <param name="meanPoint">результат - точка где лежит изолиния с заданным атрибутом</param>
        /// <returns></returns>
        bool SetMeanPoint(double val, Point3D p1, Point3D p2, double v1, double v2, ref Point3D meanPoint)
        {
            // The ratio mu is measured from the smaller value, so it is flipped when v1 is the
            // smaller one to keep it relative to p1. Example: v1 = 10, v2 = 20, val = 12 gives mu
            // = 0.2, flipped to 0.8, so the point sits 0.2 of the way from p1 to p2.
            bool reversedPoints = v1 < v2;

            double x1 = Math.Min(v1, v2);
            double x2 = Math.Max(v1, v2);

            // Equal end values give no single crossing point and would divide by zero, so the edge
            // is reported as not crossed.
            if (x2 == x1)
                return false;
            // Both bounds are inclusive, so a value equal to an end value yields that corner as
            // the crossing point.
            if (val < x1 || val > x2) // не лежит в диапазоне точек
                return false;

            double mu = (val - x1) / (x2 - x1);
            if (reversedPoints)
                mu = 1 - mu;
            // linear interpolation
            Point3D tempPoint = Utilities.LinearSum(mu, 1 - mu, p1, p2);

            
            meanPoint.X = tempPoint.X;
            meanPoint.Y = tempPoint.Y;
            meanPoint.Z = tempPoint.Z;
            return true;
        }
        #endregion

        /// <summary>
        /// далаем линию, определяем где пересечение с ребрами куба со значением val у передаваемой граняы quad
        /// </summary>
        /// <param name="lines">куда добавить линию определенную в результате пересечения, используется как результат работы функции</param>
        /// <param name="quad">грань куба - Quad3D где будут определяться пересечения с линией постоянного уровня </param>
        /// <param name="val">заданный атрибут по которому строится линия постоянного уровня</param>
        private void AddLineFromQuad(List<Line3D> lines, Quad3D quad, double val)
        {
            double v1 = m_attrValue[quad.Points[0].X, quad.Points[0].Y, quad.Points[0].Z];
            double v2 = m_attrValue[quad.Points[1].X, quad.Points[1].Y, quad.Points[1].Z];
            double v3 = m_attrValue[quad.Points[2].X, quad.Points[2].Y, quad.Points[2].Z];
            double v4 = m_attrValue[quad.Points[3].X, quad.Points[3].Y, quad.Points[3].Z];

            // A quad with any corner beyond EmptyValueLimit in magnitude is treated as having no
            // data and adds no segments.
            if (Math.Abs(v1) > EmptyValueLimit ||
                Math.Abs(v2) > EmptyValueLimit ||
                Math.Abs(v3) > EmptyValueLimit ||
                Math.Abs(v4) > EmptyValueLimit)
                return;

            // Bit i is set when corner i is strictly above val; a corner exactly equal to val
            // counts as below. Example: v1 = 5, v2 = 1, v3 = 1, v4 = 5 with val = 3 gives 1 + 8 =
            // 9.
            int edgeNum = 0;
            if (v1 > val)
                edgeNum += 1;	// edgeNum |= 1 
            if (v2 > val)
                edgeNum += 2;	//edgeNum |= 2;
            if (v3 > val)
                edgeNum += 4;	//edgeNum |= 4;
            if (v4 > val)
                edgeNum += 8;	//edgeNum |= 8;

            //n = m_QuadEdges[edgeNum, 0] - количество линий в данной грани  
            //m_QuadEdges[k][0]; k = 2n+1 - номера линий из таблицы

            int n = m_QuadEdges[edgeNum, 0];
            if (n == 0) //нет пересечения
                return;


            //возможно 4 точки пересечения
            Point3D[] oPoint = new Point3D[4];
            bool[] oInt = new bool[4];
            for (int i = 0; i < 4; i++)
                oPoint[i] = new Point3D();
            

            //линии уровня проходят по этой грани
            //сначала определяем правильную точку пересечения для каждой стороны, а потом связываем их, используя таблицу.
            oInt[0] = SetMeanPoint(val, quad.Points[0], quad.Points[1], v1, v2, ref oPoint[0]);

            oInt[1] = SetMeanPoint(val, quad.Points[1], quad.Points[2], v2, v3, ref oPoint[1]);

            oInt[2] = SetMeanPoint(val, quad.Points[2], quad.Points[3], v3, v4, ref oPoint[2]);

            oInt[3] = SetMeanPoint(val, quad.Points[3], quad.Points[0], v4, v1, ref oPoint[3]);

            for (int j = 0; j < n; j++)
            {
                Line3D line = new Line3D(oPoint[m_QuadEdges[edgeNum, 2 * j + 1]], oPoint[m_QuadEdges[edgeNum, 2 * j + 2]]);
                line.Normal = quad.Normals[0];
                // This sums squared value differences across the two opposite edge pairs, each
                // scaled by those edges' squared lengths, so a flat quad gives 0. GIsoline uses it
                // to pick the segment with the smallest value as the label anchor.
                line.Variance = (v1 + v4 - v2 - v3) * (v1 + v4 - v2 - v3) / (Point3D.Distance2(quad.Points[0], quad.Points[1]) + Point3D.Distance2(quad.Points[2], quad.Points[3])) + (v1 + v2 - v4 - v3) * (v1 + v2 - v4 - v3) / (Point3D.Distance2(quad.Points[0], quad.Points[3]) + Point3D.Distance2(quad.Points[2], quad.Points[1]));//нужно для выяснения где лучше линия соединяющая грани
                // Segments shorter than 0.0001 are dropped; this happens when val equals a corner
                // value and two crossing points land on the same corner.
                if (!Point3D.Equ(line.Start, line.Finish, 0.0001))
                    lines.Add(line);
            }
        }


        /// <summary>
        /// Groups the unordered segments of one level into chains. Each pass takes the first
        /// remaining segment and grows it at both ends by matching endpoints within eps, turning
        /// segments around as needed. It repeats until no segment can be joined, then starts a new
        /// chain from the leftovers. Every segment ends up in exactly one GIsoline.
        /// </summary>
        private void ReArrangeIsoline(List<Line3D> lines, List<GIsoline> isos, double value)
        {
            View3D view3D = View3D.GetByGuid(ViewerId);

            List<Line3D> tmpLines = new List<Line3D>();
            for (int i = 0; i < lines.Count; i++)
            {
                tmpLines.Add(lines[i]);
            }


            while (tmpLines.Count > 0)
            {
                bool start = true;
                List<Point3D> tmpPnts = new List<Point3D>();
                List<Line3D> glines = new List<Line3D>();
                glines.Add(tmpLines[0]);
                tmpPnts.Add(new Point3D(tmpLines[0].First.X, tmpLines[0].First.Y, tmpLines[0].First.Z));
                tmpPnts.Add(new Point3D(tmpLines[0].Second.X, tmpLines[0].Second.Y, tmpLines[0].Second.Z));
                var lastPointg = tmpLines[0].First;
                var firstPointg = tmpLines[0].Second;
                bool[] flags = new bool[tmpLines.Count];
                for (int i = 0; i < flags.Length; i++)
                    flags[i] = false;
                flags[0] = true;
                // The join tolerance scales with the model size, so one millionth of m_radius
                // works for both small and large grids.
                double eps = 0.000001*m_radius;
                while (start)
                {
                    start = false;
                    // Index 0 is the seed and is already flagged, so the scan starts from 1.
                    for (int i = 1; i < tmpLines.Count; i++)
                    {
                        Line3D line = tmpLines[i];
                        if (!flags[i] && Point3D.Equ(line.First, lastPointg, eps))
                        {
                            start = true;
                            flags[i] = true;
                            // Segments joined at the lastPointg end go in at the front of the
                            // list, so glines stays ordered from one end of the chain to the
                            // other.
                            tmpPnts.Insert(0, new Point3D(line.Second.X, line.Second.Y, line.Second.Z));
                            glines.Insert(0, line.Inverse());
                            lastPointg = line.Second;
                        }
                        else if (!flags[i] && Point3D.Equ(line.Second, lastPointg, eps))
                        {
                            start = true;
                            flags[i] = true;
                            tmpPnts.Insert(0, new Point3D(line.First.X, line.First.Y, line.First.Z));
                            glines.Insert(0, line);
                            lastPointg = line.First;
                        }
                        else if (!flags[i] && Point3D.Equ(line.First, firstPointg, eps))
                        {
                            start = true;
                            flags[i] = true;
                            tmpPnts.Add(new Point3D(line.Second.X, line.Second.Y, line.Second.Z));
                            glines.Add(line);
                            firstPointg = line.Second;
                        }
                        else if (!flags[i] && Point3D.Equ(line.Second, firstPointg, eps))
                        {
                            start = true;
                            flags[i] = true;
                            tmpPnts.Add(new Point3D(line.First.X, line.First.Y, line.First.Z));
                            glines.Add(line.Inverse());
                            firstPointg = line.First;
                        }
                    }
                }
                // tmpPnts is filled in but never passed on; the isoline is built from glines
                // alone.
                GIsoline isoline = new GIsoline(glines, value, ViewerId, m_radius);
                isoline.Radius = m_radius;
                isos.Add(isoline);
                List<Line3D> freeLines = new List<Line3D>();
                // Unused segments carry over to the next pass, so the loop finishes after at most
                // one pass per segment.
                for (int i = 0; i < tmpLines.Count; i++)
                    if (!flags[i])
                        freeLines.Add(tmpLines[i]);

                tmpLines = freeLines;
            }
        }

        private double GetRadius()
        {
            IGrid3D<double> grid = m_refObject as IGrid3D<double>;
            double dx = Math.Abs(grid.XArray[0, 0, 0] - grid.XArray[0, 0, grid.Columns - 1]);
            double dy = Math.Abs(grid.YArray[0, 0, 0] - grid.YArray[0, grid.Rows - 1, 0]);

            return 0.5 * dx + 0.5 * dy;
        }
    }
    /// <summary>
    /// A fixed linear congruential sequence modulo 1000. The same num always gives the same
    /// fraction in [0, 0.999], so label positions stay the same between rebuilds. Example: num 1
    /// gives (123*731 + 177) % 1000 = 90, which is 0.09.
    /// </summary>
    class RandFraction
    {
        public double Fraction(int num)
        {
            int seed = 123;
            int multiplier = 731;
            int increment = 177;

            for (int i = 0; i < num; i++)
            {
                // The product stays below 999*731 + 177, so int cannot overflow.
                seed = (seed * multiplier + increment) % 1000;
            }
            return (double)seed / 1000.0;
        }
    }

    //Класс Высотной Изолинии на поверхности
    /// <summary>
    /// здесь хранится одна линия постоянного уровня
    /// </summary>
    class GIsoline : Generic3D
    {
        private const int GL_LINES = 0x0001;
        private const int GL_LINE_STIPPLE = 0x0B24;

        /// <summary>
        /// Значение Attribute в которой проходит линия постоянного уровня
        /// </summary>
        private double m_Value;

        /// <summary>
        /// точки линии постоянного уровня
        /// </summary>
        private List<Point3D> m_Points;

        /// <summary>
        /// Длина данного Isoline
        /// </summary>
        private double m_Length;

        private uint m_compileList;

        /// <summary>
        /// текст
        /// </summary>
        private Text3D m_Label;

        /// <summary>
        /// минимальная длинна для рисования текста 
        /// </summary>
        private double m_minLength;

        /// <summary>
        /// true - показать значение линии
        /// </summary>
        private bool m_showLabel;

        /// <summary>
        /// размер линии
        /// </summary>
        private int m_lineWidth;

        /// <summary>
        /// размер шрифта надписи
        /// </summary>
        private float m_labelSize;

        /// <summary>
        /// тип линии
        /// </summary>
        private LineSymbol m_lineStyle;

        /// <summary>
        /// цвет линии
        /// </summary>
        private Color m_lineColor;

        /// <summary>
        /// цвет надписи
        /// </summary>
        private Color m_labelColor;

        /// <summary>
        /// кол-во цифр после утчки
        /// </summary>
        private int m_decimalDigits;

        /// <summary>
        /// Линии постоянного уровня
        /// </summary>
        private List<Line3D> m_lines;

        /// <summary>
        /// размер шрифта надписи
        /// </summary>
        private int m_fontSize;

        /// <summary>
        /// Радиус используемый для рисования 3D текста
        /// </summary>
        private double m_radius;

        /// <summary>
        /// Значение с которым проходит данная линия постояннного уровня
        /// </summary>
        public double Value { get { return m_Value; } }

        /// <summary>
        /// Длина линии постоянного уровня
        /// </summary>
        public double Length { get { return m_Length; } }

        /// <summary>
        /// метка для линии
        /// </summary>
        public Text3D Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }
        /// <summary>
        /// минимальная длина линии для рисования метки
        /// </summary>
        public double MinLengthToShowLabel
        {
            get { return m_minLength; }
            set { m_minLength = value; }
        }
        /// <summary>
        /// размер линии
        /// </summary>
        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }
        /// <summary>
        /// размер шрифта
        /// </summary>
        public int FontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }
        /// <summary>
        /// тип линии
        /// </summary>
        public LineSymbol LineStyle
        {
            get { return m_lineStyle; }
            set { m_lineStyle = value; }
        }

        /// <summary>
        /// true - показать значение линий
        /// </summary>
        public bool ShowLabel
        {
            get { return m_showLabel; }
            set { m_showLabel = value; }
        }

        public int DecimalDigits
        {
            get { return m_decimalDigits; }
            set { m_decimalDigits = value; }
        }

        public double Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public Color LabelColor
        {
            get { return m_labelColor; }
            set { m_labelColor = value; }
        }

        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        private Random rnd = new Random();


        /// <summary>
        /// Конструктор - делаем isoline из его точек
        /// </summary>
        /// <param name="apoints">точки</param>
        /// <param name="avalue">значение с которым проходит данная линия постоянного уровня</param>
        public GIsoline(List<Point3D> apoints, double avalue)
        {
            m_Points = new List<Point3D>();
            foreach (Point3D ap in apoints)
            {
                Point3D point = new Point3D(ap.X, ap.Y, ap.Z);
                m_Points.Add(point);
            }
            m_Value = avalue;
            m_Length = 0;
            for (int i = 1; i < m_Points.Count; i++)
            {
                m_Length += Point3D.Distance(m_Points[i].X, m_Points[i].Y, m_Points[i].Z, m_Points[i-1].X, m_Points[i-1].Y, m_Points[i-1].Z);
            }
        }

        /// <summary>
        /// Конструктор - параметрами является набор линий, которые будут объединены в isoline 
        /// </summary>
        /// <param name="alines">линии постоянного уровня Line3D из которых будет формирована Isoline</param>
        /// <param name="avalue">значение Attribute, которым характеризуется Isoline</param>
        public GIsoline(List<Line3D> alines, double avalue, Guid viewId, double radius)
        {
            m_Points = new List<Point3D>();
            m_Value = avalue;
            m_Length = 0;
            ViewerId = viewId;
            m_lines = alines;
            m_decimalDigits = 3;
            m_radius = radius;

            if (alines.Count == 0)
                return;
            // The starting anchor is the middle segment. The loop then moves it to the segment
            // with the smallest Variance, but the random choice below replaces that whenever a
            // label is made.
            int index = alines.Count / 2;
            double min = alines[alines.Count / 2].Variance;
            Point3D normal = alines[alines.Count / 2].Normal;
            m_Points.Add(new Point3D(alines[0].First.X, alines[0].First.Y, alines[0].First.Z));
            int currindex = 0;
            int limit = alines.Count / 5;
            View3D view3D = View3D.GetByGuid(ViewerId);
            m_Length = 0.0;
            // Always 0 here, because m_minLength is still at its default when the constructor
            // runs.
            double tempMinLength = m_minLength/2;
            foreach (Line3D line in alines)
            {
                m_Length += Point3D.Distance(line.First, line.Second);
                Point3D pnt = new Point3D(line.Second.X, line.Second.Y, line.Second.Z);
                m_Points.Add(pnt);
                if (line.Variance < min)
                {
                    index = currindex;
                    normal = alines[currindex].Normal;
                    min = alines[currindex].Variance;
                }
                currindex++;
            }

            // Only lines longer than 0.3 of the model radius get a label, so short closed loops
            // stay unlabelled.
            if (m_Length > 0.3*m_radius)
            {
                if (view3D != null)
                {
                    RandFraction rf = new RandFraction();
                    // Picks a segment index from 0 to Count-1 from the fixed fraction, so the
                    // label sits at the midpoint of that segment.
                    int idx = (int)((alines.Count - 1)*rf.Fraction(alines.Count));
                    index = idx;
                    normal = alines[idx].Normal;
                    Font3D font = view3D.FontManager.GetFont("Arial", 0.0f, true, FontStyle.Regular);
                    m_Label = new Text3D(font, 0.03f, ViewerId);
                    m_Label.Position = Utilities.LinearSum(0.5, 0.5, alines[index].First, alines[index].Second);
                    m_Label.Text = String.Format("{0:F}", avalue);
                    // The text runs along the segment in reverse direction, with its up vector
                    // from MakeNormal of the direction and the quad normal, so it lies flat in the
                    // surface.
                    Point3D n = alines[index].Second - alines[index].First;
                    n = n.Normalize();
                    n = n.Negate();
                    Point3D t = normal.Normalize();
                    Point3D b = Utilities.MakeNormal(n, t);
                    m_Label.SetMatrix(n, b, t);
                    m_Label.Size = (float)(m_Label.Size * m_radius);
                }
            }
        }

        public override void Draw()
        {
            // m_compileList is never set in this class, so Update runs on every draw.
            if(m_compileList == 0)
                Update();

            gl.Color3dv(Color.Coords);
            gl.LineWidth(m_lineWidth);
            ArrayPair pair = new ArrayPair();
            if (m_lineStyle == LineSymbol.Dash)
            {
                gl.Enable(GL_LINE_STIPPLE);
                // A factor of 1 with pattern 0xF0F0 gives 4 pixels on and 4 off along the line.
                gl.LineStipple(1, 0xF0F0);             // 11110000 11110000 etc.

            }
            gl.Begin(GL_LINES);
            for (int j = 0; j < m_lines.Count;j++) 
            {
                Line3D line = m_lines[j];
                
                double first_X = line.Start.X - at.X ;
                double first_Y = line.Start.Y - at.Y ;
                double first_Z = line.Start.Z - at.Z ;

                // Segments that VerifyLine rejects are not drawn, which leaves a gap in the line
                // where the label sits.
                if (m_Label != null && m_showLabel && !m_Label.VerifyLine(line.Start, line.Finish, ref pair))
                {
                }
                else
                {

                    gl.Normal3dv(line.Normal.Coords);
                    gl.Vertex3d(first_X, first_Y, first_Z);

                    double second_X = line.Finish.X - at.X;
                    double second_Y = line.Finish.Y - at.Y;
                    double second_Z = line.Finish.Z - at.Z;

                    gl.Vertex3d(second_X, second_Y, second_Z);
                }
            }
            gl.End();
            // Line width and stipple are reset here because the owner's PushAttrib covers the
            // whole loop of isolines, not each one.
            gl.LineWidth(1);
            if (m_lineStyle == LineSymbol.Dash)
            {
                gl.Disable(GL_LINE_STIPPLE);
            }

            if (m_Label != null && m_showLabel && this.Length > m_minLength) 
            {
                // The text is rebuilt on every draw, so a change to DecimalDigits shows without a
                // rebuild. Example: 2 digits gives the format {0:F2}.
                string format = "{0:F" + m_decimalDigits.ToString() + "}";
                m_Label.Text = String.Format(format, this.Value);
                // Scales the label so that FontSize 14 gives the base factor 0.03 times the model
                // radius.
                m_Label.Size = (float)(0.03 * FontSize * m_radius / 14);
                m_Label.AlignHor = TextAlignHor.Center;
                m_Label.AlignVert = TextAlignVert.Center;
                ColorGL color = new ColorGL(LabelColor);
                m_Label.Color = new Point3D(color.Colors);
                m_Label.SetWorldMinPoint(at);
                m_Label.Draw();
            }
        }

        public override void Dispose()
        {
            // Finished stops a second call from clearing the lists or deleting the GL list again.
            if (Finished)
                return;

            if (m_lines != null)
            {
                m_lines.Clear();
                m_lines = null;
            }
            if (m_Points != null)
            {
                m_Points.Clear();
                m_Points = null;
            }            

            View3D m_view3D = View3D.GetByGuid(ViewerId);
            // The viewer's context has to be current before glDeleteLists, because display lists
            // belong to a GL context.
            m_view3D.RenderingContext.MakeCurrent();
            gl.DeleteLists(m_compileList, 1);
            // free up the rendering context, when done
            wgl.MakeCurrent(0, 0);
            Finished = true;
        }
    }




}
