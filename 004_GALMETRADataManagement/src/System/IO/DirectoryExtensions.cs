/*
 * Copies a directory's files, and optionally its subdirectories, into a destination that is
 * created if missing.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.IO
{
  public static class DirectoryExtensions
  {
    #region Methods

    public static void Copy( string sourcePath, string destinationPath, DirectoryCopyOptions options = null)
    {
      if ( options == null )
        options = new DirectoryCopyOptions();

      DirectoryInfo sourceDirectoryInfo = new DirectoryInfo( sourcePath );

      if ( !sourceDirectoryInfo.Exists )
        throw new DirectoryNotFoundException("Source directory not found: " + sourceDirectoryInfo.FullName );

      // Subdirectories are listed before the destination is created, so a destination inside the
      // source is not copied into itself.
      DirectoryInfo[] childDirectories = sourceDirectoryInfo.GetDirectories();

      Directory.CreateDirectory( destinationPath );

      foreach ( FileInfo fileInfo in sourceDirectoryInfo.GetFiles() )
      {
        // Extensions compare with their leading dot and case-sensitively, so .tmp skips a.tmp but
        // not b.TMP.
        if ( options.IgnoreExtensions.Contains(Path.GetExtension(fileInfo.Name)))
          continue;

        string targetFilePath = Path.Combine( destinationPath, fileInfo.Name );

        // Without Overwrite, an existing target file makes CopyTo throw, which ends the copy part
        // way.
        fileInfo.CopyTo( targetFilePath, options.Overwrite );
      }

      if ( options.Recursive )
        foreach ( DirectoryInfo childInfo in childDirectories )
        {
          string targetDirectoryPath = Path.Combine( destinationPath, childInfo.Name );
          Copy( childInfo.FullName, targetDirectoryPath, options );
        }
    }

    #endregion
  }
}
