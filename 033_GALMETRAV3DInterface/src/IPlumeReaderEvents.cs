using System;
using System.Collections.Generic;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Setters for read callbacks; the plume reader calls each one as that part of the data has
    /// been read.
    /// </summary>
    public interface IPlumeReaderEvents
    {
        /// <summary>
        /// Event Raised when Species has being Read
        /// </summary>
        Action<string,  // name 
               string,  // descrip 
               double,  // molm 
               double>  // molv 
               OnSpeciesRead  { set; }

        /// <summary>
        /// Grid size read: layers, rows and columns, in that order.
        /// </summary>
        Action<int,  // layer 
               int,  // row 
               int>  // column 
               OnDimensionRead { set; }

        /// <summary>
        /// Event Raised when Extent has been read.  the Tuple is the x y and z extent
        /// </summary>
        Action<Tuple<double,  // x min 
                     double>, // x max
               Tuple<double,  // y min
                     double>, // y max 
               Tuple<double,  // z min
                     double>> // z max    
            OnExtentRead {set;}

        /// <summary>
        /// All time values read.
        /// </summary>
        Action<IEnumerable<double>> OnTimesRead { set; }
        /// <summary>
        /// Events Raised when a time slice has been read.
        /// The Func returns an enumerable of conentrations.
        /// 
        /// Call the Invoke method on the func to retrieve the 
        /// enumerable result in one go, or call the GetEnumerator
        /// and move next to retrieve each value one after another
        /// as needed.
        /// </summary>
        Action<Func<IEnumerable<double>>>OnTimeSliceRead { set; }

        /// <summary>
        /// Called once after the last callback.
        /// </summary>
        Action OnDone { set; }


    }
}
