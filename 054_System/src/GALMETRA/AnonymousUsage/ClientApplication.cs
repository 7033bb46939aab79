namespace GALMETRA.AnonymousUsage
{
  /// <summary>
  /// Since ClientApplication and ClientModule enumerations need to be agreed upon between all clients
  /// and the API (which is external), only add to the end of the list and NEVER change or delete existing entries.
  /// </summary>
  public enum ClientApplication
  {
    /// <summary>
    /// These integers go into every event, so each entry must keep its number; the next new entry
    /// would be 9.
    /// </summary>
    Testbed = 1,
    VisualMODFlowFlex = 2,
    HydroGeoAnalyst = 3,
    AquaChemClassic = 4,
    AquiferTest = 5,
    QuickChecker = 6, 
    VisualMODFlowClassic = 7,
    AquaChem = 8
  }
}
