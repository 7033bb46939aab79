/*
 * Rejects text that already names an existing unit, matching either short name or full name
 * case-insensitively, and sets an error message naming the matching unit's category.
 */
using GALMETRA.DataManagement.Core.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Controls.Forms
{
    public class UnitShortNameExists : TextBoxValidation
    {
        private List<IUnitItem> m_existingUnits;

        public UnitShortNameExists(List<IUnitItem> existingUnits)
        {
            // A null list is refused here, so ValidateData can query it without checking.
            m_existingUnits = existingUnits ?? throw new ArgumentNullException("existingUnits", "existing units cannot be empty");
        }

        public override bool ValidateData(TextBox textBox)
        {
            // If several units match, only the first one decides the category in the message.
            var existingUnit = m_existingUnits.Where(u => u.ShortName.Equals(textBox.Text, StringComparison.CurrentCultureIgnoreCase) || u.Name.Equals(textBox.Text, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
            if (existingUnit == null) return true;
            var category = UnitManager.GetUnitCategory(existingUnit.CategoryId);
            // The message is rebuilt on each failure because it depends on which unit matched.
            ErrorMessage = string.Format(Resources.AlreadyExists, category.Name);
            return false;
        }
    }
}
