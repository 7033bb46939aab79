/*
 * Defines a lithology column for model interpretations: the two-argument constructor turns image
 * and text on, the settings constructor chains to it, sets the stratigraphy to Model before
 * applying the defaults, and ToString returns the column type name from the resources.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;


namespace GALMETRA.DataManagement.WellProfiles
{
    public class ModelColumn : LithologyColumn
    {
        public ModelColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            ImageIsVisible = true;
            TextIsVisible = true;
        }

        public ModelColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults) : this(parent,dataProvider)
        {
            // Set default settings
            Stratigraphy = InterpretationType.Model;

            UpdateWellProfileSettings(defaults);
        }

        public override string ToString()
        {
            return Resources.ModelColumnType;
        }
    }
}
