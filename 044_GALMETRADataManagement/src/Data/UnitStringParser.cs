/*
 * Converts between ArrayLists and space-separated strings for the unit category, power and id
 * lists, e.g. [1.0, -1.0] to "1 -1" and back.
 */
using System;
using System.Collections;
using System.Globalization;

namespace GALMETRA.DataManagement.Data
{
    public class UnitStringParser
    {
        /// <summary>
        /// Joins elements with single spaces using each element's ToString, so numbers follow the
        /// current culture. An empty list gives "", and a single element gives that element alone.
        /// </summary>
        public static string Concatenate(ArrayList list)
        {

            if (list.Count > 1)
            {
                string aux = "";
                foreach (object o in list)
                {
                    aux += ' ' + o.ToString();
                }
                return aux.Substring(1);
            }
            else if (list.Count == 1)
            {
                return list[0].ToString();
            }
            return "";
        }

        /// <summary>
        /// Splits on spaces and drops empty tokens, so "  2   -1 " gives two tokens and "" gives an
        /// empty list. Numbers are read with the invariant culture, and a bad token throws
        /// FormatException. A type other than string, double or int yields an empty list, and a
        /// null string throws.
        /// </summary>
        public static ArrayList Parse(string fullString, Type type)
        {
            ArrayList result = new ArrayList();

            string[] tokens = fullString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 1 && string.IsNullOrEmpty(tokens[0]))
            {
                return result;
            }
            if (type == typeof(string))
            {
                foreach (string s in tokens)
                    result.Add(s);
            }
            else if (type == typeof(double))
            {
                foreach (string s in tokens)
                    result.Add(Convert.ToDouble(s, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(int))
            {
                foreach (string s in tokens)
                    result.Add(Convert.ToInt32(s, CultureInfo.InvariantCulture));
            }
            return result;
        }
    }
}
