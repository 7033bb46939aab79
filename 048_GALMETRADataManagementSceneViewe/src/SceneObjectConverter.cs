using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    public class SceneObjectConverter
    {
        public const string DEFAULTLITHOLOGY = "DEFAULTLITHOLOGY";
        public const string ImageColumnName = "ImageColumnName";
        public const string ImageEntity = "soil_type";

        private ITemplateService m_templateService = null;
        private IDataAccessService m_dataAccessService = null;
        private IShellService m_shellService = null;
        private IWellProfileService m_wellProfileService = null;
        private IProjectService m_projectService = null;

        public ITemplateService TemplateService
        {
            get { return m_templateService; }
            set { m_templateService = value; }
        }
        public IDataAccessService DataAccessService
        {
            get { return m_dataAccessService; }
            set { m_dataAccessService = value; }
        }
        public IShellService ShellService
        {
            get { return m_shellService; }
            set { m_shellService = value; }
        }
        public IWellProfileService WellProfilesService
        {
            get { return m_wellProfileService; }
            set { m_wellProfileService = value; }
        }
        public IProjectService ProjectService
        {
            get { return m_projectService; }
            set { m_projectService = value; }
        }

        public SceneObjectConverter()
        {
            
        }

        /// <summary>
        /// Gets all intervals for a given station
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns>List<Tuple<from_, to_, dx, dy, dz, lithology, drillingdiam>></returns>
        public List<Tuple<double, double, double, double, double, string, double>> GetStationIntervals(int stationId)
        {
            // List<Tuple<from_, to_, dx, dy, dz, lithology, drillingdiam>
            var lithologyDt = FillLithologyData(stationId);
            // The textures collected here only feed the parser and are not returned.
            var textures = new Dictionary<string, Bitmap>();
            var intervals = new List<Tuple<double, double, double, double, double, string, double>>();
            // A failed lithology query gives an empty list, not the default interval that is used
            // for stations without data.
            if (null == lithologyDt) { return intervals; }
            var lithology = GetStationFromToLithology(lithologyDt, textures);
            var drillingProtocol = GetDrillingProtocolData(stationId);
            // With no lithology and no drilling rows, the station is drawn as one default interval
            // down to its recorded depth. Without a depth it becomes a single point at 0.
            if (0 == lithology.Count && 0 == drillingProtocol.Count)
            {
                // no lithology and no drilling protocol defined
                double stationDepth = GetStationDepth(stationId);
               
                if (!Double.IsNaN(stationDepth))
                {
                    // add one default interval for entire depth
                    intervals = new List<Tuple<double, double, double, double, double, string, double>>();
                    intervals.Add(new Tuple<double, double, double, double, double, string, double>(0, stationDepth, 0, 0, 0, DEFAULTLITHOLOGY,0));
                }
                else
                {
                    // add 1 default point for station
                    intervals = new List<Tuple<double, double, double, double, double, string, double>>();
                    intervals.Add(new Tuple<double, double, double, double, double, string, double>(0, 0, 0, 0, 0, DEFAULTLITHOLOGY,0));
                }
            }
            else
            {
                intervals = GetLithologyIntervalsBasedOnDrillingProtocol(lithology, drillingProtocol);
            }
            return intervals;
        }

        /// <summary>
        /// Gets the station depth.
        /// If the depth is set it will return it, else it will return NaN
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns></returns>
        private double GetStationDepth(int stationId)
        {            
            var dtStation = CoreServices.QueryExecuter.ExecuteDataTable(Query.SelectAllFrom(Core.Data.KnownTables.Station).Where(Condition.Equal(Core.Data.KnownFields.Station.Id, stationId)));

            double stationDepth;
            // NaN is returned when the depth column is missing, the row is missing, or the value
            // is DBNull or not numeric.
            if (dtStation.Columns.Contains("Depth") && dtStation.Rows.Count > 0 && null != dtStation.Rows[0]["depth"] && DBNull.Value != dtStation.Rows[0]["depth"] && double.TryParse(dtStation.Rows[0]["depth"].ToString(), out stationDepth))
            {
                return stationDepth;
            }
            else
            {
                return Double.NaN;
            }
        }

        /// <summary>
        /// Check if the station has ID and coordinates
        /// </summary>
        /// <param name="station"></param>
        /// <param name="stationId"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="elevation"></param>
        /// <returns></returns>
        private bool ValidateStation(DataRow station, out int stationId, out double x, out double y, out double elevation)
        {
            var isValid = false;
            stationId = -1;
            x = Double.NaN; y = Double.NaN; elevation = Double.NaN;
            // Evaluation stops at the first field that fails to parse, and the method then returns
            // false.
            if (int.TryParse(station["ID"].ToString(), out stationId)
                && double.TryParse(station["X"].ToString(), out x)
                && double.TryParse(station["Y"].ToString(), out y)
                && double.TryParse(station["Elevation"].ToString(), out elevation))
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Get the X Y Z Points and Textures for a GL_LINES drawing a station
        /// </summary>
        /// <param name="stationLithology"></param>
        /// <param name="elevation"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Lists of X Y Z Points and Textures for GL_LINES</returns>
        private Tuple<List<double>, List<double>, List<double>, List<string>> GetStationGeometry(List<Tuple<double, double, string>> stationLithology, double elevation, double x, double y)
        {
            // each list will contains only pairs
            var xAxis = new List<double>();
            var yAxis = new List<double>();
            var zAxis = new List<double>();
            var textureAxis = new List<string>();
            // Vertical variant: every interval adds two points at the same x and y, one vertex
            // pair per GL_LINES segment.
            foreach (var lithology in stationLithology)
            {
                xAxis.Add(x);
                yAxis.Add(y);
                // Two vertices are added per interval, so all lists keep an even length with
                // matching indices.
                zAxis.Add(elevation - lithology.Item1);
                textureAxis.Add(lithology.Item3);

                xAxis.Add(x);
                yAxis.Add(y);
                zAxis.Add(elevation - lithology.Item2);
                textureAxis.Add(lithology.Item3);
            }
            return new Tuple<List<double>, List<double>, List<double>, List<string>>(xAxis, yAxis, zAxis, textureAxis);
        }

        /// <summary>
        /// Get the X Y Z Points and Textures for a GL_LINES drawing a station 
        /// </summary>
        /// <param name="stationLithology"></param>
        /// <param name="elevation"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Lists of X Y Z Points and Textures for GL_LINES</returns>       
        private Tuple<List<double>, List<double>, List<double>, List<string>> GetStationGeometry(List<Tuple<double, double, double, double, string, double>> stationLithology, double elevation, double x, double y)
        {
            // each list will contains only pairs
            var xAxis = new List<double>();
            var yAxis = new List<double>();
            var zAxis = new List<double>();
            var textureAxis = new List<string>();

            // Item1,Item2 : from to ; Item3,Item4 : deltaX,DeltaY ; Item5: Soil Type
            // dx and dy are the incrementals
            foreach(var siteDepthLitho in stationLithology)
            {
                // lowest point is the top of the station               
                xAxis.Add(x);
                yAxis.Add(y);
                // Depths are positive downward, so z is elevation minus depth.
                zAxis.Add(elevation - siteDepthLitho.Item1);
                // for the segment separate the texture is the same
                textureAxis.Add(siteDepthLitho.Item5);

                // x and y accumulate, so each segment starts where the previous one ended and the
                // drawn hole follows the deviation.
                x += siteDepthLitho.Item3;
                y += siteDepthLitho.Item4;
                // lower point is the bottom of the station
                xAxis.Add(x);
                yAxis.Add(y);
                zAxis.Add(elevation - siteDepthLitho.Item2);

                textureAxis.Add(siteDepthLitho.Item5);
            }
            return new Tuple<List<double>, List<double>, List<double>, List<string>>(xAxis, yAxis, zAxis, textureAxis);
        }

        /// <summary>
        /// This function is used to obtain the
        /// station lithology from the 'soil_type' field from the 'Sonden' Table 
        /// It returns a list of:
        /// from depth ,to depth, soil type
        /// The function also returns the list of textures needed for locuts
        /// </summary>
        /// <param name="lithologyDt"></param>
        /// <param name="textures"></param>
        /// <param name="texturesId"></param>
        /// <returns></returns>
        public List<Tuple<double, double, string>> GetStationFromToLithology(DataTable lithologyDt, Dictionary<string, Bitmap> textures, Dictionary<string,int> texturesId=null)
        {
 
            var lithology_list = new List<Tuple<double, double, string>>();
            foreach (DataRow row in lithologyDt.Rows)
            {

                double from_;
                double to_;

                // Rows whose from_ or to_ do not parse are skipped entirely.
                if (double.TryParse(row["from_"].ToString(), out from_)
                    && double.TryParse(row["to_"].ToString(), out to_)
                    )
                    {

                        string lithologyValue = lithologyDt.Columns.Contains(ImageEntity) ? row[ImageEntity].ToString() : string.Empty;
                        // Blank or whitespace-only soil types are grouped under DEFAULTLITHOLOGY.
                        if (0 == lithologyValue.Trim().Length)
                        {
                            lithologyValue = DEFAULTLITHOLOGY;
                        }

                        // IMAGE
                        var lithologyTexture = CreateDefaultLithologyBitmap();
                        if (lithologyDt.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                        {
                            try
                            {
                                lithologyTexture = ImageHelper.BytesToBitmap((byte[])row[ImageColumnName]);
                            }
                            catch (Exception ex)
                            {
                                // An image that cannot be decoded makes the row fall back to the
                                // default lithology name and bitmap. If DEFAULTLITHOLOGY is
                                // already in the dictionary, the existing entry is kept.
                                lithologyValue = DEFAULTLITHOLOGY;
                                lithologyTexture = CreateDefaultLithologyBitmap();
                                Logger.LogException(ex);
                            }
                        }

                        // The first row seen for a lithology name decides its texture and id.
                        // Dictionary.Add would throw on a repeated key, hence the check.
                        if (!textures.Keys.Contains(lithologyValue))
                        {
                            textures.Add(lithologyValue, lithologyTexture);
                            if (texturesId != null)
                            {
                                // 999 is the id used for DBNull and for an unparsable Id. A failed
                                // TryParse sets the value to 0, which is why it is reset.
                                var idsoil = 999;
                                if (row["Id"]!=DBNull.Value && !int.TryParse(row["Id"].ToString(), out idsoil)) { 
                                    idsoil=999;
                                }
                                texturesId.Add(lithologyValue,idsoil);
                            }

                        }

                        lithology_list.Add(new Tuple<double, double, string>(from_, to_, lithologyValue));
                    }
                
            }
            return lithology_list;

         }
        public void GetStationLithology(DataTable lithologyDt, Dictionary<string, Bitmap> textures,Dictionary<string, int> texturesId)
        {

            // The default entry is added first. Passing dictionaries that already hold
            // DEFAULTLITHOLOGY makes these Add calls throw.
            textures.Add(DEFAULTLITHOLOGY, CreateDefaultLithologyBitmap());
            texturesId.Add(DEFAULTLITHOLOGY, 999);

            foreach (DataRow row in lithologyDt.Rows)
            {
                // mandatory from and to
                double from_;
                double to_;
                if (double.TryParse(row["from_"].ToString(), out from_)
                    && double.TryParse(row["to_"].ToString(), out to_)
                    )

                {
                    string lithologyValue = lithologyDt.Columns.Contains(ImageEntity) ? row[ImageEntity].ToString() : string.Empty;
                    if (0 == lithologyValue.Trim().Length)
                    {
                        lithologyValue = DEFAULTLITHOLOGY;
                    }

                    // IMAGE
                    var lithologyTexture = CreateDefaultLithologyBitmap();
                    if (lithologyDt.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                    {
                        try
                        {
                            lithologyTexture = ImageHelper.BytesToBitmap((byte[])row[ImageColumnName]);
                        }
                        catch (Exception ex)
                        {
                            lithologyValue = DEFAULTLITHOLOGY;
                            lithologyTexture = CreateDefaultLithologyBitmap();
                            Logger.LogException(ex);
                        }
                    }

                    if (!textures.Keys.Contains(lithologyValue))
                    {
                        textures.Add(lithologyValue, lithologyTexture);

                        if (texturesId != null)
                        {
                            var idsoil = 999;
                            if (row["Id"] != DBNull.Value && !int.TryParse(row["Id"].ToString(), out idsoil))
                            {
                                idsoil = 999;
                            }
                            texturesId.Add(lithologyValue, idsoil);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Filter the Station lithology data  
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns></returns>
        public DataTable FillLithologyData(int stationId)
        {
           
            DataTable stationLithology = null;
            var lithologyTableName = string.Empty;
            try
            {
                // We get the Lithology from the  Sonde table 

                lithologyTableName = WellProfilesService.GetWellProfileSettings().LithologyTable;

                var tableLithology = m_templateService.GetTableByName(lithologyTableName);
                if (null == tableLithology.GetFieldByName(ImageEntity))
                {
                    var query = Query.SelectAllFrom(tableLithology).
                Where(Condition.Equal(tableLithology.GetFieldByName("station"), stationId));

                    stationLithology = m_dataAccessService.General.ExecuteDataTable(query);

                }
                else
                {
                    // The left join adds the soil image from the list items. The Where keeps only
                    // rows whose list item belongs to the active soil list.
                    var activeSoilList = BaseServices.Lists.GetActiveSoilListId();

                    var query = Query.SelectAllFrom(tableLithology).
                        Select(
                        Core.Data.KnownFields.ViewListItem.Image.As(
                        ImageColumnName)
                        ).
                        LeftJoin(tableLithology, Core.Data.KnownTables.ViewListItem,
                            Condition.Equal(tableLithology[ImageEntity], Core.Data.KnownFields.ViewListItem.Value)
                        ).
                        Where(
                        Condition.Equal(tableLithology.GetStationIdField(), stationId),
                        Condition.Equal(Core.Data.KnownFields.ViewListItem.List_Id, activeSoilList));

                    stationLithology = CoreServices.QueryExecuter.ExecuteDataTable(query);
                }
            }
            catch (Exception ex)
            {

                // Any failure while reading the profile settings, finding the table or running the
                // query is logged and gives null.
                Logger.LogException(ex, "Error while retrieving data for displaying lithology");
                stationLithology = null;
            }
            return stationLithology;
        }
        #region Drilling protocol
        /// <summary>
        /// Filter the Station Drilling protocol data
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns></returns>
        private DataTable FillDrillingProtocolData(int stationId)
        {

            DataTable stationDrillingProtocol = null;
            var drillingTableName = string.Empty;
            try
            {
                drillingTableName = WellProfilesService.GetWellProfileSettings().DrillingTable;

                var drillingTable = m_templateService.GetTableByName(drillingTableName);
                var query = Query.SelectAllFrom(drillingTable).
                      Where(Condition.Equal(drillingTable["station"], stationId));
                stationDrillingProtocol = CoreServices.QueryExecuter.ExecuteDataTable(query);

            }
            catch (Exception ex)
            {

                // Errors are logged and give null. GetDrillingProtocolData then returns an empty
                // list.
                Logger.LogException(ex, "Error while retrieving data for displaying lithology");
                stationDrillingProtocol = null;
            }
            return stationDrillingProtocol;
        }


        /// <summary>
        /// Make interval between the loeLithology and the loeDrillingProtocol.
        /// The new intervals will have a new drilling interval for each lithology interval.
        /// </summary>
        /// <param name="lithologyData">List<Tuple<from_, to_, lithology>></param>
        /// <param name="drillingData">List<Tuple<from_, to_, inclination, azimuth, diam_>></param>
        /// <returns>List<Tuple<from_, to_, dx, dy, dz, lithology, diam_>></returns>
        private List<Tuple<double, double, double, double, double, string, double>> GetLithologyIntervalsBasedOnDrillingProtocol(List<Tuple<double, double, string>> lithologyData, List<Tuple<double, double, double, double, double>> drillingData)
        {
            // Depth=from, to Deviation=Inclination/Azimuth HoleDiameter=holeDiamter SoilType=soiltype
            // from_, to_, dx, dy, dz, lithology, drillingdiam
            // returns List<Tuple<from_, to_, dx, dy, dz, lithology, drillingdiam>>
            var intervals = new List<Tuple<double, double, double, double, double,string,double>>();

            double stationDepth = 0.0d;
            if (drillingData != null && drillingData.Count > 0)
            {
                // Station depth is the to_ of the last drilling row, so this relies on the rows
                // coming in depth order. Boundaries below this depth are dropped by
                // AddValueToSortedSet.
                stationDepth = drillingData[drillingData.Count - 1].Item2;
            }
            else
            {
                // This branch runs only when the drilling list is empty. The caller gets here only
                // if lithology and drilling are not both empty, so lithologyData has at least one
                // entry.
                stationDepth = lithologyData[lithologyData.Count - 1].Item2;
            }

            // sorted list with possible intervals created by the 2 loeLithology
            var sortedIntervals = new SortedSet<double>();
            foreach (var lithology in lithologyData)
            {
                AddValueToSortedSet(sortedIntervals, lithology.Item1, stationDepth);
                AddValueToSortedSet(sortedIntervals, lithology.Item2, stationDepth);
            }
            foreach (var drilling in drillingData)
            {
                AddValueToSortedSet(sortedIntervals, drilling.Item1, stationDepth);
                AddValueToSortedSet(sortedIntervals, drilling.Item2, stationDepth);
            }

            // we have the sorted list of intervals available
            var intervalsList = sortedIntervals.ToList<double>();
            // Each pair of neighbouring boundaries becomes one interval, so n boundaries give n-1
            // intervals: 0-2, 2-3 and 3-5 in the example. A single boundary gives no intervals.
            for (int i = 0; i < intervalsList.Count - 1; i++)
            {
                var from = intervalsList[i];
                var to = intervalsList[i + 1];

                // find the corresponding loeLithology for the current interval loeLithology (from,to)
                string lithologyValue = GetLithologyName(from, to, lithologyData);

                // find the corresponding drilling protocol for the current interval loeLithology (from,to)
                var drillingValues = GetDrillingInclinationAzimuthDiam(from, to, drillingData);
                double inclination = 0.0d;
                double azimuth = 0.0d;
                double diam = 0.0d;
                // Where no drilling row covers the interval, the segment is treated as vertical
                // with diameter 0.
                if (null!=drillingValues)
                {
                    inclination = drillingValues.Item1;
                    azimuth = drillingValues.Item2;
                    diam = drillingValues.Item3;
                }
                
                // Along-hole length of the sub-interval. The sorted boundaries keep to >= from, so
                // the value is never negative.
                double from_r = Math.Abs(to - from);

                // convert to radians
                var deltaXYZ =FromRadialThetaPhiToXYZDeviation(from_r, inclination * 2 * Math.PI / 360, (90 - azimuth) * 2 * Math.PI / 360);

                // add the interval to the return list
                intervals.Add(new Tuple<double, double, double, double, double, string,double>(
                    from,
                    to,
                    deltaXYZ.Item1,
                    deltaXYZ.Item2,
                    deltaXYZ.Item3, 
                    lithologyValue,
                    diam));

            }

            return intervals;

        }
        /// <summary>
        /// returns a new interval list where delta Z is added for all lithology intervals   
        /// </summary>
        /// <param name="stationLithology"></param>
        /// <returns></returns>
        private List<Tuple<double, double, double, double, string,double>> UpdateIntervalListWithDeltaZ(List<Tuple<double, double, double, double, double, string,double>> stationLithology)
        {
            var stationLithology_list = new List<Tuple<double, double, double, double, string,double>>();

            int nCount = stationLithology.Count();
            // create new columns to avoid accumulating the delta Z in deltaZ
            var deltaZ = stationLithology.Select(s => s.Item5).ToList();
            var fromArray = stationLithology.Select(s => s.Item1).ToList();
            var toArray = stationLithology.Select(s => s.Item2).ToList();

            for (int i = 0; i < nCount; i++)
            {
                // Each positive dz lifts the bottom of its own interval and every interval below
                // it by that amount, so the shifts add up down the hole. Example: dz 1 on the
                // first of the intervals 0-2 and 2-4 gives 0-1 and 1-3.
                if (deltaZ[i] > 0)
                {
                    // if it has an inclination compersate countinously to tht BtoE if the station
                    toArray[i] = toArray[i] - deltaZ[i];

                    for (int j = i + 1; j < nCount; j++)
                    {
                        fromArray[j] = fromArray[j] - deltaZ[i];
                        toArray[j] = toArray[j] - deltaZ[i];
                    }
                }

            }

            for (int i = 0; i < nCount; i++)
            {
                // The result drops dz, leaving from, to, dx, dy, lithology and diameter. This
                // matches the six-item GetStationGeometry overload.
                stationLithology_list.Add(new Tuple<double, double, double, double, string,double>(
                    fromArray[i],
                    toArray[i],
                    stationLithology[i].Item3, //delta x
                    stationLithology[i].Item4, //delta y
                    stationLithology[i].Item6,
                    stationLithology[i].Item7
                    ));
            }

            return stationLithology_list;
        }

        /// <summary>
        /// Add a interval to a SortedSet
        /// If the interval is over the station then dosn't add it
        /// </summary>
        /// <param name="intervals"></param>
        /// <param name="value"></param>
        /// <param name="maxDepth"></param>
        private void AddValueToSortedSet(SortedSet<double> intervals, double value, double maxDepth)
        {
            // Boundaries equal to maxDepth are kept. Deeper ones are dropped, which cuts off
            // lithology below the drilled depth.
            if (value <= maxDepth && !intervals.Contains(value))
                intervals.Add(value);
        }

        /// <summary>
        /// Get the lithology intevall given a From To interval
        /// This requires that the given interval is a part of an already
        /// defined loeLithology interval
        /// </summary>
        /// <param name="from_"></param>
        /// <param name="to_"></param>
        /// <param name="lithologyData"></param>
        /// <returns></returns>
        private string GetLithologyName(double from_, double to_, List<Tuple<double, double, string>> lithologyData)
        {
            string value = DEFAULTLITHOLOGY;
            foreach (var lithology in lithologyData)
            {
                // The sub-interval must lie fully inside a lithology interval. If several match,
                // the last one in the list wins. Gaps between layers get DEFAULTLITHOLOGY.
                if (from_ >= lithology.Item1 && to_ <= lithology.Item2)
                {
                    value = lithology.Item3;
                }
            }
            return value;
        }

        /// <summary>
        /// Get the drilling protocol rotation and diam given a From To interval
        /// This requires that the gieve inteval is part of a drilling protocol interval.
        /// </summary>
        /// <param name="from_"></param>
        /// <param name="to_"></param>
        /// <param name="drillingData"></param>
        /// <returns></returns>
        private Tuple<double, double, double> GetDrillingInclinationAzimuthDiam(double from_, double to_, List<Tuple<double, double, double, double, double>> drillingData)
        {
            Tuple< double, double, double> drillingValues=null;
            foreach (var drilling in drillingData)
            {
                // Same containment rule as for lithology: the last covering drilling row wins, and
                // null is returned when none covers the interval.
                if (from_ >= drilling.Item1 && to_ <= drilling.Item2)
                {
                    drillingValues = new Tuple<double, double, double>(drilling.Item3, drilling.Item4, drilling.Item5);
                }
            }
            return drillingValues;
        }

        /// <summary>
        /// Filter the drilling protocol for a given station.
        /// This function puts azimuth 0 and dip 0 when it doesn't have the dip and azimuth
        /// filled for a inteval.
        /// </summary>
        /// <param name="stationId"></param>
        /// <returns>List<Tuple<from_, to_, dip, azimuth, diam_>></returns>
        private List<Tuple<double, double, double, double, double>> GetDrillingProtocolData(int stationId)
        {
            // from,to,dip,azimuth,diam_
            var drillingProtocol = new List<Tuple<double, double, double, double, double>>();
            DataTable drillingDt = FillDrillingProtocolData(stationId);
            if (null != drillingDt)
            {
                // see how the drilling protocol should be filled
                foreach (DataRow row in drillingDt.Rows)
                {
                    double from_;
                    double to_;
                    double diam_;

                    double azimuth = 0.0d;
                    double inclination = 0.0d;

                    // A drilling row needs parseable from_, to_ and diam_, otherwise it is
                    // skipped.
                    if (double.TryParse(row["from_"].ToString(), out from_)
                        && double.TryParse(row["to_"].ToString(), out to_)
                        && double.TryParse(row["diam_"].ToString(), out diam_)
                        )
                    {

                        // Both columns must exist. A missing column or an unparsable value leaves
                        // inclination and azimuth at 0, which draws that part of the hole as
                        // vertical.
                        if (drillingDt.Columns.Contains("inclination") && drillingDt.Columns.Contains("azimuth"))
                        {
                            double.TryParse(row["inclination"].ToString(), out inclination);
                            double.TryParse(row["azimuth"].ToString(), out azimuth);
                        }

                        drillingProtocol.Add(new Tuple<double, double, double, double, double>(from_, to_, inclination, azimuth, diam_));
                    }
                }
            }
            return drillingProtocol;
        }

        /// <summary>
        /// See http://keisan.casio.com/exec/system/1359511622 
        /// This function return the the deltaXYZ when the hole is inclined 
        /// dx = radial × sin(inclination) × cos(azimuth),
        /// dy = radial × sin(inclination) × sin(azimuth),
        /// dz = radial – radial × cos(inclination),
        /// inclination rad= inclination
        /// azimuth rad= 90 - azimuth                
        /// </summary>
        /// <param name="radial"></param>
        /// <param name="inclination"></param>
        /// <param name="azimuth"></param>
        /// <returns></returns>
        private Tuple<double, double, double> FromRadialThetaPhiToXYZDeviation(double radial, double inclination, double azimuth)
        {
            // no inclination it means that we are just move on z, same radial or same lenth
            if (inclination == 0) return new Tuple<double, double, double>(0.0d, 0.0d, 0.0d);

            double sinInclination = Math.Sin(inclination);
            double sinAzimuth = Math.Sin(azimuth);
            double cosAzimuth = Math.Cos(azimuth);
            double cosInclination = Math.Cos(inclination);

            // Because azimuth was already shifted by 90°, dx points east and dy points north for a
            // compass azimuth.
            double dx = radial * sinInclination * cosAzimuth;
            double dy = radial * sinInclination * sinAzimuth;
            // dz is how much shorter the vertical extent is than the along-hole length. Example:
            // length 10 at 60° gives 10 - 5 = 5.
            double dz = radial - radial * cosInclination;

            return new Tuple<double, double, double>(dx, dy, dz);
        }
        #endregion
        /// <summary>
        /// Creates a default image for texture
        /// </summary>
        /// <returns></returns>
        public static Bitmap CreateDefaultLithologyBitmap()
        {
            var fillColor = new SolidBrush(WellProfileProperties.MissingLithologyColor);
            // A 32x32 tile filled with the missing-lithology colour, used wherever a soil type has
            // no usable picture.
            var retValue = new Bitmap(32, 32);
            Graphics gpX = Graphics.FromImage(retValue);            
            gpX.FillRectangle(fillColor, 0, 0, 32, 32);
            return retValue;
        }

        /// <summary>
        /// Converts a bitmap to a byte array
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public byte[] ConvertBitMapToByteArray(System.Drawing.Bitmap bitmap)
        {
            byte[] retValue = null;
            try
            {
                // A null bitmap gives null, and any save error is swallowed and also gives null.
                if (null != bitmap)
                {
                    var ms = new MemoryStream();
                    // Saving uses the bitmap's original encoding, taken from RawFormat.
                    bitmap.Save(ms, bitmap.RawFormat);
                    retValue = ms.ToArray();
                }
            }
            catch
            {
                // don't care
            }
            return retValue;
        }

        /// <summary>
        /// Convert an image to a byte array
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public byte[] ImageToByte(Image img)
        {
            ImageConverter converter = new ImageConverter();
            // ImageConverter serialises the image into an encoded byte array.
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }
    }
}
