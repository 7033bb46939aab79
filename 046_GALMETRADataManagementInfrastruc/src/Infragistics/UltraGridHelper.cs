using System.Collections.Generic;
using Infragistics.Win;

namespace Infragistics
{
    /// <summary>
    /// Builds the drop-down lists that grid columns offer.
    /// </summary>
    public static class UltraGridHelper
    {
        /// <summary>
        /// A value list with one item per text, the text being both the value and what is shown.
        /// </summary>
        public static ValueList GetDropdownItems(IEnumerable<string> items)
        {
            var list = new ValueList();
            foreach (string item in items)
            {
                list.ValueListItems.Add(item, item);
            }
            return list;
        }
    }
}
