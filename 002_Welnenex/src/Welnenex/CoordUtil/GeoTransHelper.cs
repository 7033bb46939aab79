/*
 * Builds MapObjects geographic transformations between two coordinate systems and attaches them to
 * map layers. Each coordinate system, projected or geographic, is reduced to the integer type of
 * its datum. The pair of datum codes is looked up in the GeoTransformationManager given to Init,
 * which also reports whether the match was stored forward or swapped. CreateGeoTransObject turns
 * that id and direction into a GeoTransformation. Init must run first, and failures are mostly
 * caught and returned as false, null, -1 or an empty string.
 */
using ESRI.MapObjects2.Core;
using System;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
    public class GeoTransHelper
    {
        /// <summary>
        /// Stays null until Init; while it is, every lookup through it throws inside a try and
        /// comes back as null.
        /// </summary>
        GeoTransformationManager m_geoTransManager = null;

        public void Init(GeoTransformationManager geoTransManager)
        {
            m_geoTransManager = geoTransManager;
        }

        /// <summary>
        /// Uses the layer's own CoordinateSystem as the source. Returns false, leaving
        /// GeographicTransformation unassigned, when lyrMap is not a MapLayer, no transformation
        /// matches, or any step throws.
        /// </summary>
        public bool ConfigGeoTransForMapLayer(object lyrMap, object csTo)
        {
            bool bReturn = false;
            GeoTransformation geoTrans = null;
            MapLayer maplayer = lyrMap as MapLayer;

            if (maplayer == null)
            {
                return false;
            }

            try
            {
                geoTrans = CreateGeoTransForTransformation(maplayer.CoordinateSystem, csTo);
                if (geoTrans != null)
                {
                    maplayer.GeographicTransformation = geoTrans;
                    bReturn = true;
                }
            }
            catch
            {
            }

            return bReturn;
        }

        /// <summary>
        /// A datum code of -1 means that coordinate system could not be read, so the lookup is
        /// skipped. The result is null then, when nothing matches in either direction, or on any
        /// exception.
        /// </summary>
        public GeoTransformation CreateNewGeoTransForTransformation(object csFrom, object csTo)
        {
            GeoTransformation geoTransReturn = null;

            int nDatumFrom = -1, nDatumTo = -1;
            int nGeoTransId = -1;
            bool bForward;

            try
            {
                nDatumFrom = GetDatumIDForCoord(csFrom);
                nDatumTo = GetDatumIDForCoord(csTo);

                if ((nDatumFrom >= 0) && (nDatumTo >= 0))
                {
                    // bForward is true when the id was stored as from-to, and false when only the
                    // swapped pair matched.
                    nGeoTransId = m_geoTransManager.SearchForGeoTransformationId(nDatumFrom, nDatumTo, out bForward);
                    if (nGeoTransId >= 0)
                    {
                        geoTransReturn = CreateGeoTransObject(nGeoTransId, bForward);
                    }
                }
            }
            catch
            {
            }
            return geoTransReturn;
        }

        public GeoTransformation CreateGeoTransForTransformation(object csFrom, object csTo)
        {
            GeoTransformation geoTransReturn = null;

            int nDatumFrom = -1, nDatumTo = -1;
            int nGeoTransId = -1;
            bool bForward;
            try
            {
                nDatumFrom = GetDatumIDForCoord(csFrom);
                nDatumTo = GetDatumIDForCoord(csTo);

                if ((nDatumFrom >= 0) && (nDatumTo >= 0))
                {
                    nGeoTransId = m_geoTransManager.SearchForGeoTransformationId(nDatumFrom, nDatumTo, out bForward);
                    if (nGeoTransId >= 0)
                    {
                        geoTransReturn = CreateGeoTransObject(nGeoTransId, bForward);
                    }                   
                }
            }
            catch
            {
            }
            return geoTransReturn;
        }

        /// <summary>
        /// A ProjCoordSys is reduced to its underlying GeoCoordSys. Any other object, including
        /// null, leaves objGCS null, so the Datum access throws and -1 is returned.
        /// </summary>
        public int GetDatumIDForCoord(object coord)
        {
            int nReturn = -1;
            ProjCoordSys objPCS = null;
            GeoCoordSys objGCS = null;
            try
            {
                objPCS = coord as ProjCoordSys;

                if (objPCS == null)
                {
                    objGCS = coord as GeoCoordSys;
                }
                else
                {
                    objGCS = objPCS.GeoCoordSys;
                }

                // This integer is the key compared against the datum fields of GeoTransInfo
                // records.
                nReturn = (int)objGCS.Datum.Type;
            }
            catch
            {
            }
            return nReturn;
        }

        public string GetDatumNameForCoord(object coord)
        {
            string sReturn = "";
            ProjCoordSys objPCS = null;
            GeoCoordSys objGCS = null;
            try
            {
                objPCS = coord as ProjCoordSys;

                if (objPCS == null)
                {
                    objGCS = coord as GeoCoordSys;
                }
                else
                {
                    objGCS = objPCS.GeoCoordSys;
                }

                // Determine the geodetic datum associated with the predefined GeoCoordSys object.

                sReturn = objGCS.Datum.Name;
            }
            catch
            {
            }
            return sReturn;
        }

        /// <summary>
        /// Returns the projected system's own name for a ProjCoordSys, otherwise the GeoCoordSys
        /// name. A null or unsupported argument throws inside the try and yields an empty string.
        /// </summary>
        public string GetCoordNameForCoord(object coord)
        {
            string sReturn = "";
            ProjCoordSys objPCS = null;
            try
            {
                objPCS = coord as ProjCoordSys;

                if (objPCS == null)
                {
                    sReturn = (coord as GeoCoordSys).Name;
                }
                else
                {
                    GeoCoordSys objGCS = objPCS.GeoCoordSys;
                    sReturn = objPCS.Name;
                }
            }
            catch
            {
            }
            return sReturn;
        }

        /// <summary>
        /// The id is cast straight to the GeographicTransformationConstants enum, so it must be a
        /// value that enum accepts. Null is returned if construction or assignment throws.
        /// </summary>
        public GeoTransformation CreateGeoTransObject(int id, bool bForward)
        {
            GeoTransformation gtReturn = null;
            try
            {
                gtReturn = new GeoTransformation();
                gtReturn.Type = (GeographicTransformationConstants)id;
                gtReturn.Direction = bForward ? DirectionConstants.moDirection_Forward : DirectionConstants.moDirection_Reverse;
            }
            catch
            {
            }
            return gtReturn;
        }

        /// <summary>
        /// The first argument supplies Type and Direction, the second SecondType and
        /// SecondDirection. Returns 0 and sets geoTransRef on success. A null or
        /// non-GeoTransformation argument instead shows a message box, returns -1 and leaves
        /// geoTransRef unchanged.
        /// </summary>
        public int CreateGeoTransObject2Stages(ref object geoTransRef, object geoTrans1, object geoTrans2)
        {
            GeoTransformation geoTransReturn = null;

            GeoTransformation firstGeoTrans = null;
            GeoTransformation secondGeoTrans = null;

            firstGeoTrans = geoTrans1 as GeoTransformation;
            secondGeoTrans = geoTrans2 as GeoTransformation;

            try
            {
                geoTransReturn = new GeoTransformation();
                geoTransReturn.Type = firstGeoTrans.Type;
                geoTransReturn.Direction = firstGeoTrans.Direction;
                geoTransReturn.SecondType = secondGeoTrans.Type;
                geoTransReturn.SecondDirection = secondGeoTrans.Direction;

            }
            catch (Exception e)
            {
                MessageBox.Show("Can not merge geotransformation\r\n" + e.Message);
                return -1;
            }

            geoTransRef = geoTransReturn;
            return 0;
        }
    }
}
