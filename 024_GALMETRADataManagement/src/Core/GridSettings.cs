using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Holder class for grid settings
    /// </summary>
    public class GridSettings
    {
        // Dictionary containing the unhidden (user-selected visible via right-click) columns on a table.
        public static Dictionary<Table, HashSet<Field>> UnhiddenFields = new Dictionary<Table, HashSet<Field>>();
    }
}
