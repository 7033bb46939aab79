/*
 * Template access for WinForms code: the current template, conversion of DataTable columns between
 * display and database units with a list of excluded field names, and interactive picking of a
 * category, table or field.
 */
using GALMETRA.DataManagement.Data;
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface ITemplateServiceWinForms
    {
        ITemplate Template { get; }
        bool AdvancedTemplateViewMode();
        void ConvertToDispUnit(DataTable dt, List<string> vExcludeFields);
        void ConvertToDispUnit(IQueryXML queryXML, DataTable dt, List<string> vExcludeFields);
        void ConvertToDBUnit(DataTable dt, List<string> vExcludeFields);
        Category SelectCategory();
        Table SelectTable();
        Field SelectField();
    }
}
