/*
 * Reads a plume data file once, at construction, through an ObserverComposer that runs a
 * PlumeReader into a PlumeReaderObserver. GetObject then answers queries for axis extents, time
 * values, species name, category and range, and the value grid. The grid is tied to CurrentTime:
 * setting it reloads m_dataValues from the reader, and the first "Values" query sets time 0 if no
 * time was set yet. Min and Max read the species range straight from the reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;
using Schemas = GALMETRA.V3D.Schemas;

namespace Objects
{
    public class PlumePlugin : IGeometry, IStyleSettings, ITimeService
    {
        public Tools.Readers.PlumeReaderObserver m_reader;

        #region Construction
        public PlumePlugin(System.Guid id, string caption, string description)
        {
            m_idObject = new GALMETRA.V3D.Backbone.IdentifiableObject() { Id = id, Caption = caption, Description = description };

            // The relative name resolves against the process's current directory, and no existence
            // check is made before reading.
            Tools.Readers.PlumeReader plReader = new Tools.Readers.PlumeReader(@"BTEX_3DPlume.nc");

            Tools.Readers.PlumeReaderObserver observer = new Tools.Readers.PlumeReaderObserver();
            var composer = new GALMETRA.V3D.GeoCalc.Triangulation.ObserverComposer<Tools.Readers.PlumeReaderObserver, Tools.Readers.PlumeReader, GALMETRA.V3D.Interface.IPlumeReaderEvents>(observer, plReader);
            composer.Run();
            m_reader = observer;
        }

        public PlumePlugin(System.Guid id, string caption, string description, string sourceFile)
        {
            m_idObject = new GALMETRA.V3D.Backbone.IdentifiableObject() { Id = id, Caption = caption, Description = description };

            Tools.Readers.PlumeReader plReader = new Tools.Readers.PlumeReader(sourceFile);

            Tools.Readers.PlumeReaderObserver observer = new Tools.Readers.PlumeReaderObserver();
            var composer = new GALMETRA.V3D.GeoCalc.Triangulation.ObserverComposer<Tools.Readers.PlumeReaderObserver, Tools.Readers.PlumeReader, GALMETRA.V3D.Interface.IPlumeReaderEvents>(observer, plReader);
            composer.Run();
            m_reader = observer;
        }

        #endregion //Construction

        /// <summary>
        /// Each access asks the reader for the species again.
        /// </summary>
        public double Max { get { return m_reader.GetSpecies().Max; } }
        public double Min { get { return m_reader.GetSpecies().Min; } }

        public void Test()
        {
            var sp = m_reader.GetSpecies();

            var x = m_reader.GetXExtent();
            var y = m_reader.GetYExtent();
            var z = m_reader.GetZExtent();
            var times = m_reader.GetTimes().ToArray();
            var array = m_reader.GetArray(4);
        }

        #region Methods


        /// <summary>
        /// Returns [Dimension, Min, Max] for one axis as a single double array. The key must be
        /// exactly "Extent/X", "Extent/Y" or "Extent/Z". Any other key starting with "Extent"
        /// leaves e null, and reading its fields then throws NullReferenceException.
        /// </summary>
        object[] GetExtent(string key)
        {
            Tools.Readers.PlumeReaderObserver.Extent e = null;
            switch (key)
            {
                case ("Extent/X"):
                    e = m_reader.GetXExtent();
                    break;
                case ("Extent/Y"):
                    e = m_reader.GetYExtent();
                    break;
                case ("Extent/Z"):
                    e = m_reader.GetZExtent();
                    break;
            }
            var values = new double[] { e.Dimension, e.Min, e.Max };
            return new object[] { values };
        }

        object[] GetTimeValues()
        {
            var values = m_reader.GetTimes().ToArray();
            return new object[] { values };
        }

        /// <summary>
        /// Returns two arrays: [Name, Category] as strings and [Min, Max] as doubles.
        /// </summary>
        object[] GetSpecies()
        {
            var s = m_reader.GetSpecies();
            var values = new string[] { s.Name, s.Category };
            var minMaxValues = new double[] { s.Min, s.Max };
            return new object[] { values, minMaxValues };
        }

        /// <summary>
        /// Any key starting with "Values" returns the same grid, the one for the current time. If
        /// none is loaded yet, setting CurrentTime to time stamp 0 loads it through
        /// UpdateDataValues, and later calls keep that time.
        /// </summary>
        object[] GetSpeciesValues(string key)
        {
            if (m_dataValues == null)
            {
                CurrentTime = new org.OpenMI.Backbone.TimeStamp(0.0);
            }

            return new object[] { m_dataValues };
        }

        #endregion //Methods

        #region IGeometry Members

        public string GetSchema()
        {
            return Schemas.Geometry.Geometry.CreateFirstElement("Plume", Schemas.Constants.ElementType.Plume)
                .AddSub(Schemas.Constants.SubElementType.Points, "PlumePoints")
                .AddStyleSettings("/Style/Colormaps/General", "/Style/ZalnevexColormaps/General", Schemas.Constants.PageType.Colormap)
                .AddStyleSettings("/Style/Isosurfaces/General", "/Style/Isosurfaces/General", Schemas.Constants.PageType.Isosurfaces)
                .AddStyleSettings("/Style/Time/General", "/Style/Time/General", Schemas.Constants.PageType.Time)
                .AddStyleSettings("/Style/Legend/General", "/Style/Legend/General", Schemas.Constants.PageType.Legend)
                .AddStyleSettings("/Style/Colors", "/Style/Colors", Schemas.Constants.PageType.Colors)
                .Result.ToString();
        }
        public string GetSchemaFor2DView()
        {
            throw new NotImplementedException();
        }

        public double[] GetDouble(string key)
        {
            throw new NotImplementedException();
        }

        public int[] GetInteger(string key)
        {
            throw new NotImplementedException();
        }
        public string[] GetString(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keys starting "Extent" or "Values" match by prefix, while "Times" and "Species" match
        /// only exactly; anything else gives null.
        /// </summary>
        public object[] GetObject(string key)
        {
            if (key.StartsWith("Extent"))
                return GetExtent(key);
            else if (key == "Times")
                return GetTimeValues();
            else if (key == "Species")
                return GetSpecies();
            else if (key.StartsWith("Values"))
                return GetSpeciesValues(key);
            return null;
        }

        public IEnumerable<IGeometry> GetGeometries(string key)
        {
            throw new NotImplementedException();
        }

        private GALMETRA.V3D.Backbone.IdentifiableObject m_idObject;
        public Guid Id
        {
            get { return m_idObject.Id; }
            set { throw new NotImplementedException(); }
        }
        public string Caption
        {
            get { return m_idObject.Caption; }
            set { throw new NotImplementedException(); }
        }

        public string Description
        {
            get { return m_idObject.Description; }
            set { throw new NotImplementedException(); }
        }

        #endregion



        #region ITimeService Members

        private org.OpenMI.Standard.ITimeStamp m_currentTime;
        /// <summary>
        /// Setting the time is what loads data: the setter stores the stamp and reloads
        /// m_dataValues at once.
        /// </summary>
        public org.OpenMI.Standard.ITimeStamp CurrentTime
        {
            get
            {
                return m_currentTime;
            }
            set
            {
                m_currentTime = value;
                UpdateDataValues();
            }
        }

        /// <summary>
        /// Value grid for the current time; null until CurrentTime is first set.
        /// </summary>
        private double[, ,] m_dataValues;
        /// <summary>
        /// Reads the grid for the current time's Modified Julian Day. On any exception, including
        /// one from a null CurrentTime, it falls back to GetArray(0). An exception from that second
        /// read propagates to the setter's caller.
        /// </summary>
        private void UpdateDataValues()
        {
            try
            {
                m_dataValues = m_reader.GetArray(m_currentTime.ModifiedJulianDay);
            }
            catch
            {
                m_dataValues = m_reader.GetArray(0);
            }
        }

        #endregion
    }
}
