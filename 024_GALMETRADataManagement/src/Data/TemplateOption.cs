/*
 * Named set of tables with a default-enabled flag; the table list always exists and starts empty.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Data
{
    public class TemplateOption
    {
        public string Name { get; set; }
        public bool EnabledByDefault { get; set; }
        public List<Table> Tables { get; } = new List<Table>();
    }
}
