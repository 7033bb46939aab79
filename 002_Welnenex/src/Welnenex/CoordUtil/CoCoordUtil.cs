/*
 * Implements ICoordUtil by pairing two parallel sets of storage, transformation manager and
 * helper, one for the system file and one for the project file, and passing most calls on to them
 * or to modal dialogs. The constructor's Init calls must run in order: storages feed managers,
 * managers feed helpers, and both helpers feed the shape converter.
 * CreateGeoTransForTransformation finds a geographic transformation between two coordinate
 * systems. It tries a one-entry cache keyed by datum IDs, then stored defaults, then a selection
 * dialog, then two-stage chains through enumerated intermediate systems, and finally the dialog
 * again. A choice made in the dialog is written to the project file.
 */
using System;
using System.Collections.Generic;
using ESRI.MapObjects2.Core;
using GALMETRA.Common;

namespace Welnenex.CoordUtil
{
    public class CoCoordUtil : ICoordUtil
    {
        public SysStorage m_sysStorage = new SysStorage();
        SysStorage m_projectStorage = new SysStorage();
        EnumConstants m_enum = new EnumConstants();
        ProjCoordConfigController m_projCoordController = new ProjCoordConfigController();
        GeoTransformationManager m_GeoTransManager = new GeoTransformationManager();
        GeoTransformationManager m_projectGeoTransManager = new GeoTransformationManager();
        ObjectNameHelper m_objNameHelper = new ObjectNameHelper();
        public GeoTransHelper m_geoTransHelper = new GeoTransHelper();
        GeoTransHelper m_projectGeoTransHelper = new GeoTransHelper();
        CoordConverter m_converter = new CoordConverter();
        PredefinedCoordManager m_predefinedCoord = new PredefinedCoordManager();
        /// <summary>
        /// Datum IDs of the last pair resolved by CreateGeoTransForTransformation; with
        /// m_geoTransMostRecent they form a one-entry cache. Both start at 0 and are set back to 0
        /// whenever ProjectFile is assigned.
        /// </summary>
        int m_iMostRecentDatumFrom;
        int m_iMostRecentDatumTo;
        /// <summary>
        /// Cached transformation for that datum pair. It is stored as a clone and handed out as
        /// clones, but the reverse-direction branch rewrites this object in place.
        /// </summary>
        GeoTransformation m_geoTransMostRecent = new GeoTransformation();

        /// <summary>
        /// Each manager is bound to its own storage before the helpers receive the managers, and
        /// the converter gets both helpers last, so the system set and the project set stay
        /// separate.
        /// </summary>
        public CoCoordUtil()
        {
            m_GeoTransManager.Init(m_sysStorage);
            m_projectGeoTransManager.Init(m_projectStorage);

            m_objNameHelper.Init(m_enum);
            m_geoTransHelper.Init(m_GeoTransManager);
            m_projectGeoTransHelper.Init(m_projectGeoTransManager);

            m_converter.Init(m_geoTransHelper, m_projectGeoTransHelper);
            m_predefinedCoord.Init(m_enum);
        }

        public string SystemFile
        {
            get
            {
                return m_sysStorage.SystemFile;
            }
            // The file is loaded before UpdateData, so the manager bound to this storage in the
            // constructor refreshes after the new data is in place.
            set
            {
                m_sysStorage.SystemFile = value;
                m_sysStorage.LoadData();
                m_GeoTransManager.UpdateData();
            }
        }

        public string ProjectFile
        {
            get
            {
                return m_projectStorage.SystemFile;
            }
            set
            {
                m_projectStorage.SystemFile = value;
                m_projectStorage.LoadData();
                // Clears the remembered datum pair, so a transformation cached under the previous
                // project file is no longer matched by its datum IDs.
                m_iMostRecentDatumFrom = 0;
                m_iMostRecentDatumTo = 0;
                m_projectGeoTransManager.UpdateData();
            }
        }

