/*
 * Builds immutable chemical element records from single comma-separated lines. PeriodicTable
 * creates one per line of its embedded element data and indexes them by Symbol. Fields are read by
 * position and never change after construction.
 */
using System;
using System.Globalization;

namespace GALMETRA.DataManagement.Chemistry
{
    public class Element
    {
        internal Element(String csvLine)
        {
            // Expects at least four fields in the order number, name, molar mass, symbol. Fewer
            // fields throw IndexOutOfRangeException. The split is a plain comma split, so a comma
            // inside a field would shift every later column.
            String[] elementString = csvLine.Split(',');

            Number = Convert.ToInt32(elementString[0]);
            Name = elementString[1];
            // The invariant culture makes "1.008" parse as 1.008 on any machine, where a
            // comma-decimal culture would otherwise misread the dot.
            MolarMass = Convert.ToDouble(elementString[2],
                CultureInfo.InvariantCulture);
            Symbol = elementString[3];
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets the element's number in the table
        /// </summary>
        //--------------------------------------------------------------------------------
        public Int32 Number { get; }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets the element's symbol
        /// </summary>
        //--------------------------------------------------------------------------------
        public String Symbol { get; }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets the element's name
        /// </summary>
        //--------------------------------------------------------------------------------
        public String Name { get; }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets the element's molar mass
        /// </summary>
        //--------------------------------------------------------------------------------
        public Double MolarMass { get; }
    }
}
