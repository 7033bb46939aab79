/*
 * Tests that the coordinate-system store writes its geographic transformation list to an XML file
 * and reads it back, and that it finds a default transformation for a pair of coordinate systems.
 * Each test gets its own temporary file path, which Dispose deletes. A storage is pointed at the
 * file and loaded, then given transformations through UpdateGeoTransformations. After that it is
 * either saved and reloaded, or wired into a GeoTransformationManager and GeoTransHelper for the
 * search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.MapObjects2.Core;
using Welnenex.CoordUtil;
using Xunit;

namespace GALMETRA.Tests.CoordUtil
{
    public class SysStorageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh file name.
        /// </summary>
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "coord_" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(m_file);
        }

        /// <summary>
        /// The description is "d" plus the id, so a reload can be checked by text; m_default is
        /// always 1.
        /// </summary>
        private static GeoTransInfo Info(int from, int to, int id)
        {
            return new GeoTransInfo { m_datumFrom = from, m_datumTo = to, m_geoTransformationId = id, sGeoTransDescription = "d" + id, m_zoneId = "", m_default = 1 };
        }

        [Fact]
        public void SaveAndReload_KeepsTransformations()
        {
            SysStorage storage = new SysStorage();
            storage.SystemFile = m_file;
            // The file does not exist yet here; the next assert shows that loading creates it.
            Assert.True(storage.LoadData());
            Assert.True(File.Exists(m_file));
            // The null entry in the middle is dropped, so the reload holds two entries, and the
            // 1133 entry becomes index 1.
            Assert.True(storage.UpdateGeoTransformations(new List<GeoTransInfo> { Info(6267, 6326, 8070), null, Info(6230, 6326, 1133) }));
            Assert.True(storage.SaveData());

            SysStorage reloaded = new SysStorage();
            reloaded.SystemFile = m_file;
            Assert.True(reloaded.LoadData());
            List<GeoTransInfo> list = reloaded.GetGeoTransformationList();

            Assert.Equal(2, list.Count);
            Assert.Equal(6230, list[1].m_datumFrom);
            Assert.Equal(1133, list[1].m_geoTransformationId);
            Assert.Equal("d1133", list[1].sGeoTransDescription);
            Assert.Equal(1, list[0].m_default);
        }

        [Fact]
        public void SearchDefaultGeoTrans_ReversedPairGivesReverseDirection()
        {
            SysStorage storage = new SysStorage();
            storage.SystemFile = m_file;
            storage.LoadData();
            storage.UpdateGeoTransformations(new List<GeoTransInfo> { Info(6267, 6326, 8070) });
            GeoTransformationManager manager = new GeoTransformationManager();
            manager.Init(storage);
            GeoTransHelper helper = new GeoTransHelper();
            helper.Init(manager);
            GeoCoordSys nad27 = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_NAD1927 };
            GeoCoordSys wgs84 = new GeoCoordSys { Type = GeographicCoordSysConstants.moGeoCS_WGS1984 };

            object geoTrans = null;
            // The systems are passed in the reverse of the stored from/to order, so the stored
            // 8070 entry is found (result 0) and returned with the Reverse direction.
            Assert.Equal(0, storage.SearchDefaultGeoTrans(ref geoTrans, storage, wgs84, nad27, ref helper));
            Assert.Equal(8070, (int)((GeoTransformation)geoTrans).Type);
            Assert.Equal(DirectionConstants.moDirection_Reverse, ((GeoTransformation)geoTrans).Direction);
            // The same system on both sides matches no stored entry, which gives -1.
            Assert.Equal(-1, storage.SearchDefaultGeoTrans(ref geoTrans, storage, wgs84, wgs84, ref helper));
        }
    }
}
