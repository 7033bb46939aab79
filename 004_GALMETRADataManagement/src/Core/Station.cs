/*
 * A monitoring station with its name, coordinates, elevation, top-of-casing value and depth, each
 * with a unit. Equality and hashing depend on the Id alone. Clone gives an independent Station
 * with the same values.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core
{
  public class Station:IStation
  {
    public int Id { get; set; }

    public string Name { get; set; }

    public double? X { get; set; }

    public double? Y { get; set; }

    public string Xunit { get; set; }

    public string Yunit { get; set; }

    public double? Elevation { get; set; }

    public string ElevationUnit { get; set; }

    public double? Toc { get; set; }

    public double? Depth { get; set; }

    public string TocUnit { get; set; }

    /// <summary>
    /// A new station starts with Id -1 and an empty name until real values are assigned.
    /// </summary>
    internal Station()
    {
      this.Id = -1;
      this.Name = string.Empty;
    }

		/// <summary>
		/// Displays the items name instead of the object name
		/// </summary>
    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Any IStation with the same Id counts as equal, even if its name or coordinates differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is IStation)
        return this.Id == ((IStation)obj).Id;
      return false;
    }

    /// <summary>
    /// Hashing uses only the Id to stay consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return Id.GetHashCode();
    }

    public IStation Clone()
    {
      // All fields are copied.
      return new Station
      {
        Elevation = this.Elevation,
        ElevationUnit = this.ElevationUnit,
        Id = this.Id,
        Name = this.Name,
        Toc = this.Toc,
        Depth = this.Depth,
        TocUnit = this.TocUnit,
        X = this.X,
        Y = this.Y,
        Xunit = this.Xunit,
        Yunit = this.Yunit
      };
    }
  }
}
