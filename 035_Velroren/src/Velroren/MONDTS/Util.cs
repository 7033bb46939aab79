using System;
using System.Text;
using System.Xml.Serialization;
namespace Velroren.MONDTS
{
	/// <summary>
	/// Summary description for Util.
	/// </summary>
	public class Util
	{
		public Util()
		{}
		/// <summary>
		/// Doubles each single quote for SQL. Null or empty input returns a single space, not an
		/// empty string.
		/// </summary>
		public static string PreProcessSQLString(string strOrg)
		{
			StringBuilder strBuilder = new StringBuilder();
			if (strOrg == null || strOrg.Length <=0)	return " ";

			strBuilder.Capacity = 2 * strOrg.Length;
			for (int i=0, n=strOrg.Length; i < n ; i++)
			{
				if (strOrg[i] == '\'')
					strBuilder.Append('\'');
				strBuilder.Append(strOrg[i]);
			}
			return strBuilder.ToString();
		}
		/// <summary>
		/// Formats the incoming time into a common format "yyyy-MM-dd HH:mm:ss.fff".
		/// Returns an empty string if the time cannot be parsed.
		/// </summary>
		public static string FormatTime(string strTime)
		{
			try
			{
				DateTime dtTime = DateTime.Parse(strTime);
				int iLen = strTime.Length;
				// String.Remove returns a new string, and that result is not used here.
				strTime.Remove(0,iLen);
                strTime = dtTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                
				return(strTime);
			}
			catch
			{
				return "";
			}

		}
	}
}
