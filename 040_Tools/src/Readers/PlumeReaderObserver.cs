/*
 * Receives a plume reader's callbacks, keeps the grid dimensions, extents, times, the last species
 * and the time-slice getters, and rebuilds 3-D arrays on request. Attach assigns its handlers to
 * the processor's callback properties, and the returned handle sets them back to null. The
 * per-time lookup is filled only when the done callback arrives, so GetArray by time finds nothing
 * before then, while GetArray by index works on slices as they are added. Slices from every
 * species go into one list, and Species holds only the last species reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Tools;
using GALMETRA.IO;

namespace Tools.Readers
{
    public class PlumeReaderObserver : IDetachableObserver<IPlumeReaderEvents>
    {
        /// <summary>
        /// Filled only when Done runs, and maps each reported time to a slice getter.
        /// </summary>
        private SortedDictionary<double, Func<IEnumerable<double>>> m_sliceGettersByTime = new SortedDictionary<double, Func<IEnumerable<double>>>();
        /// <summary>
        /// Slice getters in arrival order, across every species reported.
        /// </summary>
        private List<Func<IEnumerable<double>>> m_sliceGetters = new List<Func<IEnumerable<double>>>();
        private Extent m_xExtent = new Extent();
        private Extent m_yExtent = new Extent();
        private Extent m_zExtent = new Extent();
        private IEnumerable<double> m_times;
        private Species m_species;

        public IEnumerable<double> GetTimes()
        {
            return m_times;
        }

        public Species GetSpecies()
        {
            return m_species;
        }

        public Extent GetXExtent()
        {
            return m_xExtent;
        }

        public Extent GetYExtent()
        {
            return m_yExtent;
        }

        public Extent GetZExtent()
        {
            return m_zExtent;
        }

        public class Species
        {
            public string Name { get; internal set; }
            public string Category { get; internal set; }
            public double Min { get; internal set; }
            public double Max { get; internal set; }
        }

        public class Extent
        {
            public double Min { get; internal set; }
            public double Max { get; internal set; }
            public int Dimension { get; internal set; }
        }

        /// <summary>
        /// Looks up the getter by exact time value, so 3600.0 matches only a reported 3600.0. The
        /// lookup stays empty until Done has run.
        /// </summary>
        public double[, ,] GetArray(double time)
        {
            if(m_sliceGettersByTime.ContainsKey(time))
            {
                // The array is indexed as z, y, x.
                var result = new double[m_zExtent.Dimension, m_yExtent.Dimension, m_xExtent.Dimension];
                var sliceGetter = m_sliceGettersByTime[time];
                MakeArray(result, sliceGetter);
                return result;
            }
            else
            {
                throw new NotImplementedException("TODO: implement interpolation in order to facilitate getting data at intermediate times");
            }
        }

        /// <summary>
        /// Indexes the getters in arrival order; an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double[, ,] GetArray(int timeIndex)
        {
            var result = new double[m_zExtent.Dimension, m_yExtent.Dimension, m_xExtent.Dimension];
            var sliceGetter = m_sliceGetters[timeIndex];
            MakeArray(result, sliceGetter);
            return result;
        }

        /// <summary>
        /// Consumes the flat sequence with y varying fastest, then x, then surface, and stores
        /// surface s at z index Dimension - 1 - s, which reverses the surface order. Example with
        /// two surfaces, x 2 and y 3: values 0 to 5 fill z index 1 as (y0,x0)=0, (y1,x0)=1,
        /// (y2,x0)=2, (y0,x1)=3, and so on, then values 6 to 11 fill z index 0.
        /// </summary>
        private void MakeArray(double[, ,] result, Func<IEnumerable<double>> sliceGetter)
        {
            var cubeEnumerator = sliceGetter().GetEnumerator();
            for(int sliceIndex = 0; sliceIndex < m_zExtent.Dimension; sliceIndex++)
            {
                for(int x = 0; x < m_xExtent.Dimension; x++)
                {
                    for(int y = 0; y < m_yExtent.Dimension; y++)
                    {
                        cubeEnumerator.MoveNext();
                        result[m_zExtent.Dimension - sliceIndex - 1, y, x] = cubeEnumerator.Current;
                    }
                }
            }
        }

        /// <summary>
        /// The handlers are assigned, not added, so attaching replaces any callbacks the processor
        /// already had.
        /// </summary>
        public IDisposable Attach(IPlumeReaderEvents processor)
        {
            processor.OnDimensionRead = DimensionRead;
            processor.OnExtentRead = ExtentRead;
            processor.OnSpeciesRead = SpeciesRead;
            processor.OnTimeSliceRead = TimeSliceRead;
            processor.OnTimesRead = TimesRead;
            processor.OnDone = Done;
            
            return new DisposableAction(() =>
            {
                processor.OnDimensionRead = null;
                processor.OnExtentRead = null;
                processor.OnSpeciesRead = null;
                processor.OnTimeSliceRead = null;
                processor.OnTimesRead = null;
                processor.OnDone = null;
            });
        }

        /// <summary>
        /// Pairs the i-th time with the i-th stored getter, and a repeated time overwrites its
        /// earlier entry. With several species, the times point at the first species' getters.
        /// </summary>
        private void Done()
        {
            var times = m_times.ToArray();
            for(int i = 0; i < m_times.Count(); i++)
            {
                m_sliceGettersByTime[times[i]] = m_sliceGetters[i];
            }
        }

        private void TimesRead(IEnumerable<double> times)
        {
            m_times = times;
        }

        private void TimeSliceRead(Func<IEnumerable<double>> sliceGetter)
        {
            m_sliceGetters.Add(sliceGetter);
        }

        private void SpeciesRead(string name, string category, double min, double max)
        {
            m_species = new Species { Name = name, Category = category, Min = min, Max = max };
        }

        private void ExtentRead(Tuple<double, double> xMinMax, Tuple<double, double> yMinMax, Tuple<double, double> zMinMax)
        {
            m_xExtent.Min = xMinMax.Item1;
            m_xExtent.Max = xMinMax.Item2;
            m_yExtent.Min = yMinMax.Item1;
            m_yExtent.Max = yMinMax.Item2;
            m_zExtent.Min = zMinMax.Item1;
            m_zExtent.Max = zMinMax.Item2;
        }

        /// <summary>
        /// Sets Dimension on the same Extent objects that ExtentRead fills, so the two callbacks
        /// can arrive in either order.
        /// </summary>
        private void DimensionRead(int dimX, int dimY, int dimZ)
        {
            m_xExtent.Dimension = dimX;
            m_yExtent.Dimension = dimY;
            m_zExtent.Dimension = dimZ;
        }

        public void OnCompleted()
        {
            throw new NotImplementedException();
        }

        public void OnError(Exception error)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }
    }
}
