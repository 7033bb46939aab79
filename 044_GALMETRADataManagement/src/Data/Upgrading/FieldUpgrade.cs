using System;
using System.ComponentModel;

namespace GALMETRA.DataManagement.Data.Upgrading
{
    /// <summary>
    /// Represents a field that is subject to change as a part of a TableUpgrade
    /// </summary>
    public class FieldUpgrade
    {
        /// <summary>
        /// Represents the field as it is in the new template
        /// </summary>
        [DisplayName("Required Field")]
        public Field NewField
        {
            get
            {
                return m_newField;
            }
        }

        /// <summary>
        /// Represents the field as it is mapped to by the source template
        /// </summary>
        [DisplayName("Mapped Field")]
        public Field MappedField
        {
            get
            {
                return m_mappedField;
            }
        }

        // Represents the FieldUpgrades that are not mapped to other fields
        public static Field CreateField = new Field("<Create>", "<Create>");

        // Foundation for NewField
        private Field m_newField = CreateField;

        // Foundation for MappedField
        private Field m_mappedField = CreateField;

        /// <summary>
        /// Creates a new FieldUpgrade instance
        /// </summary>
        /// <param name="newField">The Field that represents this FieldUpgrade as it is in the new template</param>
        public FieldUpgrade(Field newField)
        {
            m_newField = newField;
        }

        /// <summary>
        /// Maps this FieldUpgrade to exist as a certain field
        /// </summary>
        /// <param name="mappedField"></param>
        public void MapTo(Field mappedField)
        {
            // A mapping is allowed if the source type supersedes the new type or can be converted
            // to it. Otherwise it throws and the previous mapping is kept.
            if (!mappedField.DataType.Supersedes(m_newField.DataType) &&
                !mappedField.DataType.Convertible(m_newField.DataType))
            {
                throw new ArgumentException(string.Format("Cannot map field '{0}' of type {1} to field {2} of type {3}",
                    mappedField.Name, mappedField.DataType.ToString("f"),
                    m_newField.Name, m_newField.DataType.ToString("f")));
            }
            else
            {
                m_mappedField = mappedField;
            }
        }

        /// <summary>
        /// Reports whether or not this is a new field.
        /// </summary>
        [Browsable(false)]
        public bool TableToBeCreated
        {
            // True while no source field is mapped; the name says table, but it reports on this
            // field.
            get
            {
                return (m_mappedField == CreateField);
            }
        }

        /// <summary>
        /// Removes a map from this FieldUpgrade
        /// </summary>
        public void UnMapField()
        {
            m_mappedField = CreateField;
        }
    }
}
