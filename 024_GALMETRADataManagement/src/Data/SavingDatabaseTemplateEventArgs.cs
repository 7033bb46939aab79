/*
 * Event data for saving a database template: handlers append template options, each a named group
 * of tables, to the list supplied by the code that raises the event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALMETRA.DataManagement.Data
{
    public class SavingDatabaseTemplateEventArgs : EventArgs
    {
        private List<TemplateOption> m_options;

        /// <summary>
        /// Read-only view of the options; additions go through AddOption.
        /// </summary>
        public ReadOnlyCollection<TemplateOption> Options
        {
            get
            {
                return m_options.AsReadOnly();
            }
        }

        public SavingDatabaseTemplateEventArgs(List<TemplateOption> options)
        {
            // Keeps the caller's list itself, so options added by handlers are visible to the
            // raiser after the event.
            m_options = options;
        }

        /// <summary>
        /// Builds an option with EnabledByDefault left false and copies the given tables into it.
        /// </summary>
        public void AddOption(string name, List<Table> tables)
        {
            TemplateOption option = new TemplateOption();
            option.Name = name;
            option.Tables.AddRange(tables);
            AddOption(option);
        }


        public void AddOption(TemplateOption option)
        {
            m_options.Add(option);
        }
    }
}
