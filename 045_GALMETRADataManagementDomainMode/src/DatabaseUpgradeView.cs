using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Upgrading;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// Wizard page of the database upgrade: lists each table the new template requires with the
    /// table of the project database that is upgraded into it, and lets the user map a required
    /// table to another table that is not mapped yet, or have it created ("&lt;Create&gt;").
    /// The upgrade comes from the wizard parameter "upgrade".
    /// </summary>
    internal class DatabaseUpgradeView : WizardUserControl, IDatabaseUpgradeView
    {
        private readonly DataGridView m_grid;
        private readonly Label m_label;
        private DatabaseUpgradeViewPresenter m_presenter;
        private TemplateUpgrade m_upgrade;
        private bool m_filling;

        public DatabaseUpgradeView()
        {
            m_label = new Label
            {
                Text = "Check which table of the project database becomes each table the new template requires.",
                Dock = DockStyle.Top,
                Height = 32
            };
            m_grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            m_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Required", HeaderText = "Required Table", ReadOnly = true });
            m_grid.Columns.Add(new DataGridViewComboBoxColumn { Name = "Mapped", HeaderText = "Mapped Table", FlatStyle = FlatStyle.Flat });
            m_grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (m_grid.IsCurrentCellDirty)
                    m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            m_grid.CellValueChanged += Grid_CellValueChanged;
            Controls.Add(m_grid);
            Controls.Add(m_label);

            m_presenter = new DatabaseUpgradeViewPresenter();
            m_presenter.View = this;
        }

        public override string Title
        {
            get { return "Database Upgrade"; }
        }

        public override void UpdateView()
        {
            m_upgrade = Parameters.ContainsKey("upgrade") ? Parameters["upgrade"] as TemplateUpgrade : null;
            FillGrid();
        }

        private void FillGrid()
        {
            m_filling = true;
            try
            {
                m_grid.Rows.Clear();
                if (m_upgrade == null)
                    return;

                List<Table> unmapped = m_upgrade.GetUnmappedTables();
                foreach (TableUpgrade tableUpgrade in m_upgrade.TableUpgrades)
                {
                    int index = m_grid.Rows.Add();
                    DataGridViewRow row = m_grid.Rows[index];
                    row.Tag = tableUpgrade;
                    row.Cells["Required"].Value = tableUpgrade.NewTable.Name;

                    var cell = (DataGridViewComboBoxCell)row.Cells["Mapped"];
                    var choices = new List<string>();
                    if (tableUpgrade.MappedTable != null)
                        choices.Add(tableUpgrade.MappedTable.Name);
                    choices.AddRange(unmapped.Select(t => t.Name).Where(n => !choices.Contains(n)));
                    cell.Items.AddRange(choices.ToArray());
                    cell.Value = tableUpgrade.MappedTable != null ? tableUpgrade.MappedTable.Name : TableUpgrade.CreateTable.Name;
                }
            }
            finally
            {
                m_filling = false;
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_filling || e.RowIndex < 0 || m_upgrade == null)
                return;
            try
            {
                var tableUpgrade = (TableUpgrade)m_grid.Rows[e.RowIndex].Tag;
                string name = Convert.ToString(m_grid.Rows[e.RowIndex].Cells["Mapped"].Value);
                if (name == TableUpgrade.CreateTable.Name)
                {
                    tableUpgrade.UnMapTable();
                }
                else
                {
                    Table table = m_upgrade.GetUnmappedTables().FirstOrDefault(t => t.Name == name);
                    if (table != null)
                        tableUpgrade.MapTo(table);
                }
                // The choices of every row change with each mapping.
                BeginInvoke(new Action(FillGrid));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_presenter != null)
            {
                m_presenter.Dispose();
                m_presenter = null;
            }
            base.Dispose(disposing);
        }
    }
}
