/*
 * A Windows Forms control that shows one grid row per data entity, where the user picks each
 * entity's data source from a drop-down list. SetMappingDetails builds a TMappingDataSet and binds
 * it to the grid. When the grid raises InitializeLayout, the handler fills a shared value list
 * from the DATA_SOURCES table and turns the source column into that drop-down. LoadSuggestionTable
 * records a suggested source per known entity, plus the row positions of four key entities.
 * AutoMapping then uses these to preselect sources, so it must come after LoadSuggestionTable,
 * which must come after SetMappingDetails. CreateDataMappingCollection and
 * AreAllRequiredEntitiesMapped read the chosen sources back from the DATA_ENTITIES table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Persistence;


namespace GALMETRA.DataManagement.QualityAC.Gui
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TDataMappingControl : System.Windows.Forms.UserControl
	{
		#region Private Members

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label requiredSymbolLabel;
		private System.Windows.Forms.Label lineLabel;
		private System.Windows.Forms.Label dataSourcesLabel;
		private Infragistics.Win.UltraWinGrid.UltraGrid dataSourcesUltraGrid;

		/// <summary>
		/// Each index holds -99 until LoadSuggestionTable finds its entity and stores that row's
		/// position in the DATA_ENTITIES table; the list-select handler and AutoMapping use them
		/// directly as row positions.
		/// </summary>
		private int m_res_value_index = -99;
		private int m_chem_name_index = -99; 
		private int m_sample_id_index = -99;
		private int m_station_index = -99;

		/// <summary>
		/// Maps an entity name to its suggested source text; LoadSuggestionTable fills it and
		/// AutoMapping reads it.
		/// </summary>
		private Hashtable m_ht_suggestions;
		/// <summary>
		/// Scratch list that AutoMapping clears and refills for each row with the lower-cased text
		/// of every drop-down item.
		/// </summary>
		private ArrayList m_entity_source_list;

		/// <summary>
		/// These four public fields hold the source currently chosen for the ParameterValues,
		/// ParameterNames, SampleIDs and StationIDs rows, matching the indexes above. They are
		/// refreshed after each drop-down pick and at the end of AutoMapping.
		/// </summary>
		public string m_result_val_name;
		public string m_chem_name_name;
		public string m_sample_id_name;
		public string m_station_name_name;
		/// <summary>
		/// Stays null until SetMappingDetails succeeds, and several methods dereference it.
		/// </summary>
		private TMappingDataSet mappingDataSet;
		#endregion
		#region Constructors


		public TDataMappingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();


			// Labels are localized and grid events are hooked only when the control loads, not in
			// the constructor.
			Load += new System.EventHandler(this.TDataMappingControl_Load);
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// If the collection, its DataEntityDetails or the sources are null, the control is
		/// disabled and any earlier dataset and binding stay in place.
		/// </summary>
		public void SetMappingDetails(TDataEntityDetailsCollection detailsCollection, ICollection dataEntitySources)
		{
			if(detailsCollection == null)
			{
				this.Enabled = false;
				return;
			}
			if(detailsCollection.DataEntityDetails == null)
			{
				this.Enabled = false;
				return;
			}
			if(dataEntitySources == null)
			{
				this.Enabled = false;
				return;
			}
			this.mappingDataSet = new TMappingDataSet(detailsCollection, dataEntitySources);
			// Once bound, picks made in the grid's drop-down land in the bound table, which the
			// other methods read.
			this.dataSourcesUltraGrid.DataSource = this.mappingDataSet.MappingDataSet;
		}
		
		/// <summary>
		/// Builds one TMapping per table row, pairing the entity with its source, whether or not a
		/// source was chosen. Expects SetMappingDetails to have set mappingDataSet first.
		/// </summary>
		public TMappingCollection CreateDataMappingCollection()
		{
			TMappingCollection mappingCollection = new TMappingCollection();
			DataTable table = this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_ENTITIES];

			if(table != null)
			{
				foreach(DataRow row in table.Rows)
				{
					string dataEntity = row[TMappingDataSet.DATA_ENTITY].ToString();
					string dataEntitySource = row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();

					TMapping mapping = new TMapping();
					mapping.AddEntity(new Altova.Types.SchemaString(dataEntity));
					mapping.AddEntitySource(new Altova.Types.SchemaString(dataEntitySource));
					mappingCollection.AddMapping(mapping);
				}
			}
			return mappingCollection;
		}

		/// <summary>
		/// Checks to see if all of the required entities have been mapped.
		/// </summary>
		/// <returns> True if every required entity has a data source. </returns>
		public bool AreAllRequiredEntitiesMapped()
		{
			// If the table is missing or has no rows, the result stays true.
			bool result = true;
			if(this.mappingDataSet == null)
			{
				return false;
			}
			if(this.mappingDataSet.MappingDataSet == null)
			{
				return false;
			}
			DataTable table = this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_ENTITIES];

			if(table != null)
			{
				result = true;
				foreach(DataRow row in table.Rows)
				{
					// The cast expects a boolean value in the required column.
					bool isRequired = (bool)row[TMappingDataSet.DATA_ENTITY_IS_REQUIRED];
					if(isRequired)
					{
						string dataEntitySource = row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();
						// Only an empty source text counts as unmapped, and a DBNull source also
						// reads as empty through ToString. The first such required row ends the
						// scan with false.
						if("" == dataEntitySource)
						{
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}


		private void TDataMappingControl_Load(object sender, System.EventArgs e)
		{
			TResourceManager resourceManager = TResourceManager.GetInstance();
			this.dataSourcesLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.DATA_SOURCES);
			this.requiredSymbolLabel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.REQUIRED_FOR_VALIDATION);

			// Hooked here, so the layout and list-select handlers only run for a control that has
			// been loaded.
			this.dataSourcesUltraGrid.InitializeLayout += new InitializeLayoutEventHandler(this.dataSourcesUltraGrid_InitializeLayout);
			this.dataSourcesUltraGrid.CellListSelect += new CellEventHandler(this.dataSourcesUltraGrid_CellListSelect);
		}

		private void dataSourcesUltraGrid_CellListSelect(object sender, CellEventArgs e)
		{
			// With no subscriber to DataEntityMapped, the method returns before the table row or
			// the four name fields are touched.
			if(this.DataEntityMapped == null)
			{
				return;
			}

			// The text comes from the column's value list, which is the single DATA_SOURCES list
			// shared by every row.
			string dataSource = e.Cell.Column.ValueList.GetText(e.Cell.Column.ValueList.SelectedItemIndex);
			string dataEntity = "";

			// The row's list index is used as the table row position.
			int rowIndex = this.dataSourcesUltraGrid.ActiveCell.Row.ListIndex;

			DataTable table = this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_ENTITIES];

			// When the active row falls outside the table, nothing is written and the event below
			// still fires with an empty entity name.
			if(table != null && 0<= rowIndex && table.Rows.Count > rowIndex)
			{
				DataRow row = table.Rows[rowIndex];
				row[TMappingDataSet.DATA_ENTITY_SOURCE] = dataSource;
				dataEntity = row[TMappingDataSet.DATA_ENTITY].ToString();

				// After any pick, all four key names are reread from their rows, so they stay
				// current whichever row changed.
				DataRow nominal_row = table.Rows[m_res_value_index];
				m_result_val_name = nominal_row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();

				DataRow res_param_row = table.Rows[m_chem_name_index];
				m_chem_name_name = res_param_row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();

				DataRow sample_row = table.Rows[m_sample_id_index];
				m_sample_id_name = sample_row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();

				DataRow station_row = table.Rows[m_station_index];
				m_station_name_name = station_row[TMappingDataSet.DATA_ENTITY_SOURCE].ToString();

			}
			// Subscribers receive the entity and the picked source text.
			this.DataEntityMapped(this, dataEntity, dataSource);
		}

		/// <summary>
		/// Signature of the DataEntityMapped event: the control, the entity name, and the chosen
		/// source text.
		/// </summary>
		public delegate void DataEntityMappedHandler(object sender , string dataEntity, string dataSource);

		[Category("Common"), Description("Fires when an entity has been mapped to a data source")]
		public event DataEntityMappedHandler DataEntityMapped;

		/// <summary>
		/// Rebuilds the suggestion table from scratch on each call. The counter tracks each row's
		/// position, so if ParameterValues is the third row, m_res_value_index becomes 2. Only the
		/// StationIDs, SampleIDs, ParameterNames and ParameterValues rows record an index.
		/// </summary>
		public void LoadSuggestionTable()
		{
			m_ht_suggestions = new Hashtable();
			m_entity_source_list  = new ArrayList();
			DataTable table = this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_ENTITIES];
			string suggestion_val = string.Empty;
			int counter = 0;
			foreach(DataRow row in table.Rows)
			{
				string dataEntity = row[TMappingDataSet.DATA_ENTITY].ToString();
				if(dataEntity == TLabQualityController.LabQualityEntities.StationIDs)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.StationIDsSuggestion;
					m_station_index = counter;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.BatchIDs)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.BatchIDsSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.SampleIDs)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.SampleIDsSuggestion;
					m_sample_id_index = counter;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.SampleDates)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.SampleDatesSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.ParameterNames)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.ParameterNamesSuggestion;
					m_chem_name_index = counter;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.ParameterValues)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.ParameterValuesSuggestion;
					m_res_value_index = counter;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.Units)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.UnitsSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.UnitConversionFactors)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.UnitConversionFactorsSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.QualityCodeIDs)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.QualityCodeIDsSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.DetectionLimits)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.DetectionLimitsSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.DilutionFactor)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.DilutionFactorSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.MethodName)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.MethodNameSuggestion;
				}
				else if(dataEntity == TLabQualityController.LabQualityEntities.AnalysisDate)
				{
					suggestion_val = TLabQualityController.LabQualityEntitiesSuggestions.AnalysisDateSuggestion; 
				}
				else 
				{
					suggestion_val = string.Empty;
				}
				// Unrecognised entities add nothing. Hashtable.Add throws ArgumentException if two
				// rows carry the same recognised entity name.
				if(suggestion_val != string.Empty)
					m_ht_suggestions.Add(dataEntity, suggestion_val);
				counter++;
			}
		}

		/// <summary>
		/// For each row with a suggestion, the drop-down item texts are lower-cased and searched
		/// for an exact match of the suggestion. If an item "Station" becomes "station" at index 0
		/// and the suggestion is "station", the original text "Station" is written into the table
		/// row.
		/// </summary>
		public void AutoMapping()
		{
			DataTable dataEntitiesTable = this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_ENTITIES];
			for(int rowIndex =0; rowIndex <dataEntitiesTable.Rows.Count; rowIndex++)
			{
				//Get the data entity
				string dataEntity = dataEntitiesTable.Rows[rowIndex][TMappingDataSet.DATA_ENTITY].ToString();
				//see if it exists in the hash table, i.e. has a suggestion
				string suggestionString = m_ht_suggestions[dataEntity] as string;
				// Rows without a suggestion keep whatever source they already had.
				if(suggestionString != null)
				{
					m_entity_source_list.Clear();
					
					// Grid row rowIndex is read as the same entity as table row rowIndex, so the
					// grid order must match the table order.
					for(int i = 0; i<this.dataSourcesUltraGrid.Rows[rowIndex].Cells[TMappingDataSet.DATA_ENTITY_SOURCE].Column.ValueList.ItemCount; i++ )
					{
						string sourceString = this.dataSourcesUltraGrid.Rows[rowIndex].Cells[TMappingDataSet.DATA_ENTITY_SOURCE].Column.ValueList.GetText(i);
						m_entity_source_list.Add(sourceString.ToLower());
					}

					int locationOfMatch = m_entity_source_list.IndexOf(suggestionString);
					// Without a match, the row's source is left unchanged.
					if(locationOfMatch != -1)
					{
						//set the rowIndex'th column's source column to the suggestion
						dataEntitiesTable.Rows[rowIndex][TMappingDataSet.DATA_ENTITY_SOURCE] = this.dataSourcesUltraGrid.Rows[rowIndex].Cells[TMappingDataSet.DATA_ENTITY_SOURCE].Column.ValueList.GetText(locationOfMatch);
					}
				}
			}

			// Reads the four key sources back from the table after auto mapping so the public names
			// match what is now shown.
			m_result_val_name = dataEntitiesTable.Rows[m_res_value_index][TMappingDataSet.DATA_ENTITY_SOURCE].ToString();
			m_chem_name_name = dataEntitiesTable.Rows[m_chem_name_index][TMappingDataSet.DATA_ENTITY_SOURCE].ToString();
			m_sample_id_name = dataEntitiesTable.Rows[m_sample_id_index][TMappingDataSet.DATA_ENTITY_SOURCE].ToString();
			m_station_name_name = dataEntitiesTable.Rows[m_station_index][TMappingDataSet.DATA_ENTITY_SOURCE].ToString();
		}

		/// <summary>
		/// Does nothing until a dataset is bound. Otherwise it adds a value list keyed
		/// DATA_SOURCES, fills it from the DATA_SOURCES table, hides the entity key and
		/// required-flag columns, and sets up the source column as a drop-down.
		/// </summary>
		public void dataSourcesUltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			if(this.mappingDataSet == null)
			{
				return;
			}
			TResourceManager resourceManager = TResourceManager.GetInstance();
			try
			{
				//Add the Data Source column value list
				this.dataSourcesUltraGrid.DisplayLayout.ValueLists.Add(TMappingDataSet.DATA_SOURCES);
				// The list is fetched back by the same key after Add.
				ValueList dataSourcesList = this.dataSourcesUltraGrid.DisplayLayout.ValueLists[TMappingDataSet.DATA_SOURCES];

				//Add the data sources to the value list.
				foreach(DataRow dataSourcesRow in this.mappingDataSet.MappingDataSet.Tables[TMappingDataSet.DATA_SOURCES].Rows)
				{
					// The source text is used as both the stored value and the display text; a
					// value that is not a string becomes null here.
					string dataSourceData = dataSourcesRow[TMappingDataSet.DATA_ENTITY_SOURCE] as string;
					dataSourcesList.ValueListItems.Add(dataSourceData, dataSourceData);
				}			

				//Set the AutoFitColumns to AutoFitAllcolumns
				this.dataSourcesUltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

				//hide the DATA_ENTITY column
				this.dataSourcesUltraGrid.DisplayLayout.Bands[0].Columns[TMappingDataSet.DATA_ENTITY].Hidden = true;
				//hide the DATA_ENTITY_IS_REQUIRED column
				this.dataSourcesUltraGrid.DisplayLayout.Bands[0].Columns[TMappingDataSet.DATA_ENTITY_IS_REQUIRED].Hidden = true;

				//Setup the data sources column as a dropdown list
				UltraGridColumn dataSourcesColumn = this.dataSourcesUltraGrid.DisplayLayout.Bands[0].Columns[TMappingDataSet.DATA_ENTITY_SOURCE];
				// DropDownList style limits the cell to items from the value list, so the table
				// only receives known source texts.
				dataSourcesColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
				dataSourcesColumn.ValueList = this.dataSourcesUltraGrid.DisplayLayout.ValueLists[TMappingDataSet.DATA_SOURCES];
				// The drop-down button shows on every row, not just the active cell.
				dataSourcesColumn.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
				dataSourcesColumn.Header.Caption = resourceManager.GetResource(TResourceManager.LanguageResources.DATA_SOURCE);

				//Change the data entity heading
				UltraGridColumn dataEntityColumn = this.dataSourcesUltraGrid.DisplayLayout.Bands[0].Columns[TMappingDataSet.DATA_ENTITY_NAME];
				dataEntityColumn.Header.Caption = resourceManager.GetResource(TResourceManager.LanguageResources.DATA_ENTITY);
				// Sizes the entity name column to fit only the rows currently visible.
				dataEntityColumn.PerformAutoResize(PerformAutoSizeType.VisibleRows);

			}
			catch(Exception)
			{
				throw;
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			this.dataSourcesUltraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.requiredSymbolLabel = new System.Windows.Forms.Label();
			this.lineLabel = new System.Windows.Forms.Label();
			this.dataSourcesLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataSourcesUltraGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataSourcesUltraGrid
			// 
			this.dataSourcesUltraGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.Window;
			this.dataSourcesUltraGrid.DisplayLayout.Appearance = appearance1;
			this.dataSourcesUltraGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			this.dataSourcesUltraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.dataSourcesUltraGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.dataSourcesUltraGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.dataSourcesUltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.dataSourcesUltraGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.dataSourcesUltraGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.dataSourcesUltraGrid.DisplayLayout.MaxColScrollRegions = 1;
			this.dataSourcesUltraGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.dataSourcesUltraGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.dataSourcesUltraGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.dataSourcesUltraGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
			this.dataSourcesUltraGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this.dataSourcesUltraGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
			this.dataSourcesUltraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.dataSourcesUltraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.dataSourcesUltraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.dataSourcesUltraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.dataSourcesUltraGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.dataSourcesUltraGrid.DisplayLayout.Override.CellAppearance = appearance8;
			this.dataSourcesUltraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.dataSourcesUltraGrid.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.dataSourcesUltraGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlign = Infragistics.Win.HAlign.Left;
			this.dataSourcesUltraGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.dataSourcesUltraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.dataSourcesUltraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.dataSourcesUltraGrid.DisplayLayout.Override.RowAppearance = appearance11;
			this.dataSourcesUltraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.dataSourcesUltraGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.dataSourcesUltraGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.dataSourcesUltraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.dataSourcesUltraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.dataSourcesUltraGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dataSourcesUltraGrid.Location = new System.Drawing.Point(16, 40);
			this.dataSourcesUltraGrid.Name = "dataSourcesUltraGrid";
			this.dataSourcesUltraGrid.Size = new System.Drawing.Size(416, 216);
			this.dataSourcesUltraGrid.TabIndex = 4;
			// 
			// requiredSymbolLabel
			// 
			this.requiredSymbolLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.requiredSymbolLabel.Location = new System.Drawing.Point(16, 264);
			this.requiredSymbolLabel.Name = "requiredSymbolLabel";
			this.requiredSymbolLabel.Size = new System.Drawing.Size(416, 23);
			this.requiredSymbolLabel.TabIndex = 3;
			this.requiredSymbolLabel.Text = "** Required to perform Lab Quality validation";
			this.requiredSymbolLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lineLabel
			// 
			this.lineLabel.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)); 
			this.lineLabel.BackColor = System.Drawing.SystemColors.ControlDark; 
			this.lineLabel.Location = new System.Drawing.Point(16, 19); 
			this.lineLabel.Name = "lineLabel"; 
			this.lineLabel.Size = new System.Drawing.Size(426, 1); 
			this.lineLabel.TabIndex = 5; 
			// 
			// dataSourcesLabel
			// 
			this.dataSourcesLabel.Location = new System.Drawing.Point(0, 8);
			this.dataSourcesLabel.Name = "dataSourcesLabel";
			this.dataSourcesLabel.Size = new System.Drawing.Size(80, 23);
			this.dataSourcesLabel.TabIndex = 6;
			this.dataSourcesLabel.Text = "*Data Sources";
			this.dataSourcesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DataMappingControl
			// 

			this.Controls.Add(this.dataSourcesLabel);
			this.Controls.Add(this.lineLabel); 
			this.Controls.Add(this.dataSourcesUltraGrid);
			this.Controls.Add(this.requiredSymbolLabel);
			this.Name = "TDataMappingControl";
			this.Size = new System.Drawing.Size(448, 288);
			((System.ComponentModel.ISupportInitialize)(this.dataSourcesUltraGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
