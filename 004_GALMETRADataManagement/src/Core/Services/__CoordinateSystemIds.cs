/*
 * Holds the integer ids used for the local and WGS84 coordinate systems.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public class CoordinateSystemIds
    {
        public const int Local = -1;

        public const int WGS84 = 4326;
    }
}
