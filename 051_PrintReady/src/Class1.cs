/*
 * Defines the sheet, slide, image and placeholder models used by exports, plus several helpers
 * that use them. PrintReadyWrapperImpl gathers a cross-section image and its legends from disk and
 * passes them as one slide to PowerPointPrintReady. ExcelPrintReady drives each Excel export the
 * same way: a dialog picks a template and writes a temporary workbook, and SaveAndOpenExcel then
 * copies it to a user-chosen path and opens it. StringParser reads and rewrites delimited
 * key/value strings, and ExifMetadata turns WPF bitmap metadata queries into display strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using PrintReady.Util;
using PrintReady.Forms;
using OP = DocumentFormat.OpenXml.Packaging;
using OX = DocumentFormat.OpenXml.Spreadsheet;
using OO = DocumentFormat.OpenXml;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using A = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;


namespace PrintReady
{
	[GuidAttribute("C6659361-1625-4746-931C-36014B146679")]
	public class InterfaceImplementation : IManagedInterface
	{
		/// <summary>
		/// Writes a greeting with the given name to the console and always returns the fixed value
		/// 33.
		/// </summary>
		public int PrintHi(string name)
		{
			System.Console.WriteLine("Hello, {0}!", name);
			return 33;
		} 
	}

    /// <summary>
    /// Base for every exported sheet description; the name is cleaned as it is assigned, so the
    /// getter never returns the characters listed in the setter.
    /// </summary>
    public class PrintReadySheet
    {
        private string m_sheetName;

        public string SheetName
        {
            get { return m_sheetName; }
            set 
            {
                // These characters are removed rather than escaped: the value is split on them,
                // empty pieces are dropped, and the rest are joined with "_". For example
                // "Q1/Q2:Data" becomes "Q1_Q2_Data" and "[Totals]" becomes "Totals". A null value
                // throws from Split.
                char[] splitChars = { '[', ']', '*', '/', '\\', '?', ':' };
                string[] sheetNameSplit = value.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                m_sheetName = string.Join("_", sheetNameSplit);
            }
        }

        public Placeholder[] Placeholders { get; set; }
    }

    

	/// <summary>
	/// Sheet description for a plain table export; ExportToExcelTemplate fills it from the template
	/// dialog and the caller's table.
	/// </summary>
	public class DataSheet : PrintReadySheet
	{
		public string BeginningRowPlaceholder { get; set; }
		public DataTable DataTable { get; set; }
	}

    /// <summary>
    /// Sheet description carrying chart mappings, a data row range and the date column mapping and
    /// style index.
    /// </summary>
    public class ChartSheet : PrintReadySheet
    {
        public string DataSheetName { get; set; }
        public ChartMapping[] ChartMappings { get; set; }
        public int DataRangeStart { get; set; }
        public int DataRangeEnd { get; set; }
        public ColumnMapping DateMapping { get; set; }
        public uint DateColumnStyleIndex { get; set; }
    }


    /// <summary>
    /// Sheet description with time-series options, a beginning-row placeholder and its own table.
    /// </summary>
    public class ZALNEVEX2013Sheet : PrintReadySheet
    {
        public string TimeSeriesSheetName { get; set; }
        public bool TimeSeries { get; set; }
        public bool SkipColumnNames { get; set; }
        public string BeginningRowPlaceholder { get; set; }
        public DataTable DataTable { get; set; }
    }

    public class ChartMapping
    {
        public string ChartTitle { get; set; }
        public ColumnMapping[] ColumnMappings { get; set; }
    }

    /// <summary>
    /// Links a source column name and position to a target name and position.
    /// </summary>
    public class ColumnMapping
    {
        public string SourceName { get; set; }
        public string TargetName { get; set; }
        public int OriginalColumnNumber { get; set; }
        public int NewColumnNumber { get; set; }
    }


    /// <summary>
    /// One slide's content: a main image, legend images, tables and text and image placeholders.
    /// </summary>
    public class Slide
    {
        public Image Image { get; set; }
        public Image[] Legends { get; set; }
        public DataTable[] Data { get; set; }
        public Placeholder[] Placeholders { get; set; }
        public ImagePlaceholder[] ImagePlaceholders { get; set; }

        /// <summary>
        /// Data and ImagePlaceholders start as empty arrays so readers can enumerate them without
        /// null checks; Image, Legends and Placeholders stay null until set.
        /// </summary>
        public Slide()
        {
            Data = new DataTable[0];
            ImagePlaceholders = new ImagePlaceholder[0];
        }
    }

    public class Image
    {
        public string ImagePath { get; set; }
        public string ImageDesc { get; set; }
    }

    public class ImagePlaceholder
    {
        public string Name { get; set; }
        public Bitmap Image { get; set; }
    }

    public class Placeholder
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// COM-visible implementation that exports a cross-section picture and its legends into a copy
    /// of a PowerPoint template.
    /// </summary>
    [GuidAttribute("C873D8F2-F493-4F61-ABD3-354A37D58479")]
    public class PrintReadyWrapperImpl : PrintReadyWrapper
    {
        
        /// <summary>
        /// Search patterns passed to DirectoryInfo.GetFiles: the main image is taken from the JPEG
        /// files and the legends from the GIF files.
        /// </summary>
        string crossSectionImageFileType = "*.jpg";
        string legendImageFileType = "*.gif";

        /// <summary>
        /// Copies the template over exportFilePath, builds one slide and has PowerPointPrintReady
        /// add it to the copy. The copy must come first because AddSlides writes into the file at
        /// exportFilePath.
        /// </summary>
        public string AddCrossSection(string selectedCrossSection, string templateFile, string exportFilePath)
        {
            string baseFilePath = null;
            string imagePath = @"D:\Documents\Demo_Project\images\Cross section";
            string crossSectionImagePath;
            // The selected cross section is a subfolder name under the fixed image root.
            crossSectionImagePath = imagePath + System.IO.Path.DirectorySeparatorChar.ToString() + selectedCrossSection;
            System.IO.File.Copy(templateFile, exportFilePath, true);

            PowerPointPrintReady powerPointPrintReady = new PowerPointPrintReady();
            Slide[] slides = new Slide[1];
            // baseFilePath is null, so the concatenation just adds a trailing separator and the
            // legends are read from the same cross-section folder as the main image.
            Image[] legends = GetImages(null, crossSectionImagePath + System.IO.Path.DirectorySeparatorChar.ToString() + baseFilePath, legendImageFileType);
            slides[0] = new Slide { Image = GetImage(null, crossSectionImagePath, crossSectionImageFileType), Legends = legends };
            powerPointPrintReady.AddSlides(exportFilePath, slides, false);
            return "Cross Section exported to " + exportFilePath;

        }
        /// <summary>
        /// Builds one Image per file matching fileType in dirPath. The description is the file name
        /// without extension unless imageDesc has entries, in which case the entry at the file's
        /// index is used. A folder with no matches yields an empty array.
        /// </summary>
        private Image[] GetImages(string[] imageDesc, string dirPath, string fileType)
        {
            DirectoryInfo imgDir = new DirectoryInfo(dirPath);
            FileInfo[] files = imgDir.GetFiles(fileType);
            Image[] images = new Image[files.Length];
            int i = 0;
            foreach (FileInfo f in files)
            {
                Image img = new Image();
                img.ImagePath = f.FullName;
                if (imageDesc == null || imageDesc.Count() == 0)
                {
                    img.ImageDesc = System.IO.Path.GetFileNameWithoutExtension(f.Name);
                }
                else
                    img.ImageDesc = imageDesc[i];
                // i advances with each file so images and imageDesc stay aligned by position.
                images[i++] = img;
            }
            return images;
        }

        /// <summary>
        /// Returns a single Image for the folder. Each matching file overwrites the path and
        /// description, so the last file enumerated wins. With no matching file the Image is
        /// returned with both properties null.
        /// </summary>
        private Image GetImage(string imageDesc, string dirPath, string fileType)
        {
            Image img = new Image();
            DirectoryInfo imgDir = new DirectoryInfo(dirPath);
            FileInfo[] files = imgDir.GetFiles(fileType);
            int i = 0;
            foreach (FileInfo f in files)
            {
                img.ImagePath = f.FullName;
                if (imageDesc == null || imageDesc.Count() == 0)
                {
                    img.ImageDesc = System.IO.Path.GetFileNameWithoutExtension(f.Name);
                }
                else
                    img.ImageDesc = imageDesc;
            }
            return img;
        }
    }

    /// <summary>
    /// Holds an ordered list of key/value pairs parsed from a delimited string. Duplicate keys are
    /// kept, and lookups ignore case.
    /// </summary>
    public class StringParser
    {
       /// <summary>
       /// A list rather than a dictionary, so insertion order and duplicate keys survive into
       /// ToString.
       /// </summary>
       private List<KeyValuePair<string, string>> _vItems;
       public StringParser()
       {
           _vItems = new List<KeyValuePair<string, string>>();
       }
       /// <summary>
       /// Replaces the current contents. For example, "a=1; b = 2" with ';' and '=' gives ("a","1")
       /// and ("b","2"). Null or empty input leaves the list empty.
       /// </summary>
       public void ParseString(string str, char separatorMajor, char separatorMinor)
       {
           _vItems.Clear();
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

           string[] innerStrings = str.Split(new char[] { separatorMajor });

           if (innerStrings == null) return;

           foreach (string innerStr in innerStrings)
           {
               //split into Key and value 
               string[] keyValue = innerStr.Split(new char[] { separatorMinor });
               if (keyValue == null || keyValue.Length == 0)
               {
                   continue;
               }
               string key = "";
               string value = "";           

               // Only the first two segments count: "k=v=x" keeps value "v". A segment without the
               // minor separator, including the empty piece after a trailing major separator,
               // becomes a key with value "".
               key = keyValue[0].Trim();
               if (keyValue.Length >= 2)
               {
                   value = keyValue[1].Trim();
               }
               _vItems.Add(new KeyValuePair<string, string>(key, value));
           }
       }

       /// <summary>
       /// Returns the value of the first matching key. A missing key also gives "", so use
       /// ContainsKey to tell absence from an empty value.
       /// </summary>
       public string GetValue(string key)
       {
           foreach (KeyValuePair<string, string> cp in _vItems)
           {
               if (cp.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
               {
                   return cp.Value;
               }
           }
           return "";
       }
       public bool ContainsKey(string key)
       {
           foreach (KeyValuePair<string, string> cp in _vItems)
           {
               if (cp.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
               {
                   return true;
               }
           }
           return false;
       }

       /// <summary>
       /// Rewrites every pair whose key matches, storing the key as passed, so its casing replaces
       /// the parsed casing. A key that is not present is not added.
       /// </summary>
       public void SetValue(string key, string value)
       {
           int I;
           int Count;
           Count = _vItems.Count;
           //update the value of every item found with corresponding key
           for (I = 0; I < Count; I++)
           {
               if (_vItems[I].Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
               {
	                // KeyValuePair is immutable, so the list slot is replaced with a new pair.
	                _vItems[I] = new KeyValuePair<string, string>(key, value);           
               }
           }
       }

       /// <summary>
       /// Always emits "key=value;" using '=' and ';', whatever separators ParseString was given,
       /// so output matches input only when those were the separators.
       /// </summary>
       public override string ToString()
       {
           StringBuilder sb = new StringBuilder();
           foreach (KeyValuePair<string, string> cp in _vItems)
           {
               sb.AppendFormat("{0}={1};",cp.Key,cp.Value);
           }
           return sb.ToString();
       }


    }

    

	/// <summary>
	/// Static entry points for Excel exports. Each one shows a template dialog, lets that dialog or
	/// a util fill the temporary workbook it created, then hands the file to SaveAndOpenExcel.
	/// </summary>
	public static class ExcelPrintReady
	{
        /// <summary>
        /// Raised when a template dialog's help button is clicked; subscribers see the dialog as
        /// sender.
        /// </summary>
        public static event EventHandler OnHelpButtonClicked;

        /// <summary>
        /// Writes queryTable into the sheet chosen in the template dialog through ExcelUtil.
        /// Cancelling the dialog exports nothing.
        /// </summary>
        public static void ExportToExcelTemplate(DataTable queryTable, string templateFolderPath, string tempFolderPath, IFileSaveLocationProvider saveLocationProvider, string beginningRowPlaceholder = null,
            Placeholder[] placeholders = null)
		{
            OpenOfficeTemplateForm templateForm = new OpenOfficeTemplateForm(templateFolderPath, tempFolderPath, "Select Excel File to use as a Template");
		    templateForm.OnHelpButtonClicked += Form_OnHelpButtonClicked;
            if (templateForm.ShowDialog() == DialogResult.OK)
            {
                DataSheet sheetInfo = new DataSheet() { SheetName = templateForm.SheetName, DataTable = queryTable, BeginningRowPlaceholder = beginningRowPlaceholder, Placeholders = placeholders };
                ExcelUtil.ExportTableData(templateForm.CreatedTempExcelFile, sheetInfo, null);
                SaveAndOpenExcel(templateForm.CreatedTempExcelFile, saveLocationProvider);
            }
		}

        /// <summary>
        /// Same flow as ExportToExcelTemplate, but ExportForm performs the write. The file is saved
        /// only when both dialogs return OK, and both forms are disposed by the using blocks.
        /// </summary>
        public static void ExportToExcelTemplateAsync(DataTable queryTable, string templateFolderPath, string tempFolderPath, IFileSaveLocationProvider saveLocationProvider, string beginningRowPlaceholder = null, Placeholder[] placeholders = null)
        {
            using (var templateForm = new OpenOfficeTemplateForm(templateFolderPath, tempFolderPath, "Select Excel File to use as a Template"))
            {
                templateForm.OnHelpButtonClicked += Form_OnHelpButtonClicked;
                if (templateForm.ShowDialog() != DialogResult.OK) return;

                DataSheet sheetInfo = new DataSheet
                {
                    SheetName = templateForm.SheetName,
                    DataTable = queryTable,
                    BeginningRowPlaceholder = beginningRowPlaceholder,
                    Placeholders = placeholders
                };

                using (var exportForm = new ExportForm(templateForm.CreatedTempExcelFile, sheetInfo))
                {

                    var result = exportForm.ShowDialog();
                    if(result == DialogResult.OK)
                        SaveAndOpenExcel(templateForm.CreatedTempExcelFile, saveLocationProvider);
                }
            }
        }

        /// <summary>
        /// Relays a dialog's help click to OnHelpButtonClicked; with no subscribers nothing
        /// happens.
        /// </summary>
        private static void Form_OnHelpButtonClicked(object sender, EventArgs e)
        {
            OnHelpButtonClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// TemplateMappingForm builds the chart workbook itself, so this method only saves the
        /// result when that dialog returns OK.
        /// </summary>
        public static void ExportToExcelChartTemplate(DataTable queryTable, string templateFolderPath, string tempFolderPath, IFileSaveLocationProvider saveFileLocationProvider, Placeholder[] chartPlaceholders = null, bool hasNonDetectColumn = false)
        {
            TemplateMappingForm templateForm = new TemplateMappingForm(queryTable, templateFolderPath, tempFolderPath, chartPlaceholders, hasNonDetectColumn);
            if (templateForm.ShowDialog() == DialogResult.OK)
                SaveAndOpenExcel(templateForm.CreatedTempExcelFile, saveFileLocationProvider);
        }

        /// <summary>
        /// Same as the chart export but with ChemicalTemplateMappingForm producing the workbook.
        /// </summary>
        public static void ExportToExcelChemcialChartTemplate(DataTable queryTable, string templateFolderPath, string tempFolderPath, IFileSaveLocationProvider saveLocationProvider, Placeholder[] chartPlaceholders = null, bool hasNonDetectColumn = false)
        {
            var templateForm = new ChemicalTemplateMappingForm(queryTable, templateFolderPath, tempFolderPath, chartPlaceholders, hasNonDetectColumn);
            if (templateForm.ShowDialog() == DialogResult.OK)
                SaveAndOpenExcel(templateForm.CreatedTempExcelFile, saveLocationProvider);
        }

        /// <summary>
        /// The sheet carries no DataTable; PivotUtil fills the workbook from the connection and
        /// command strings instead.
        /// </summary>
        public static void ExportToExcelPivotTemplate(string connectionString, string commandString, string templateFolderPath, string tempFolderPath, IFileSaveLocationProvider saveLocationProvider, string beginningRowPlaceholder = null, Placeholder[] placeholders = null)
        {
            OpenOfficeTemplateForm templateForm = new OpenOfficeTemplateForm(templateFolderPath, tempFolderPath, "Select Excel File to use as a Template");
            templateForm.OnHelpButtonClicked += Form_OnHelpButtonClicked;
            if (templateForm.ShowDialog() == DialogResult.OK)
            {
                DataSheet sheetInfo = new DataSheet() { SheetName = templateForm.SheetName, DataTable = null, BeginningRowPlaceholder = beginningRowPlaceholder, Placeholders = placeholders };
                PivotUtil.ExportPivotData(templateForm.CreatedTempExcelFile, sheetInfo, connectionString, commandString);
                SaveAndOpenExcel(templateForm.CreatedTempExcelFile, saveLocationProvider);
            }
        }

        /// <summary>
        /// Asks the provider for a destination, passing the temp file's extension, for example
        /// ".xlsx". A null or blank path is treated as cancel, and the temp file is left in place.
        /// </summary>
        public static void SaveAndOpenExcel(string tempExcelFilePath, IFileSaveLocationProvider saveLocationProvider)
        {   
            string filePath = saveLocationProvider.GetFilePath(Path.GetExtension(tempExcelFilePath));

            if (!String.IsNullOrWhiteSpace(filePath))
            {
                // Overwrites an existing file at the chosen path, then opens it with the shell's
                // default program. FileCreated is only called after both steps succeed.
                File.Copy(tempExcelFilePath, filePath, true);
                Process.Start(filePath);
                saveLocationProvider.FileCreated();
            }
        }

        /// <summary>
        /// Save-dialog check: an existing target that cannot be opened with FileShare.None is
        /// reported as in use, and setting Cancel keeps the dialog open for another choice.
        /// </summary>
        private static void Save_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var saveDialog = (SaveFileDialog)sender;
            if (!System.IO.File.Exists(saveDialog.FileName)) return;

            try
            {
                FileStream stream = System.IO.File.Open(saveDialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                stream.Close();
            }
            catch (System.IO.IOException)
            {		
				MessageBox.Show("The file selected is currently in use. Close the file and try again or choose a different file to save to.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
            }
        }
	}

	/// <summary>
	/// Reads EXIF values through BitmapMetadata queries and formats them. Each getter returns
	/// "&lt;Unknown&gt;" when its query is absent.
	/// </summary>
	internal class ExifMetadata
	{
		private const string DefaultValue = "<Unknown>";
		/// <summary>
		/// Declared in order, so Enum.GetValues index n gives the name used for metering value n.
		/// </summary>
		enum MeteringMode
		{
			Unknown,
			Average,
			CenterWeightedAverage,
			Spot,
			MultiSpot,
			Pattern,
			Partial
		};
		/// <summary>
		/// Checks ContainsQuery first so a missing tag yields null instead of a GetQuery failure.
		/// </summary>
		static private Object GetMetaDataInfo(System.Windows.Media.Imaging.BitmapMetadata metadata, string query)
		{
			if (metadata.ContainsQuery(query))
			{
				return metadata.GetQuery(query);
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Treats the 64-bit value as a rational with the numerator in the low 32 bits and the
		/// denominator in the high 32 bits. If integer division round-trips, the quotient is
		/// returned; otherwise it returns "num/den". For example 100 over 10 gives "10", and 1 over
		/// 250 gives 0*250 ≠ 1, so "1/250".
		/// </summary>
		static private string ExtractExifRational(ulong exifValue)
		{
			if ((int)(exifValue & 0x00000000FFFFFFFF) / (int)((exifValue & 0xFFFFFFFF00000000) >> 32) * (int)((exifValue & 0xFFFFFFFF00000000) >> 32) == (int)(exifValue & 0x00000000FFFFFFFF))
			{
				return ((Decimal)(exifValue & 0x00000000FFFFFFFF) / (Decimal)((exifValue & 0xFFFFFFFF00000000) >> 32)).ToString();
			}
			else
			{
				return ((Decimal)(exifValue & 0x00000000FFFFFFFF)).ToString() + "/" + ((Decimal)((exifValue & 0xFFFFFFFF00000000) >> 32)).ToString();
			}
		}

		/// <summary>
		/// Same numerator and denominator split as ExtractExifRational, but always a decimal
		/// quotient, for example 1 over 4 gives 0.25.
		/// </summary>
		static private Decimal ExtractExifDecimal(ulong exifValue)
		{
			return (Decimal)(exifValue & 0x00000000FFFFFFFF) / (Decimal)((exifValue & 0xFFFFFFFF00000000) >> 32);
		}
		static public string GetManufacturer(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (!String.IsNullOrEmpty(metaData.CameraManufacturer))
			{
				return metaData.CameraManufacturer;
			}
			else
				return DefaultValue;
		}

		static public string GetModel(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (!String.IsNullOrEmpty(metaData.CameraModel))
			{
				return metaData.CameraModel;
			}
			else
				return DefaultValue;
		}

		static public string GetDateTaken(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (!String.IsNullOrEmpty(metaData.DateTaken))
			{
				return metaData.DateTaken;
			}
			else
				return DefaultValue;
		}

		/// <summary>
		/// Uses the two EXIF dimension tags when both exist, otherwise falls back to the pixel size
		/// of the given image.
		/// </summary>
		static public string GetDimensions(System.Windows.Media.Imaging.BitmapMetadata metaData, System.Drawing.Image image)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40962}") != null && GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40963}") != null)
			{
				return GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40962}")?.ToString() + " x " + GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40963}")?.ToString() + " px";
			}
			else
				return image.Width.ToString() + " x " + image.Height.ToString() + " px";
		}

		/// <summary>
		/// Like the overload above, but without an image to fall back on, so it returns
		/// DefaultValue.
		/// </summary>
		static public string GetDimensions(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40962}") != null && GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40963}") != null)
			{
				return GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40962}")?.ToString() + " x " + GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40963}")?.ToString() + " px";
			}
			else
				return DefaultValue;
		}

		static public string GetExposureTime(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=33434}") != null)
			{
				return ExtractExifRational((ulong)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=33434}")) + " seconds";
			}
			else
				return DefaultValue;
		}

		static public string GetIsoSpeed(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=34855}") != null)
			{
				return GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=34855}").ToString();
			}
			else
				return DefaultValue;
		}

		static public string GetFocalLength(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37386}") != null)
			{
				return ExtractExifRational((ulong)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37386}")) + " mm";
			}
			else
				return DefaultValue;
		}

		/// <summary>
		/// All three tags must exist. Two rationals are joined with " / ", and the third tag picks
		/// the unit: value 3 gives " dpc", any other value " dpi".
		/// </summary>
		static public string GetResolution(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=282}") != null && GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=283}") != null && GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=296}") != null)
			{
				string result = ExtractExifRational((ulong)GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=282}")) + " / " + ExtractExifRational((ulong)GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=283}"));
				if ((ushort)GetMetaDataInfo(metaData, "/app1/ifd/exif:{uint=296}") == 3)
				{
					result += " dpc";
				}
				else
				{
					result += " dpi";
				}

				return result;
			}
			else
				return DefaultValue;
		}

		static public string GetMeteringMode(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37383}") != null)
			{
				// The tag value is used directly as an index into the enum's values, so 0 gives
				// "Unknown" and 3 gives "Spot".
				int meteringModeValue = (ushort)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37383}");
				Array MeteringModes = Enum.GetValues(typeof(MeteringMode));
				return MeteringModes.GetValue(meteringModeValue).ToString();
			}
			else
				return DefaultValue;
		}

		static public string GetAperture(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37378}") != null)
			{
				double Av = (double)(ExtractExifDecimal((ulong)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37378}")));
				// Converts the aperture value to an f-number with 2^(Av/2): Av 4 gives 4, so
				// "f/4"; Av 5 gives 5.657, formatted by "#.#" as "f/5.7".
				double FStop = Math.Pow(2.0, (Av / 2));
				return "f/" + string.Format("{0:#.#}", FStop);
			}
			else
				return DefaultValue;
		}

		static public string GetColourRepresentation(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40961}") != null)
			{
				// Only the value 1 maps to "sRGB"; every other value is reported as
				// "Uncalibrated".
				if ((ushort)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=40961}") == 1)
				{
					return "sRGB";
				}
				else
					return "Uncalibrated";
			}
			else
				return DefaultValue;
		}

		static public string GetFlashMode(System.Windows.Media.Imaging.BitmapMetadata metaData)
		{
			if (GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37385}") != null)
			{
				// Only the lowest bit is tested: odd values report "On", even values "Off", and
				// the other bits are ignored.
				if ((ushort)GetMetaDataInfo(metaData, "/app1/ifd/exif/subifd:{uint=37385}") % 2 == 1)
				{
					return "On";
				}
				else
					return "Off";
			}
			else
				return DefaultValue;
		}
	}
}
