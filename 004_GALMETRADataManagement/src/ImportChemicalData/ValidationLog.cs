using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;


namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// One entry in the chemical data validation log, carrying the issue text, its severity, the
    /// action it requires and optional data to show.
    /// </summary>
    public class ValidationLog
    {
        #region Properties

        public Image ValidationLogIcon { get; set; }
        public String ValidationIssue { get; set; }
        public String ValidationLogDescription { get; set; }
        public ValidationResultType ValidationResultType { get; set; }
        public ValidationLogActionRequiredType ValidationLogResultActionRequiredType { get; set; }

        public DataTable ValidationData { get; set; }

        public ValidationUserSelection ValidationUserSelection { get; set; }

        public object Tag { get; set; }
        /// <summary>
        /// Extra slots for caller data; no constructor sets Tag2.
        /// </summary>
        public object Tag2 { get; set; }

        #endregion

        #region Private Methods
        /// <summary>
        /// Get the correspondent icon for the type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        System.Drawing.Image GetCorrespondentIcon(ValidationResultType type)
        {
            // Always returns null, so ValidationLogIcon is null after every constructor.
            return null;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Implements a validation type warning. Does not display data. And can be used
        /// </summary>
        /// <param name="type"></param>
        /// <param name="issue"></param>
        /// <param name="description"></param>
        /// <param name="resultType"></param>
        /// <param name="tag">The data object the log result refers to</param>
        public ValidationLog(ValidationResultType type, string issue, string description, ValidationLogActionRequiredType resultType, object tag)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);
            ValidationIssue = issue;
            ValidationLogDescription = description;
            ValidationLogResultActionRequiredType = resultType;
            this.Tag = tag;
        }

        /// <summary>
        /// Implements a validation type warning. Displays datatable. And can be used
        /// </summary>
        /// <param name="type"></param>
        /// <param name="issue"></param>
        /// <param name="description"></param>
        /// <param name="resultType"></param>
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

        /// <summary>
        /// A log that states only the issue, without a description.
        /// </summary>
        public ValidationLog(ValidationResultType type, string issue)
            : this(type, issue, null)
        {
        }

        /// <summary>
        /// Implements a validation type warning. Does not display datatable. Can be used to explain a condition
        /// </summary>
        /// <param name="type"></param>
        /// <param name="issue"></param>
        /// <param name="description"></param>
        public ValidationLog(ValidationResultType type, string issue, string description)
        {
            ValidationResultType = type;
            ValidationLogIcon = GetCorrespondentIcon(type);
            ValidationIssue = issue;
            ValidationLogDescription = description;
            ValidationLogResultActionRequiredType = ValidationLogActionRequiredType.NoUserActionNeeded;
            ValidationUserSelection = ValidationUserSelection.Select;
            ValidationData = null ;
        }

        /// <summary>
        /// Implements a validation type warning. Displays datatable. Can be used to modify a information field to a important set of data.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="issue"></param>
        /// <param name="description"></param>
        /// <param name="data">The data set to be used to pass to the control</param>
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

        #endregion


    }
}
