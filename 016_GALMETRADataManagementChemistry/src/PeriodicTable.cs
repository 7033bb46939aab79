/*
 * Looks up elements by symbol and computes formula weights from them. All elements live in one
 * static dictionary. It is filled lazily, the first time GetElement or ContainsElement finds it
 * empty, by parsing the element resource line by line into Element objects. FormulaWeight splits a
 * formula into distinct symbols and checks each with ContainsElement. It then sums molar mass
 * times the count returned by Calculations.GetElementCount.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Chemistry
{
    public class PeriodicTable
    {
        /// <summary>
        /// Keyed by Symbol with the default case-sensitive comparer, so "Fe" is found but "FE" is
        /// not.
        /// </summary>
        static Dictionary<String, Element> m_elements = new Dictionary<String, Element>();

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets the specified element from the periodic table.
        /// </summary>
        //--------------------------------------------------------------------------------
        public static Element GetElement(String symbol)
        {
            if (m_elements.Count == 0)
                LoadElements();
            // An unknown symbol throws KeyNotFoundException here. Callers that cannot rule that
            // out check ContainsElement first, as FormulaWeight does.
            return m_elements[symbol];
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Returns whether or not the specified element exists in the periodic table
        /// </summary>
        //--------------------------------------------------------------------------------
        public static Boolean ContainsElement(String symbol)
        {
            if (m_elements.Count == 0)
                LoadElements();
            return m_elements.ContainsKey(symbol);
        }

        private static void LoadElements()
        {
            // RemoveEmptyEntries drops blank lines, including one left by a trailing newline. A
            // symbol that appears twice makes Add throw.
            string[] lines = Resources.elements.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                Element element = new Element(line);
                m_elements.Add(element.Symbol, element);
            }
        }

        /// <summary>
        /// Calculates the formula weight for the specified formula
        /// </summary>
        public static double FormulaWeight(string formula, out string errorMessage)
        {
            // A set, so a symbol repeated in the formula is weighed once here, scaled by whatever
            // count GetElementCount reports for it.
            HashSet<string> elements = new HashSet<string>();
            StringBuilder element = new StringBuilder();
            double weight;

            // Uppercase letters start a new symbol and lowercase letters extend it; digits,
            // parentheses and other characters are skipped. For "H2O": H starts "H", 2 is skipped,
            // O closes "H" and starts "O", and the end closes "O", giving {H, O}.
            foreach (char c in formula)
            {
                if (Char.IsUpper(c))
                {
                    if (element.Length != 0)
                    {
                        elements.Add(element.ToString());
                        element.Clear();
                    }
                    element.Append(c);
                }
                else if (Char.IsLower(c))
                {
                    element.Append(c);
                }
            }

            if (element.Length != 0)
                elements.Add(element.ToString());

            weight = 0.0;
            foreach(string elemstr in elements)
            {
                double elementWeight = 0.0;

                // Stops at the first unknown symbol and returns NaN with that symbol in the
                // message. Leading lowercase text such as "xH" yields the symbol "x" and ends
                // here.
                if (!ContainsElement(elemstr))
                {
                    errorMessage = String.Format(Resources.UnknownChemicalInFormula, elemstr);
                    return double.NaN;
                }

                elementWeight = GetElement(elemstr).MolarMass;
                int elementCount = Calculations.GetElementCount(formula, elemstr);

                weight += elementCount * elementWeight;
            }

            // An empty formula reaches this point with weight 0 and a null message.
            errorMessage = null;
            return weight;
        }
    }
}
