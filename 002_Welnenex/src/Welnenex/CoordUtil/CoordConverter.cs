/*
 * Reprojects MapObjects shapes from a source coordinate system to a geographic or projected
 * target, one shape or an array at a time. When no transformation is supplied, the project helper
 * is asked first and the system helper second, so Init must supply both helpers before use. Each
 * shape goes through the target system's Transform method with the chosen transformation.
 * Exceptions raised during the transform steps are caught and reported as a false result.
 */
using System;
using ESRI.MapObjects2.Core;
using GALMETRA.Common;

namespace Welnenex.CoordUtil
{
    public class CoordConverter
    {
        GeoTransHelper m_geoTransHelper = null;
        GeoTransHelper m_projectGeoTransHelper = null;

        public void Init(GeoTransHelper geoTransHelper, GeoTransHelper projectGeoTransHelper)
        {
            m_geoTransHelper = geoTransHelper;
            m_projectGeoTransHelper = projectGeoTransHelper;
        }

        public bool TransformShape(object csFrom, object csTo, object objShapeFrom, ref object objShapeTo)
        {
            bool bTransformed = false;
            GeoTransformation geoTrans = null;

            // Null arguments return false before objShapeTo is touched, so the caller's value is
            // left as it was.
            if (csFrom == null || csTo == null || objShapeFrom == null)
            {
                return false;
            }

            // From here on, any failure leaves objShapeTo null.
            objShapeTo = null;
            try
            {
                // A transformation from the project helper takes precedence; the system helper is
                // asked only when the project helper gives null.
                geoTrans = m_projectGeoTransHelper.CreateGeoTransForTransformation(csFrom, csTo);
                if (geoTrans == null)
                {
                    geoTrans = m_geoTransHelper.CreateGeoTransForTransformation(csFrom, csTo);
                }

                GeoCoordSys geoCSTo = csTo as GeoCoordSys;
                ProjCoordSys projCSTo = csTo as ProjCoordSys;

                // The target type decides which Transform is called. A target that is neither
                // geographic nor projected returns false with a null shape.
                if (geoCSTo != null)
                {
                    objShapeTo = (geoCSTo as IMoGeoCoordSys).Transform(csFrom, objShapeFrom, null, geoTrans);

                    bTransformed = true;
                }
                else if (projCSTo != null)
                {
                    objShapeTo = (projCSTo as IMoProjCoordSys).Transform(csFrom, objShapeFrom, null, geoTrans);

                    bTransformed = true;
                }
            }
            catch
            {
            }

            return bTransformed;
        }

        public bool TransformShape(object csFrom, object csTo, GeoTransformation geoTrans, object objShapeFrom, ref object objShapeTo)
        {
            bool bTransformed = false;

            if (csFrom == null || csTo == null || objShapeFrom == null)
            {
                return false;
            }

            objShapeTo = null;
            try
            {
                GeoCoordSys geoCSTo = csTo as GeoCoordSys;
                ProjCoordSys projCSTo = csTo as ProjCoordSys;
                // Text for the verbose log only; it holds the transformation type name, or a fixed
                // phrase when none was given.
                string geoTransInfo = "no geotransformation";
                if (geoTrans != null)
                {
                    geoTransInfo = geoTrans.Type.ToString();
                }

                if (geoCSTo != null)
                {
                    Logger.LogVerbose(String.Format("Transforming shape to {0} using {1}", geoCSTo.Name, geoTransInfo));
                    objShapeTo = (geoCSTo as IMoGeoCoordSys).Transform(csFrom, objShapeFrom, null, geoTrans);

                    bTransformed = true;
                }
                else if (projCSTo != null)
                {
                    Logger.LogVerbose(String.Format("Transforming shape to {0} using {1}", projCSTo.Name, geoTransInfo));
                    objShapeTo = (projCSTo as IMoProjCoordSys).Transform(csFrom, objShapeFrom, null, geoTrans);

                    bTransformed = true;
                }
            }
            catch
            {
            }

            return bTransformed;
        }

        public bool TransformShapes(object csFrom, object csTo, GeoTransformation geoTrans, object[] objShapesFrom, ref object[] objShapesTo)
        {
            bool bAllTransformed = false;

            if (csFrom == null || csTo == null || objShapesFrom == null)
            {
                return false;
            }

            int n = objShapesFrom.Length;
            // The output array is sized before the loop. If a Transform throws partway, earlier
            // entries stay filled, later ones stay null, and the result is false.
            objShapesTo = new object[n];

            try
            {
                GeoCoordSys geoCSTo = csTo as GeoCoordSys;
                ProjCoordSys projCSTo = csTo as ProjCoordSys;
                string geoTransInfo = "no geotransformation";
                if (geoTrans != null)
                {
                    // The log shows the type name followed by its numeric value in parentheses.
                    geoTransInfo = string.Format("{0} ({1})", geoTrans.Type.ToString(), (int)(geoTrans.Type));
                }

                if (geoCSTo != null)
                {
                    Logger.LogVerbose(String.Format("Transforming shapes to {0} using {1}", geoCSTo.Name, geoTransInfo));
                    for (int i = 0; i < n; i++)
                    {
                        objShapesTo[i] = (geoCSTo as IMoGeoCoordSys).Transform(csFrom, objShapesFrom[i], null, geoTrans);
                    }

                    bAllTransformed = true;
                }
                else if (projCSTo != null)
                {
                    Logger.LogVerbose(String.Format("Transforming shapes to {0} using {1}", projCSTo.Name, geoTransInfo));
                    for (int i = 0; i < n; i++)
                    {
                        objShapesTo[i] = (projCSTo as IMoProjCoordSys).Transform(csFrom, objShapesFrom[i], null, geoTrans);
                    }

                    bAllTransformed = true;
                }

                // The datum IDs and names are logged only after the shapes are done. An exception
                // here is logged but leaves an already-true result unchanged.
                int datumFrom = m_geoTransHelper.GetDatumIDForCoord(csFrom);
                int datumTo = m_geoTransHelper.GetDatumIDForCoord(csTo);
                string datumNameFrom = m_geoTransHelper.GetDatumNameForCoord(csFrom);
                string datumNameTo = m_geoTransHelper.GetDatumNameForCoord(csTo);
                Logger.LogVerbose(String.Format("\tFrom datum {0} ({1}) to {2} ({3})", datumFrom, datumNameFrom, datumTo, datumNameTo));
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

            return bAllTransformed;
        }

        public bool TransformShapes(object csFrom, object csTo, object[] objShapesFrom, ref object[] objShapesTo)
        {
            // The fallback order is the same as in the single-shape overload: project helper
            // first, then system helper.
            GeoTransformation geoTrans = m_projectGeoTransHelper.CreateGeoTransForTransformation(csFrom, csTo);
            if (geoTrans == null)
            {
                geoTrans = m_geoTransHelper.CreateGeoTransForTransformation(csFrom, csTo);
            }

            return TransformShapes(csFrom, csTo, geoTrans, objShapesFrom, ref objShapesTo);
        }
    }
}
