using System.Collections.Generic;

namespace System.IO
{
	/// <summary>
	/// Summary description for UtilPath.
	/// </summary>
	public class UtilPath
	{
		public static string GetRelativePath(string filePath, string folderPath)
		{
			Uri pathUri = new Uri(filePath);
            string folder = folderPath;
            // MakeRelativeUri treats a folder without a trailing separator as a file, dropping its
            // last segment.
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folderPath += Path.DirectorySeparatorChar;
            }
            Uri folderUri = new Uri(folderPath);
            Uri relativeUri = folderUri.MakeRelativeUri(pathUri);
			// Example: file C:\a\b\c.txt and folder C:\a give b\c.txt; unescaping turns %20 back
			// into spaces.
			return Uri.UnescapeDataString( relativeUri.ToString().Replace('/', Path.DirectorySeparatorChar));

		}

		/// <summary>
		/// Check whether the specified directory exist in the drive.
		/// If not, a new directory will be created.
		/// </summary>
		/// <param name="path">Directory to be check</param>
		public static void CheckDirectory(string path)
		{
			//using the method of Directory in System.IO (namespace) to 
			//determine this directory exist, if not, CreateDirectory
			if(!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}
        

		/// <summary>
		/// Enumerate files in the folder according to the inputted filter.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filter"></param>
		/// <returns></returns>
		public static System.Collections.Generic.List<string> EnumFilesInFolder(string folder, string filter )
		{
			System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
			// if not exists, return
			if(!Directory.Exists(folder))
			{
				return files;
			}

			// Get file system
			string[]  vFile = Directory.GetFiles(folder, filter);
			if( vFile == null )
			{
				return files;
			}
				
			foreach(string file in vFile )
			{
				files.Add(file);
			}
			return files;
		}

		/// <summary>
		/// Given a directory path, return its name
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string GetFolderName( string path )
		{
			DirectoryInfo dinfo = new DirectoryInfo( path );
			return dinfo.Name;
		}
        

		/// <summary>
		/// copy a whole folder with its subfolders
		/// </summary>
		/// <param name="dirSrc"></param>
		/// <param name="dirDest"></param>
		public static void XCopy(string dirSrc, string dirDest)
		{
			// Files go straight into dirDest, so the top-level destination must already exist;
			// only subfolders are created here.
			string[]  vFiles = Directory.GetFiles( dirSrc);
			string[]  vFolders = Directory.GetDirectories(dirSrc);
			
			// copy files
			CopyFiles(vFiles, dirDest);
			
			
			// recrusively copy sub folders
			int num = (vFolders == null)? 0 : vFolders.Length;
			for( int i = 0 ; i < num; i++)
			{
				string srcFolder = vFolders[i];
				string folder = GetFolderName(srcFolder);
				string newDestFolder = System.IO.Path.Combine( dirDest, folder);

				// create a destination folder
				CheckDirectory( newDestFolder );

				// dive into it
				XCopy(srcFolder, newDestFolder);
			}
		}

		private static void CopyFiles(string[] vFiles, string dirDest)
		{
			int num =  (vFiles == null)? 0: vFiles.Length;
			for( int i = 0; i < num; i++)
			{
				string file = Path.GetFileName(vFiles[i]);
				string destFile = System.IO.Path.Combine(dirDest, file);
				// Existing destination files are overwritten.
				File.Copy(vFiles[i], destFile, true);
			}
		}

		/// <summary>
		/// Empty  
		/// </summary>
		/// <param name="path"></param>
		public static void EmptyFolder(string path)
		{
			if(!Directory.Exists(path))
			{
				return;
			}

			// Only the folder's contents are removed; the folder itself stays.
			string[] vFile = Directory.GetFiles(path);
			string[] vFolder = Directory.GetDirectories(path);

			if( vFile != null)
			{
				foreach( string file in vFile )
				{
					File.Delete( file );
				}
			}

			if( vFolder != null)
			{
				foreach( string folder in vFolder )
				{
					// recruviely delete folders
					Directory.Delete( folder, true);
				}
			}

		}



		/// <summary>
		/// List all the folders and files in this folder and its subfoders
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="vFolders"></param>
		/// <param name="vFiles"></param>
		public static void EnumEntitiesInFolder( string folder, 
			System.Collections.Generic.List<System.IO.DirectoryInfo> vFolders,  
			System.Collections.Generic.List<System.IO.FileInfo> vFiles)
		{
			DirectoryInfo dinfo = new DirectoryInfo(folder);
			// Both lists are cleared first, so they hold only this folder's results.
			vFolders.Clear();
			vFiles.Clear();
			EnumEntitiesInFolder(dinfo, vFolders, vFiles);
		}

		/// <summary>
		/// Enumerate 
		/// </summary>
		/// <param name="dir"></param>
		/// <param name="vFolders"></param>
		/// <param name="vFiles"></param>
		public static void EnumEntitiesInFolder(DirectoryInfo dir, 
			System.Collections.Generic.List<System.IO.DirectoryInfo> vFolders,  
			System.Collections.Generic.List<System.IO.FileInfo> vFiles)
		{
			// Within this directory, list all the files.
			FileInfo[] vFile = dir.GetFiles(  );
			
			if( vFile != null)
			{
				foreach( FileInfo file in vFile )
				{
					vFiles.Add(file);
				}
			}
			
			DirectoryInfo[] vFolder = dir.GetDirectories();

			// List its subfolders and recursgvely search its subdirectory.
			if( vFolder != null )
			{
				// All direct subfolders are added before any recursion, giving a breadth-first
				// order at each level.
				foreach( DirectoryInfo folder in vFolder)
				{ 
					vFolders.Add(folder);
				}

				foreach( DirectoryInfo folder in vFolder)
				{ 
					EnumEntitiesInFolder( folder, vFolders, vFiles);	
					
				}
			}
		} //Enumerate()

        public static string UriCombine(string uri1, string uri2)
        {
            if (string.IsNullOrWhiteSpace(uri1))
            {
                return uri2;
            }
            if (string.IsNullOrWhiteSpace(uri2))
            {
                return uri1;
            }
            uri1 = uri1.TrimEnd('/');
            uri2 = uri2.TrimStart('/');
            return $"{uri1}/{uri2}";
        }

		public static string CombineURL(string strRoot, string strHtmlFile)
		{
			string strURL = strRoot.Trim();
			
			// keep both lower case to compare them case-insensitively
			string strLowerRootUrl = strURL.ToLower();
			string strLowerFile = strHtmlFile.ToLower();
			if(! strLowerRootUrl.StartsWith("http://") && ! strLowerRootUrl.StartsWith("https://"))
			{
				strURL = "http://" + strURL;
			}

			if( strLowerFile.Length == 0 )
			{
				return strURL;
			}
			// we check for the lower case file name to avoid issues caused 
			// by case differences
			if( !strLowerRootUrl.EndsWith( strLowerFile ) )
			{
				if(!strLowerRootUrl.EndsWith("/"))
				{
					strURL += "/";
				}
				strURL += strHtmlFile;
			}

			// return the original case version of the URL
			return strURL;

		}
	}
}
