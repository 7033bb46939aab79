/*
 * Gives a table a second, generated name so it can be referenced under that name. Names come from
 * one counter shared by all instances and run t0, t1 and so on. The alias table keeps the source
 * table's name as its Alias.
 */
namespace GALMETRA.DataManagement.Data
{
    public class TableAlias
    {
        private Table m_table;
        internal static int m_id = 0;
        private Table m_alias;
        public Table Source { get { return m_table; } }
        public Table Alias {  get { return m_alias; } }

        public TableAlias(Table sourceTable)
        {
            m_table = sourceTable;
            m_alias = new Table(string.Format("t{0}",m_id++));
            m_alias.Required = true;
            m_alias.Exposed = false;
            m_alias.Aliased = true;
            m_alias.Alias = m_table.Name;
        }

        public Field this[Field source]
        {
            get
            {
                // Adds the field to the alias table the first time it is asked for, so later
                // lookups by the same name return that same field.
                if (m_alias[source.Name] == null) m_alias.AddNewField(source);
                return m_alias[source.Name];
            }
        }
    }
}