        public void NewProjCoord(out int id)
        {
            id = 0;
        }

        public void ModifyProjCoord(int id)
        {
            m_projCoordController.ModifyProjCoord(id);
        }

        public bool EditCoord()
        {
            bool bConfigChanged = false;

            FormEditCoord form = new FormEditCoord();
            form.Init(m_sysStorage);

            // Reports true only when the dialog is closed with OK; any other result leaves the
            // method returning false.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                bConfigChanged = true;
            }

            return bConfigChanged;
        }

        public bool ConfigGeoTransformation()
        {
            bool bConfigChanged = false;

            FormConfigGeoTransformation form = new FormConfigGeoTransformation();
            form.Init(m_sysStorage, m_enum, m_objNameHelper);
            // On OK the system manager is refreshed from storage before true is returned; on any
            // other result nothing is reloaded.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_GeoTransManager.UpdateData();
                bConfigChanged = true;
            }

            return bConfigChanged;
        }

        public bool ConfigGeoTransForMapLayer(object lyrMap, object csTo)
        {
            return m_geoTransHelper.ConfigGeoTransForMapLayer(lyrMap, csTo);
        }

        /// <summary>
        /// Returns 0 when the result comes from the cache or a stored default, the chosen ID when
        /// the dialog supplies one, -2 when the dialog is cancelled, and otherwise the code from
        /// the two-stage builder or the final dialog. objGeoTrans receives the transformation.
        /// </summary>
        public int CreateGeoTransForTransformation(object csFrom, object csTo, ref object objGeoTrans)
        {
            int datumFrom = m_geoTransHelper.GetDatumIDForCoord(csFrom);
            int datumTo = m_geoTransHelper.GetDatumIDForCoord(csTo);

            // Same datum pair as last time: the cached transformation is handed out as a fresh
            // copy, so callers cannot change the cache through it.
            if (datumFrom == m_iMostRecentDatumFrom && datumTo == m_iMostRecentDatumTo)
            {
                objGeoTrans = CloneGeoTransformation(m_geoTransMostRecent);
                return 0;
            }

            // The request is the reverse of the cached pair. The cache is inverted in place and
            // its datum IDs are swapped, so a repeat of this request then takes the first branch.
            if (datumTo == m_iMostRecentDatumFrom && datumFrom == m_iMostRecentDatumTo)
            {
                GeographicTransformationConstants typeBack = m_geoTransMostRecent.Type;
                DirectionConstants directionBack = m_geoTransMostRecent.Direction;
                GeographicTransformationConstants typeSecondBack = m_geoTransMostRecent.SecondType;
                DirectionConstants directionSecondBack = m_geoTransMostRecent.SecondDirection;

                m_iMostRecentDatumFrom = datumFrom;
                m_iMostRecentDatumTo = datumTo;

                // A second stage is present when its numeric type is positive. Inverting a chain
                // swaps the stage order and flips each direction: cached T1 forward then T2
                // forward becomes T2 reverse then T1 reverse.
                if ((int)m_geoTransMostRecent.SecondType > 0)
                {
                    m_geoTransMostRecent.Type = typeSecondBack;
                    m_geoTransMostRecent.SecondType = typeBack;

                    if (directionSecondBack == DirectionConstants.moDirection_Forward)
                    {
                        m_geoTransMostRecent.Direction = DirectionConstants.moDirection_Reverse;
                    }
                    else
                    {
                        m_geoTransMostRecent.Direction = DirectionConstants.moDirection_Forward;
                    }

                    if (directionBack == DirectionConstants.moDirection_Forward)
                    {
                        m_geoTransMostRecent.SecondDirection = DirectionConstants.moDirection_Reverse;
                    }
                    else
                    {
                        m_geoTransMostRecent.SecondDirection = DirectionConstants.moDirection_Forward;
                    }

                    objGeoTrans = CloneGeoTransformation(m_geoTransMostRecent);

                    return 0;
                }
                else
                {
                    // Single-stage case: only the first direction is flipped; SecondType and
                    // SecondDirection are left as they were.
                    if (directionBack == DirectionConstants.moDirection_Forward)
                    {
                        m_geoTransMostRecent.Direction = DirectionConstants.moDirection_Reverse;
                    }
                    else
                    {
                        m_geoTransMostRecent.Direction = DirectionConstants.moDirection_Forward;
                    }

                    objGeoTrans = CloneGeoTransformation(m_geoTransMostRecent);

                    return 0;
                }
            }

            // Looks up a stored default for the exact pair; 0 means one was found, and it is
            // cached as a clone before returning.
            int iRet = m_projectStorage.SearchDefaultGeoTrans(ref objGeoTrans, m_sysStorage, csFrom, csTo, ref m_geoTransHelper);
            if (iRet == 0)
            {
                m_iMostRecentDatumFrom = datumFrom;
                m_iMostRecentDatumTo = datumTo;
                m_geoTransMostRecent = CloneGeoTransformation(objGeoTrans as GeoTransformation);

                return 0;
            }

            // Asks the user. A positive ID is accepted and cached, and -2 (cancel) is returned at
            // once. Any other code falls through to the search for a chain through an intermediate
            // system.
            iRet = CreateNewGeoTransForTransformation(csFrom, csTo, ref objGeoTrans);
            if (iRet > 0)
            {
                m_iMostRecentDatumFrom = datumFrom;
                m_iMostRecentDatumTo = datumTo;
                m_geoTransMostRecent = CloneGeoTransformation(objGeoTrans as GeoTransformation);

                return iRet;
            }
            else if (iRet == -2)
            {
                return iRet;
            }

            List<UtilItem> listProjcs = null;
            List<UtilItem> listGeocs = null;

            int i, nc, nc1;
            List<UtilItem> listProjCS = null;
            List<UtilItem> listGeoCS = null;

            // Copies key and text of every enumerated projected and geographic system. If
            // enumeration throws, the copies keep whatever was added before the exception.
            try
            {
                listProjCS = new List<UtilItem>();
                listGeoCS = new List<UtilItem>();

                listProjcs = m_enum.ListProjCoordSys();
                listGeocs = m_enum.ListGeoCoordSys();
                nc = listProjcs.Count;
                nc1 = listGeocs.Count;

                for (i = 0; i < nc; i++)
                {
                    UtilItem item = new UtilItem();
                    item.m_nKey = listProjcs[i].m_nKey;
                    item.m_strValue = listProjcs[i].m_strValue;
                    listProjCS.Add(item);
                }

                for (i = 0; i < nc1; i++)
                {
                    UtilItem item = new UtilItem();
                    item.m_nKey = listGeocs[i].m_nKey;
                    item.m_strValue = listGeocs[i].m_strValue;
                    listGeoCS.Add(item);
                }
            }
            catch
            {
            }

            nc = listProjCS.Count;
            nc1 = listGeoCS.Count;

            // Projected intermediates are tried before geographic ones. Each candidate is built
            // from its enumeration key as a coordinate-system type.
            for (i = 0; i < nc; i++)
            {
                ProjCoordSys interCS = null;
                interCS = new ProjCoordSys();
                interCS.Type = (ProjectedCoordSysConstants)listProjCS[i].m_nKey;

                GeoTransformation back1 = null;
                back1 = new GeoTransformation();
                GeoTransformation back2 = null;
                back2 = new GeoTransformation();

                object objBack1 = back1;
                object objBack2 = back2;

                // Both legs are looked up in stored defaults: source to intermediate, then
                // intermediate to target. The by-ref objects may be replaced, so they are cast
                // back afterwards.
                int iRet1 = m_projectStorage.SearchDefaultGeoTrans(ref objBack1, m_sysStorage, csFrom, interCS, ref m_geoTransHelper);
                int iRet2 = m_projectStorage.SearchDefaultGeoTrans(ref objBack2, m_sysStorage, interCS, csTo, ref m_geoTransHelper);
                back1 = objBack1 as GeoTransformation;
                back2 = objBack2 as GeoTransformation;

                // The first candidate with both legs found ends the search. Its combined two-stage
                // result is returned even when negative, but the cache is updated only for a
                // non-negative code that produced a GeoTransformation.
                if (iRet1 == 0 && iRet2 == 0)
                {
                    int iReturn3 = m_geoTransHelper.CreateGeoTransObject2Stages(ref objGeoTrans, back1, back2);

                    if (iReturn3 >= 0 && objGeoTrans is GeoTransformation)
                    {
                        m_iMostRecentDatumFrom = datumFrom;
                        m_iMostRecentDatumTo = datumTo;
                        m_geoTransMostRecent = CloneGeoTransformation(objGeoTrans as GeoTransformation);
                    }

                    return iReturn3;
                }
                else if (iRet1 == 0 && iRet2 == -1)
                {
                    continue;
                }
                else if (iRet1 == -1 && iRet2 == 0)
                {
                    continue;
                }
            }

            // Geographic intermediates follow the same rules as the projected loop above.
            for (i = 0; i < nc1; i++)
            {
                GeoCoordSys interCS = null;
                interCS = new GeoCoordSys();
                interCS.Type = (GeographicCoordSysConstants)listGeoCS[i].m_nKey;

                GeoTransformation back1 = null;
                back1 = new GeoTransformation();
                GeoTransformation back2 = null;
                back2 = new GeoTransformation();

                object objBack1 = back1;
                object objBack2 = back2;

                int iRet1 = m_projectStorage.SearchDefaultGeoTrans(ref objBack1, m_sysStorage, csFrom, interCS, ref m_geoTransHelper);
                int iRet2 = m_projectStorage.SearchDefaultGeoTrans(ref objBack2, m_sysStorage, interCS, csTo, ref m_geoTransHelper);
                back1 = objBack1 as GeoTransformation;
                back2 = objBack2 as GeoTransformation;

                if (iRet1 == 0 && iRet2 == 0)
                {
                    int iReturn3 = m_geoTransHelper.CreateGeoTransObject2Stages(ref objGeoTrans, back1, back2);

                    if (iReturn3 >= 0 && objGeoTrans is GeoTransformation)
                    {
                        m_iMostRecentDatumFrom = datumFrom;
                        m_iMostRecentDatumTo = datumTo;
                        m_geoTransMostRecent = CloneGeoTransformation(objGeoTrans as GeoTransformation);
                    }

                    return iReturn3;
                }
                else if (iRet1 == 0 && iRet2 == -1)
                {
                    continue;
                }
                else if (iRet1 == -1 && iRet2 == 0)
                {
                    continue;
                }
            }

            // No chain was found, so the selection dialog is shown again and its result is
            // returned as is.
            return CreateNewGeoTransForTransformation(csFrom, csTo, ref objGeoTrans);
        }

        /// <summary>
        /// Checks project storage and then system storage for a stored default, and returns the
        /// code of the last search made. It shows no dialog and does not touch the cache.
        /// </summary>
        public int GetDefaultTransformation(object csFrom, object csTo, ref object objGeoTrans)
        {
            int iRet = m_projectStorage.SearchDefaultGeoTrans(ref objGeoTrans, m_sysStorage, csFrom, csTo, ref m_geoTransHelper);
            if (iRet == 0)
            {
                return iRet;
            }

            iRet = m_sysStorage.SearchDefaultGeoTrans(ref objGeoTrans, m_sysStorage, csFrom, csTo, ref m_geoTransHelper);
            return iRet;
        }

        /// <summary>
        /// Returns -1 with objGeoTrans null when the dialog has nothing to offer or the object
        /// cannot be built, -2 on cancel, and otherwise the selected transformation ID.
        /// </summary>
        public int CreateNewGeoTransForTransformation(object csFrom, object csTo, ref object objGeoTrans)
        {
            int datumFrom = m_geoTransHelper.GetDatumIDForCoord(csFrom);
            int datumTo = m_geoTransHelper.GetDatumIDForCoord(csTo);

            FormSelectGeoTranformation form = new FormSelectGeoTranformation();
            int iRet = form.Init(m_sysStorage, m_projectStorage, csFrom, csTo, ref objGeoTrans, ref m_geoTransHelper);
            // Init returning 0 skips the dialog completely and reports -1.
            if (iRet == 0)
            {
                objGeoTrans = null;

                return -1;
            }

            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                int idGeoTrans = form.SelectedGeoTransformationId();
                bool isForward = form.m_bForward;

                // The transformation is rebuilt from the selected ID and the direction chosen in
                // the form.
                objGeoTrans = m_geoTransHelper.CreateGeoTransObject(idGeoTrans, isForward);
                if (objGeoTrans == null)
                {
                    return -1;
                }
                // The choice is added to project storage and the project file is saved at once.
                m_projectStorage.AddRecord(m_sysStorage, csFrom, csTo, ref objGeoTrans, ref m_geoTransHelper);
                m_projectStorage.SaveData();

                m_iMostRecentDatumFrom = datumFrom;
                m_iMostRecentDatumTo = datumTo;
                // The cache holds a copy, as on the other paths.
                m_geoTransMostRecent = CloneGeoTransformation(objGeoTrans as GeoTransformation);

                return idGeoTrans;
            }
            else
            {
                return -2;//cancel
            }
        }

        public bool TransformShape(object csFrom, object csTo, object objShapeFrom, ref object objShapeTo)
        {
            return m_converter.TransformShape(csFrom, csTo, objShapeFrom, ref objShapeTo);
        }

        /// <summary>
        /// Anything passed as geoTrans that isn't a GeoTransformation reaches the converter as
        /// null.
        /// </summary>
        public bool TransformShapeWithGeoTrans(object csFrom, object csTo, object geoTrans, object objShapeFrom, ref object objShapeTo)
        {
            GeoTransformation gT = geoTrans as GeoTransformation;
            return m_converter.TransformShape(csFrom, csTo, gT, objShapeFrom, ref objShapeTo);
        }

        public bool TransformShapes(object csFrom, object csTo, object[] objShapesFrom, ref object[] objShapesTo)
        {
            return m_converter.TransformShapes(csFrom, csTo, objShapesFrom, ref objShapesTo);
        }

        public bool TransformShapes(object csFrom, object csTo, ESRI.MapObjects2.Core.GeoTransformation geoTrans, object[] objShapesFrom, ref object[] objShapesTo)
        {
            return m_converter.TransformShapes(csFrom, csTo, geoTrans, objShapesFrom, ref objShapesTo);
        }

        /// <summary>
        /// Passes the datum name, zone number and hemisphere flag to the predefined-system manager
        /// and returns its result unchanged.
        /// </summary>
        public int GetCoordSysUTM(string strDatum, int sZone, bool bNorth)
        {
            return m_predefinedCoord.SearchUTM(strDatum, sZone, bNorth);
        }

        /// <summary>
        /// Copies only the two stage types and their directions into a new object; a null input
        /// gives null.
        /// </summary>
        private GeoTransformation CloneGeoTransformation(GeoTransformation geo)
        {
            GeoTransformation geoClone = null;

            if (geo != null)
            {
                geoClone = new GeoTransformation();
                geoClone.Type = geo.Type;
                geoClone.Direction = geo.Direction;
                geoClone.SecondType = geo.SecondType;
                geoClone.SecondDirection = geo.SecondDirection;
            }

            return geoClone;
        }
    }
}
