namespace GALMETRA.DataManagement.Core
{
  /// <summary>
  /// References a query design that is used as a sub query inside another query.
  /// </summary>
  public class SubQueryReference
  {
    private const string ReferencePrefix = "@ref";

    /// <summary>
    /// The id that identifies this reference inside the query.
    /// </summary>
    public int ReferenceId { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// The design of the referenced query.
    /// </summary>
    public IQueryXML Design { get; private set; }

    /// <summary>
    /// Indicates if the referenced query is a source of a union.
    /// </summary>
    public bool IsUnionSource { get; set; }

    public SubQueryReference(IQueryXML design)
    {
      Design = design;
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// Returns the string that stands for this reference, e.g. "@ref3".
    /// </summary>
    public string GetReferenceString()
    {
      // The id is formatted without padding, so id 12 gives "@ref12".
      return string.Format(ReferencePrefix + "{0}", ReferenceId);
    }

    /// <summary>
    /// Checks if the value is a reference string and returns the id of the reference.
    /// </summary>
    public static bool IsReferenceString(string value, out int id)
    {
      id = -1;
      if (string.IsNullOrWhiteSpace(value))
        return false;

      return value.StartsWith(ReferencePrefix) && int.TryParse(value.Substring(ReferencePrefix.Length), out id);
    }
  }
}
