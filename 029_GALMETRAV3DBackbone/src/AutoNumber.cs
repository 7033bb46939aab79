/*
 * Hands out identifiers: no instance can be made, and NextId returns a new random Guid on each
 * call, with no shared state.
 */
using System;

namespace GALMETRA.V3D.Backbone
{
    public class AutoNumber
    {
        #region private constructors
        private AutoNumber() { }
        #endregion //private constructors

        #region public methods

        /// <summary>
        /// Retrieve the next GUID
        /// </summary>
        /// <returns></returns>
        public static Guid NextId()
        {
            return Guid.NewGuid();
        }
        #endregion //public methods
    }
}
