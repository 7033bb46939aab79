/*
 * Implements IUnitReloader by passing each load request to the static
 * UnitManagerExtensions.Reload.
 */
using GALMETRA.DataManagement.Core.Units;

namespace GALMETRA.DataManagement.Core.Controls.UserControls;

public class UnitReloader : IUnitReloader
{
    public void LoadUnits()
    {
        UnitManagerExtensions.Reload();
    }
}
