/*
 * Sort direction choices; None is zero, the default value.
 */
namespace GALMETRA.DataManagement.Core.Querying
{
  public enum SortOrder
  {
    None,
    Ascending,
    Descending
  }
}
