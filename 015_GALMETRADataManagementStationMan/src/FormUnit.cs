/*
 * Modal picker that lists one unit category's units in a drop-down. On OK it looks up the chosen
 * unit by id and exposes it through UnitItem, which callers read after the dialog closes.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.StationManager
{
	public partial class FormUnit : Form
	{
		private UnitCategory m_unitCategory;
		/// <summary>
		/// Stays null until OK succeeds, so after Cancel UnitItem is null; the constructor's
		/// unitItem only sets the initial selection.
		/// </summary>
		private IUnitItem m_unitItem;

		private FormUnit()
		{
			InitializeComponent();
		}

		public FormUnit(UnitCategory unitCategory, IUnitItem unitItem)
		{
			try
			{
				InitializeComponent();
				
				m_unitCategory = unitCategory;

				comboBoxUnits.DataSource = m_unitCategory.Units;
				comboBoxUnits.DisplayMember = "ShortName";
				comboBoxUnits.ValueMember = "UnitID";
				// DisplayMember and ValueMember are set first so that SelectedValue matches an
				// entry by its UnitID.
				comboBoxUnits.SelectedValue = unitItem.UnitId;
			}
			catch (Exception exception)
			{
				exception.LogAndShowErrorMessage();
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.OK;

				m_unitItem = UnitManager.GetUnitItem((int)comboBoxUnits.SelectedValue);
		
				this.Close();
			}
			catch (Exception exception)
			{
				exception.LogAndShowErrorMessage();
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception exception)
			{
				exception.LogAndShowErrorMessage();
			}
		}

		public IUnitItem UnitItem
		{
			get
			{
				return m_unitItem;
			}
		}
	}
}
