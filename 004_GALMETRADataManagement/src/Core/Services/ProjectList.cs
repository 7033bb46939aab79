using System;
using System.Collections.Generic;

using GALMETRA.DataManagement.Data;


namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// This class is essentially the metadata to a possible list of values for one or more fields within the database.
    /// </summary>
    public class ProjectList
    {
        /// <summary>
        /// The names and locations of the fields and tables where this list is used.
        /// </summary>
        public List<Field> UsedBy { get; private set; } = new List<Field>();

        /// <summary>
        /// The unique global list Id that is used to return this list
        /// </summary>
        public Int32 Id { get; set; }

        /// <summary>
        /// The name of the list
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// List type
        /// </summary>
        public ListType ListType { get; set; }

        /// <summary>
        /// This indicates definitions for which projects and the project fields that use them.
        /// </summary>
        public Boolean OutOfProjectReference { get; set; }


    }
}
