/*
 * Provides a string helper for building SQL text literals.
 */
namespace Velroren.WellDTS
{
    using System.Text;
    using GALMETRA.DataManagement.Data;

    public class Util
    {
        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. Null or empty input returns a single space. A capacity of twice
        /// the length covers the case where every character is a quote.
        /// </summary>
        public static string PreProcessSQLString(string strOrg)
        {
            StringBuilder builder = new StringBuilder();
            if ((strOrg == null) || (strOrg.Length <= 0))
            {
                return " ";
            }
            int length = strOrg.Length;
            builder.Capacity = 2 * length;
            for (int i = 0; i < length; i++)
            {
                if (strOrg[i] == '\'')
                {
                    builder.Append('\'');
                }
                builder.Append(strOrg[i]);
            }
            return builder.ToString();
        }
    }
}
