using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALMETRA.Common
{
    /// <summary>
    /// Ties radio buttons to integer IDs (e.g. enum values) so one can be read or checked by ID.
    /// </summary>
    public class RadioButtonGroup
    {
        private readonly Dictionary<RadioButton, int> m_buttons = new Dictionary<RadioButton, int>();

        public void AddButton(RadioButton button, int id)
        {
            m_buttons[button] = id;
        }

        /// <summary>
        /// Returns the ID of the checked button, or -1 when none is checked.
        /// </summary>
        public int GetSelectedButtonID()
        {
            foreach (var pair in m_buttons)
            {
                if (pair.Key.Checked)
                    return pair.Value;
            }
            return -1;
        }

        /// <summary>
        /// Checks the button added with the ID and unchecks the others; an unknown ID unchecks
        /// all.
        /// </summary>
        public void SelectButtonByID(int id)
        {
            foreach (var pair in m_buttons.ToList())
                pair.Key.Checked = pair.Value == id;
        }
    }
}
