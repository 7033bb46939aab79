using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.StationManager
{
	/// <summary>
	/// Dialog of the station list that puts the selected stations in a station group: a new
	/// group named here (NewStationGroup) or one of the project's static groups. The caller adds
	/// SelectedStationIdList to StationGroup once the dialog closes with OK.
	/// </summary>
	public class FormNewStationGroup : Form
	{
		private readonly TextBox textBoxName = new TextBox();
		private readonly ComboBox comboBoxGroups = new ComboBox();
		private readonly Button buttonOK = new Button();
		private readonly Button buttonCancel = new Button();

		public bool NewStationGroup { get; set; }

		public List<int> SelectedStationIdList { get; set; }

		/// <summary>
		/// The group the stations go to: set by the caller to preselect it, and on OK the group
		/// created or picked.
		/// </summary>
		public IStationGroup StationGroup { get; set; }

		public FormNewStationGroup()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 90);

			var label = new Label { Location = new Point(12, 15), AutoSize = true };
			Controls.Add(label);
			textBoxName.SetBounds(110, 12, 218, 20);
			comboBoxGroups.SetBounds(110, 12, 218, 21);
			comboBoxGroups.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxGroups.DisplayMember = "Name";
			Controls.Add(textBoxName);
			Controls.Add(comboBoxGroups);

			buttonOK.Text = "OK";
			buttonOK.SetBounds(172, 55, 75, 23);
			buttonOK.Click += buttonOK_Click;
			buttonCancel.Text = "Cancel";
			buttonCancel.SetBounds(253, 55, 75, 23);
			buttonCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;

			Load += (s, e) =>
			{
				Text = NewStationGroup ? "New Station Group" : "Add to Station Group";
				label.Text = NewStationGroup ? "Group name:" : "Station group:";
				textBoxName.Visible = NewStationGroup;
				comboBoxGroups.Visible = !NewStationGroup;
				if (!NewStationGroup)
				{
					List<IStationGroup> groups = BaseServices.Stations.GetStaticStationGroups();
					comboBoxGroups.Items.AddRange(groups.Cast<object>().ToArray());
					comboBoxGroups.SelectedItem = groups.FirstOrDefault(g => StationGroup != null && g.Id == StationGroup.Id);
				}
			};
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (NewStationGroup)
			{
				string name = textBoxName.Text.Trim();
				if (name.Length == 0)
				{
					return;
				}
				if (BaseServices.Stations.GetStationGroupByName(name, true) != null)
				{
					Messaging.ShowErrorMessage(string.Format("A station group named '{0}' already exists.", name));
					return;
				}
				StationGroup = BaseServices.Stations.CreateNewStationGroup(name);
			}
			else
			{
				StationGroup = comboBoxGroups.SelectedItem as IStationGroup;
				if (StationGroup == null)
				{
					return;
				}
			}
			DialogResult = DialogResult.OK;
		}
	}
}
