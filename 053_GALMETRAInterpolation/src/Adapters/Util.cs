/*
 * Converts booleans to and from the localized Yes and No texts used by the grid dropdowns.
 */
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters
{
    class Util
    {
        public static bool GetBoolValue(string Value)
        {
            // Only an exact match gives true; No or any other text gives false, and a null value
            // throws.
            if (Value.Equals(MessageKeys.get("Yes")))
            {
                return true;
            }
            return false;
        }
        public static string GetStringValue(bool Value)
        {
            if (Value == true)
            {
                return MessageKeys.get("Yes");
            }
            return MessageKeys.get("No");
        }
    }
}
