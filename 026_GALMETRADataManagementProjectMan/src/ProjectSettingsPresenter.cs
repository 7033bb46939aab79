/*
 * Presenter for the settings dialog that passes view lifecycle calls to its base, plus a static
 * helper that splits a connection string into its parts.
 */
using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ProjectManager
{
    public class ProjectSettingsPresenter : Presenter<IProjectSettings>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Splits on any delimiter character, skips empty pieces and appends the rest untrimmed to
        /// lst; with cut_data only pieces containing "initial catalog" or "data source" in any
        /// letter case are kept, so "Data Source=x;User Id=y" split on ";" adds only "Data
        /// Source=x".
        /// </summary>
        public static void ParseServerData(string connectionString, string delimiter_str, ref List<String> lst, bool cut_data)
        {
            char[] delimiters = delimiter_str.ToCharArray();
            string[] slist = connectionString.Split(delimiters);
            foreach (string _str in slist)
            {
                if (_str.Length == 0)
                    continue;
                if (cut_data)
                {
                    if (_str.ToLower().Contains("initial catalog") || _str.ToLower().Contains("data source"))
                    {
                        lst.Add(_str);
                    }
                }
                else
                {
                    lst.Add(_str);
                }
            }
        }
    }
}
