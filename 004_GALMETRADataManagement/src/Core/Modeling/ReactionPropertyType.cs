/*
 * Reaction property kinds; Temperature is zero and the default.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
  public enum ReactionPropertyType
  {
    Temperature,
    Pressure
  }
}
