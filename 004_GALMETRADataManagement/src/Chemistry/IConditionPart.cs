/*
 * Declares one node of a condition tree: an AND flag, child parts, a parent group, child removal
 * and cloning.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Chemistry
{
    public interface IConditionPart
    {
        bool AndStatement { get; set; }
        List<IConditionPart> Parts { get; }

        ConditionGroup Parent { get; set; }

        bool Remove(IConditionPart partToRemove);

        IConditionPart Clone();
    }
}
