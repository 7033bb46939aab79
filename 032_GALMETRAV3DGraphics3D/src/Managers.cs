/*
 * Caches reusable rendering resources and provides 2D triangle helpers. ViewFontManager reuses 3D
 * fonts by their parameters and switches between a screen set and a print set of fonts.
 * Visual3DCache stores Object3D instances with the time each was added, and disposes those older
 * than the configured timeout. Triange2D holds three points, keeps their bounding box and tests
 * points by barycentric coordinates. MakePrintFonts must be called before BackToScreenFonts,
 * because the second method only swaps the lists back.
 */
using System;
using System.Collections.Generic;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;
using GALMETRA.V3D.Backbone;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Resources;

namespace GALMETRA.V3D.Graphics3D
{
    public class ViewFontManager
    {
        List<Font3D> m_Fonts = new List<Font3D>();
        List<Font3D> m_PrintFonts = new List<Font3D>();
        List<DirectFont3D> m_directFonts = new List<DirectFont3D>();
        List<DirectFont3D> m_PrintDirectFonts = new List<DirectFont3D>();

        /// <summary>
        /// Searches the cached fonts linearly and returns the first one that matches all four
        /// parameters; otherwise it creates the font and caches it. Depth is compared with exact
        /// float equality, so 1.0f and 1.0000001f give two separate fonts.
        /// </summary>
        public Font3D GetFont(string fontname, float depth, bool solid, System.Drawing.FontStyle fstyle)
        {
            foreach (Font3D font in m_Fonts)
            {
                if (font.FontName.CompareTo(fontname) == 0 && font.Depth == depth &&
                    font.IsSolid == solid && font.Style == fstyle) return font;
            }
            Font3D result = new Font3D(fontname, depth, solid, fstyle);
            m_Fonts.Add(result);
            return result;
        }
        public void MakePrintFonts()
        {
            m_PrintFonts.Clear();
            foreach (Font3D font in m_Fonts)
            {
                m_PrintFonts.Add(font.MakeCopy());
            }
            List<Font3D> temp = m_PrintFonts;
            m_PrintFonts = m_Fonts;
            m_Fonts = temp;
            m_PrintDirectFonts.Clear();
            foreach (DirectFont3D font in m_directFonts)
            {
                m_PrintDirectFonts.Add(font.MakeCopy());
            }
            List<DirectFont3D> temp3 = m_PrintDirectFonts;
            m_PrintDirectFonts = m_directFonts;
            m_directFonts = temp3;
        }
        public void BackToScreenFonts()
        {
            List<Font3D> temp = m_PrintFonts;
            m_PrintFonts = m_Fonts;
            m_Fonts = temp;
            List<DirectFont3D> temp3 = m_PrintDirectFonts;
            m_PrintDirectFonts = m_directFonts;
            m_directFonts = temp3;
        }
        public DirectFont3D GetDirectFont(string fontname, int size, System.Drawing.FontStyle fstyle)
        {
            // The list is cleared first, so it holds at most the most recently requested direct
            // font, and a new instance is built on every call.
            m_directFonts.Clear();
            DirectFont3D font = new DirectFont3D(fontname, size, fstyle);
            m_directFonts.Add(font);
            return font;
        }

    }
    internal class Visual3DCache
    {
        List<KeyValuePair<Object3D, DateTime>> m_objects = new List<KeyValuePair<Object3D, DateTime>>();

        public Object3D GetVisualObject(System.Guid id)
        {
            try
            {
                KeyValuePair<Object3D, DateTime> obj = m_objects.Find(item => (item.Key.ReferenceObject as IIdentifiable).Id == id);
                // A found object is taken out of the cache, so the cache will no longer dispose
                // it; the caller owns it from here.
                if (obj.Key != null) RemoveCache(obj.Key);
                return obj.Key;
            }
            catch (Exception ex)
            {
                View3DLogger.Log(ex, "");
            }
            return null;
        }

        public void VerifyCache()
        {
            try
            {
                // Removes and disposes every entry older than the timeout. For example, with a 5
                // minute timeout, an object added 6 minutes ago gives res of 6 minutes, which is
                // greater than 5, so it is disposed and removed.
                m_objects.RemoveAll(item =>
                {
                    TimeSpan ts = Defaults.GetCacheTimeout();
                    Object3D obj = item.Key;
                    DateTime firstadding = item.Value;
                    TimeSpan res = DateTime.Now - firstadding;
                    if (res > ts) obj.Dispose();
                    return res > ts;
                } );
            }
            catch (Exception ex)
            {
                View3DLogger.Log(ex, "");
            }

        }
        public void RemoveCache(Object3D vobject)
        {
            // Matches by reference, so every entry for the same object is removed. AddCache does
            // not check for duplicates.
            m_objects.RemoveAll(item => ((object)item.Key == (object)vobject));
        }
        public void AddCache(Object3D vobject)
        {
            if (vobject == null) return;
            // Expired entries are swept on each add, so the cache is trimmed without a separate
            // timer.
            VerifyCache();
            m_objects.Add(new KeyValuePair<Object3D, DateTime>(vobject, DateTime.Now));
        }
        public void Clear()
        {
            // Disposes every cached object before the list is dropped.
            for(int i=0;i< m_objects.Count; i++) m_objects[i].Key.Dispose();
            m_objects.Clear();
        }


    }
    public class ZoneColorTemplate
    {
        ColorTemplate m_template;

