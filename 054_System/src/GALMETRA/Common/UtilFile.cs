using System;
using System.IO;
using System.Text.RegularExpressions;


namespace GALMETRA.Common
{
  public class UtilFile
  {
    /// <summary>
    /// Only the name changes; folder and extension are kept, so C:\a\old.txt renamed to "new"
    /// becomes C:\a\new.txt. Returns "" when the source is missing. File.Move throws if the target
    /// already exists.
    /// </summary>
    public static string RenameFile(string originalFileWithPath, string newFileNameOnly)
    {
      // Make sure the file exists
      if (File.Exists(originalFileWithPath)==false)
      {
        return "";
      }
      else
      {
        string newFileWithPath = Path.Combine(Path.GetDirectoryName(originalFileWithPath), newFileNameOnly + Path.GetExtension(originalFileWithPath));
        File.Move(originalFileWithPath, newFileWithPath);
        return newFileWithPath;
      }
    }

    /// <summary>
    /// Reads data from a stream until the end is reached. The
    /// data is returned as a byte array. An IOException is
    /// thrown if any of the underlying IO calls fail.
    /// </summary>
    /// <param name="stream">The stream to read data from</param>
    /// <param name="initialLength">The initial buffer length</param>
    public static byte[] ReadFromStream(Stream stream, int initialLength)
    {
      // If we've been passed an unhelpful initial length, just
      // use 32K.
      if (initialLength < 1)
      {
        initialLength = 32768;
      }
 
      byte[] buffer = new byte[initialLength];
      int read = 0;
 
      int chunk;
      while ( (chunk = stream.Read(buffer, read, buffer.Length-read)) > 0)
      {
        read += chunk;
 
        // If we've reached the end of our buffer, check to see if there's
        // any more information
        if (read == buffer.Length)
        {
          // The extra byte tells a stream that exactly filled the buffer from one with more data.
          // In the first case the buffer is returned without trimming.
          int nextByte = stream.ReadByte();
 
          // End of stream? If so, we're done
          if (nextByte==-1)
          {
            return buffer;
          }
 
          // Nope. Resize the buffer, put in the byte we've just
          // read, and continue
          byte[] newBuffer = new byte[buffer.Length*2];
          Array.Copy(buffer, newBuffer, buffer.Length);
          newBuffer[read]=(byte)nextByte;
          buffer = newBuffer;
          read++;
        }
      }
      // Buffer is now too big. Shrink it.
      byte[] ret = new byte[read];
      Array.Copy(buffer, ret, read);
      return ret;
    }


    public static bool IsValidFileName(string fileName, out string errorMessage) {
      return IsValidFileName(fileName, "", "", out errorMessage);
    }
    /// <summary>
    /// Checks run in order and stop at the first failure. The existence check runs only when
    /// folderPath is given, and appends fileExtension as passed, so it must include its dot (e.g.
    /// ".xml").
    /// </summary>
    public static bool IsValidFileName(string fileName, string folderPath, string fileExtension, out string errorMessage) {
      errorMessage = "";
      if (String.IsNullOrWhiteSpace(fileName)) {
        errorMessage = Properties.Resources.FileNameCannotBeEmpty;
        return false;
      }
      // "2model" fails here while "model2" passes.
      if (Char.IsDigit(fileName[0])) {
        errorMessage = Properties.Resources.FileNameCannotStartWithNumbers;
        return false;
      }
      string invalidCharString = new string(Path.GetInvalidFileNameChars());
      // Escaping puts every invalid character into a single character class.
      Regex containsInvalidCharsRegex = new Regex("[" + Regex.Escape(invalidCharString) + "]");
      if (containsInvalidCharsRegex.IsMatch(fileName)) {
        errorMessage = Properties.Resources.FileNameContainsInvalidChars; ;
        return false;
      }
      if (!String.IsNullOrWhiteSpace(folderPath) && File.Exists(Path.Combine(folderPath, fileName + fileExtension))) {
        errorMessage = String.Format(Properties.Resources.FileAlreadyExists, fileName);
        return false;
      }

      return true;
    }
  }
}
