/*
 * Reads a plume NetCDF file whose "Catalog3D" string attribute holds an XML catalogue, and reports
 * the contents through callback properties rather than return values. Read opens the file and
 * parses the catalogue. It then reports, in fixed order, the grid dimensions, the extents, the
 * times, each species with one slice getter per time, and finally done. The file is closed even on
 * failure, and any failure is rethrown as InvalidPlumeFileException with the cause as inner
 * exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Path = System.IO.Path;
using System.Xml.XPath;
using GALMETRA.NetCDF;
using GALMETRA.NetCDF.Native;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Tools;
using GALMETRA.IO;
using Microsoft.Win32.SafeHandles;

namespace Tools.Readers
{
    public class PlumeReader : GALMETRA.V3D.Interface.IReader, GALMETRA.V3D.Interface.IPlumeReaderEvents, IDisposable
    {
        private string m_netCDFFilePath;
        private GALMETRA.NetCDF.NCFile m_ncFile;
        private XDocument m_catalogXML;
        private bool m_disposed = false;

        /// <summary>
        /// Presents one time step's surfaces as one flat sequence, surface after surface, each in
        /// stored order, so {{1,2},{3}} yields 1, 2, 3. Enumeration is lazy and restarts on each
        /// call, so a getter handed out can be read more than once.
        /// </summary>
        private class SliceMaker: IEnumerable<double>
        {
            private double[][] m_arrayOfMatrices;

            public SliceMaker(double[][] arrayOfMatrices)
            {
                m_arrayOfMatrices = arrayOfMatrices;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public IEnumerator<double> GetEnumerator()
            {
                for (int matIndex = 0; matIndex < m_arrayOfMatrices.Length; matIndex++)
                {
                    for (int i = 0; i < m_arrayOfMatrices[matIndex].Length; i++)
                        yield return m_arrayOfMatrices[matIndex][i];
                }
            }
        }

        public PlumeReader(string netCDFFile)
        {
            m_netCDFFilePath = netCDFFile;
        }

        public void Read()
        {
            try
            {
                m_ncFile = new NCFile(m_netCDFFilePath, NCFile.FileMode.READ_ONLY_BUFFERED);

                string catalogXmlText = null;
                m_ncFile.GetStringAttribute(null, "Catalog3D", out catalogXmlText);
                // A missing or malformed catalogue makes Parse throw, and the catch below wraps
                // that error.
                m_catalogXML = XDocument.Parse(catalogXmlText);

                // ReadTimes must run before ReadSpecies, which needs the time count to fire one
                // slice per time.
                ReadDimensions();
                ReadExtents();
                var times = ReadTimes();
                ReadSpecies(times);

                ActionShooter.FireAction(OnDone);
            }
            catch(Exception exception)
            {
                throw new InvalidPlumeFileException("Could not read nc file", exception);
            }
            finally
            {
                if(m_ncFile != null) m_ncFile.Close();
                m_ncFile = null;
            }
        }

        /// <summary>
        /// Loads every Surface variable of every DataCube of a species into memory before reporting
        /// the species. It then fires the species callback and one slice getter per time. The slice
        /// loop runs over the times, so time i uses DataCube i: fewer cubes than times makes the
        /// indexing throw, and extra cubes are never reported.
        /// </summary>
        private void ReadSpecies(List<double> times)
        {
            var species = m_catalogXML.Descendants("Entity");

            foreach(var s in species)
            {
                var name = s.Attribute("Caption").Value.ToString();
                var category = s.Attribute("Category").Value.ToString();
                // The invariant culture means the catalogue's numbers use a period as decimal
                // separator, whatever the machine locale.
                var max = Convert.ToDouble(s.Attribute("Max").Value, CultureInfo.InvariantCulture);
                var min = Convert.ToDouble(s.Attribute("Min").Value, CultureInfo.InvariantCulture);
                var dataCubes = s.Elements("DataCube");
                var timeSlices = new double[dataCubes.Count()][][];
                for (int timeIndex = 0; timeIndex < dataCubes.Count(); timeIndex++)
                {
                    var surfaces = dataCubes.ElementAt(timeIndex).Elements("Surface");
                    var zSlices = new double[surfaces.Count()][];
                    for (int zIndex = 0; zIndex < surfaces.Count(); zIndex++)
                    {
                        zSlices[zIndex] = m_ncFile.ReadVarData(surfaces.ElementAt(zIndex).Attribute("RefName").Value.ToString());
                    }

                    timeSlices[timeIndex] = zSlices;
                }

                ActionShooter.FireAction(OnSpeciesRead, name, category, min, max);

                for (int timeIndex = 0; timeIndex < times.Count; timeIndex++)
                {
                    var timeSlice = new SliceMaker(timeSlices[timeIndex]);
                    // Each iteration declares its own timeSlice, so every lambda returns its own
                    // slice. The cast gives the lambda a delegate type.
                    ActionShooter.FireAction(OnTimeSliceRead, (Func<IEnumerable<double>>)(() => timeSlice));
                }
            }
        }


        private void ReadDimensions()
        {
            var dims = new NCDimension[0];
            m_ncFile.GetDimensions(out dims);

            // FirstOrDefault yields null when the catalogue has no ElevationCube, so the next line
            // throws and Read wraps the error.
            var elevationCube = m_catalogXML.Descendants("ElevationCube").FirstOrDefault();
            var zSurfaces = elevationCube.Elements("Surface");

            int dimX;
            int dimY;
            int dimZ = 0;

            // Assumes at least four NetCDF dimensions, with index 2 as x and index 3 as y, as the
            // plume generator defines them. Grid z comes from the surface count in the elevation cube.
            dimX = Convert.ToInt32(dims[2].Size);
            dimY = Convert.ToInt32(dims[3].Size);
            dimZ = zSurfaces.Count();
            ActionShooter.FireAction(OnDimensionRead, dimX, dimY, dimZ);
        }

        /// <summary>
        /// Takes the vertical range from the first surface's maximum and the last surface's
        /// minimum: a top of {5,7} with a bottom of {1,2} gives min 1 and max 7. The loop runs over
        /// the top surface's length and indexes the bottom surface the same way. Region_extent
        /// supplies x as its first two values and y as the next two.
        /// </summary>
        private void ReadExtents()
        {
            var elevationCube = m_catalogXML.Descendants("ElevationCube").FirstOrDefault();
            var zSurfaces = elevationCube.Elements("Surface");
            var topSurfaceName = zSurfaces.First().Attribute("RefName").Value.ToString();
            var bottomSurfaceName = zSurfaces.Last().Attribute("RefName").Value.ToString();

            var top = m_ncFile.ReadVarData(topSurfaceName);
            var bottom = m_ncFile.ReadVarData(bottomSurfaceName);

            // The seeds are the extreme doubles, so an empty top surface reports min
            // Double.MaxValue and max Double.MinValue.
            var max = Double.MinValue;
            var min = Double.MaxValue;
            for (int i = 0; i < top.Length; i++)
            {
                max = Math.Max(max, top[i]);
                min = Math.Min(min, bottom[i]);
            }

            var extent = m_ncFile.ReadVarData("Region_extent");
            ActionShooter.FireAction(OnExtentRead, Tuple.Create(extent[0], extent[1]), Tuple.Create(extent[2], extent[3]), Tuple.Create(min, max));
        }

        /// <summary>
        /// Reads the Time attribute of each Time element under the first Schedule, in document
        /// order. The same list is passed to the callback and returned.
        /// </summary>
        private List<double> ReadTimes()
        {
            var schedule = m_catalogXML.Descendants("Schedule").FirstOrDefault();
            var times = schedule.Elements("Time");

            var timesAsDoubleInSeconds = new List<double>();
            foreach (var d in times)
                timesAsDoubleInSeconds.Add(System.Convert.ToDouble(d.Attribute("Time").Value, System.Globalization.CultureInfo.InvariantCulture));

            ActionShooter.FireAction(OnTimesRead, timesAsDoubleInSeconds);
            return timesAsDoubleInSeconds;
        }

        /// <summary>
        /// These callbacks are assigned from outside but can be read only inside this class.
        /// </summary>
        public Action OnDone { private get; set; }
        public Action<string, string, double, double> OnSpeciesRead { private get; set; }
        public Action<int, int, int> OnDimensionRead { private get; set; }
        public Action<System.Tuple<double, double>, System.Tuple<double, double>, System.Tuple<double, double>> OnExtentRead { private get; set; }
        public Action<IEnumerable<double>> OnTimesRead { private get; set; }
        public Action<Func<IEnumerable<double>>> OnTimeSliceRead { private get; set; }

        /// <summary>
        /// Only records disposal, because the NetCDF file is already closed at the end of each
        /// Read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                }
                
                m_disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }

    public class InvalidPlumeFileException : Exception
    {
        public InvalidPlumeFileException()
        {
        }

        public InvalidPlumeFileException(string message) : base(message)
        {
        }

        public InvalidPlumeFileException(string message, Exception inner) : base(message, inner)
        {
        }
    }

}
