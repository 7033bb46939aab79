/*
 * Three ways to set pH; Constant is zero and the default.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
  public enum PHMethod
  {
    Constant,
    Equilibration,
    Charge
  }
}
