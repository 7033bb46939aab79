/*
 * Builds an EDD export template by turning database tables and fields into sheets, columns,
 * validation rules and value lists, all held by one EDDTemplateDesigner, and can hand the saved
 * template file to the mail client. AddFieldToSheet is the main entry point. It makes sure the
 * target sheet exists, then adds any station, sample or analysis columns the table needs, then the
 * table's required fields, and finally the requested field. Every column goes through
 * AddFieldToTemplate, which adds the column, selects it with SetCurrentRules and then attaches
 * rules to it. View must be set before AddFieldToSheet or SendEmailRequest is called, because both
 * call back into it.
 */
namespace GALMETRA.DataManagement.ExportModule.Views
{
    #region Using directives.
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;

    using GALMETRA.DataManagement.EDDTemplate;
    using GALMETRA.DataManagement.Chemistry;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Core;
    using Data;
    using Mail;

    #endregion

    public class EDDExportViewPresenter
    {
        #region Fields.
        /// <summary>
        /// Holds every sheet, column, rule and list of the template; the presenter keeps no
        /// template state of its own.
        /// </summary>
        private EDDTemplateDesigner m_eddTemplateDesigner;
        private IEDDExportView m_view;
        private readonly ITemplate m_databaseTemplate;
        #endregion

        #region Properties.
        public IEDDExportView View { get { return m_view; } set { m_view = value; } }
        public EDDTemplateDesigner TemplateDesigner { get { return m_eddTemplateDesigner; } }
        public List<TemplateSheet> EddTemplateSheets { get { return m_eddTemplateDesigner.TemplateSheets; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the EDDExportViewPresenter class.
        /// </summary>
        public EDDExportViewPresenter(String connectionString, Int32 projectId, ITemplate databaseTemplate)
        {
            m_eddTemplateDesigner = new EDDTemplateDesigner(projectId);
            // The connection string is set right after creation, before any column or list is
            // built through the designer.
            m_eddTemplateDesigner.SetConnectionString(connectionString);
            m_databaseTemplate = databaseTemplate;
        }

        /// <summary>
        /// Looks up each item's Id in the chemistry parameter catalogue, giving one result per item
        /// in input order; an empty list gives an empty result.
        /// </summary>
        public List<IParameter> GetParameters(List<ParameterItem> parameterList)
        {
            List<IParameter> parameters = new List<IParameter>();

            foreach (ParameterItem parameterItem in parameterList)
                parameters.Add(ChemicalServices.Parameters.GetParameter(parameterItem.Id));

            return parameters;
        }
        /// <summary>
        /// Add field to the directed table or target sheet, this method will add required fields of the target sheet as well and automatically set rules.
        /// </summary>
        public void AddFieldToSheet(Field field, Data.Table table = null, bool addOnTop = false)
        {
            // With no table given, the field's own table becomes the target sheet.
            if (table == null)
                table = field.Table;

            m_eddTemplateDesigner.AddSheet(table.Name, table.Alias, false, addOnTop);

            Field stationID = KnownFields.Station.Id;
            Field stationName = KnownFields.Station.Name;
            String reason;
            // A target table structurally like the station table gets the station name as a
            // required column.
            if (table.IsSimilar(KnownTables.Station, CompareType.Structural, out reason))
                AddFieldToTemplate(stationName, table, true);

            // For each foreign key, the scan stops at the first referenced field that matches the
            // station id or sample id, and adds the matching name column as required. The break
            // leaves only the inner loop, so the remaining foreign keys are still checked.
            foreach (ForeignKey foreignKey in table.ForeignKeys)
                foreach (Field referencedField in foreignKey.ReferencedFields)
                    if (referencedField.IsSimilar(stationID, CompareType.Structural, out reason))
                    {
                        AddFieldToTemplate(stationName, table, true);
                        break;
                    }
                    else if(referencedField.IsSimilar(KnownFields.Sample.Id, CompareType.Structural, out reason))
                    {
                        AddFieldToTemplate(KnownFields.Sample.Name, table, true);
                        break;
                    }

            if (table.Name.Equals("SYS_SampleAnalysis", StringComparison.CurrentCultureIgnoreCase))
            {
                // Each AddRule call here attaches to the column added just before it, because
                // AddFieldToTemplate ends with that column selected. Reordering these calls would
                // put the Parameters or Units rule on the wrong column.
                AddFieldToTemplate(KnownFields.SampleAnalysis.ParameterId, table, true);

                m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Parameters, "Parameters");

                AddFieldToTemplate(KnownFields.Parameter.UnitId, table);
                m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Units, "Units");

                AddFieldToTemplate(KnownFields.SampleAnalysis.Value, table, true);
            }

            // Required fields come from the field's own table, not the target sheet, so a field
            // placed on another sheet brings its table's mandatory columns with it.
            AddRequiredFields(field.Table, table);

            // Picking either coordinate adds both X and Y, so a sheet never holds only one of
            // them.
            if (field == KnownFields.Station.X || field == KnownFields.Station.Y)
            {
                AddFieldToTemplate(KnownFields.Station.X, table);
                AddFieldToTemplate(KnownFields.Station.Y, table);
            }
            else
                AddFieldToTemplate(field, table);

            View.UpdateFormTitle();
        }

