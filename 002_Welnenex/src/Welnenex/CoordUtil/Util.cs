/*
 * Shared helpers for the coordinate utilities. UtilItem is an integer key paired with a display
 * string and ordered by key. Items2Array splits a list of these into parallel name and id arrays,
 * and StripString and StripString2 parse "name [number]" labels back into one. Double2String fixes
 * the number precision used by UtilString, and Messaging wraps WinForms message boxes with fixed
 * captions and buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace Welnenex.CoordUtil
{
    class Util
    {
        private const int DefaultPrecision = 8;
        public static void Items2Array(List<UtilItem> vItems, out string[] vNames, out int[] vIDs)
        {
            vNames = null;
            vIDs = null;
            // A null or empty list gives null arrays, not empty ones, so callers must check.
            // Otherwise index i refers to the same item in both arrays.
            if (vItems == null || vItems.Count <= 0 )
            {
                return;
            }

            int index;
            int cnt = vItems.Count;
            vNames = new string[cnt];
            vIDs = new int[cnt];
            for (index = 0; index < cnt; index++)
            {
                vNames[index] = vItems[index].Value;
                vIDs[index] = vItems[index].Key;
            }

        }
        public static string Double2String(double f)
        {
            return CustConverter.ToString(f, DefaultPrecision);
        }

        /// <summary>
        /// Splits "Alpha [12]": '[' is at 6 and ']' at 9, so Value is Substring(0,5) = "Alpha",
        /// which drops the space before the bracket, and Key comes from "12". With no '[' after the
        /// first character, or no ']' after it, Key stays 0 and Value stays empty. s must not be
        /// null, since IndexOf runs outside the try.
        /// </summary>
        public static UtilItem StripString(string s)
        {
            UtilItem r = new UtilItem();
            int first = s.IndexOf('[');
            int second = s.IndexOf(']');
            try
            {
                if (first > 0 && second > first)
                {
                    r.Value = s.Substring(0, first - 1);
                    string key = s.Substring(first + 1, second - first - 1);
                    // If this conversion throws, Value is already set while Key keeps 0.
                    r.Key = CustConverter.ToInt32E(key);
                }
            }
            catch
            {
            }
            return r;
        }
        /// <summary>
        /// Same parsing, but underscores in the name become spaces. "North_Zone [7]" gives "North
        /// Zone" with key 7.
        /// </summary>
        public static UtilItem StripString2(string s)
        {
            UtilItem r = new UtilItem();
            int first = s.IndexOf('[');
            int second = s.IndexOf(']');
            try
            {
                if (first > 0 && second > first)
                {
                    string val = s.Substring(0, first - 1);
                    val = val.Replace('_', ' ');
                    r.Value = val;
                    string key = s.Substring(first + 1, second - first - 1);
                    r.Key = CustConverter.ToInt32E(key);
                }
            }
            catch
            {
            }
            return r;
        }
    }

    public class UtilItem : System.IComparable
    {

        public UtilItem()
        {
            m_nKey = 0;
            m_strValue = "";
        }
        public UtilItem(int Key, string Value)
        {
            m_nKey = Key;
            m_strValue = Value;
        }
        #region properties
        public int Key
        {
            set { m_nKey = value; }
            get { return m_nKey; }
        }

        public string Value
        {
            set { m_strValue = value; }
            get { return m_strValue; }
        }
        #endregion properties

        /// <summary>
        /// Returns only the name, so list controls holding UtilItem objects display the name text.
        /// </summary>
        public override string ToString()
        {
            return m_strValue;
        }
        /// <summary>
        /// Orders by Key alone. Null or a non-UtilItem compares as smaller, returning 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            UtilItem otherPerson = obj as UtilItem;
            if (otherPerson == null)
            {
                return 1;
            }
            return m_nKey.CompareTo(otherPerson.m_nKey);
        }
        /// <summary>
        /// These public fields are the same storage the Key and Value properties use.
        /// </summary>
        public int m_nKey;
        public string m_strValue;
    }

    public class Messaging
    {
        public static DialogResult ShowWarningMsg(string msg)
        {
            string caption = "Warning";
            return MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public static DialogResult ShowInfoMsg(string msg)
        {
            string caption = "Information";
            return MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static DialogResult ShowErrorMessage(string msg)
        {
            string caption = "Error";
            return MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Returns Yes or No; these confirm boxes carry no icon.
        /// </summary>
        public static DialogResult ShowYesNoMessage(string msg)
        {
            string caption = "Confirm";
            return MessageBox.Show(msg, caption, MessageBoxButtons.YesNo);
        }
        public static DialogResult ShowYesNoCancelMessage(string msg)
        {
            string caption = "Confirm";
            return MessageBox.Show(msg,caption, MessageBoxButtons.YesNoCancel);
        }
    }
}
