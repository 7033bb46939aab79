/*
 * Produces a string not yet in the list by appending an increasing number to the desired value.
 * After each change it rescans the whole list, and stops only when no entry matches under the
 * given comparison.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public static class ListExtensions
    {
        public static string GetUniqueValue(this List<string> existingValues, string desiredValue, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
        {
            if(string.IsNullOrWhiteSpace(desiredValue))
            {
                throw new ArgumentNullException(nameof(desiredValue), $"{nameof(desiredValue)} cannot be empty, null or whitespace");
            }
            string uniqueValue = desiredValue;
            int counter = 1;
            bool exists = true;
            // Suffixes start at 2. With entries "Item" and "item 2" and the default ignore-case
            // comparison, "Item" becomes "Item 2" and then "Item 3".
            while (exists)
            {
                exists = false;
                foreach(string existing in existingValues)
                {
                    if(uniqueValue.Equals(existing, stringComparison))
                    {
                        exists = true;
                        counter++;
                        uniqueValue = $"{desiredValue} {counter}";
                        break;
                    }
                }
            }
            return uniqueValue;
        }
    }
}
