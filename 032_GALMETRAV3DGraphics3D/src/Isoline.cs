/*
 * Holds one contour line of constant value as a polyline, compiles it into an OpenGL display list
 * and draws it with optional text labels. Both constructors store the points and the path length.
 * The constructor that takes Line3D segments also places a main label on the inner segment with
 * the lowest Variance, plus repeating labels spaced along the path. Update compiles the points,
 * offset by WorldMinPoint, into the display list and passes that offset to the labels. Draw
 * compiles on first use, then draws the line and labels, and Dispose deletes the list through the
 * owning view's rendering context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OpenGL;
using GALMETRA.V3D.Business.Model;
using System.Drawing;

namespace GALMETRA.V3D.Graphics3D
{
    class Isoline : Generic3D
    {
        /// <summary>
        /// Sets the spacing of repeated labels: separation = max(length / 3 * 0.95, interval). For
        /// a length of 100 and an interval of 10, separation is about 31.67, giving labels past
        /// 31.67, 63.33 and 95.0. With an interval of 50, separation is 50 and only the point past
        /// 50 gets a label, because the running length never exceeds 100.
        /// </summary>
        const double m_NumberOfLabelsPerIsoline = 3.0;
        double m_Value;
        public double Value
        {
            get { return m_Value; }
        }
        List<Vertex> m_Points;
        double m_Length;
        public double Length
        {
            get { return m_Length; }
        }
        /// <summary>
        /// Display list name. A value of 0 means no list has been generated yet, and Update and
        /// Draw check for it.
        /// </summary>
        uint m_compileList;
        Text3D m_Label;
        public Text3D Label
        {
            get { return m_Label; }
            set { m_Label = value; }
        }

        /// <summary>
        /// Repeated labels placed along the path. When this list is not empty, Draw draws these
        /// instead of m_Label.
        /// </summary>
        List<Text3D> m_Labels = new List<Text3D>();

        double m_minLength; // as minimal length of Isoline to be labeled
        public double MinLengthToShowLabel { get { return m_minLength; } set { m_minLength = value; } }
        /// <summary>
        /// Labels are created only when the isoline's value is above this value, or when this value
        /// is 0.
        /// </summary>
        double m_clipValue;
        public double ClipValue { get { return m_clipValue; } set { m_clipValue = value; } }
        /// <summary>
        /// Independent of the local showLabel used during construction. Draw needs this flag true,
        /// m_Label set and Length above m_minLength before it draws any label.
        /// </summary>
        bool m_showLabel;
        public bool ShowLabel { get { return m_showLabel; } set { m_showLabel = value; } }

        int m_lineWidth;
        /// <summary>
        /// False makes Draw enable line stippling.
        /// </summary>
        bool m_lineStyle; // solid or dot
        public int LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }
        public bool LineStyle { get { return m_lineStyle; } set { m_lineStyle = value; } }
        string m_labelFormat;
        public string LabelFormat { get { return m_labelFormat; } set { m_labelFormat = value; } }

        /// <summary>
        /// Set only by the segment constructor. UpdateLabels iterates over it.
        /// </summary>
        List<Line3D> m_lines;

        public Isoline(List<Vertex> apoints, double avalue)
        {
            m_Points = new List<Vertex>();
            foreach (Vertex item in apoints)
            {
                Vertex point = new Vertex(item.X, item.Y, item.Z);
                m_Points.Add(point);
            }
            m_Value = avalue;

            // Sums the distances between consecutive points. Fewer than two points leaves the
            // length at 0.
            m_Length = 0.0;
            for (int i = 1; i < m_Points.Count; i++)
            {
                m_Length += Point3D.Distance(m_Points[i].X, m_Points[i].Y, m_Points[i].Z,
                                             m_Points[i - 1].X, m_Points[i - 1].Y, m_Points[i - 1].Z);
            }
        }

        /// <summary>
        /// Does not set m_showLabel, so labels stay hidden in Draw until ShowLabel is set.
        /// </summary>
        public Isoline(List<Line3D> alines, double avalue, Guid viewId, double labelInterval, double clipValue)
        {
            m_Points = new List<Vertex>();
            m_Value = avalue;
            m_Length = 0.0;
            ViewerId = viewId;
            m_lines = alines;
            m_minLength = labelInterval;
            m_clipValue = clipValue;
            bool showLabel = avalue > clipValue || clipValue == 0;

            // An empty list leaves the length at 0, with no points and no labels. Update then
            // compiles an empty strip.
            if (alines.Count == 0)
                return;

            foreach (Line3D item in alines)
                m_Length += Point3D.Distance(item.First, item.Second);

            double separation = Math.Max(m_Length / m_NumberOfLabelsPerIsoline * 0.95, labelInterval);
            // Label search starts from the middle segment and its Variance.
            int longestSegmentIdx = alines.Count / 2;
            double currentMaxSegmentVariance = alines[alines.Count / 2].Variance;
            Point3D normal = alines[alines.Count / 2].Normal;

            // The strip is built from the first segment's start and each segment's end. The drawn
            // line follows the segments only when each one starts where the previous one ended.
            m_Points.Add(new Vertex(alines[0].First.X, alines[0].First.Y, alines[0].First.Z));

            int idx = 0;
            // Keeps the chosen segment away from both ends. For 10 segments, cornerSize is 2 and
            // only indices 3 to 7 can be chosen.
            int cornerSize = alines.Count / 5;

            View3D thisView = View3D.GetByGuid(ViewerId);

            double curLength = 0;
            double nextLabelLength = separation;
            foreach (Line3D item in alines)
            {
                curLength += Point3D.Distance(item.First, item.Second);
                // A label goes at the start of the segment whose running length first passes the
                // threshold. The threshold then advances by one separation, so a segment gets at
                // most one label.
                if (showLabel && separation > 0f && curLength > nextLabelLength && thisView != null)
                {
                    Font3D font = thisView.FontManager.GetFont("Arial", 0.0f, true, System.Drawing.FontStyle.Regular);
                    Text3D text = new Text3D(font, 0.03f, ViewerId);
                    text.Position = item.First;
                    text.Text = String.Format("{0:F}", avalue);
                    // Orients the label with the segment direction u, the segment normal n and the
                    // result v of VectMultiply(u, n).
                    Point3D u = item.Second - item.First;
                    u = u.Normalize();
                    Point3D n = item.Normal.Normalize();
                    Point3D v = Point3D.VectMultiply(u, n);
                    text.SetMatrix(u, v, n);
                    m_Labels.Add(text);
                    nextLabelLength += separation;
                }

                Vertex vertex = new Vertex(item.Second.X, item.Second.Y, item.Second.Z);
                m_Points.Add(vertex);

                // Picks the lowest Variance among the inner segments. The strict comparison keeps
                // the earliest segment on ties, and the middle segment stays chosen if none is
                // lower.
                if (item.Variance < currentMaxSegmentVariance && idx > cornerSize && idx < (alines.Count - cornerSize))
                {
                    longestSegmentIdx = idx;
                    normal = alines[idx].Normal;
                    currentMaxSegmentVariance = alines[idx].Variance;
                }
                idx++;
            }

            // The main label is created only when the path is longer than labelInterval and the
            // view exists.
            if (showLabel && m_Length > labelInterval)
            {
                if (thisView != null)
                {
                    Font3D font = thisView.FontManager.GetFont("Arial", 0.0f, true, System.Drawing.FontStyle.Regular);
                    m_Label = new Text3D(font, 0.03f, ViewerId);
                    m_Label.Position = alines[longestSegmentIdx].First;
                    m_Label.Text = String.Format("{0:F}", avalue);
                    Point3D u = alines[longestSegmentIdx].Second - alines[longestSegmentIdx].First;
                    u = u.Normalize();
                    Point3D n = normal.Normalize();
                    Point3D v = Point3D.VectMultiply(u, n);
                    m_Label.SetMatrix(u, v, n);
                }
            }
        }

        /// <summary>
        /// Appends to m_Labels without clearing it, so each call adds another set. Unlike the
        /// constructor, it negates the segment normal and gives each label WorldMinPoint.
        /// </summary>
        public void UpdateLabels()
        {
            // A minimum length of 0 turns repeated labels off.
            if (m_minLength == 0 || m_Length < m_minLength)
                return;

            double separation = Math.Max(m_Length / m_NumberOfLabelsPerIsoline * 0.95, m_minLength);

            View3D thisView = View3D.GetByGuid(ViewerId);

            bool showLabel = m_Value > m_clipValue || m_clipValue == 0;

            double curLength = 0;
            double nextLabelLength = separation;
            foreach (Line3D item in m_lines)
            {
                curLength += Point3D.Distance(item.First, item.Second);
                if (showLabel && curLength > nextLabelLength && thisView != null)
                {
                    Font3D font = thisView.FontManager.GetFont("Arial", 0.0f, true, System.Drawing.FontStyle.Regular);
                    Text3D text = new Text3D(font, 0.03f, ViewerId);
                    text.Position = item.First;
                    text.Text = String.Format("{0:F}", m_Value);
                    Point3D u = item.Second - item.First;
                    u = u.Normalize();
                    Point3D n = item.Normal.Normalize();
                    n = n.Negate();
                    Point3D v = Point3D.VectMultiply(u, n);
                    text.SetMatrix(u, v, n);
                    text.SetWorldMinPoint(WorldMinPoint);
                    m_Labels.Add(text);
                    nextLabelLength += separation;
                }
            }
        }

        public override void Update()
        {
            // The list name is generated once and then reused, with each call recompiling its
            // contents.
            if (m_compileList == 0)
                m_compileList = OpenGL.gl.GenLists(1);

            OpenGL.gl.NewList(m_compileList, OpenGL.gl.COMPILE);
            OpenGL.gl.Begin(OpenGL.gl.LINE_STRIP);
            foreach (Vertex vertex in m_Points)
            {
                // Vertices are shifted by WorldMinPoint. If WorldMinPoint is null, the compiled
                // strip is empty.
                if (WorldMinPoint != null)
                    OpenGL.gl.Vertex3d(vertex.X - WorldMinPoint.X, vertex.Y - WorldMinPoint.Y, vertex.Z - WorldMinPoint.Z);
            }
            OpenGL.gl.End();
            OpenGL.gl.EndList();

            // Labels get the same offset so they stay aligned with the compiled line.
            if (WorldMinPoint != null)
            {
                if (m_Label != null)
                    m_Label.SetWorldMinPoint(WorldMinPoint);

                for (int i = 0; i < m_Labels.Count; i++)
                    m_Labels[i].SetWorldMinPoint(WorldMinPoint);
            }
        }

        public override void Draw()
        {
            if (m_compileList == 0)
                Update();

            OpenGL.gl.Color3dv(Color.Coords);

            OpenGL.gl.LineWidth(m_lineWidth);
            // Line stipple with repeat factor 1 and mask 0xFF00 is used when LineStyle is false.
            if (!m_lineStyle)
            {
                OpenGL.gl.Enable((int)OpenGL.Enable.LineStipple);
                OpenGL.gl.LineStipple(1, (ushort)0xFF00);
            }
            OpenGL.gl.CallList(m_compileList);
            // Stippling is disabled and the width reset to 1 after every draw, so later drawing
            // keeps the default line state.
            OpenGL.gl.Disable((int)OpenGL.Enable.LineStipple);
            OpenGL.gl.LineWidth(1.0f);


            if (m_Label != null && m_showLabel && Length > m_minLength)
            {
                if (m_Labels.Count > 0)
                {
                    foreach (Text3D label in m_Labels)
                    {
                        // Copies size and colour from m_Label. The text is reformatted on each
                        // draw with m_labelFormat, replacing the "{0:F}" text set at construction.
                        label.Size = m_Label.Size;
                        label.Color = m_Label.Color;
                        label.Text = Value.ToString(m_labelFormat);
                        label.AlignHor = TextAlignHor.Center;
                        label.AlignVert = TextAlignVert.Bottom;
                        label.Draw();
                    }
                }
                else
                {
                    m_Label.Text = Value.ToString(m_labelFormat);
                    m_Label.AlignHor = TextAlignHor.Center;
                    m_Label.Draw();
                }
            }
        }

        public override void Dispose()
        {
            // The Finished flag makes repeated calls do nothing.
            if (Finished)
                return;
            if (m_Labels != null)
            {
                m_Labels.Clear();
                m_Labels = null;
            }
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

            // The display list can be deleted only while the view's rendering context is current,
            // and wgl.MakeCurrent(0, 0) releases the context afterwards. If the view is not found,
            // the list is not deleted.
            View3D v = GALMETRA.V3D.Graphics3D.View3D.GetByGuid(ViewerId);
            if (v != null)
            {
                v.RenderingContext.MakeCurrent();
                OpenGL.gl.DeleteLists(m_compileList, 1);
                OpenGL.wgl.MakeCurrent(0, 0);
            }

            Finished = true;
        }
    }
}
