using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// The WellProfileColumn used to represent data regarding Lithology. 
    /// </summary>
    public class ModelColumn : LithologyColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelColumn">ModelColumn.</see>class.
        /// </summary>
        /// <param name="parent">The parent IMeasuredDepth</param>
        public ModelColumn(IMeasuredDepth parent) : base(parent)
        {
            // Both the symbol image and the label text are shown by default; the settings applied
            // by the second constructor run after these flags are set.
            ImageIsVisible = true;
            TextIsVisible = true;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelColumn">ModelColumn.</see>class. 
        /// Sets the color mapings to a set of defaults.
        /// </summary>
        /// <param name="parent">The parent IMeasuredDepth</param>
        /// <param name="defaults">The default settings</param>
        public ModelColumn(IMeasuredDepth parent, IWellProfileSettings defaults)
            : this(parent)
        {
            // This column reuses the lithology interpretation type, which is set before the
            // defaults are applied so the settings update sees it.
            Stratigraphy = InterpretationType.Lithology;
            UpdateWellProfileSettings(defaults);
        }
		/// <summary>
        /// Override method ToString. Returns the name of the class.
        /// </summary>
        public override string ToString()
        {
            // Returns a localized display name for the column type, not the class name, so the
            // text shown follows the resource culture.
            return Properties.Resources.ModelColumnType;
        }
    }
}
