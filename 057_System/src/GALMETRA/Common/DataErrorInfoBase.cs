using System.Collections.Generic;
using System.ComponentModel;

namespace GALMETRA.Common
{
    /// <summary>
    /// Minimal implementation of <see cref="IDataErrorInfo"/> that collects column errors
    /// in a dictionary.
    /// </summary>
    public abstract class DataErrorInfoBase : IDataErrorInfo
    {
        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <value>
        /// The error message for the property / column name.
        /// </value>
        public string this[string columnName]
        {
            // An unknown column gives string.Empty, never null.
            get
            {
                if (m_errors.ContainsKey(columnName)) return m_errors[columnName];

                return string.Empty;
            }
            // Setting a message replaces any earlier one for that column. Setting "" keeps the
            // entry, so HasError stays true.
            set
            {
                //  We use a dictionary so that you can set errors on any number of named columns.
                if (m_errors.ContainsKey(columnName))
                    m_errors[columnName] = value;
                else
                    m_errors.Add(columnName, value);
            }
        }

        public void SetColumnError(string columnName, string errorMessage)
        {
            this[columnName] = errorMessage;
        }
        public void ClearErrors()
        {
            // This is the only way entries are removed. Error is reset with them.
            m_errors.Clear();
            Error = string.Empty;
        }

        /// <summary>
        /// The dictionary of errors on various columns.
        /// Using this because it allows us to continue supporting the Error property, for backward compatibility with existing usages.
        /// But also allows us to know which columns have issues.
        /// </summary>
        private Dictionary<string, string> m_errors = new Dictionary<string, string>();

        /// <summary>
        /// Counts column entries only: a non-empty Error alone does not make this true, and an
        /// entry with an empty message does.
        /// </summary>
        public bool HasError
        {
            get
            {
                return m_errors?.Count > 0;
            }
        }
        /// <summary>
        /// A string of error messages about the presenter. Useful for binding to a label or other error display control.
        /// </summary>
        public string Error { get; set; }
    }
}
