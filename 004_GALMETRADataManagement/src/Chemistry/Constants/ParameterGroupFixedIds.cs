/*
 * Fixed negative ids for the built-in parameter groups, -1 down to -11. Most names match a
 * ParameterGroupType member, but User has no id here and Standard is Standards there.
 */
namespace GALMETRA.DataManagement.Chemistry.Constants
{
  public static class ParameterGroupFixedIds
  {
    public const int AllParameters  = -1;
    public const int Measured       = -2;
    public const int Calculated     = -3;
    public const int Cations        = -4;
    public const int Anions         = -5;
    public const int Ions           = -6;
    public const int Required       = -7;
    public const int Standard       = -8;
    public const int Analyzed       = -9;
    public const int UserCalculated = -10;
    public const int Modeled        = -11;
  }
}
