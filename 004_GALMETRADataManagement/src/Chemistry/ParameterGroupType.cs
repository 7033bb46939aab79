using System;

namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// Each member is its own bit, so members can be combined and tested with HasFlag.
    /// </summary>
    [Flags()]
    public enum ParameterGroupType
    {
        /// <summary>
        /// AllParameters is one bit of its own; All is the union of every bit below it.
        /// </summary>
        AllParameters = 1,
        Measured = 2,
        Calculated = 4,
        User = 8,
        Cations = 16,
        Anions = 32,
        Ions = 64,
        Required = 128,
        Standards = 256,
        Analyzed = 512,
        UserCalculated = 1024,
        Modeled = 2048,
        /// <summary>
        /// The parameter groups of an event plan (kept in the plan, outside All).
        /// </summary>
        EventPlanGroup = 4096,
        /// <summary>
        /// The sample, station and result fields (the sample-side columns a report may show), each
        /// a group of its own, outside All.
        /// </summary>
        Sample = 8192,
        Station = 16384,
        Result = 32768,
        /// <summary>
        /// Check for All with equality: a value that holds only some of the bits is not All.
        /// </summary>
        All = AllParameters | Measured | Calculated | User | Cations | Anions | Ions | Required | Standards | Analyzed | UserCalculated | Modeled
    }  
}
