/*
 * Resolves working folders for the current product, creating each directory on first access so
 * callers can write into the returned path at once. Temporary paths sit under the system temp
 * folder, program-data paths under the common application data folder, and the PHREEQC and
 * versioned folders nest inside those. Also lists PowerPoint template files in a folder.
 */
using System;
using System.IO;


namespace GALMETRA.DataManagement.Core.IO
{
    /// <summary>
    /// Represents a collection of helper methods 
    /// for dealing with files and folders.
    /// </summary>
    public class FilesAndFolders
    {
        //	-----------------------------------------------------------------------	//
        //													TemporaryFolder			//
        public static string TemporaryFolderPath
        {
            get
            {
                // Falls back to an "GALMETRA" folder under the temp path when no current product is
                // set.
                string folder = Path.Combine(Path.GetTempPath(), "GALMETRA");

                if (Product.CurrentProduct != null)
                {
                    folder = Path.Combine(Path.GetTempPath(), Product.CurrentProduct.ProductName);
                }

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                return folder;
            }
        }

        //	-----------------------------------------------------------------------	//
        //													PHREEQCFolder			//
        public static string PHREEQCFolderPath
        {
            get
            {
                // Builds on TemporaryFolderPath, which also creates the parent folder first.
                string folder = Path.Combine(TemporaryFolderPath, "PHREEQC");

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                return folder;
            }
        }


        //	-----------------------------------------------------------------------	//
        //													ProgramDataFolder		//
        public static string ProgramDataFolder
        {
            get
            {
                // Uses only the major part of the version, so a version "3.1.2" maps to a folder
                // named "3"; unlike the temporary path, this requires Product.CurrentProduct to be
                // set.
                string ver = Product.CurrentProduct.ProductVersion.Split('.')[0];
                string folder = Path.Combine(ProgramDataFolderNoVersion, ver);

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                return folder;
            }
        }

        //	-----------------------------------------------------------------------	//
        //											ProgramDataFolderNoVersion		//
        public static string ProgramDataFolderNoVersion
        {
            get
            {
                // Named after the product alone; ProgramDataFolder adds the version folder beneath
                // it.
                string folder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    Product.CurrentProduct.ProductName);

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                return folder;
            }
        }

        /// <summary>
        /// Get all PowerPoint templates.
        /// </summary>
        public static string[] GetPowerPointTemplates(string folder)
        {
            // A missing folder yields an empty array instead of letting GetFiles throw.
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }
            // The ? wildcard lets one character follow .ppt, so .pptx and .pptm names are found.
            return Directory.GetFiles(folder, "*.ppt?");
        }
    }
}
