/*
 * Static checks that throw ArgumentNullException for null and ArgumentException for an empty
 * string, each naming the checked argument.
 */
using System;

namespace GALMETRA.V3D.Backbone.Utility
{
    /// <summary>
    /// Argument checks that throw the framework's argument exceptions.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null) throw new ArgumentNullException(argumentName);
        }

        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName)
        {
            // The null check runs first, so Length is never read on null. A string made only of
            // spaces has a nonzero length and passes.
            ArgumentNotNull(argumentValue, argumentName);
            if (argumentValue.Length == 0)
                throw new ArgumentException(string.Format("{0} must not be an empty string.", argumentName), argumentName);
        }
    }
}
