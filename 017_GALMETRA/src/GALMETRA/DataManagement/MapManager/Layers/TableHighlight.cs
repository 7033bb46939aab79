using System;
using System.Drawing;

namespace GALMETRA.DataManagement.MapManager.Layers
{
    /// <summary>
    /// A rule that colours the rows of a table callout whose value of Field compares with Value
    /// by Operator (&lt;, &lt;=, =, &gt;=, &gt;, &lt;&gt;).
    /// </summary>
    public class TableHighlight
    {
        public string Field { get; set; }

        public string Field2 { get; set; }

        public string Operator { get; set; } = "=";

        public double Value { get; set; }

        public Color Color { get; set; } = Color.Yellow;

        /// <summary>True when the value meets the rule.</summary>
        public bool Evaluate(double value)
        {
            switch (Operator)
            {
                case "<": return value < Value;
                case "<=": return value <= Value;
                case ">": return value > Value;
                case ">=": return value >= Value;
                case "<>":
                case "!=": return value != Value;
                case "=":
                case "==": return value == Value;
                default: throw new InvalidOperationException("Unknown operator " + Operator);
            }
        }

        public override string ToString()
        {
            return $"{Field} {Operator} {Value}";
        }
    }
}
