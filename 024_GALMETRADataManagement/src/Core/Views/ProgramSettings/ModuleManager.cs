/*
 * Lets the user choose which modules open as tabs on startup and which appear in the module
 * toolbar, and in what order. On Load, every available module is put in the left list, and the two
 * order lists are rebuilt from the semicolon-separated id strings stored in UserSettings. Picking
 * a module in the left list sets m_activeModule, which the two Show buttons then add to the
 * startup or toolbar list. SaveChanges writes the lists back as id strings, but only after Load
 * has finished, because it is gated on m_loaded.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core.Views.ProgramSettings
{
    public partial class ModuleManager : GALMETRA.DataManagement.Core.Controls.UserControls.SettingsControl
    {
        /// <summary>
        /// Module picked in the available list. It is set only by
        /// ListBoxAvailable_SelectedIndexChanged and read by both Show buttons, which compare its
        /// Id.
        /// </summary>
        private ModuleIdentity m_activeModule;
        /// <summary>
        /// Set to true only at the end of a Load that threw nothing. Until then SaveChanges writes
        /// nothing, so stored settings are not replaced with empty or half-filled lists.
        /// </summary>
        private bool m_loaded;

        public ModuleManager()
        {
            InitializeComponent();
            Text = GALMETRA.DataManagement.Core.Properties.Resources.ModuleManagerTitle;
        }

        public override string Key => "ModuleManager";

        /// <summary>
        /// Each list becomes its ids joined with a trailing semicolon, e.g. ids A and B give
        /// "A;B;". The hidden list is every available module missing from the toolbar list. Always
        /// returns true.
        /// </summary>
        public override bool SaveChanges()
        {
            if (!m_loaded)
            {
                return true;
            }

            string startUpList = string.Empty;
            foreach (ModuleIdentity m in listBoxStartup.Items)
            {
                startUpList += m.Id + ";";
            }

            string toolOrderList = string.Empty;
            foreach (ModuleIdentity m in listBoxToolStrip.Items)
            {
                toolOrderList += m.Id + ";";
            }

            // Contains compares the item objects as the list box holds them, not their Id strings
            // as the Show buttons do.
            string hiddenToolList = string.Empty;
            foreach (ModuleIdentity m in listBoxAvailable.Items)
            {
                if (!listBoxToolStrip.Items.Contains(m))
                {
                    hiddenToolList += m.Id + ";";
                }
            }

            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.StartUpTabList = startUpList;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ToolStripOrder = toolOrderList;
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.HiddenToolStripModules = hiddenToolList;
            // All three values are assigned before the single Save, so they are persisted
            // together.
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Save();
            return true;
        }

        /// <summary>
        /// Resets and saves the stored settings at once, then rebuilds the startup and toolbar
        /// lists from defaults. The available list and the current selection are left as they are.
        /// </summary>
        public override void ResetToDefault()
        {
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Reset();
            GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.Save();

            ResetTabs();
            ResetToolStrip();
        }

        /// <summary>
        /// Rebuilds the startup list in the product's default order. An id that GetModule cannot
        /// resolve is logged and skipped, so the list can end up shorter than the product's list.
        /// </summary>
        public void ResetTabs()
        {
            listBoxStartup.Items.Clear();
            foreach (string id in Product.CurrentProduct.StartUpModules)
            {
                ModuleIdentity m = ModuleIdentity.GetModule(id);
                if (m == null)
                {
                    GALMETRA.Common.Logger.LogWarning(
                        "Product expected module with id '" + id + "' to exist, but no such module was found.");
                    continue;
                }

                listBoxStartup.Items.Add(m);
            }
        }

        /// <summary>
        /// Puts every available module on the toolbar in AvailableModules order, so a save right
        /// after this records no hidden modules.
        /// </summary>
        public void ResetToolStrip()
        {
            listBoxToolStrip.Items.Clear();
            foreach (ModuleIdentity m in ModuleIdentity.AvailableModules)
            {
                listBoxToolStrip.Items.Add(m);
            }
        }

        /// <summary>
        /// Fills the available list first, then rebuilds the two order lists from stored settings.
        /// An exception at any step is reported and leaves m_loaded false, so later saves are
        /// skipped.
        /// </summary>
        private void ModuleManager_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (ModuleIdentity m in ModuleIdentity.AvailableModules)
                {
                    listBoxAvailable.Items.Add(m);
                }

                if (listBoxAvailable.Items.Count > 0)
                {
                    // Setting SelectedIndex raises SelectedIndexChanged, which fills in
                    // m_activeModule and the title, icon and button states for the first module.
                    listBoxAvailable.SelectedIndex = 0;
                }

                // "A;B;" splits into "A", "B" and a trailing empty entry. Any entry for which
                // GetModule returns null is dropped.
                string[] startUpList =
                    GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.StartUpTabList.Split(';');
                foreach (string s in startUpList)
                {
                    ModuleIdentity m = ModuleIdentity.GetModule(s);
                    if (m != null)
                    {
                        listBoxStartup.Items.Add(m);
                    }
                }

                string[] toolStripList =
                    GALMETRA.DataManagement.Infrastructure.Library.UserSettings.Default.ToolStripOrder.Split(';');
                foreach (string s in toolStripList)
                {
                    ModuleIdentity m = ModuleIdentity.GetModule(s);
                    if (m != null)
                    {
                        listBoxToolStrip.Items.Add(m);
                    }
                }

                m_loaded = true;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// The Show buttons are enabled only when the selected module allows startup or toolbar use
        /// respectively.
        /// </summary>
        private void ListBoxAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_activeModule = (ModuleIdentity)listBoxAvailable.SelectedItem;
                labelSelectedModule.Text = m_activeModule.Name;
                pictureBoxIcon.Image = m_activeModule.Icon;
                buttonShowOnStartup.Enabled = m_activeModule.AllowOnStartup;
                buttonShowInToolbar.Enabled = m_activeModule.AllowOnToolStrip;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Matches on Id so a module is never listed twice. If it is already present, it is only
        /// selected; otherwise it is appended at the end and selected.
        /// </summary>
        private void ButtonShowOnStartup_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ModuleIdentity item in listBoxStartup.Items)
                {
                    if (item.Id.Equals(m_activeModule.Id))
                    {
                        listBoxStartup.SelectedItem = item;
                        return;
                    }
                }

                listBoxStartup.Items.Add(m_activeModule);
                listBoxStartup.SelectedItem = m_activeModule;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// SelectedIndex &lt; 1 covers both no selection (-1) and the first item (0). Example:
        /// index 2 is removed, reinserted at 1, and reselected at 1, so repeated clicks keep moving
        /// the same item.
        /// </summary>
        private void ButtonStartUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxStartup.SelectedIndex < 1 || listBoxStartup.Items.Count < 2)
                {
                    return;
                }

                int index = listBoxStartup.SelectedIndex;
                object item = listBoxStartup.SelectedItem;

                listBoxStartup.Items.RemoveAt(index);
                listBoxStartup.Items.Insert(index - 1, item);
                listBoxStartup.SelectedIndex = index - 1;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Returns when nothing is selected or the item is already last. Otherwise it swaps the
        /// item with the one below and keeps it selected, e.g. index 0 becomes index 1.
        /// </summary>
        private void ButtonStartDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxStartup.SelectedIndex < 0 || listBoxStartup.Items.Count < 2)
                {
                    return;
                }

                if (listBoxStartup.SelectedIndex == listBoxStartup.Items.Count - 1)
                {
                    return;
                }

                int index = listBoxStartup.SelectedIndex;
                object item = listBoxStartup.SelectedItem;

                listBoxStartup.Items.RemoveAt(index);
                listBoxStartup.Items.Insert(index + 1, item);
                listBoxStartup.SelectedIndex = index + 1;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// The index is taken before removal so that a neighbour can be selected afterwards.
        /// Example: with three items, removing index 2 leaves two, Min(1, 2) gives 1, and the new
        /// last item is selected. With no selection, -1 is clamped to 0.
        /// </summary>
        private void ButtonStartRemove_Click(object sender, EventArgs e)
        {
            try
            {
                int index = listBoxStartup.SelectedIndex;

                if (listBoxStartup.SelectedItem != null)
                {
                    listBoxStartup.Items.Remove(listBoxStartup.SelectedItem);
                }

                if (listBoxStartup.Items.Count == 0)
                {
                    return;
                }

                index = Math.Max(0, Math.Min(listBoxStartup.Items.Count - 1, index));

                listBoxStartup.SelectedIndex = index;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Same as the startup Show button, but for the toolbar list. A module added here is no
        /// longer counted as hidden at save.
        /// </summary>
        private void ButtonShowInToolbar_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ModuleIdentity item in listBoxToolStrip.Items)
                {
                    if (item.Id.Equals(m_activeModule.Id))
                    {
                        listBoxToolStrip.SelectedItem = item;
                        return;
                    }
                }

                listBoxToolStrip.Items.Add(m_activeModule);
                listBoxToolStrip.SelectedItem = m_activeModule;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Toolbar counterpart of the startup move-up: index 1 or higher moves one place up and
        /// stays selected.
        /// </summary>
        private void ButtonToolStripUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxToolStrip.SelectedIndex < 1 || listBoxToolStrip.Items.Count < 2)
                {
                    return;
                }

                int index = listBoxToolStrip.SelectedIndex;
                object item = listBoxToolStrip.SelectedItem;

                listBoxToolStrip.Items.RemoveAt(index);
                listBoxToolStrip.Items.Insert(index - 1, item);
                listBoxToolStrip.SelectedIndex = index - 1;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Toolbar counterpart of the startup move-down, with the same guards for no selection and
        /// the last item.
        /// </summary>
        private void ButtonToolStripDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (listBoxToolStrip.SelectedIndex < 0 || listBoxToolStrip.Items.Count < 2)
                {
                    return;
                }

                if (listBoxToolStrip.SelectedIndex == listBoxToolStrip.Items.Count - 1)
                {
                    return;
                }

                int index = listBoxToolStrip.SelectedIndex;
                object item = listBoxToolStrip.SelectedItem;

                listBoxToolStrip.Items.RemoveAt(index);
                listBoxToolStrip.Items.Insert(index + 1, item);
                listBoxToolStrip.SelectedIndex = index + 1;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Rebuilds only the displayed startup list. Nothing is stored until SaveChanges runs.
        /// </summary>
        private void ButtonDefaultTabs_Click(object sender, EventArgs e)
        {
            try
            {
                ResetTabs();
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Rebuilds only the displayed toolbar list. Nothing is stored until SaveChanges runs.
        /// </summary>
        private void ButtonDefaultToolStrip_Click(object sender, EventArgs e)
        {
            try
            {
                ResetToolStrip();
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }

        /// <summary>
        /// Same clamp as the startup remove. A module removed here is written to the hidden list at
        /// the next save.
        /// </summary>
        private void ButtonToolstripRemove_Click(object sender, EventArgs e)
        {
            try
            {
                int index = listBoxToolStrip.SelectedIndex;

                if (listBoxToolStrip.SelectedItem != null)
                {
                    listBoxToolStrip.Items.Remove(listBoxToolStrip.SelectedItem);
                }

                if (listBoxToolStrip.Items.Count == 0)
                {
                    return;
                }

                index = Math.Max(0, Math.Min(listBoxToolStrip.Items.Count - 1, index));

                listBoxToolStrip.SelectedIndex = index;
            }
            catch (Exception error)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(error);
            }
        }
    }
}