        public ColorTemplate Template
        {
            get { return m_template; }
        }
    }
    public class Triange2D
    {
        Point2D[] m_points = new Point2D[3];
        Point2D m_minPoint = new Point2D(0, 0), m_maxPoint = new Point2D(0, 0);

        public Point2D MinPoint
        {
            get
            {
                return m_minPoint;
            }
            
        }
        public Point2D MaxPoint
        {
            get
            {
                return m_maxPoint;
            }
        }

        public Point2D[] Points
        {
            get
            {
                return m_points;
            }
        }
        /// <summary>
        /// Recomputes the bounding box from the non-null points. If the first point is null, the
        /// previous box stays unchanged.
        /// </summary>
        public void Update()
        {
            if (Points[0] == null) return;
            m_minPoint.X = Points[0].X;
            m_minPoint.Y = Points[0].Y;
            m_maxPoint.X = Points[0].X;
            m_maxPoint.Y = Points[0].Y;
            for (int i = 0; i < 3; i++)
            {
                if (Points[i] == null) continue;
                if (Points[i].X < m_minPoint.X) m_minPoint.X = Points[i].X;
                if (Points[i].Y < m_minPoint.Y) m_minPoint.Y = Points[i].Y;
                if (Points[i].X > m_maxPoint.X) m_maxPoint.X = Points[i].X;
                if (Points[i].Y > m_maxPoint.Y) m_maxPoint.Y = Points[i].Y;
            }
        }
        /// <summary>
        /// Solves for barycentric coordinates. det is zero for collinear points, and such a
        /// triangle contains nothing. Points on an edge count as inside. Example: for points (0,0),
        /// (1,0), (0,1) and query (0.25,0.25), det = 1, c0 = 0.5, c1 = 0.25 and c2 = 0.25, so the
        /// result is true.
        /// </summary>
        public bool Contains(double ax, double ay)
        {
            double det = (Points[1].Y - Points[2].Y) * (Points[0].X - Points[2].X) +
                         (Points[2].X - Points[1].X) * (Points[0].Y - Points[2].Y);
            if (det == 0) return false;
            double c0 = ((Points[1].Y - Points[2].Y) * (ax - Points[2].X) +
                         (Points[2].X - Points[1].X) * (ay - Points[2].Y)) / det;
            double c1 = ((Points[2].Y - Points[0].Y) * (ax - Points[2].X) +
                         (Points[0].X - Points[2].X) * (ay - Points[2].Y)) / det;
            double c2 = 1 - c0 - c1;
            return (c0 >= 0) && (c0 <= 1) &&
                   (c1 >= 0) && (c1 <= 1) &&
                   (c2 >= 0) && (c2 <= 1);
        }
        /// <summary>
        /// Same test as the overload above, but it also returns the coordinates, even when the
        /// point lies outside. When det is zero, the ref values are left untouched.
        /// </summary>
        public bool Contains(double ax, double ay, ref double coord0, ref double coord1, ref double coord2)
        {
            double det = (Points[1].Y - Points[2].Y) * (Points[0].X - Points[2].X) +
                         (Points[2].X - Points[1].X) * (Points[0].Y - Points[2].Y);
            if (det == 0) return false;
            double c0 = ((Points[1].Y - Points[2].Y) * (ax - Points[2].X) +
                         (Points[2].X - Points[1].X) * (ay - Points[2].Y)) / det;
            double c1 = ((Points[2].Y - Points[0].Y) * (ax - Points[2].X) +
                         (Points[0].X - Points[2].X) * (ay - Points[2].Y)) / det;
            double c2 = 1 - c0 - c1;
            coord0 = c0;
            coord1 = c1;
            coord2 = c2;
            return (c0 >= 0) && (c0 <= 1) &&
                   (c1 >= 0) && (c1 <= 1) &&
                   (c2 >= 0) && (c2 <= 1);
        }
    }
    public class ZTreeTriangles
    {
        public const int MaxTrianglesCount = 10;
        double m_xCoord, m_yCoord, m_dxCoord, m_dyCoord;

        List<Triange2D> m_tries;
        ZTreeTriangles m_link00, m_link01, m_link10, m_link11;

        public void Divide(List<Triange2D> tries)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
            System.Drawing.RectangleF rectF = rect;
            System.Drawing.Rectangle r2 = new System.Drawing.Rectangle();
            System.Drawing.RectangleF r2F = r2;
            bool ok = rectF.IntersectsWith(r2F);

        }
    }
}
