/*
 * Static checks for names and for single keystrokes in name fields. Field and table names use the
 * same pattern. Length limits are checked separately, on trimmed text.
 */
using System;
using System.Text.RegularExpressions;

namespace GALMETRA.DataManagement.TemplateManager
{
    public static class NameRestriction
    {
        /// <summary>
        /// The pattern needs an ASCII letter first, then up to 127 .NET word characters, so it
        /// accepts 1 to 128 characters in all. \w also matches non-ASCII letters and digits.
        /// </summary>
        private const string regex = @"^[a-zA-Z][\w_]{0,127}$";
        private const string regexSingleCharacter = @"^[a-zA-Z0-9_]+$";

        public static int MaxSizeAliasName
        {
            get { return 255; }
        }

        public static int MaxSizeName
        {
            get { return 64; }
        }

        public static bool ValidKeyPressed(char keyChar)
        {
            // Only one ASCII letter, digit or underscore matches. The control characters for
            // backspace, Ctrl+V and Ctrl+C are also let through, so editing, pasting and copying
            // still work.
            bool isMatch = Regex.IsMatch(keyChar.ToString(), regexSingleCharacter);
            bool backSpace = keyChar == '\b';
            bool paste = keyChar == '\u0016';
            bool copy = keyChar == '\u0003';
            if (!isMatch && !backSpace && !paste && !copy)
                return false;
            else
                return true;
        }
        public static bool ValidCharactersForFieldName(string fieldName)
        {

            if (!Regex.IsMatch(fieldName, regex))
                return false;

            return true;
        }
        public static bool ValidCharactersForTableName(string tableName)
        {

            if (!Regex.IsMatch(tableName, regex))
                return false;

            return true;
        }

        public static bool ValidMaxSize(string name)
        {
            // Spaces around the name are ignored. For example, "  abc  " counts as 3 characters
            // against the limit of 64.
            if (name.Trim().Length > MaxSizeName)
                return false;

            return true;
        }

        public static bool ValidAliasMaxSize(string name)
        {
            if (name.Trim().Length > MaxSizeAliasName)
                return false;

            return true;
        }
    }
}
