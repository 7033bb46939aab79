/*
 * Options for DirectoryExtensions.Copy; by default nothing is ignored, subdirectories are skipped
 * and existing files are not overwritten.
 */
namespace System.IO
{
  public class DirectoryCopyOptions
  {
    #region Properties

    public bool Recursive { get; set; }

    public string[] IgnoreExtensions { get; set; } = new string[] { };

    public bool Overwrite { get; set; }

    #endregion
  }
}
