/*
 * Path to the PHREEQC program and a Validate check returning bool.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
    public interface IPHREEQCSettings
    {
        string PHREEQCPath { get; }

        bool Validate();
    }
}
