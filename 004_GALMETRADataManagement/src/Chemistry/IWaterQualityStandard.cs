/*
 * A water quality standard with a read-only Id, editable names and description, an exceedance
 * Color, an Active flag and a numeric Factor.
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
