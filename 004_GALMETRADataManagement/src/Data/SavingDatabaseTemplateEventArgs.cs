/*
 * Event arguments carrying the list of template options to be saved; handlers read them through
 * Options and add more with either AddOption overload.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALMETRA.DataManagement.Data
{
    public class SavingDatabaseTemplateEventArgs : System.EventArgs
    {
        private List<TemplateOption> m_options;

        public ReadOnlyCollection<TemplateOption> Options
        {
            // AsReadOnly wraps the stored list without copying it, so options added later also
            // show through a collection obtained earlier.
            get { return m_options.AsReadOnly(); }
        }

        public SavingDatabaseTemplateEventArgs(List<TemplateOption> options)
        {
            // The caller's list itself is kept, so AddOption also adds to that list; a null list
            // makes Options and AddOption throw.
            this.m_options = options;
        }

        public void AddOption(string name, List<Table> tables)
        {
            // Options built from a name and tables keep EnabledByDefault false and ModuleDataId
            // null.
            var option = new TemplateOption { Name = name };
            option.Tables.AddRange(tables);
            AddOption(option);
        }

        public void AddOption(TemplateOption option)
        {
            this.m_options.Add(option);
        }
    }

    public class TemplateOption
    {
        #region Properties and member variables
        public string Name { get; set; }
        public bool EnabledByDefault { get; set; }
        public List<Table> Tables { get; } = new List<Table>();
        /// <summary>
        /// The module whose ModuleData rows this option saves with the template; null for an
        /// option made of tables.
        /// </summary>
        public int? ModuleDataId { get; set; }
        #endregion
    }

}
