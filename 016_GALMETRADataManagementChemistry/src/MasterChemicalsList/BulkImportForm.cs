/*
 * Matches each pasted line against the Parameter table of the master chemicals list by short name,
 * full name or CAS number, shows the matches in a grid, and adds them to the project on Import.
 * Find fills m_matchedParameters and the grid, and Import passes that list on, so Find must run
 * first; Import starts disabled and is enabled only when Find matches something.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
	public partial class BulkImportForm : Form
	{
		/// <summary>
		/// Set to true only after an import succeeds, so the caller can check it once the dialog
		/// closes.
		/// </summary>
		public bool ParametersAdded { get; private set; }

		string m_databasePath;
		DataSet m_chemicalData;
		/// <summary>
		/// Holds the parameters from the latest Find; cleared at the start of each Find and handed
		/// whole to CreateNewParameters on Import.
		/// </summary>
		List<MasterParameter> m_matchedParameters = new List<MasterParameter>();

		/// <summary>
		/// Each entry of initialList becomes one line of the textbox, ready for Find.
		/// </summary>
		public BulkImportForm(List<string> initialList = null)
		{
			InitializeComponent();

			if (initialList != null)
			{
				var builder = new StringBuilder();
				foreach (var item in initialList)
					builder.AppendLine(item);

				textBox.Text = builder.ToString();
			}
		}

		private void ButtonMap_Click(object sender, EventArgs e)
		{
			try
			{
				m_matchedParameters.Clear();

				m_databasePath = ChemistryServices.Parameter.MasterChemicalListPath;
				// The data set is read from the file once and reused on later Find presses.
				if (m_chemicalData == null)
				{
					using (var file = new TemplateFile(m_databasePath))
						m_chemicalData = file.GetData();
				}

				DataTable masterParameterTable = m_chemicalData.Tables["Parameter"];
				// Clone copies the columns but no rows, so the grid shows only the matches added
				// below.
				DataTable matchedParameterTable = masterParameterTable.Clone();

				var addedIds = new HashSet<int>();

				// For each input line, the first master row that matches ends the row scan; within
				// a row, short name is tested before full name, then CAS.
				foreach (var line in textBox.Lines)
				{
					string parameterName = line.Trim();
					if (string.IsNullOrWhiteSpace(parameterName))
						continue;

					foreach (DataRow masterParameterRow in masterParameterTable.Rows)
					{
						int id = Convert.ToInt32(masterParameterRow["Id"]);
						string shortName = masterParameterRow["ShortName"].ToString();

						if (checkBoxShortName.Checked && shortName.Equals(parameterName, StringComparison.CurrentCultureIgnoreCase))
						{
							// A row whose short name already exists in the project is skipped, and
							// the scan moves on to later rows instead of stopping.
							if (ChemicalServices.Parameters.GetParameter(shortName) != null)
								continue;

							// addedIds keeps one master row from appearing twice when two input
							// lines, such as its short name and its CAS number, both match it.
							if (!addedIds.Contains(id))
							{
								matchedParameterTable.Rows.Add(masterParameterRow.ItemArray);
								m_matchedParameters.Add(MasterParameter.FromDataRow(masterParameterRow));
							}

							addedIds.Add(id);
							break;
						}
						else if (checkBoxName.Checked && masterParameterRow["Name"].ToString().Equals(parameterName, StringComparison.CurrentCultureIgnoreCase))
						{
							if (ChemicalServices.Parameters.GetParameter(shortName) != null)
								continue;

							if (!addedIds.Contains(id))
							{
								matchedParameterTable.Rows.Add(masterParameterRow.ItemArray);
								m_matchedParameters.Add(MasterParameter.FromDataRow(masterParameterRow));
							}

							addedIds.Add(id);
							break;
						}
						else if (checkBoxCAS.Checked && masterParameterRow["CAS"].ToString().Equals(parameterName, StringComparison.CurrentCultureIgnoreCase) && ChemicalServices.Parameters.GetParameter(shortName) == null)
						{
							if (!addedIds.Contains(id))
							{
								matchedParameterTable.Rows.Add(masterParameterRow.ItemArray);
								m_matchedParameters.Add(MasterParameter.FromDataRow(masterParameterRow));
							}

							addedIds.Add(id);
							break;
						}
					}
				}

				if (m_matchedParameters.Count == 0)
				{
					Common.Messaging.ShowInformationMessage(Properties.Resources.NoParametersFound);
					buttonImport.Enabled = false;
				}
				else
					buttonImport.Enabled = true;

				dataManagementGrid.SetDataSource(matchedParameterTable, Properties.Resources.MatchedParameters, 1, 1);
				dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;
			}
			catch (Exception error)
			{
				Common.Messaging.LogAndShowErrorMessage(error);
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception error)
			{
				Common.Messaging.LogAndShowErrorMessage(error);
			}
		}

		private void ButtonImport_Click(object sender, EventArgs e)
		{
			try
			{
				ChemicalServices.Parameters.CreateNewParameters(m_matchedParameters);
				ParametersAdded = true;
				Common.Messaging.ShowInformationMessage(string.Format(Properties.Resources.NParametersAddedToProject, m_matchedParameters.Count));

				// After importing, the grid shows an empty table with the same columns, and Import
				// is disabled until the next Find.
				var tbl = m_chemicalData.Tables["Parameter"].Clone();
				dataManagementGrid.SetDataSource(tbl, Properties.Resources.MatchedParameters, 1, 1);
				dataManagementGrid.UltraGrid.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;
				buttonImport.Enabled = false;
			}
			catch (Exception error)
			{
				Common.Messaging.LogAndShowErrorMessage(error);
			}
		}
	}
}
