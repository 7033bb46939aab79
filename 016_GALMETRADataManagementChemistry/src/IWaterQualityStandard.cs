/*
 * Describes a water quality standard: its names, a colour for exceedances, an active flag and a
 * numeric factor.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Chemistry
{
    public interface IWaterQualityStandard
    {
        int Id { get; }
        string Name { get; set; }
        string ShortName { get; set; }
        string Description { get; set; }
        Color ExceedanceColor { get; set; }
        bool Active { get; set; }
        double Factor { get; set; }
    }
}
