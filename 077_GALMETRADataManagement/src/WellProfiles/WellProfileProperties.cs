/*
 * Adds a fixed colour for missing lithology, RGB 192, 208, 192, to the shared well profile
 * property constants.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.WellProfiles
{
    public class WellProfileProperties : DataManagement.DomainModel.Constants.WellProfileProperties
    {
        private static Color m_missingLithologyColor = Color.FromArgb(192, 208, 192);
        public static Color MissingLithologyColor { get { return m_missingLithologyColor; } }
    }
}
