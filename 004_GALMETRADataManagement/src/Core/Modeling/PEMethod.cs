/*
 * Four ways to set pe; Constant is zero and the default.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
  public enum PEMethod
  {
    Constant,
    Equilibration,
    Charge,
    RedoxCouple
  }
}
