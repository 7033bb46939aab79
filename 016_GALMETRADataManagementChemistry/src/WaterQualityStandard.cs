/*
 * Holds one water quality standard, either a new default or one read from a database row, for
 * editing in a property grid and display by short name. The Category, DisplayName and Description
 * attributes drive that grid, and Browsable(false) hides Id from it. The Factor setter keeps
 * Factor between 0 and 1.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

namespace GALMETRA.DataManagement.Chemistry
{
    class WaterQualityStandard : IWaterQualityStandard
    {
        /// <summary>
        /// Starts at 1, so a standard whose Factor is never set, such as one made by the id
        /// constructor, keeps a factor of 1.
        /// </summary>
        private double m_factor = 1.0D;

        #region Properties
        [Browsable(false)]
        public int Id { get; private set; }

        [Category("Standard Properties")]
        [DisplayName("Name")]
        [Description("The full name of the standard.")]
        public string Name { get; set; }

        [Category("Standard Properties")]
        [DisplayName("Short Name")]
        [Description("A short-hand name of the standard.")]
        public string ShortName { get; set; }

        [Category("Standard Properties")]
        [DisplayName("Description")]
        [Description("A short description on the standard.")]
        public string Description { get; set; }

        [Category("Standard Properties")]
        [DisplayName("Exceedance Color")]
        [Description("The high-light color of values that exceed this standard.")]
        public Color ExceedanceColor { get; set; }

        [Category("Standard Properties")]
        [DisplayName("Active")]
        [Description("Whether or not this standard is currently active in the program.")]
        public bool Active { get; set; }

        [Category("Standard Properties")]
        [DisplayName("Factor")]
        [Description("The factor of the standard to flag as an exceedance. Must be between 0 and 1.")]
        public double Factor
        {
            get { return m_factor; }
            set
            {
                // Clamps in two steps: 1.5 becomes 1, -0.2 becomes 0, and 0.8 is kept.
                m_factor = Math.Max(value, 0);
                m_factor = Math.Min(m_factor, 1);
            }
        }
        #endregion

        #region Constructors
        public WaterQualityStandard(int id)
        {
            Id = id;
            Name = "New standard";
            ShortName = "New standard";
            Description = String.Empty;
            // Random.Next(255) returns 0 to 254, so each color channel falls in that range. The
            // three-argument FromArgb makes the color fully opaque. Active is left false.
            Random rand = new Random();
            ExceedanceColor = Color.FromArgb(rand.Next(255), rand.Next(255), rand.Next(255));
        }

        public WaterQualityStandard(DataRow row)
        {
            // Id, Active and ExceedanceColor must be non-null, or the Convert calls throw. A
            // DBNull in Name, ShortName or Description becomes an empty string through ToString.
            Id = Convert.ToInt32(row["Id"]);
            Name = row["Name"].ToString();
            ShortName = row["ShortName"].ToString();
            Description = row["Description"].ToString();
            Active = Convert.ToBoolean(row["Active"]);
            // The column is read as a packed 32-bit ARGB value, with alpha in the high byte.
            ExceedanceColor = Color.FromArgb(Convert.ToInt32(row["ExceedanceColor"]));
            // Set to 1 first so that a DBNull Factor column keeps the default. A stored value goes
            // through the setter and is clamped to the range 0 to 1.
            Factor = 1.0D;

            if (row["Factor"] != DBNull.Value)
                Factor = Convert.ToDouble(row["Factor"]);
        }
        #endregion

        public override string ToString()
        {
            return ShortName;
        }
    }
}