        public bool AddTableAlias(Data.Table table, String alias)
        {
            return m_eddTemplateDesigner.AddTableAlias(table.Name, alias);
        }

        public bool AddColumnAlias(Data.Field field, String alias)
        {
            return m_eddTemplateDesigner.AddColumnAlias(field.Name, field.Table.Name, field.Table.Alias, alias);
        }

        public void SendEmailRequest()
        {
            if (String.IsNullOrWhiteSpace(m_eddTemplateDesigner.FilePath))
                throw new InvalidOperationException("EDD file has not been set.");

            // Any answer other than Yes to the save prompt for unsaved changes cancels the send
            // without an error.
            if (m_eddTemplateDesigner.IsDirty && View.AskToSaveIfNecessary() != DialogResult.Yes)
                return;

            // The file's existence is checked after the save prompt, so a template saved just now
            // passes this check.
            if (!File.Exists(m_eddTemplateDesigner.FilePath))
                throw new FileNotFoundException(String.Format(Properties.Resources.InvalidTemplateFileName,
                                                              m_eddTemplateDesigner.FilePath));

            String emailTitle = Properties.Resources.EmailTitleDistributeTemplate;
            String emailBody = Properties.Resources.EmailContentDistributeTemplate;

            Mail.LaunchMail("", emailTitle, emailBody, m_eddTemplateDesigner.FilePath);

            View.UpdateControls();
        }

        /// <summary>
        /// A field is added when it is part of the primary key, or when it is non-nullable and has
        /// no default value. Identity columns, station references and sample references are
        /// skipped, because AddFieldToSheet covers them with name columns instead. For example, a
        /// non-nullable field with no default is added, while the same field with a default of "0"
        /// is skipped.
        /// </summary>
        private void AddRequiredFields(Data.Table table, Data.Table targetSheet)
        {
            foreach (Field requiredField in table.Fields)
                if (!requiredField.Identity && !requiredField.IsStationFK() && !requiredField.IsStationID() && !requiredField.IsSampleIdReference()
                   && (requiredField.PartOfPrimaryKey || (!requiredField.Nullable && String.IsNullOrEmpty(requiredField.DefaultValue))))
                    AddFieldToTemplate(requiredField, targetSheet);
        }

        private void AddFieldToTemplate(Field field, Data.Table targetSheet, Boolean required = false)
        {
            String defaultUnit = String.Empty;
            // If the unit lookup fails, the column is given an empty default unit instead of
            // stopping the add.
            try
            {
                if (field.GetUnitItem() != null)
                    defaultUnit = field.GetUnitItem().ShortName;
            }
            catch { defaultUnit = String.Empty;}
            
            // Primary-key fields are always required, whatever the caller passed.
            required = required || field.PartOfPrimaryKey;

            m_eddTemplateDesigner.AddColumnToSheet(targetSheet.Name, field.Table.Name, field.Name, field.Alias, field.Id, field.DataType, field.Size, defaultUnit, required);

            // AddRule takes no column argument, so this selection must come before any rule is
            // added for this column.
            m_eddTemplateDesigner.SetCurrentRules(field.Name, field.Table.Name, targetSheet.Name);

            if (required || !field.Nullable)
                m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.NotNull);

            // Date types get a DateTime rule, numeric types a Numeric rule, and strings a length
            // rule based on field.Size; any other type gets no type rule.
            switch(field.DataType)
            {
                case DataType.Date:
                case DataType.DateTime:
                    m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.DateTime);
                    break;
                case DataType.Byte:
                case DataType.SmallInteger:
                case DataType.Integer:
                case DataType.BigInteger:
                case DataType.Single:
                case DataType.Double:
                    m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Numeric);
                    // With unit id 9102, a numeric column named y is limited to -90 to 90 and one
                    // named x to -180 to 180; the name match ignores case.
                    if (field.UnitId == 9102 && field.Name.Equals("y", StringComparison.CurrentCultureIgnoreCase))
                        m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Between, "-90,90");
                    else if(field.UnitId == 9102 && field.Name.Equals("x", StringComparison.CurrentCultureIgnoreCase))
                        m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.Between, "-180,180");
                    break;
                case DataType.String:
                    m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.StringSize, field.Size.ToString());
                    break;
            }

            // The list name is built for every field but used only when the field has a list.
            String listName = m_eddTemplateDesigner.BuildListName(field.Name, field.Table.Name, targetSheet.Name);

            // Fields without a list get no value list. With a list, a required list gives a FromList rule
            // and any other style a FromOptionalList rule, and both point at the same named list built above.
            if (field.ListId.HasValue)
            {
                List<String> fieldValues = field.GetListValues(false);

                if (field.ListStyle == ListStyle.ListRequired)
                    m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.FromList, listName);
                else
                    m_eddTemplateDesigner.AddRule(ValidationRule.ValidationRuleType.FromOptionalList, listName);

                // The list is added after the rule that names it, under that same name.
                m_eddTemplateDesigner.AddList(fieldValues, listName);
            }
        }
    }
}
