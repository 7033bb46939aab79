/*
 * Loads a master list of chemicals from a template file on a background task, binds its Parameter
 * table to the UltraGrid, and keeps two side grids (properties and ranges) filled with copies of
 * the rows belonging to the active parameter. Adding, importing, deleting and editing change the
 * in-memory DataSet directly, and the Enabled state of buttonSave serves as the unsaved-changes
 * flag that FormClosing and ButtonSelect_Click check. Saving writes the DataSet to XML, has
 * TemplateFile build a database file from it in a temporary location, and copies that over the
 * target path, holding the old file as ".bak" until the copy succeeds. When opened for selection,
 * the chosen grid rows are turned into MasterParameter objects in SelectedParameters.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using Resources = GALMETRA.DataManagement.Chemistry.Properties.Resources;

namespace GALMETRA.DataManagement.Chemistry.MasterChemicalsList
{
  public partial class ChemicalsListForm : Form
  {
    /// <summary>
    /// Id of the parameter that SelectParameter last loaded, or -1 before the first load; new
    /// ranges are attached to it and range deletion matches source rows on it.
    /// </summary>
    private int m_activeParameterId = -1;
    private string m_activeParameterName = string.Empty;
    /// <summary>
    /// File that loads and saves target; Save As replaces it before writing.
    /// </summary>
    private string m_databasePath = String.Empty;
    /// <summary>
    /// Whole chemical list read from the template; the code looks up the tables Parameter,
    /// SYS_ParameterPropertyGroups, SYS_ParameterProperties and SYS_ParameterRange by name, so the
    /// file must contain all of them.
    /// </summary>
    private System.Data.DataSet m_chemicalData;
    /// <summary>
    /// Detached copy of the active parameter's properties, rebuilt on every SelectParameter call
    /// rather than a view over the source rows; SelectParameter fills its columns by position 0 to
    /// 2.
    /// </summary>
    private System.Data.DataTable m_parameterProperties;
    /// <summary>
    /// Detached copy of the active parameter's ranges, filled by position 0 to 3;
    /// ButtonDeleteRange_Click maps its rows back to source rows by comparing values.
    /// </summary>
    private System.Data.DataTable m_parameterRanges;
    
    /// <summary>
    /// Filled only by ButtonSelect_Click, which clears it first, so it holds just the most recent
    /// selection.
    /// </summary>
    public List<MasterParameter> SelectedParameters { get; private set; } = new List<MasterParameter>();

    /// <summary>
    /// Property group Id to name lookup filled during load; SelectParameter indexes it directly, so
    /// a property whose group Id is missing here throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> m_propertyGroups = new Dictionary<int, string>();

    private Infragistics.Win.UltraWinGrid.UltraGrid ParameterGrid
    {
      get
      {
        return dataManagementGrid.UltraGrid;
      }
    }

    /// <summary>
    /// showSelection decides whether the Select button is shown. Row and cell activation both go to
    /// one handler so the side grids follow whichever row becomes active.
    /// </summary>
    public ChemicalsListForm(bool showSelection)
    {
      InitializeComponent();

      ParameterGrid.AfterRowActivate += (object sender, EventArgs e) => UltraGrid_AfterCellActivate(sender, e);
      ParameterGrid.AfterCellActivate += (object sender, EventArgs e) => UltraGrid_AfterCellActivate(sender, e);
      ParameterGrid.AfterCellUpdate += (object sender, CellEventArgs e) => UltraGrid_AfterCellUpdate(sender, e);

      m_parameterProperties = new DataTable();
      m_parameterProperties.Columns.Add("Property", typeof(string));
      m_parameterProperties.Columns.Add("PropertyId", typeof(int));
      m_parameterProperties.Columns.Add("Value", typeof(double));

      m_parameterRanges = new DataTable();
      m_parameterRanges.Columns.Add("Range", typeof(string));
      m_parameterRanges.Columns.Add("From", typeof(double));
      m_parameterRanges.Columns.Add("To", typeof(double));
      m_parameterRanges.Columns.Add("IsNatural", typeof(bool));

      buttonSelect.Visible = showSelection;
    }

    /// <summary>
    /// A committed edit in any row but the filter row enables Save, which also marks the list as
    /// having unsaved changes.
    /// </summary>
    private void UltraGrid_AfterCellUpdate(object sender, CellEventArgs e)
    {
      try
      {
        // Filter row edits only change what is shown, not the data.
        if (ParameterGrid.ActiveRow.IsFilterRow)
          return;       

        buttonSave.Enabled = true;
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Called for both row and cell activation, so one click can run SelectParameter twice; this is
    /// harmless because it rebuilds the side tables from scratch.
    /// </summary>
    private void UltraGrid_AfterCellActivate(object sender, EventArgs e)
    {
      try
      {
        if (ParameterGrid.ActiveRow.IsFilterRow)
          return;
                
        SelectParameter();        
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    private void ChemicalsListForm_Load(object sender, EventArgs e)
    {
      try
      {
        // Reading the template and filling the group lookup run on a thread-pool task so the form
        // can appear before the file is read.
        var task = new System.Threading.Tasks.Task(() =>
        {
          m_databasePath = ChemistryServices.Parameter.MasterChemicalListPath;

          using (var template = new TemplateFile(m_databasePath))
          {
            m_chemicalData = template.GetData();

            // Dictionary.Add throws on a repeated group Id; that faults the task, and the
            // continuation then reports the error and skips binding the grid.
            foreach (DataRow row in m_chemicalData.Tables["SYS_ParameterPropertyGroups"].Rows)
              m_propertyGroups.Add(Convert.ToInt32(row["Id"]), row["Name"].ToString());
          }

        });

        // The continuation runs on the UI synchronization context because it sets the title and
        // binds grids; task.Exception is an AggregateException wrapping the real error.
        task.ContinueWith((t) =>
        {
          if (task.Exception != null)
          {
            ((Exception)task.Exception).LogAndShowErrorMessage();
          }
          else
          {
            this.Text = Resources.ChemicalsList + " - (" + m_databasePath + ")";

            ReloadData();
          }
        }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

        task.Start();        
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Binds the Parameter table, hides the code-assigned Id column, limits Unit to a fixed
    /// drop-down of four choices (the first empty), then fills the side grids for the active or
    /// first row.
    /// </summary>
    private void ReloadData()
    {
      ParameterGrid.DataSource = m_chemicalData.Tables["Parameter"];
      ParameterGrid.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;

      var list = new Infragistics.Win.UltraWinGrid.UltraDropDown();
      list.DataSource = new List<string> { "", "g/L", "mg/L", "µg/L" };
      ParameterGrid.DisplayLayout.Bands[0].Columns["Unit"].ValueList = list;
      ParameterGrid.DisplayLayout.Bands[0].Columns["Unit"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

      SelectParameter();
    }
       
    /// <summary>
    /// Gathers every existing CAS number and short name and passes them to NewParameterForm before
    /// showing it; a new row is added only when the dialog returns OK.
    /// </summary>
    private void ButtonAdd_Click(object sender, EventArgs e)
    {
      try
      {
        var table = m_chemicalData.Tables["Parameter"];
        List<string> usedCAS = new List<string>(table.Rows.Count);
        List<string> usedShortName = new List<string>(table.Rows.Count);

        foreach (DataRow dataRow in table.Rows)
        {
          usedCAS.Add(dataRow["CAS"].ToString());
          usedShortName.Add(dataRow["ShortName"].ToString());
        }

        using (NewParameterForm parameterForm = new NewParameterForm(true))
        {
          parameterForm.SetUsedShortNames(usedShortName);
          parameterForm.SetUsedCASNumbers(usedCAS);

          if (parameterForm.ShowDialog() != DialogResult.OK)
            return;

          DataRow row = table.NewRow();

          // The new Id is one above the current maximum, not the row count: with Ids 1, 4 and 7
          // the new row gets 8.
          int newId = Convert.ToInt32(table.Compute("max([Id])", String.Empty)) + 1;
          row["Id"] = newId;
          row["ShortName"] = parameterForm.ShortName;
          row["Name"] = parameterForm.DisplayName;
          row["Description"] = parameterForm.Description;
          row["Formula"] = parameterForm.Formula;
          // FormulaWeight and Valency stay DBNull when the dialog gives no value.
          if (parameterForm.FormulaWeight.HasValue)
            row["FormulaWeight"] = parameterForm.FormulaWeight;
          row["CAS"] = parameterForm.CAS;          
          if (parameterForm.Valency.HasValue)
            row["Valency"] = parameterForm.Valency;
          row["Unit"] = parameterForm.UnitName;

          table.Rows.Add(row);

          dataManagementGrid.ShowSaveWarning();
          buttonSave.Enabled = true;
        }
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Closing with Cancel still runs ChemicalsListForm_FormClosing, which asks about unsaved
    /// changes.
    /// </summary>
    private void ButtonClose_Click(object sender, EventArgs e)
    {
      try
      {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close();        
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    private void ButtonSave_Click(object sender, EventArgs e)
    {
      try
      {
        SaveChanges();        
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    private void ButtonSaveAs_Click(object sender, EventArgs e)
    {
      try
      {
        SaveChangesAs();
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Changes m_databasePath before calling SaveChanges so the write goes to the chosen file;
    /// cancelling the dialog changes nothing. Afterwards the user may store the new path as the
    /// default in UserSettings.
    /// </summary>
    private void SaveChangesAs()
    {
      using (SaveFileDialog sfd = new SaveFileDialog())
      {
        sfd.FileName = ChemistryServices.Parameter.MasterChemicalListDefaultName;

        if (sfd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
          return;

        m_databasePath = sfd.FileName;

        SaveChanges();

        this.Text = Resources.ChemicalsList + " - (" + m_databasePath + ")";

        if (Messaging.ShowYesNoMessage(Resources.PromptToChangeChemicalListPath, false) == System.Windows.Forms.DialogResult.Yes)
        {
          UserSettings.Default.MasterChemicalsDatabasePath = m_databasePath;
          UserSettings.Default.Save();
        }
      }
    }

    /// <summary>
    /// Refuses to overwrite the default master list path: it offers Save As instead and returns
    /// without writing. Otherwise it serializes the DataSet, builds a new database file, and swaps
    /// it in place of the current one.
    /// </summary>
    private void SaveChanges()
    {
      if (m_databasePath.Equals(ChemistryServices.Parameter.MasterChemicalListDefaultPath))
      {
        if (Messaging.ShowYesNoMessage(Resources.PromptToSaveChemicalListAs, false) == DialogResult.Yes)
          SaveChangesAs();
        return;
      }

      // Three temporary files hold the XML, the template and the built database; the finally block
      // deletes them whether or not the save succeeds.
      string tempDbPath = Path.GetTempFileName();
      string tempXmlPath = Path.GetTempFileName();
      string tempTplPath = Path.GetTempFileName();

      try
      {
        string backupDbPath = m_databasePath + ".bak";

        // A stale backup from an earlier save must be removed, or the later File.Move to the same
        // name would fail.
        if (File.Exists(backupDbPath))
          File.Delete(backupDbPath);

        // WriteSchema keeps column types and table structure in the XML so the database can be
        // built from it.
        m_chemicalData.WriteXml(tempXmlPath, System.Data.XmlWriteMode.WriteSchema);

        TemplateFile.CreateTemplateFile(tempTplPath, tempXmlPath, tempDbPath);

        // Moving the old file to ".bak" first clears the target for File.Copy, which does not
        // overwrite, and keeps the previous data if the copy fails.
        if (File.Exists(m_databasePath))
          File.Move(m_databasePath, backupDbPath);

        File.Copy(tempDbPath, m_databasePath);

        // Reached only after the copy succeeds: clears the unsaved flag and warning and resets row
        // highlight colours.
        buttonSave.Enabled = false;
        dataManagementGrid.HideSaveWarning();
        foreach (UltraGridRow row in ParameterGrid.Rows)
          row.Appearance.BackColor = Color.Empty;

        // The backup is removed only on success; if an earlier step throws, the ".bak" file stays
        // beside the target.
        if (File.Exists(backupDbPath))
          File.Delete(backupDbPath);
      }
      finally
      {
        File.Delete(tempXmlPath);
        File.Delete(tempTplPath);
        File.Delete(tempDbPath);
      }
    }

    /// <summary>
    /// Activates the first row when none is active, selects the active row, records its Id and
    /// short name, then rebuilds both side tables by scanning the whole source tables for rows
    /// whose Parameter_Id matches.
    /// </summary>
    private void SelectParameter()
    {
      if (ParameterGrid.ActiveRow == null)
        ParameterGrid.Rows[0].Activate();

      ParameterGrid.ActiveRow.Selected = true;

      m_activeParameterId = Convert.ToInt32(ParameterGrid.ActiveRow.Cells["Id"].Value);
      m_activeParameterName = ParameterGrid.ActiveRow.Cells["ShortName"].Value.ToString();

      labelParameterName1.Text = labelParameterName2.Text = m_activeParameterName;

      m_parameterProperties.Rows.Clear();

      foreach (DataRow row in m_chemicalData.Tables["SYS_ParameterProperties"].Rows)
      {
        if (Convert.ToInt32(row["Parameter_Id"]) == m_activeParameterId)
        {
          DataRow pRow = m_parameterProperties.NewRow();

          int propertyGroupId = Convert.ToInt32(row["PropertyGroup_Id"]);

          pRow[0] = m_propertyGroups[propertyGroupId];
          pRow[1] = propertyGroupId;
          pRow[2] = row["Value"];

          m_parameterProperties.Rows.Add(pRow);
        }
      }

      // Setting DataSource to null first makes the DataGridView rebind to the refilled table and
      // regenerate its columns.
      dataGridViewProperties.DataSource = null;
      dataGridViewProperties.DataSource = m_parameterProperties;

      m_parameterRanges.Clear();

      foreach (DataRow row in m_chemicalData.Tables["SYS_ParameterRange"].Rows)
      {
        if (Convert.ToInt32(row["Parameter_Id"]) == m_activeParameterId)
        {
          DataRow rRow = m_parameterRanges.NewRow();

          rRow[0] = row["Label"];
          // Min and Max are converted to double, so a DBNull in either throws and stops the
          // rebuild.
          rRow[1] = Convert.ToDouble(row["Min"]);
          rRow[2] = Convert.ToDouble(row["Max"]);
          rRow[3] = Convert.ToBoolean(row["IsNatural"]);

          m_parameterRanges.Rows.Add(rRow);
        }
      }

      dataGridViewRanges.DataSource = null;
      dataGridViewRanges.DataSource = m_parameterRanges;
    }

    /// <summary>
    /// If nothing is selected the active row is selected, so Delete acts on the current parameter.
    /// Related property and range rows are left in their tables.
    /// </summary>
    private void ButtonDelete_Click(object sender, EventArgs e)
    {
      try
      {
        if (ParameterGrid.Selected.Rows.Count == 0)
          ParameterGrid.ActiveRow.Selected = true;

        if (Messaging.ShowYesNoMessage(Resources.ConfirmDeleteMasterParameter, false) != DialogResult.Yes)
          return;

        // false suppresses the grid's own confirmation, since the user has already confirmed.
        ParameterGrid.DeleteSelectedRows(false);
        buttonSave.Enabled = true;
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// With unsaved changes, Cancel keeps the form open, Yes saves before closing, and No closes
    /// without saving.
    /// </summary>
    private void ChemicalsListForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        if (buttonSave.Enabled)
        {
          var result = Messaging.ShowYesNoCancelMessage(Resources.ConfirmSaveMasterParameters, false);

          if (result == System.Windows.Forms.DialogResult.Cancel)
          {
            e.Cancel = true;
            return;
          }
          else if (result == System.Windows.Forms.DialogResult.Yes)
          {
            SaveChanges();
          }
        }
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Asks about unsaved changes the same way as closing, with Cancel ending the selection, then
    /// copies each selected row into a MasterParameter. Nullable columns holding DBNull leave the
    /// matching property at its default.
    /// </summary>
    private void ButtonSelect_Click(object sender, EventArgs e)
    {
      try
      {
        if (buttonSave.Enabled)
        {
          var result = Messaging.ShowYesNoCancelMessage(Resources.ConfirmSaveMasterParameters, false);

          if (result == System.Windows.Forms.DialogResult.Cancel)
          {
            return;
          }
          else if (result == System.Windows.Forms.DialogResult.Yes)
          {
            SaveChanges();
          }
        }

        SelectedParameters.Clear();

        if (ParameterGrid.Selected.Rows.Count == 0)
          ParameterGrid.ActiveRow.Selected = true;

        if (ParameterGrid.Selected.Rows.Count == 0)
        {
          Messaging.ShowInformationMessage(Resources.SelectAParameter);
          return;
        }

        foreach (UltraGridRow row in ParameterGrid.Selected.Rows)
        {
          var parameter = new MasterParameter();
          parameter.Name = row.Cells["ShortName"].Value.ToString();
          parameter.DisplayName = row.Cells["Name"].Value.ToString();

          if (row.Cells["Description"].Value != DBNull.Value)
            parameter.Description = row.Cells["Description"].Value.ToString();

          if (row.Cells["CAS"].Value != DBNull.Value)
            parameter.CASRegistryNumber = row.Cells["CAS"].Value.ToString();

          if (row.Cells["Formula"].Value != DBNull.Value)
            parameter.Formula = row.Cells["Formula"].Value.ToString();

          if (row.Cells["Unit"].Value != DBNull.Value)
            parameter.UnitName = row.Cells["Unit"].Value.ToString();         

          // The cast needs the cell to hold a boxed double; any other stored type throws
          // InvalidCastException.
          if (row.Cells["Valency"].Value != DBNull.Value)
            parameter.Valency = (double?)row.Cells["Valency"].Value;

          if (row.Cells["FormulaWeight"].Value != DBNull.Value)
            parameter.FormulaWeight = (double?)row.Cells["FormulaWeight"].Value;

          SelectedParameters.Add(parameter);
        }

        // Setting DialogResult closes the form when it is shown modally.
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Adds a range row with Parameter_Type 0 for the active parameter, then calls SelectParameter
    /// so the ranges grid shows the new row.
    /// </summary>
    private void ButtonAddRange_Click(object sender, EventArgs e)
    {
      try
      {
        using (NewRangeForm nrf = new NewRangeForm())
        {
          if (nrf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return;

          DataTable table = m_chemicalData.Tables["SYS_ParameterRange"];

          DataRow row = table.NewRow();
          row["Parameter_Id"] = m_activeParameterId;
          row["Parameter_Type"] = 0;
          row["Label"] = nrf.RangeName;
          row["IsNatural"] = nrf.IsNatural;
          row["Min"] = nrf.Min;
          row["Max"] = nrf.Max;

          table.Rows.Add(row);

          buttonSave.Enabled = true;
          SelectParameter();
        }
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    /// <summary>
    /// Because the ranges grid shows a detached copy, each selected row is traced back to a source
    /// row matching parameter Id, label, min and max; IsNatural is not compared. With two identical
    /// ranges, each selected grid row removes only one source row.
    /// </summary>
    private void ButtonDeleteRange_Click(object sender, EventArgs e)
    {
      try
      {
        if (dataGridViewRanges.SelectedRows.Count == 0)
          return;

        DataTable table = m_chemicalData.Tables["SYS_ParameterRange"];
        
        while (dataGridViewRanges.SelectedRows.Count > 0)
        {
          DataRowView view = dataGridViewRanges.SelectedRows[0].DataBoundItem as DataRowView;
          if (view != null)
          {
            foreach (DataRow row in table.Rows)
            {
              if (Convert.ToInt32(row["Parameter_Id"]) == m_activeParameterId &&
                  row["Label"].ToString() == view["Range"].ToString() &&
                  Convert.ToDouble(row["Min"]) == Convert.ToDouble(view["From"]) &&
                  Convert.ToDouble(row["Max"]) == Convert.ToDouble(view["To"]))
              {
                // The break is required, since removing from table.Rows inside the foreach would
                // throw on the next iteration.
                table.Rows.Remove(row);
                break;
              }
            }
          }

          // Removing the grid row also removes it from m_parameterRanges through the binding and
          // shrinks SelectedRows, which is what ends the while loop.
          dataGridViewRanges.Rows.Remove(dataGridViewRanges.SelectedRows[0]);
        }

        buttonSave.Enabled = true;
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }

    private void ButtonAddProperty_Click(object sender, EventArgs e)
    {

    }

    private void ButtonDeleteProperty_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Merges rows from ImportForm.SourceData into the Parameter table. Rows without a short name
    /// are skipped; rows matching an existing short name or CAS number go through duplicate
    /// resolution before being added or merged.
    /// </summary>
    private void ButtonImport_Click(object sender, EventArgs e)
    {
      try
      {
        using (ImportForm importer = new ImportForm())
        {
          if (importer.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return;

          var destinationTable = m_chemicalData.Tables["Parameter"];

          Dictionary<string, DataRow> dict_cas = new Dictionary<string, DataRow>();
          Dictionary<string, DataRow> dict_sn = new Dictionary<string, DataRow>();

          foreach (DataRow r in destinationTable.Rows)
          {
            // Blank CAS numbers are not indexed, and for a repeated CAS the first row is kept and
            // the repeat is logged.
            string casKey = r["CAS"]?.ToString();
            if (!string.IsNullOrWhiteSpace(casKey))
            {
              if (dict_cas.ContainsKey(casKey))
                Logger.LogWarning("Duplicate CAS number found in master chemicals list: " + casKey);

              else
                dict_cas.Add(casKey, r);
            }

            if (!dict_sn.ContainsKey(r["ShortName"].ToString()))
              dict_sn.Add(r["ShortName"].ToString(), r);
          }

          int importCount = 0;
          bool ignoreDuplicate = false;
          // While repeatForAll is true, the user is asked about every duplicate; once they tick
          // RepeatForAll in the dialog it becomes false and their last keep choices apply to all
          // later duplicates.
          bool repeatForAll = true;
          bool keepNewChemical = false;
          bool keepExistingChemical = false;

          foreach (DataRow sourceRow in importer.SourceData.Rows)
          {
            ignoreDuplicate = false;

            DataRow newRow = destinationTable.NewRow();
            // The Id is recomputed for each source row from the table as it stands: with a maximum
            // of 10, the first added row gets 11 and the next 12. A skipped row adds nothing, so
            // its Id is reused.
            int newId = Convert.ToInt32(destinationTable.Compute("max([Id])", String.Empty)) + 1;
            newRow["Id"] = newId;

            string shortName = importer.GetValue(sourceRow, "ShortName")?.ToString();
            string cas = importer.GetValue(sourceRow, "CAS")?.ToString();
            
            if (!string.IsNullOrWhiteSpace(shortName))
            {
              newRow["ShortName"] = shortName;
              newRow["CAS"] = cas;

              newRow["Name"] = importer.GetValue(sourceRow, "Name");
              newRow["Description"] = importer.GetValue(sourceRow, "Description");
              newRow["Formula"] = importer.GetValue(sourceRow, "Formula");

              double formulaWeight;
              if (double.TryParse(importer.GetValue(sourceRow, "FormulaWeight")?.ToString(), out formulaWeight))
                newRow["FormulaWeight"] = formulaWeight;

              double valency;
              if (double.TryParse(importer.GetValue(sourceRow, "Valency")?.ToString(), out valency))
                newRow["Valency"] = valency;
              
              newRow["Unit"] = importer.GetValue(sourceRow, "Unit");

              // An empty or missing Unit falls back to the importer's default unit.
              if (string.IsNullOrWhiteSpace(newRow["Unit"].ToString()))
                newRow["Unit"] = importer.DefaultUnit;
            
              // Only when no FormulaWeight was parsed does PeriodicTable compute one from the
              // formula; a NaN result leaves the column empty.
              if (importer.AutoCalculate && newRow["Formula"] != null)
              {
                if (string.IsNullOrWhiteSpace(newRow["FormulaWeight"]?.ToString()))
                {
                  string feedback;
                  double weight = PeriodicTable.FormulaWeight(newRow["Formula"].ToString(), out feedback);

                  if (!double.IsNaN(weight))
                    newRow["FormulaWeight"] = weight;
                }
              }

              // A short name match takes precedence over a CAS match when choosing the existing
              // row.
              if (dict_sn.ContainsKey(shortName) || (cas != null && dict_cas.ContainsKey(cas)))
              {
                DataRow existingRow;

                if (dict_sn.ContainsKey(shortName))
                  existingRow = dict_sn[shortName];
                else
                  existingRow = dict_cas[cas];

                if (repeatForAll)
                {
                  using (DuplicateResolutionForm formDuplicateResolution = new DuplicateResolutionForm(newRow, existingRow))
                  {
                    // Cancel keeps the existing chemical for this row only and leaves repeatForAll
                    // unchanged.
                    if (formDuplicateResolution.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    {
                      keepNewChemical = false;
                      keepExistingChemical = true;
                    }
                    else
                    {
                      repeatForAll = !formDuplicateResolution.RepeatForAll;
                      keepNewChemical = formDuplicateResolution.KeepNewChemical;
                      keepExistingChemical = formDuplicateResolution.KeepExistingChemical;
                    }
                  }
                }

                // Keeping the new chemical overwrites the existing row column by column from index
                // 1, leaving column 0 as it was. Merged rows are not counted in importCount.
                // Keeping the existing one skips the row; if both or neither are chosen, the new
                // row is added alongside the existing one.
                if (keepNewChemical && !keepExistingChemical)
                {
                  for (int i = 1; i < destinationTable.Columns.Count; i++)
                  {
                    if (dict_sn.ContainsKey(shortName))
                      dict_sn[shortName][i] = newRow[i];
                    else
                      dict_cas[cas][i] = newRow[i];
                  }

                  ignoreDuplicate = true;
                }
                else if (!keepNewChemical && keepExistingChemical)
                  continue;
              }

              if (!ignoreDuplicate)
              {
                destinationTable.Rows.Add(newRow);
                importCount++;
              }
            }
          }

          // Only added rows enable Save. New rows are appended, so the first one sits at index
          // Count minus importCount: after importing 3 into 47 rows, it scrolls to index 47.
          if (importCount > 0)
          {
            dataManagementGrid.ShowSaveWarning();
            buttonSave.Enabled = true;

            var ultraGrid = dataManagementGrid.UltraGrid;
            ultraGrid.DisplayLayout.RowScrollRegions[0].ScrollRowIntoView(ultraGrid.Rows[ultraGrid.Rows.Count - importCount]);
          }
        }
      }
      catch (Exception ex)
      {
        ex.LogAndShowErrorMessage();
      }
    }
  }
}
