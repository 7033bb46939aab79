/*
 * Holds a named, ordered list of fields that form a table's key; fields are added one at a time or
 * in bulk, repeats are skipped, and ToString shows the key as "Table(field, field)".
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GALMETRA.DataManagement.Data
{
    public class PrimaryKey
    {
        private Table m_table;
        private List<Field> m_fields = new List<Field>();
        public string Name { get; set; }

        public Table Table => m_table;

        public ReadOnlyCollection<Field> Fields
        {
            // Wraps the live list, so fields added later show through a view taken earlier.
            get { return new ReadOnlyCollection<Field>(m_fields); }
        }

        public PrimaryKey(Table table, string name)
            : this(table, name, new List<Field>())
        {
        }

        public PrimaryKey(Table table, string name, List<Field> fields)
        {
            this.Name = name;
            this.m_table = table;
            // The caller's list is stored without copying, so changes to it also change this key.
            this.m_fields = fields;
        }

        public void AddFields(List<Field> fields)
        {
            foreach (Field f in fields)
            {
                AddField(f);
            }
        }


        public void AddField(Field field)
        {
            // A field already in the list, as judged by Contains, is skipped, so adding it twice
            // keeps one entry.
            if (m_fields.Contains(field))
            {
                return;
            }

            m_fields.Add(field);
        }

        public override string ToString()
        {
            string fn = "";
            for (int i = 0; i < m_fields.Count; i++)
            {
                if (i > 0)
                {
                    fn += ", ";
                }
                fn += m_fields[i].Name;
            }

            // A table Orders with fields Id and Line gives "Orders(Id, Line)"; a key with no
            // fields gives "Orders()".
            return string.Format("{0}({1})", m_table.Name, fn);
        }
    }
}
