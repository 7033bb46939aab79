/*
 * Lets the user pick one map, some of its layers and which water levels to show, and publishes
 * that map. GetCurrentSettings reads the choice from the controls, SerializeSettings and
 * DeserializeSettings carry it as JSON, and UpdateUI writes it back. Switching maps caches the
 * outgoing entry's settings by list index, so returning to that entry restores them. Publish
 * parses the map file, drops unchecked layers unless all are selected, exports XML and adds a page
 * entry for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.MapManager.Properties;
using GALMETRA.DataManagement.MapManager.Services;

namespace GALMETRA.DataManagement.MapManager.Views.OnlineSharing
{
	// The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
	using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

	public class MapSettingsControl : GALMETRA.DataManagement.Core.Controls.UserControls.OnlineSharingSettingsControl
	{
		#region Fields

		private IMapFile m_selectedMap;
		private List<IMapFile> m_availableMaps = new List<IMapFile>();
		/// <summary>
		/// Keyed by list box index rather than map name, so the cache depends on the order LoadMaps
		/// adds entries; index 0 is the no-map entry.
		/// </summary>
		private Dictionary<int, OnlineSharingMapSettings> m_recentSettings = new Dictionary<int, OnlineSharingMapSettings>();
		/// <summary>
		/// -1 means nothing has been selected yet, so the selection handler has nothing to store.
		/// </summary>
		private int m_lastSelectedIndex = -1;
		private SelectAllCheckBoxController m_checkAllLayersController;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.CheckedListBox checkedListBoxLayers;
		private System.Windows.Forms.CheckBox checkBoxAllLayers;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelTimeSeries;
		private System.Windows.Forms.GroupBox gboxGWLevel;
		private System.Windows.Forms.Panel panelGWLevelMain;
		private System.Windows.Forms.RadioButton radioButtonNoWaterLevels;
		private System.Windows.Forms.RadioButton radioButtonAllWaterLevels;
		private System.Windows.Forms.RadioButton radioButtonWaterLevelRange;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker datePickerTo;
		private System.Windows.Forms.DateTimePicker datePickerFrom;
		private System.Windows.Forms.Panel panelGWLevelRight;
		private System.Windows.Forms.PictureBox picBox;
		private System.Windows.Forms.Panel panelTimeSeriesNotes;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ListBox listBoxMaps;
		private System.Windows.Forms.Splitter splitter1;
		#endregion

		#region Constructor
		public MapSettingsControl()
		{
			InitializeComponent();

			m_checkAllLayersController = new GALMETRA.DataManagement.Infrastructure.Library.SelectAllCheckBoxController(this.checkBoxAllLayers,this.checkedListBoxLayers);

			LoadMaps();
		}
		#endregion

		#region Properties
		public override string Title
		{
			get
			{
				return Resources.Maps;
			}
		}
		#endregion

		public override string SerializeSettings()
		{
			return JsonConvert.SerializeObject(GetCurrentSettings());
		}

		/// <summary>
		/// Water level options are always captured, but the map name and layers only when a map is
		/// selected. Choosing None shows up as both flags false.
		/// </summary>
		private OnlineSharingMapSettings GetCurrentSettings()
		{
			var res = new OnlineSharingMapSettings
			{
				ShowAllWaterLevels = this.radioButtonAllWaterLevels.Checked,
				ShowWaterLevelsInRange = this.radioButtonWaterLevelRange.Checked,
				WaterLevelsFrom = this.datePickerFrom.Value,
				WaterLevelsTo = this.datePickerTo.Value
			};

			if (m_selectedMap != null)
			{
				res.MapName = m_selectedMap.Name;
				foreach (object item in this.checkedListBoxLayers.CheckedItems)
				{
					res.SelectedLayers.Add(item.ToString());
				}
			}

			return res;
		}

		public override void DeserializeSettings(string source)
		{
			var sourceSettings = JsonConvert.DeserializeObject<OnlineSharingMapSettings>(source);
			// An empty map name leaves the control unchanged. If the lookup yields null, UpdateUI
			// falls back to the no-map entry.
			if (!string.IsNullOrWhiteSpace(sourceSettings.MapName))
			{
				m_selectedMap = MapService.Instance.GetMapFileByName(sourceSettings.MapName);
				// Setting the list selection inside UpdateUI can raise the selection handler,
				// which runs its own UpdateUI first. The outer call then refills the layers and
				// applies these deserialized settings last, so they win.
				UpdateUI(sourceSettings);
			}
		}

		public override PublishResult Publish(IPublishProcess process)
		{
			// Cancellation is checked before anything is written, and a control with no map is
			// skipped rather than failed.
			if (process.CancellationPending)
				return PublishResult.Cancel;
			if (m_selectedMap == null)
				return PublishResult.Skip;
			process.PublishRootHtml(Resources.MapHtml);
			process.PublishHtml(Resources.WaterLevelsHtml, "WaterLevels.html");


			process.SetTabIcon(Resources.earth_16);

			// write map data file
			PublishMapData d = new PublishMapData(process);
			List<int> timeSeriesToPublish = new List<int>();
			GALMETRA.DataManagement.MapManager.MapProject p = MapFileParser.ParseFile(m_selectedMap.FilePath);
			// Layers are filtered only when the select-all box is not fully checked, so an
			// unchecked or indeterminate state keeps just the checked layer names.
			if (this.checkBoxAllLayers.CheckState != System.Windows.Forms.CheckState.Checked)
			{
				// only include selected layers
				List<string> includedLayers = new List<string>();
				foreach (object item in this.checkedListBoxLayers.CheckedItems)
				{
					includedLayers.Add(item.ToString());
				}
				// Walks backwards so RemoveAt never shifts a layer not yet visited: with layers A,
				// B, C and only B checked, k=2 removes C, k=1 keeps B and k=0 removes A.
				for (int k = p.Layers.Count - 1; k >= 0; --k)
				{
					if (!includedLayers.Contains(p.Layers[k].Name))
					{
						p.Layers.RemoveAt(k);
					}
				}
			}
			// Turns the map name into a valid XML name, so "My Map" becomes "My_x0020_Map". It
			// serves as both the exported file name and the Name attribute.
			var encodedName = System.Xml.XmlConvert.EncodeName(m_selectedMap.Name);
			var mapSettings = GetCurrentSettings();
			d.ExportMap(p, mapSettings, timeSeriesToPublish, encodedName + ".xml");


			// generate page XML entries
			System.Xml.XmlNode xmlMaps = System.Xml.UtilXML.AppendChildNode(process.PagesEntry, "Maps");
			System.Xml.UtilXML.SaveXMLAttrValue(xmlMaps, "Label", "Map Data");
			System.Xml.XmlNode xmlMap = System.Xml.UtilXML.AppendChildNode(xmlMaps, "Map");
			System.Xml.UtilXML.SaveXMLAttrValue(xmlMap, "Name", encodedName);
			System.Xml.UtilXML.SaveXMLAttrValue(xmlMap, "Label", m_selectedMap.Name);
			// Points the page entry at the file written by ExportMap above, prefixed with the
			// Title text.
			xmlMap.InnerText = $"{Title}/{encodedName}.xml";

			return PublishResult.Continue;
		}

		private void LoadMaps()
		{
			this.listBoxMaps.Items.Clear();

			this.listBoxMaps.Items.Add(Resources.NoMapSelected);

			m_availableMaps = MapService.Instance.GetMaps();

			foreach (IMapFile item in m_availableMaps)
			{
				this.listBoxMaps.Items.Add(item.Name);
			}
		}

		/// <summary>
		/// Panels are enabled only when a map is selected. With null settings the layers are listed
		/// all unchecked and the water level controls keep their current values.
		/// </summary>
		private void UpdateUI(OnlineSharingMapSettings settings)
		{
			panelMain.Enabled = (m_selectedMap != null);
			panelBottom.Enabled = (m_selectedMap != null);

			checkBoxAllLayers.Checked = false;
			checkedListBoxLayers.Items.Clear();

			if (m_selectedMap == null)
			{
				this.listBoxMaps.SelectedIndex = 0;
				return;
			}

			if (this.listBoxMaps.Items.Contains(m_selectedMap.Name))
			{
				this.listBoxMaps.SelectedItem = m_selectedMap.Name;
			}

			// fill the layers list (the selection handler above may already have filled it)
			checkedListBoxLayers.Items.Clear();
			MapProject p = MapFileParser.ParseFile(m_selectedMap.FilePath);
			foreach (MapLayer item in p.Layers)
			{
				checkedListBoxLayers.Items.Add(item.Name);
			}

			if (settings != null)
			{
				// select the layers
				foreach (string item in settings.SelectedLayers)
				{
					int idx = checkedListBoxLayers.Items.IndexOf(item);
					if (idx >= 0)
						checkedListBoxLayers.SetItemChecked(idx, true);
				}
				if (settings.ShowAllWaterLevels)
				{
					radioButtonAllWaterLevels.Checked = true;
				}
				else if (settings.ShowWaterLevelsInRange)
				{
					radioButtonWaterLevelRange.Checked = true;
				}
				else
				{
					radioButtonNoWaterLevels.Checked = true;
				}
				datePickerFrom.Value = settings.WaterLevelsFrom;
				datePickerTo.Value = settings.WaterLevelsTo;
			}
		}

		/// <summary>
		/// Saves the outgoing entry's settings under its index, then restores any cached settings
		/// for the new index. For example, layers checked on entry 2 are stored when switching to
		/// entry 3 and are checked again on returning to 2. Errors are logged and shown instead of
		/// escaping the event.
		/// </summary>
		private void ListBoxMaps_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// store persisted settings for last selected map
				if (m_lastSelectedIndex >= 0)
				{
					var lastSettings = GetCurrentSettings();
					if (m_recentSettings.ContainsKey(m_lastSelectedIndex))
						m_recentSettings[m_lastSelectedIndex] = lastSettings;
					else
						m_recentSettings.Add(m_lastSelectedIndex, lastSettings);
				}

				if (this.listBoxMaps.SelectedIndex == 0)
				{
					// first entry is selected, thus no map will be included
					m_selectedMap = null;
				}
				else
				{
					// Matches by displayed name, so with duplicate names the first map wins, and
					// no match leaves m_selectedMap null.
					m_selectedMap = m_availableMaps.Where(m => m.Name.Equals(this.listBoxMaps.SelectedItem.ToString())).FirstOrDefault();
				}

				// load persisted settings data for selected map
				OnlineSharingMapSettings settings = null;
				if (m_recentSettings.ContainsKey(this.listBoxMaps.SelectedIndex))
				{
					settings = m_recentSettings[this.listBoxMaps.SelectedIndex];
				}

				UpdateUI(settings);

				m_lastSelectedIndex = this.listBoxMaps.SelectedIndex;
			}
			catch (Exception ex)
			{
				Messaging.LogAndShowErrorMessage(ex);
			}
		}
		#region IDisposable Support

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The layer and water level panels start disabled until a map is chosen, and the map
		/// list's selection event is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MapSettingsControl));
			this.panelMain = new System.Windows.Forms.Panel();
			this.checkedListBoxLayers = new System.Windows.Forms.CheckedListBox();
			this.checkBoxAllLayers = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.listBoxMaps = new System.Windows.Forms.ListBox();
			this.label4 = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelTimeSeries = new System.Windows.Forms.Panel();
			this.gboxGWLevel = new System.Windows.Forms.GroupBox();
			this.panelGWLevelMain = new System.Windows.Forms.Panel();
			this.radioButtonNoWaterLevels = new System.Windows.Forms.RadioButton();
			this.radioButtonAllWaterLevels = new System.Windows.Forms.RadioButton();
			this.radioButtonWaterLevelRange = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.datePickerTo = new System.Windows.Forms.DateTimePicker();
			this.datePickerFrom = new System.Windows.Forms.DateTimePicker();
			this.panelGWLevelRight = new System.Windows.Forms.Panel();
			this.picBox = new System.Windows.Forms.PictureBox();
			this.panelTimeSeriesNotes = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelMain.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelTimeSeries.SuspendLayout();
			this.gboxGWLevel.SuspendLayout();
			this.panelGWLevelMain.SuspendLayout();
			this.panelGWLevelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
			this.panelTimeSeriesNotes.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.checkedListBoxLayers);
			this.panelMain.Controls.Add(this.checkBoxAllLayers);
			this.panelMain.Controls.Add(this.label5);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Enabled = false;
			this.panelMain.Location = new System.Drawing.Point(180, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Padding = new System.Windows.Forms.Padding(5);
			this.panelMain.Size = new System.Drawing.Size(405, 317);
			this.panelMain.TabIndex = 4;
			// 
			// checkedListBoxLayers
			// 
			this.checkedListBoxLayers.CheckOnClick = true;
			this.checkedListBoxLayers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedListBoxLayers.FormattingEnabled = true;
			this.checkedListBoxLayers.IntegralHeight = false;
			this.checkedListBoxLayers.Location = new System.Drawing.Point(5, 40);
			this.checkedListBoxLayers.Name = "checkedListBoxLayers";
			this.checkedListBoxLayers.Size = new System.Drawing.Size(395, 272);
			this.checkedListBoxLayers.TabIndex = 1;
			// 
			// checkBoxAllLayers
			// 
			this.checkBoxAllLayers.AutoSize = true;
			this.checkBoxAllLayers.Dock = System.Windows.Forms.DockStyle.Top;
			this.checkBoxAllLayers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxAllLayers.Location = new System.Drawing.Point(5, 23);
			this.checkBoxAllLayers.Name = "checkBoxAllLayers";
			this.checkBoxAllLayers.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.checkBoxAllLayers.Size = new System.Drawing.Size(395, 17);
			this.checkBoxAllLayers.TabIndex = 0;
			this.checkBoxAllLayers.Text = "Select All";
			this.checkBoxAllLayers.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			this.label5.AutoEllipsis = true;
			this.label5.AutoSize = true;
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.Location = new System.Drawing.Point(5, 5);
			this.label5.Name = "label5";
			this.label5.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.label5.Size = new System.Drawing.Size(181, 18);
			this.label5.TabIndex = 7;
			this.label5.Text = "Select the layers to show on the map";
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.listBoxMaps);
			this.panelTop.Controls.Add(this.label4);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Padding = new System.Windows.Forms.Padding(5);
			this.panelTop.Size = new System.Drawing.Size(180, 317);
			this.panelTop.TabIndex = 3;
			// 
			// listBoxMaps
			// 
			this.listBoxMaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxMaps.FormattingEnabled = true;
			this.listBoxMaps.Location = new System.Drawing.Point(5, 23);
			this.listBoxMaps.Name = "listBoxMaps";
			this.listBoxMaps.Size = new System.Drawing.Size(170, 289);
			this.listBoxMaps.TabIndex = 8;
			this.listBoxMaps.SelectedIndexChanged += new System.EventHandler(ListBoxMaps_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoEllipsis = true;
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Top;
			this.label4.Location = new System.Drawing.Point(5, 5);
			this.label4.Name = "label4";
			this.label4.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.label4.Size = new System.Drawing.Size(76, 18);
			this.label4.TabIndex = 6;
			this.label4.Text = "Map to publish";
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.panelTimeSeries);
			this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBottom.Enabled = false;
			this.panelBottom.Location = new System.Drawing.Point(0, 317);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Padding = new System.Windows.Forms.Padding(6, 2, 6, 4);
			this.panelBottom.Size = new System.Drawing.Size(585, 200);
			this.panelBottom.TabIndex = 5;
			// 
			// panelTimeSeries
			// 
			this.panelTimeSeries.Controls.Add(this.gboxGWLevel);
			this.panelTimeSeries.Controls.Add(this.panelTimeSeriesNotes);
			this.panelTimeSeries.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTimeSeries.Location = new System.Drawing.Point(6, 2);
			this.panelTimeSeries.Name = "panelTimeSeries";
			this.panelTimeSeries.Size = new System.Drawing.Size(573, 194);
			this.panelTimeSeries.TabIndex = 4;
			// 
			// gboxGWLevel
			// 
			this.gboxGWLevel.Controls.Add(this.panelGWLevelMain);
			this.gboxGWLevel.Controls.Add(this.panelGWLevelRight);
			this.gboxGWLevel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxGWLevel.Location = new System.Drawing.Point(0, 0);
			this.gboxGWLevel.Name = "gboxGWLevel";
			this.gboxGWLevel.Size = new System.Drawing.Size(573, 144);
			this.gboxGWLevel.TabIndex = 0;
			this.gboxGWLevel.TabStop = false;
			this.gboxGWLevel.Text = "Select the Water Levels to be displayed";
			// 
			// panelGWLevelMain
			// 
			this.panelGWLevelMain.Controls.Add(this.radioButtonNoWaterLevels);
			this.panelGWLevelMain.Controls.Add(this.radioButtonAllWaterLevels);
			this.panelGWLevelMain.Controls.Add(this.radioButtonWaterLevelRange);
			this.panelGWLevelMain.Controls.Add(this.label2);
			this.panelGWLevelMain.Controls.Add(this.label3);
			this.panelGWLevelMain.Controls.Add(this.datePickerTo);
			this.panelGWLevelMain.Controls.Add(this.datePickerFrom);
			this.panelGWLevelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGWLevelMain.Location = new System.Drawing.Point(3, 16);
			this.panelGWLevelMain.Name = "panelGWLevelMain";
			this.panelGWLevelMain.Size = new System.Drawing.Size(347, 125);
			this.panelGWLevelMain.TabIndex = 5;
			// 
			// radioButtonNoWaterLevels
			// 
			this.radioButtonNoWaterLevels.AutoSize = true;
			this.radioButtonNoWaterLevels.Checked = true;
			this.radioButtonNoWaterLevels.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonNoWaterLevels.Location = new System.Drawing.Point(8, 8);
			this.radioButtonNoWaterLevels.Name = "radioButtonNoWaterLevels";
			this.radioButtonNoWaterLevels.Size = new System.Drawing.Size(51, 17);
			this.radioButtonNoWaterLevels.TabIndex = 0;
			this.radioButtonNoWaterLevels.TabStop = true;
			this.radioButtonNoWaterLevels.Text = "None";
			this.radioButtonNoWaterLevels.UseVisualStyleBackColor = true;
			// 
			// radioButtonAllWaterLevels
			// 
			this.radioButtonAllWaterLevels.AutoSize = true;
			this.radioButtonAllWaterLevels.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonAllWaterLevels.Location = new System.Drawing.Point(8, 27);
			this.radioButtonAllWaterLevels.Name = "radioButtonAllWaterLevels";
			this.radioButtonAllWaterLevels.Size = new System.Drawing.Size(36, 17);
			this.radioButtonAllWaterLevels.TabIndex = 1;
			this.radioButtonAllWaterLevels.Text = "All";
			this.radioButtonAllWaterLevels.UseVisualStyleBackColor = true;
			// 
			// radioButtonWaterLevelRange
			// 
			this.radioButtonWaterLevelRange.AutoSize = true;
			this.radioButtonWaterLevelRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonWaterLevelRange.Location = new System.Drawing.Point(8, 46);
			this.radioButtonWaterLevelRange.Name = "radioButtonWaterLevelRange";
			this.radioButtonWaterLevelRange.Size = new System.Drawing.Size(114, 17);
			this.radioButtonWaterLevelRange.TabIndex = 2;
			this.radioButtonWaterLevelRange.Text = "Specify date range";
			this.radioButtonWaterLevelRange.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label2.Location = new System.Drawing.Point(20, 67);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 19);
			this.label2.TabIndex = 0;
			this.label2.Text = "From :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(20, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 19);
			this.label3.TabIndex = 1;
			this.label3.Text = "To :";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// datePickerTo
			// 
			this.datePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.datePickerTo.Location = new System.Drawing.Point(64, 95);
			this.datePickerTo.Name = "datePickerTo";
			this.datePickerTo.Size = new System.Drawing.Size(131, 20);
			this.datePickerTo.TabIndex = 4;
			// 
			// datePickerFrom
			// 
			this.datePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.datePickerFrom.Location = new System.Drawing.Point(64, 66);
			this.datePickerFrom.Name = "datePickerFrom";
			this.datePickerFrom.Size = new System.Drawing.Size(131, 20);
			this.datePickerFrom.TabIndex = 3;
			this.datePickerFrom.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			// 
			// panelGWLevelRight
			// 
			this.panelGWLevelRight.Controls.Add(this.picBox);
			this.panelGWLevelRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelGWLevelRight.Location = new System.Drawing.Point(350, 16);
			this.panelGWLevelRight.Name = "panelGWLevelRight";
			this.panelGWLevelRight.Padding = new System.Windows.Forms.Padding(2, 2, 3, 2);
			this.panelGWLevelRight.Size = new System.Drawing.Size(220, 125);
			this.panelGWLevelRight.TabIndex = 6;
			// 
			// picBox
			// 
			this.picBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picBox.Image = ((System.Drawing.Image)(resources.GetObject("picBox.Image")));
			this.picBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.picBox.Location = new System.Drawing.Point(2, 2);
			this.picBox.Name = "picBox";
			this.picBox.Size = new System.Drawing.Size(215, 121);
			this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.picBox.TabIndex = 4;
			this.picBox.TabStop = false;
			// 
			// panelTimeSeriesNotes
			// 
			this.panelTimeSeriesNotes.Controls.Add(this.label1);
			this.panelTimeSeriesNotes.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelTimeSeriesNotes.Location = new System.Drawing.Point(0, 144);
			this.panelTimeSeriesNotes.Name = "panelTimeSeriesNotes";
			this.panelTimeSeriesNotes.Padding = new System.Windows.Forms.Padding(3, 4, 3, 1);
			this.panelTimeSeriesNotes.Size = new System.Drawing.Size(573, 50);
			this.panelTimeSeriesNotes.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoEllipsis = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(3, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(567, 45);
			this.label1.TabIndex = 1;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(180, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 317);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// MapSettingsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.panelBottom);
			this.Name = "MapSettingsControl";
			this.Size = new System.Drawing.Size(585, 517);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelTimeSeries.ResumeLayout(false);
			this.gboxGWLevel.ResumeLayout(false);
			this.panelGWLevelMain.ResumeLayout(false);
			this.panelGWLevelMain.PerformLayout();
			this.panelGWLevelRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
			this.panelTimeSeriesNotes.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
