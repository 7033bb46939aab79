/*
 * Storage back ends, with explicit values 0 and 1.
 */
namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    internal enum TStorageImplementation
    {
        siNetCDF = 0,
        siHDF5 = 1
    }
}
