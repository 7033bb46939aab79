using System.Text.RegularExpressions;
using System.IO;

namespace GALMETRA.Common
{
    public class UtilFile
    {
        /// <summary>
        /// Renames a file given the full file path, and the new name.
        /// Keeps the file extension.
        /// </summary>
        /// <param name="originalFileWithPath"></param>
        /// <param name="newFileNameOnly"></param>
        /// <returns></returns>
        public static string RenameFile(string originalFileWithPath, string newFileNameOnly)
        {
            if(!File.Exists(originalFileWithPath))
            {
                return "";
            }

            // GetDirectoryName gives null for a root path. "" makes Combine return the bare name.
            var folder = Path.GetDirectoryName(originalFileWithPath) ?? "";
            var newFileNameWithPath = Path.Combine(folder, newFileNameOnly + Path.GetExtension(originalFileWithPath));
            File.Move(originalFileWithPath, newFileNameWithPath);
            return newFileNameWithPath;
        }

        /// <summary>
        /// Reads to the end of stream, doubling the buffer as needed, and returns an array of
        /// exactly the bytes read. With initialLength 4, a 10-byte stream grows the buffer 4, 8, 16
        /// and is trimmed to 10.
        /// </summary>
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
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // Probing one byte tells a full buffer from end of stream. A stream of exactly
                    // initialLength bytes returns buffer without a copy.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    System.Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            System.Array.Copy(buffer, ret, read);
            return ret;
        }

        /// <summary>
        /// Determines if a file name is valid. This should be used for checking during the
        /// writing of new files on existing paths.
        /// </summary>
        /// <param name="fileName">the proposed name of a new file</param>
        /// <param name="errorMessage">a message explaining why the name is invalid</param>
        /// <returns></returns>
        public static bool IsValidFileName(string fileName, out string errorMessage)
        {
            // No folder is given, so whether the file already exists is not checked.
            return IsValidFileName(fileName, "", "", out errorMessage);
        }

        /// <summary>
        /// Determines if a file name is valid.
        /// </summary>
        /// <param name="fileName">the name of a file</param>
        /// <param name="folderPath">(optional)the path to a folder where a given file may reside</param>
        /// <param name="fileExtension">(optional)the extension of a given file</param>
        /// <param name="errorMessage">a message explaining why the name is invalid</param>
        /// <returns></returns>
        public static bool IsValidFileName(string fileName, string folderPath, string fileExtension, out string errorMessage)
        {
            errorMessage = "";
            if (string.IsNullOrWhiteSpace(fileName))
            {
                errorMessage = WinForms.Properties.Resources.errMsgFileNameCannotBeEmpty;
                return false;
            }
            else if (char.IsDigit(fileName[0]))
            {
                errorMessage = WinForms.Properties.Resources.FileNameCannotStartWithNumbers;
                return false;
            }
            else
            {
                //  Characters not allowed in a valid file name.
                var invalidChars = new string(Path.GetInvalidFileNameChars());
                // The escaped characters form one character class, so any single occurrence of one
                // of them matches.
                var pattern = new Regex("[" + Regex.Escape(invalidChars) + "]");

                if (pattern.IsMatch(fileName))
                {
                    errorMessage = WinForms.Properties.Resources.FileNameContainsInvalidChars;
                    return false;
                }

                //  Check if the file name already exists in the folder.
                if (!string.IsNullOrWhiteSpace(folderPath) && File.Exists(Path.Combine(folderPath, (fileName + fileExtension))))
                {
                    errorMessage = string.Format(WinForms.Properties.Resources.errMsgFileAlreadyExists, fileName);
                    return false;
                }
            }

            return true;
        }
    }
}
