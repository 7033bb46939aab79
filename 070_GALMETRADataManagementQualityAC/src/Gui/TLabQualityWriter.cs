/*
 * Lets the user write QC flags into a chosen text column of the result table and stamp a chosen
 * text column of the sample table with the selected template name and today's date. Execute stores
 * the controller and template name, then shows the form modally; Load fills both column pickers
 * and takes the project's data provider. On OK, the result step first merges each existing flag
 * with the new one into the UpdReport attribute of every Data/Item in the controller's static flag
 * document, then writes UpdReport back. The sample step gathers distinct station/sample pairs from
 * the controller's dataset, appends the stamp to each stored value and writes it. UseChemistry
 * switches both steps between the known SYS tables and the template tables, and a shared
 * station-name cache is cleared after each OK.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Properties;
using GALMETRA.Common;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
  /// <summary>
  /// Implements IStationDisambiguator so that station lookups by name can ask the user to choose
  /// when several stations share the name.
  /// </summary>
  public class TLabQualityWriter : System.Windows.Forms.Form, IStationDisambiguator
  {
    #region Fields

    /// <summary>
    /// Set by Execute; supplies the lab quality data table whose rows decide which samples the
    /// sample step stamps.
    /// </summary>
    TLabQualityController m_labQualityController;

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label labelFlag;
    private System.Windows.Forms.ComboBox comboBoxFields;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Label labelQualifier;
    private System.ComponentModel.Container components = null;

    private string m_res_value_name_map;
    private string m_chem_name_map;
    private string m_sample_id_map;
    private string m_station_map;
    /// <summary>
    /// Template name written into the sample column, followed by the current date.
    /// </summary>
    private string m_selected_template;

    // The open project's data provider (Mono has no OleDb), which keeps its connection open.
    DataProvider m_provider;
    private System.Windows.Forms.ComboBox comboBoxSampleFields;
    private System.Windows.Forms.Label labelSample;
    private System.Windows.Forms.CheckBox checkBoxResult;
    private System.Windows.Forms.CheckBox checkBoxSample;


    #endregion

    #region Disposing

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TLabQualityWriter));
        this.panel1 = new System.Windows.Forms.Panel();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonOK = new System.Windows.Forms.Button();
        this.panel2 = new System.Windows.Forms.Panel();
        this.checkBoxSample = new System.Windows.Forms.CheckBox();
        this.checkBoxResult = new System.Windows.Forms.CheckBox();
        this.labelSample = new System.Windows.Forms.Label();
        this.comboBoxSampleFields = new System.Windows.Forms.ComboBox();
        this.labelQualifier = new System.Windows.Forms.Label();
        this.labelFlag = new System.Windows.Forms.Label();
        this.comboBoxFields = new System.Windows.Forms.ComboBox();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // panel1
        // 
        this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel1.Controls.Add(this.buttonCancel);
        this.panel1.Controls.Add(this.buttonOK);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // buttonOK
        // 
        resources.ApplyResources(this.buttonOK, "buttonOK");
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
        // 
        // panel2
        // 
        this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel2.Controls.Add(this.checkBoxSample);
        this.panel2.Controls.Add(this.checkBoxResult);
        this.panel2.Controls.Add(this.labelSample);
        this.panel2.Controls.Add(this.comboBoxSampleFields);
        this.panel2.Controls.Add(this.labelQualifier);
        this.panel2.Controls.Add(this.labelFlag);
        this.panel2.Controls.Add(this.comboBoxFields);
        resources.ApplyResources(this.panel2, "panel2");
        this.panel2.Name = "panel2";
        // 
        // checkBoxSample
        // 
        this.checkBoxSample.Checked = true;
        this.checkBoxSample.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.checkBoxSample, "checkBoxSample");
        this.checkBoxSample.Name = "checkBoxSample";
        this.checkBoxSample.Click += new System.EventHandler(this.checkBoxSample_Click);
        // 
        // checkBoxResult
        // 
        this.checkBoxResult.Checked = true;
        this.checkBoxResult.CheckState = System.Windows.Forms.CheckState.Checked;
        resources.ApplyResources(this.checkBoxResult, "checkBoxResult");
        this.checkBoxResult.Name = "checkBoxResult";
        this.checkBoxResult.Click += new System.EventHandler(this.checkBoxResult_Click);
        // 
        // labelSample
        // 
        resources.ApplyResources(this.labelSample, "labelSample");
        this.labelSample.Name = "labelSample";
        // 
        // comboBoxSampleFields
        // 
        resources.ApplyResources(this.comboBoxSampleFields, "comboBoxSampleFields");
        this.comboBoxSampleFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxSampleFields.Name = "comboBoxSampleFields";
        this.comboBoxSampleFields.SelectedIndexChanged += new System.EventHandler(this.comboBoxSampleFields_SelectedIndexChanged);
        // 
        // labelQualifier
        // 
        resources.ApplyResources(this.labelQualifier, "labelQualifier");
        this.labelQualifier.Name = "labelQualifier";
        // 
        // labelFlag
        // 
        resources.ApplyResources(this.labelFlag, "labelFlag");
        this.labelFlag.Name = "labelFlag";
        // 
        // comboBoxFields
        // 
        resources.ApplyResources(this.comboBoxFields, "comboBoxFields");
        this.comboBoxFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxFields.Name = "comboBoxFields";
        this.comboBoxFields.SelectedIndexChanged += new System.EventHandler(this.comboBoxFields_SelectedIndexChanged);
        // 
        // TLabQualityWriter
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.panel2);
        this.Controls.Add(this.panel1);
        this.Name = "TLabQualityWriter";
        this.Load += new System.EventHandler(this.TLabQualityWriter_Load);
        this.panel1.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// When true, reads and writes go to KnownTables.Sample and SampleAnalysis; otherwise they go
    /// to the template tables parameter_sample and parameter_result.
    /// </summary>
    private bool UseChemistry { get; set; }

    /// <summary>
    /// Station name to id cache, matched without regard to case in the current culture; filled by
    /// GetStationIDByNameOptimized and emptied in ButtonOK_Click's finally block.
    /// </summary>
    private Dictionary<string, int> m_station_ID_Name_List = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);

    public TLabQualityWriter(bool useChemistry)
    {
      UseChemistry = useChemistry;
      InitializeComponent();
    }

    /// <summary>
    /// Read language dependent info from resource class
    /// </summary>
    private void TLabQualityWriter_Load(System.Object sender, System.EventArgs e)
    {
      LoadLanguageResources();
      LoadComboBoxes();

      // Every write in the sample step goes through this provider, including the chemistry
      // branch, which builds its SQL text directly.
      m_provider = DataAccess.Instance.DataProvider;

      // Runs after the pickers are filled, so the OK button's state reflects the preselected
      // entries.
      SetControls();
    }

    private void LoadComboBoxes()
    {
      Table paramResultTable = null;
      if (UseChemistry)
        paramResultTable = KnownTables.SampleAnalysis;
      else
        paramResultTable = BaseServices.TemplateService.Template.GetTableByName("parameter_result");

      foreach (Field col in paramResultTable.Fields)
      {
        // Only plain string columns are offered, since the flag text is written into the chosen
        // column; key columns are left out so identifying values are not overwritten.
        if (!col.PartOfForeignKey && !col.PartOfPrimaryKey && col.DataType == DataType.String)
          comboBoxFields.Items.Add(col.Name);
      }

      Table sampleTable = null;
      if (UseChemistry)
        sampleTable = KnownTables.Sample;
      else
        sampleTable = BaseServices.TemplateService.Template.GetTableByName("parameter_sample");
      foreach (Field col in sampleTable.Fields)
      {
        if (!col.PartOfPrimaryKey && !col.PartOfForeignKey && col.DataType == DataType.String)
          comboBoxSampleFields.Items.Add(col.Name);
      }

      // Preselects the first column; when a table has no eligible column the index stays -1, and
      // SetControls keeps OK disabled while that picker is enabled.
      if (comboBoxFields.Items.Count > 0)
        comboBoxFields.SelectedIndex = 0;
      if (comboBoxSampleFields.Items.Count > 0)
        comboBoxSampleFields.SelectedIndex = 0;
    }

    private void LoadLanguageResources()
    {
      TResourceManager resourceManager = TResourceManager.GetInstance();

      this.labelFlag.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_LABEL);

      this.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_TEXT);
      this.labelQualifier.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_QUALIFIER);

      this.buttonOK.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_OK);
      this.buttonCancel.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_CANCEL);
      this.labelSample.Text = resourceManager.GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_SAMPLES);
    }

    /// <summary>
    /// ShowDialog blocks until the form closes, and the Load handler runs during it, so these
    /// fields are set before any control is filled.
    /// </summary>
    public void Execute(string res_value_name_map, string chem_name_map, string sample_id_map, string station_map, string sel_templ_name, TLabQualityController labQualityController)
    {
      this.m_labQualityController = labQualityController;

      this.m_station_map = station_map;
      this.m_res_value_name_map = res_value_name_map;
      this.m_chem_name_map = chem_name_map;
      this.m_sample_id_map = sample_id_map;
      this.m_selected_template = sel_templ_name;
      this.ShowDialog();
    }

    private void ButtonOK_Click(object sender, System.EventArgs e)
    {
      // The warning names the chosen result column; answering No returns before anything is
      // written.
      if (WarnUser() == DialogResult.No)
        return;

      this.Cursor = Cursors.WaitCursor;

      try
      {
        // The result step runs before the sample step, and each runs only when its checkbox is
        // ticked.
        if (checkBoxResult.Checked)
        {
          // UpdateFlagsFromExistingData must run first. It fills each item's UpdReport attribute,
          // and WriteParameterResultFlags writes only UpdReport, never Report.
          UpdateFlagsFromExistingData();
          WriteParameterResultFlags();
        }

        if (checkBoxSample.Checked)
          WriteParameterSampleFlags();

        Messaging.ShowInformationMessage(Resources.FlagsWritten);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
      finally
      {
        // Runs on success and on failure, so the station cache is emptied and names are looked up
        // again on the next OK.
        this.Cursor = Cursors.Default;
        this.m_station_ID_Name_List.Clear();
        Close();
      }
    }

    private DialogResult WarnUser()
    {
      string qualifier_str = string.Format(TResourceManager.GetInstance().GetResource(TResourceManager.LanguageResources.WRITE_FLAGS_QTY), this.comboBoxFields.Text.Trim());

      return MessageBox.Show(qualifier_str, "Write QC Flags", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// For each Data/Item it finds the matching result row by station id, sample and chemical. If a
    /// row exists, UpdReport becomes the row's current value in the chosen column, a comma, then
    /// the item's Report value, or Report alone when the stored value is blank. For example, stored
    /// "J" and Report "B" give "J,B". Items with no matching row keep an empty UpdReport.
    /// </summary>
    private void UpdateFlagsFromExistingData()
    {
      string qualifier_field = comboBoxFields.Text.Trim();

      System.Xml.XmlNodeList data_nodes = TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectNodes("Data/Item");

      for (int i = 0; i < data_nodes.Count; i++)
      {
        string short_res_name = null;

        short_res_name = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Station");
        string sample = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Sample");
        string chemical = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Chemical");
        string flag_str = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Report");
        ((System.Xml.XmlElement)(data_nodes.Item(i))).SetAttribute("UpdReport", "");

        // Resolves the station name through the cache; an unresolved name throws, and
        // ButtonOK_Click's catch reports it.
        int station_id = GetStationIDByNameOptimized(short_res_name);

        DataTable paramResult_data = null;

        if (UseChemistry)
        {
          Query query = Query
            .SelectAllFrom(KnownTables.SampleAnalysis)
            .LeftJoin(KnownTables.SampleAnalysis, KnownTables.Parameter, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.Parameter.Id))
            .LeftJoin(KnownTables.SampleAnalysis, KnownTables.Sample, Condition.Equal(KnownFields.SampleAnalysis.SampleId, KnownFields.Sample.Id))
            .Where(
            Condition.Equal(KnownFields.Sample.Name, sample),
            Condition.Equal(KnownFields.Sample.StationId, station_id),
            Condition.Equal(KnownFields.Parameter.ShortName, chemical));

          paramResult_data = CoreServices.QueryExecuter.ExecuteDataTable(query);
        }
        else
        {
          // The station id goes into the SQL text, while sample and chemical are bound in that
          // order to the two '?' markers.
          string str_query = "select * from parameter_result where station = '" + station_id
            + "' and sample_id = ? and chemical_name= ?";

          m_provider.Sql = str_query;
          m_provider.AddParameter(null, sample);
          m_provider.AddParameter(null, chemical);
          paramResult_data = m_provider.ExecuteDataTable();
        }

        // Only the first matching row's value is merged when several rows match.
        if (paramResult_data.Rows.Count > 0)
        {
          string orig_flag = paramResult_data.Rows[0][qualifier_field].ToString().Trim();

          if (orig_flag != string.Empty)
            flag_str = orig_flag + "," + flag_str;
          ((System.Xml.XmlElement)(data_nodes.Item(i))).SetAttribute("UpdReport", flag_str);
        }
      }
    }

    private void WriteParameterResultFlags()
    {
      string qualifier_field = comboBoxFields.Text.Trim();
      // Reads the same static document that UpdateFlagsFromExistingData has just filled.
      System.Xml.XmlNodeList data_nodes = TLabQualityController.m_qaqc_flag_doc.DocumentElement.SelectNodes("Data/Item");

      for (int i = 0; i < data_nodes.Count; i++)
      {
        string short_res_name = null;

        short_res_name = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Station");
        string sample = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Sample");
        string chemical = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("Chemical");
        // Takes UpdReport, not Report, so existing flags are kept in front of the new one.
        string flag_str = ((System.Xml.XmlElement)(data_nodes.Item(i))).GetAttribute("UpdReport");
        int station_id = GetStationIDByNameOptimized(short_res_name);

        if (UseChemistry)
        {
          // Updates only analysis rows whose parameter has this short name and whose sample has
          // this name at this station, found through two subqueries.
          Query query =
            Query.Update(KnownTables.SampleAnalysis[qualifier_field], flag_str)
              .Where(
                Condition.In(KnownFields.SampleAnalysis.ParameterId,
                             Query.Select(KnownFields.Parameter.Id)
                                  .Where(Condition.Equal(KnownFields.Parameter.ShortName, chemical))),
                Condition.In(KnownFields.SampleAnalysis.SampleId,
                             Query
                                 .Select(KnownFields.Sample.Id)
                                 .Where(
                             Condition.Equal(KnownFields.Sample.Name, sample),
                             Condition.Equal(KnownFields.Sample.StationId, station_id))));

          CoreServices.QueryExecuter.ExecuteNonQuery(query);
        }
        else
        {
          // The column name and station id are formatted into the text; the flag, sample and
          // chemical values are bound to the markers.
          string str_query = string.Format("UPDATE {0} SET {1} = ? Where Station = {2} and {3} = ? and {4} = ?", 
            "parameter_result", qualifier_field,
            station_id, 
            "sample_id", 
            "chemical_name");

          m_provider.Sql = str_query;
          // Unnamed parameters bind to the '?' markers by position, so these three values must
          // stay in the order flag, sample, chemical.
          m_provider.AddParameter(null, flag_str);
          m_provider.AddParameter(null, sample);
          m_provider.AddParameter(null, chemical);

          // A failure shows the message and stops the loop at that item, so later items are not
          // written; the exception does not reach ButtonOK_Click's catch.
          try
          {
            m_provider.ExecuteNonQuery();
          }
          catch (Exception ex)
          {
            Cursor = Cursors.Default;
            MessageBox.Show(ex.Message);
            return;
          }
        }

      }
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Each picker is enabled only when its checkbox is ticked. OK is enabled only when at least
    /// one box is ticked and every enabled picker has a selection; for example, results ticked with
    /// no result column selected leaves OK disabled.
    /// </summary>
    private void SetControls()
    {
      if (checkBoxResult.Checked)
        comboBoxFields.Enabled = true;
      else
        comboBoxFields.Enabled = false;

      if (checkBoxSample.Checked)
        comboBoxSampleFields.Enabled = true;
      else
        comboBoxSampleFields.Enabled = false;

      if (comboBoxFields.Enabled && comboBoxFields.SelectedIndex == -1)
        buttonOK.Enabled = false;
      else
        buttonOK.Enabled = true;

      if (buttonOK.Enabled)
      {
        if (comboBoxSampleFields.Enabled && comboBoxSampleFields.SelectedIndex == -1)
          buttonOK.Enabled = false;
        else
          buttonOK.Enabled = true;
      }

      if (!checkBoxResult.Checked && !checkBoxSample.Checked)
      {
        buttonOK.Enabled = false;
      }
    }

    private void checkBoxResult_Click(object sender, System.EventArgs e)
    {
      SetControls();
    }

    private void checkBoxSample_Click(object sender, System.EventArgs e)
    {
      SetControls();
    }

    private void comboBoxFields_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SetControls();
    }

    private void comboBoxSampleFields_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SetControls();
    }

    /// <summary>
    /// Returns list of unique sample/station pair
    /// </summary>
    private List<SampleData> GetListOfSamplesAnalyzed()
    {
      // Station names become ids before comparing, so rows naming the same station with different
      // letter case give one entry.
      List<SampleData> list = new List<SampleData>();
      foreach (DataRow sourceData in m_labQualityController.labQualityDataSet.LabQualityDataTable.Rows)
      {
        int station_id = GetStationIDByNameOptimized(sourceData[TLabQualityController.LabQualityEntities.StationIDs].ToString());

        string sample_id = sourceData[TLabQualityController.LabQualityEntities.SampleIDs].ToString();

        SampleData sampleData = new SampleData();
        sampleData.station = station_id.ToString();
        sampleData.sample_id = sample_id;

        // A pair is added only if no earlier entry has the same sample id and station id; each row
        // scans the whole list.
        if (list.Where<SampleData>(oo => oo.sample_id == sample_id && oo.station == station_id.ToString()).Count<SampleData>() <= 0)
        {
          list.Add(sampleData);
        }
      }

      return list;
    }

    private int GetStationIDByNameOptimized(string stationName)
    {
      // Returns the cached id on a hit; a miss asks the station service, passing this form so
      // ambiguous names prompt the user.
      if (m_station_ID_Name_List.Keys.Contains(stationName))
      {
        return m_station_ID_Name_List[stationName];
      }
      else
      {
        IStation station =  BaseServices.Stations.GetStationByName(stationName, this);
        // A null station means no match or a cancelled choice, and the lookup throws.
        if(station == null)
          throw new ArgumentNullException("Ambiguous station id for station " + stationName);
        int stationId = station.Id;
        this.m_station_ID_Name_List.Add(stationName, stationId);

        return stationId;
      }
    }

    /// <summary>
    /// Builds each pair's new sample column value from its current stored value and returns the
    /// list for WriteParameterSampleFlags.
    /// </summary>
    private List<SampleData> UpdateSamplesDataFromDB()
    {
      List<SampleData> listOfSamples = GetListOfSamplesAnalyzed();

      DateTime now = DateTime.Now;

      System.Globalization.DateTimeFormatInfo info = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;

      string month_name = info.GetMonthName(DateTime.Now.Month);
      string day = now.Day.ToString();
      string year = now.Year.ToString();

      // Stamp format is day-month-year with the month name from the current culture, joined by
      // hyphens.
      string dateLastUpdateParameterSample = day + "-" + month_name + "-" + year;

      Table parameterSampleTable = BaseServices.TemplateService.Template.GetTableByName("parameter_sample");

      DataTable paramSample_data = null;

      foreach (SampleData sampleData in listOfSamples)
      {
        string sample_id = sampleData.sample_id;
        string station = sampleData.station;

        if (UseChemistry)
        {
          Query query =
            Query.SelectAllFrom(KnownTables.Sample)
              .Where(Condition.Equal(KnownFields.Sample.StationId, station), Condition.Equal(KnownFields.Sample.Name, sample_id));
          paramSample_data = CoreServices.QueryExecuter.ExecuteDataTable(query);
        }
        else
        {
          // Station id is placed in the SQL text; the sample id is bound to the single marker.
          string sql_str = "Select * from " + parameterSampleTable.Name + " where station = " + station + " and sample_id = ?";
          
          m_provider.Sql = sql_str;
          m_provider.AddParameter(null, sample_id);
          paramSample_data = m_provider.ExecuteDataTable();

          // A null result stops the whole sample step with an empty list, so no sample row is
          // written.
          if (paramSample_data == null)
          {
            Messaging.ShowInformationMessage("Problem updating samples. Invalid query: " + sql_str);
            return new List<SampleData>();
          }
        }
        
        // When several rows match, the last one decides samples_data; when none match, it stays
        // null.
        foreach (DataRow row in paramSample_data.Rows)
        {
          string orig_samples_data = row[comboBoxSampleFields.Text].ToString().Trim();

              // Appends to the stored text, for example "T1 d1" becomes "T1 d1,T2 d2" where T2 d2
              // is the new template and date stamp.
              if (orig_samples_data != string.Empty)
                sampleData.samples_data = orig_samples_data + "," + this.m_selected_template + " " + dateLastUpdateParameterSample;
              else
                sampleData.samples_data = this.m_selected_template + " " + dateLastUpdateParameterSample;
        }
      }

      return listOfSamples;
    }

    private void WriteParameterSampleFlags()
    {
      // Every new value is computed before the first write.
      List<SampleData> listOfSamples = UpdateSamplesDataFromDB();

      foreach (SampleData sampleData in listOfSamples)
      {
        string sample_id = sampleData.sample_id;
        string station = sampleData.station;
        string samples_data = sampleData.samples_data;

        string str_query = null;

        if (UseChemistry)
        {
          // The chemistry branch writes SYS_Sample through the provider as SQL text, with the
          // column name and station id inserted and brackets around names.
          str_query = "UPDATE [SYS_Sample] SET [" + comboBoxSampleFields.Text + "] = ?"
            + " WHERE [Name] = ? AND [" + KnownFields.Sample.StationId.Name + "] = " + station;
        }
        else
        {
          str_query = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ? AND {3} = {4}", "parameter_sample", comboBoxSampleFields.Text, "sample_id", "Station", station);
        }

        m_provider.Sql = str_query;
        // A null value from a sample with no stored row is written as an empty string; the two
        // values bind in marker order, new value then sample id.
        m_provider.AddParameter(null, samples_data ?? string.Empty);
        m_provider.AddParameter(null, sample_id);

        // A failure shows the save error and skips the remaining samples.
        try
        {
          m_provider.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
          Messaging.ShowErrorMessage(ex, TResourceManager.LanguageResources.WRITE_TO_DB_UNABLE_SAVE_SAMPLES);
          return;
        }

      }
    }

    #endregion


    /// <summary>
    /// One station/sample pair and the text to write into its sample column.
    /// </summary>
    private class SampleData
    {
      public string station;
      public string sample_id;
      public string samples_data;

      public override bool Equals(object obj)
      {
        SampleData newObj = obj as SampleData;

        // Equality uses only station and sample id, ignoring samples_data.
        return obj != null && station.Equals(newObj.station) && sample_id.Equals(newObj.sample_id);
      }

      public override string ToString()
      {
        return base.ToString();
      }

      public override int GetHashCode()
      {
        // A constant hash agrees with Equals for any two pairs.
        return 0;
      }
    }

    #region IStationDisambiguator Members

    /// <summary>
    /// Shows a picker of the candidate stations and returns the chosen one; closing it any way
    /// other than OK returns null.
    /// </summary>
    public IStation GetUnambiguousStation(List<IStation> ambiguousStations)
    {
      using (Infrastructure.Library.AmbiguousDataPickerForm ambiguousDataPickerForm = new Infrastructure.Library.AmbiguousDataPickerForm())
      {
        ambiguousDataPickerForm.SetDataSource(ambiguousStations);
        if (ambiguousDataPickerForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          return ambiguousDataPickerForm.GetSelectedRow<IStation>();
        else
          return null;
      }
    }

    #endregion
  }
}
