using System.Drawing;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// One interval of a well or crossing in the section: From is its top and To its bottom, both as
    /// elevations.
    /// </summary>
    public class WellInterval : IWellInterval
    {
        public string Name { get; set; }
        public Color Color { get; set; }
        public ITexture Texture { get; set; }
        public float From { get; set; }
        public float To { get; set; }

        public override bool Equals(object obj)
        {
            // Intervals of two columns match when they show the same unit.
            WellInterval other = obj as WellInterval;
            return other != null && string.Equals(Name, other.Name);
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

        public override string ToString() { return Name; }
    }
}
