/*
 * Gives WinForms callers template access: unit lookup for a field, DataTable unit conversion and
 * modal dialogs that pick a category, table or field. Unit conversion delegates to
 * DataTableUnitConversion with the shared BaseServices template service. Field unit lookups find
 * the table and then the field in the current template, and map external unit ids to internal ones
 * before asking UnitManager. The service also keeps a set of list types that other code registers
 * as supported and can read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    ///<summary>
    ///This service uses functions from TemplateManager and appliied them in the type winforms.
    ///To support appliing the selection of Template objects we have to open Forms which is bad design in the Presenter.
    ///This service handles this things for us
    ///</summary>
    public class TemplateServiceWinForms : ProjectListener, ITemplateServiceWinForms
    {
        /// <summary>
        /// Unit ids from this value upward are treated as external and mapped to an internal id
        /// before lookup; for example 9000 is converted, while 8999 is used as is.
        /// </summary>
        private const int ExternalUnitThreshold = 9000;

        /// <summary>
        /// A set, so registering the same list type twice keeps a single entry.
        /// </summary>
        private HashSet<ListType> m_supportedListTypes = new HashSet<ListType>();

        public TemplateServiceWinForms()
        { }

        /// <summary>
        /// Reads a global override flag and does not depend on the open template.
        /// </summary>
        public bool AdvancedTemplateViewMode()
        {
            return OverrideSettings.ShowAdvancedTemplateView;
        }

        /// <summary>
        /// Returns null when the table or field name is not in the template; otherwise returns the
        /// unit for the field's UnitId after external-to-internal mapping.
        /// </summary>
        public IUnitItem GetFieldDatabaseUnit(string tableName, string fieldName)
        {
            Table table = Template.GetTableByName(tableName);

            if (table == null)
            {
                return null;
            }

            Field field = table.GetFieldByName(fieldName);

            if (field == null)
            {
                return null;
            }

            int unitId = field.UnitId;
            CheckInternalUnit(ref unitId);
            int fieldUnitId = field.UnitId;
            CheckInternalUnit(ref fieldUnitId);

            return UnitManager.GetUnitItem(unitId);
        }

        /// <summary>
        /// Same lookup as GetFieldDatabaseUnit: table, then field, then the field's UnitId mapped
        /// to an internal unit.
        /// </summary>
        public IUnitItem GetFieldDisplayUnit(string tableName, string fieldName)
        {
            Table table = Template.GetTableByName(tableName);
            if (table == null)
            {
                return null;
            }
            Field field = table.GetFieldByName(fieldName);
            if (field == null)
            {
                return null;
            }
            int unitId = field.UnitId;
            CheckInternalUnit(ref unitId);
            return UnitManager.GetUnitItem(unitId);
        }

        /// <summary>
        /// Uses BaseServices.TemplateService rather than this object's Template property; the
        /// excluded field names are passed through to the converter.
        /// </summary>
        public void ConvertToDispUnit(System.Data.DataTable table, List<string> excludedFields)
        {
            DataTableUnitConversion.ConvertToDispUnit(table, BaseServices.TemplateService, excludedFields);
        }

        /// <summary>
        /// Variant that also hands the query definition to the converter.
        /// </summary>
        public void ConvertToDispUnit(IQueryXML queryXML, System.Data.DataTable table, List<string> excludedFields)
        {
            DataTableUnitConversion.ConvertToDispUnit(table, BaseServices.TemplateService, excludedFields, queryXML);
        }

        public void ConvertToDBUnit(System.Data.DataTable table, List<string> excludedFields)
        {
            DataTableUnitConversion.ConvertToDBUnit(table, BaseServices.TemplateService, excludedFields);
        }

        /// <summary>
        /// Changes the id in place; ids below the threshold are left unchanged.
        /// </summary>
        private void CheckInternalUnit(ref int idUnit)
        {
            if (idUnit >= ExternalUnitThreshold) //External units have id >= ExternalUnitThreshold
                idUnit = UnitManager.ExternalUnitToInternalUnit(idUnit);
        }

        /// <summary>
        /// Any exception from reading the shared template service is swallowed and reported as
        /// null, so callers must handle a null template.
        /// </summary>
        public ITemplate Template
        {
            get
            {
                try
                {
                    return BaseServices.TemplateService.Template;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Shows a modal picker in category mode; Cancel or any result other than OK yields null.
        /// </summary>
        public Category SelectCategory()
        {
            SelectTemplateObjectForm frm = new SelectTemplateObjectForm(SelectTemplateObjectForm.TemplateSelectionMode.Category);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                return frm.SelectedCategory;
            }
            return null;
        }

        /// <summary>
        /// Same modal picker in table mode; returns null unless the dialog ends with OK.
        /// </summary>
        public Table SelectTable()
        {
            SelectTemplateObjectForm frm = new SelectTemplateObjectForm(SelectTemplateObjectForm.TemplateSelectionMode.Table);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                return frm.SelectedTable;
            }
            return null;
        }

        /// <summary>
        /// Same modal picker in field mode; returns null unless the dialog ends with OK.
        /// </summary>
        public Field SelectField()
        {
            SelectTemplateObjectForm frm = new SelectTemplateObjectForm(SelectTemplateObjectForm.TemplateSelectionMode.Field);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                return frm.SelectedField;
            }
            return null;
        }

        /// <summary>
        /// Get a list of the supported list table types for as part of the configurable button setup on the captions. 
        /// </summary>
        public List<ListType> GetSupportedListTypes()
        {
            // Returns a new list, so callers can change it without affecting the set; the set does
            // not define an order.
            return m_supportedListTypes.ToList();
        }

        /// <summary>
        /// Add list types that are supported by the tags. This helps populate the list table configurable button options.
        /// </summary>
        public void AddSupportedListType(ListType type)
        {
            m_supportedListTypes.Add(type);
        }
    }
}
