using System.ComponentModel;

namespace GALMETRA.DataManagement.Chemistry
{
    /// <summary>
    /// A named set of parameters. GroupType says how the group's members are chosen;
    /// ParameterCollection is get-only, so callers change its contents in place.
    /// </summary>
    public interface IParameterGroup
    {
        int Id { get; set; }
        /// <summary>
        /// Gets or sets the category ID.
        /// </summary>
        /// <value>The category ID.</value>
        int CategoryID { get; set; }
        string GroupName { get; set; }
        /// <summary>
        /// Group Id used as a section header for the parameter combo box on 
        /// the profile plot.
        /// </summary>
        int OrderID { get; set; }
        /// <summary>
        /// A [Flags] value, so one group can carry several kinds at once.
        /// </summary>
        ParameterGroupType GroupType { get; set; }
        BindingList<IParameter> ParameterCollection { get; }
    }
}
