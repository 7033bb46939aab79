/*
 * Four reaction step options; Constant is zero, and None comes last with value three.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
  public enum ReactionMethod
  {
    Constant,
    Linear,
    List,
    None
  }
}
