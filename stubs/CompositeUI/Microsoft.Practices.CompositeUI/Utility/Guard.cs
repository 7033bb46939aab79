// Stands in for Microsoft.Practices.CompositeUI.Utility.Guard (Composite UI Application Block):
// argument checks.
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// Argument checks shared by the work item classes.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when the argument is null.
        /// </summary>
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
                throw new ArgumentNullException(argumentName);
        }
    }
}
