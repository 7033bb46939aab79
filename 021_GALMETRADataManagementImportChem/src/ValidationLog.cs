/*
 * Each ValidationLog records one finding from the chemical data import: its severity, a matching
 * 16-pixel icon, issue and description text, the user action it calls for, an optional data table
 * or tag, and the user's choice. Every constructor derives the icon from the severity it receives
 * through GetCorrespondentIcon. The delegate passes a single log to a handler, and the enums list
 * the possible severities, required actions and user choices.
 */
using System.Data;
using System.Drawing;
using GALMETRA.DataManagement.ImportChemicalData.Properties;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class ValidationLog
    {
        /// <summary>
        /// Set only by the constructors from the type argument, so assigning ValidationResultType
        /// later does not change the icon.
        /// </summary>
        public Image ValidationLogIcon { get; set; }

        public string ValidationIssue { get; set; }

        public string ValidationLogDescription { get; set; }

        public ValidationResultType ValidationResultType { get; set; }

        public ValidationLogActionRequiredType ValidationLogResultActionRequiredType { get; set; }

        public DataTable ValidationData { get; set; }

        /// <summary>
        /// Three constructors set this to Select explicitly; the tag constructor leaves the
        /// default, which is also Select because Select is 0.
        /// </summary>
        public ValidationUserSelection ValidationUserSelection { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// No constructor sets this; it changes only through its setter.
        /// </summary>
        public object Tag2 { get; set; }

        private Image GetCorrespondentIcon(ValidationResultType type)
        {
            // Any value outside the four named members, such as (ValidationResultType)7, falls to
            // the question icon.
            switch (type)
            {
                case ValidationResultType.Error:
                    return Resources.sign_stop_16;
                case ValidationResultType.Information:
                    return Resources.information_16;
                case ValidationResultType.Warning:
                    return Resources.sign_warning_16;
                case ValidationResultType.Ok:
                    return Resources.ok_16;
                default:
                    return Resources.question_16;
            }
        }

        // create a log with action type and tag
        public ValidationLog(ValidationResultType type, string issue, string description, ValidationLogActionRequiredType resultType, object tag)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);

            ValidationIssue = issue;
            ValidationLogDescription = description;
            // The parameter named resultType fills the required-action property, not the severity.
            ValidationLogResultActionRequiredType = resultType;
            // ValidationData stays null here, so callers of this overload read their context from
            // Tag instead.
            Tag = tag;
        }

        // create a log with action type and data
        public ValidationLog(ValidationResultType type, string issue, string description, ValidationLogActionRequiredType resultType, DataTable data)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);

            ValidationIssue = issue;
            ValidationLogDescription = description;
            ValidationLogResultActionRequiredType = resultType;
            ValidationUserSelection = ValidationUserSelection.Select;
            ValidationData = data;
        }

        // create a log without action type
        public ValidationLog(ValidationResultType type, string issue, string description)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);

            ValidationIssue = issue;
            ValidationLogDescription = description;
            // Overloads without an action type always mark the log as needing no user action.
            ValidationLogResultActionRequiredType = ValidationLogActionRequiredType.NoUserActionNeeded;
            ValidationUserSelection = ValidationUserSelection.Select;
            ValidationData = null;
        }

        // create a log without action type, with data
        public ValidationLog(ValidationResultType type, string issue, string description, DataTable data)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);

            ValidationIssue = issue;
            ValidationLogDescription = description;
            ValidationLogResultActionRequiredType = ValidationLogActionRequiredType.NoUserActionNeeded;
            ValidationUserSelection = ValidationUserSelection.Select;
            ValidationData = data;
        }
    }

    /// <summary>
    /// Handlers receive one log per call.
    /// </summary>
    public delegate void ValidatationEventHandler(ValidationLog validationLog);

    public enum ValidationLogActionRequiredType
    {
        /// <summary>
        /// Zero is the default of an unset field of this type, so it means no action.
        /// </summary>
        NoUserActionNeeded = 0,
        ParameterMapping = 1,
        StationMissingInDB_AppendOrReject = 2,
        TableContainsDuplication_ReplaceOrReject = 3,
        StationNameDuplication_Remove = 4,
        ListItem_AppendOrReject = 5,
        RemoveMappedTableRowsWithErrors = 6,
        RemoveSourceTableRowsWithErrors = 7,
        UserConfirmationRequired = 8
    }

    public enum ValidationResultType
    {
        Error = 0,
        Information = 1,
        Warning = 2,
        Ok = 3
    }

    public enum ValidationUserSelection
    {
        Select = 0,
        /// <summary>
        /// Implicitly numbered 1 through 4 after Select.
        /// </summary>
        Append,
        Agreed,
        Replace,
        Reject
    }
}
