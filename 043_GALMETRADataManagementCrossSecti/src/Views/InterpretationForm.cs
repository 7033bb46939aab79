/*
 * A dialog that lets the user name an interpretation and choose where its textures come from. The
 * sources are the active lithology soil list, a chosen soil list, a field's list picked in the
 * template tree, or a custom table edited in place. The choice is held in SelectedListId, where
 * null means custom. Each source control's handler sets that id and then calls UpdateTextureGrid,
 * which reloads m_textureTable and rebinds and reformats the grid. InterpretationName,
 * SelectedListId and GetTextures expose the outcome once the OK button has accepted the name.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.CrossSectionViewer.Properties;
using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using Field = GALMETRA.DataManagement.Data.Field;
using Query = GALMETRA.DataManagement.Data.Query;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    using Resources = GALMETRA.DataManagement.CrossSectionViewer.Properties.Resources;

    public class InterpretationForm : Form
    {
        #region Private Fields
        /// <summary>
        /// These indexes must match the order of the four comboBoxType items that
        /// InitializeComponent loads from resources.
        /// </summary>
        private const int LITHOLOGY_LIST_INDEX = 0;
        private const int SOIL_LIST_INDEX = 1;
        private const int FIELD_LIST_INDEX = 2;
        private const int CUSTOM_LIST_INDEX = 3;

        /// <summary>
        /// Names the OK button rejects, compared without regard to case. It is replaced by the
        /// caller's list when that list is not null, and is otherwise empty.
        /// </summary>
        private List<string> m_invalidNames = new List<string>();
        /// <summary>
        /// Rows are added to comboBoxSoilList in row order, so a combo index is also a row index
        /// into this table.
        /// </summary>
        private DataTable m_soilSpecifications;
        /// <summary>
        /// The table currently bound to the grid. For the custom source it is the same instance as
        /// m_customTextures, so grid edits and added rows land in that table and survive switching
        /// sources.
        /// </summary>
        private DataTable m_textureTable;
        private DataTable m_customTextures;
        /// <summary>
        /// Set only by the constructor that takes an existing interpretation. On load it hides the
        /// source controls.
        /// </summary>
        private bool m_editMode;

        private System.ComponentModel.IContainer components = null;
        private ToolStrip toolStrip;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox textBoxName;
        private Panel panelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private ToolStripLabel sourceLabel;
        private ToolStripComboBox comboBoxType;
        private UltraGrid textureGrid;
        private ToolStrip toolStripMaterials;
        private ToolStripLabel toolStripLabel3;
        private ToolStripComboBox comboBoxSoilList;
        private ToolStrip toolStripCustom;
        private ToolStripButton buttonAddTexture;
        private ToolStripButton buttonDeleteTextures;
        private SplitContainer splitContainer;
        private TemplateTreeView templateTreeView;
        #endregion Private Fields

        #region Public Properties

        public string InterpretationName
        {
            get => textBoxName.Text; 
            set => textBoxName.Text = value;
        }

        /// <summary>
        /// Starts at -1, which has a value, so a new form takes the lithology branch on load unless
        /// a caller sets this to null first.
        /// </summary>
        public int? SelectedListId { get; set; } = -1;

        #endregion Public Properties

        #region Constructor
        public InterpretationForm(List<string> invalidNames)
        {
            InitializeComponent();

            m_editMode = false;

            textBoxName.Text = Resources.NewInterpretation;

            if (null != invalidNames)
            {
                m_invalidNames = invalidNames;
            }
      
            // The custom table starts as the ViewListItem query result, which gives it the Id,
            // Value, Image, List_Id and Visible columns used elsewhere.
            var query = Query.SelectAllFrom(0, KnownTables.ViewListItem);
            m_customTextures = CoreServices.QueryExecuter.ExecuteDataTable(query);
        }


        public InterpretationForm(IInterpretation interpretation, List<string> invalidNames)
        {
            InitializeComponent();

            textBoxName.Text = interpretation.Name;
            SelectedListId = interpretation.ListId;
            m_editMode = true;

            if (null != invalidNames)
            {
                m_invalidNames = invalidNames;
            }

            // A null list id means the interpretation uses its own textures, so those are copied
            // into the custom table before the form loads.
            if (!SelectedListId.HasValue)
            {
                LoadCustomTextures(interpretation);
            }
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Re-queries ViewListItem, then appends one row per interpretation texture, with the
        /// bitmap stored as bytes. Any rows the query returns stay in the table alongside the
        /// appended ones.
        /// </summary>
        public void LoadCustomTextures(IInterpretation interpretation)
        {
            var query = Query.SelectAllFrom(0, KnownTables.ViewListItem);
            m_customTextures = CoreServices.QueryExecuter.ExecuteDataTable(query);

            foreach (Texture texture in interpretation.Textures)
            {
                var row = m_customTextures.NewRow();
                
                row["Id"] = texture.Id;
                row["Value"] = texture.Name;
                row["Image"] = ToByteArray(texture.Bitmap);
                // Uses the same -1 List_Id that ButtonAddTexture_Click writes for new custom rows.
                row["List_Id"] = -1;
                row["Visible"] = true;

                m_customTextures.Rows.Add(row);
            }
        }

        /// <summary>
        /// Encodes an image to bytes. In-memory bitmaps report MemoryBmp as their raw format, which
        /// has no encoder, so they are written as BMP. Other images keep their own format. On any
        /// failure the error is logged and shown, and null is returned.
        /// </summary>
        public byte[] ToByteArray(System.Drawing.Image image)
        {
            try
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    // Default memory bitmaps are PNGs for the model and Bmps for the views.
                    if (image.RawFormat.Guid == System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid)
                    {
                        image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                    }
                    else
                    {
                        image.Save(ms, image.RawFormat);
                    }
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return null;
            }
        }
        #endregion Public Methods

        /// <summary>
        /// Builds one Texture per row of m_textureTable, the table last bound by UpdateTextureGrid,
        /// so that method must have run first. If anything in the try throws, the row still yields
        /// a texture with the default soil image, and the id and name keep whatever was read before
        /// the failure. For example, Id 3, Value "Clay" and unreadable bytes give Texture 3 named
        /// "Clay". A non-numeric Id gives id -1 and the default soil name.
        /// </summary>
        public List<Texture> GetTextures()
        {
            List<Texture> textures = new List<Texture>();

            foreach (DataRow textureRow in m_textureTable.Rows)
            {
                Bitmap image = null;
                string name = Resources.DefaultSoilName;
                int id = -1;

                try
                {
                    id = Convert.ToInt32(textureRow["Id"]);
                    name = textureRow["Value"].ToString();

                    image = new Bitmap(ImageHelper.BytesToImage(textureRow["Image"] as byte[]));
                }
                catch
                {
                    image = CoreServices.Soil.GetDefaultSoilImage();
                }

                textures.Add(new Texture(id) { Bitmap = image, Name = name });
            }

            return textures;
        }

        /// <summary>
        /// Shows only the Image and Value columns, captioned Texture and Name, and hides every
        /// other column from both the grid and the column chooser. Row height is fixed at 40, and
        /// the first row is selected when any exist.
        /// </summary>
        private void FormatGrid(UltraGrid grid)
        {
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                if (string.Compare(column.Key, "Image", true) == 0)
                {
                    column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
                    column.Header.Caption = "Texture";
                    column.Hidden = false;

                    foreach (UltraGridRow row in grid.Rows)
                    {
                        try
                        {
                            // The decoded image is discarded. The call only checks that the bytes
                            // decode, so rows with unreadable bytes get no cell image and raise no
                            // error.
                            ImageHelper.BytesToImage(row.Cells[column].Value as byte[]);

                            row.Cells[column].Appearance.Image = row.Cells[column].Value;
                        }
                        catch { }
                    }
                }
                else if (string.Compare(column.Key, "Value", true) == 0)
                {
                    column.Header.Caption = "Name";
                    column.Hidden = false;
                }
                else
                {
                    column.Hidden = true;
                    column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
            }

            grid.DisplayLayout.Override.DefaultRowHeight = 40;
            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            if (grid.Rows.Count > 0)
            {
                grid.Rows[0].Selected = true;
            }
        }

        /// <summary>
        /// Maps the chosen source to SelectedListId, then refreshes the grid. The soil-list branch
        /// reads the row at comboBoxSoilList's index, so with no soil list selected (index -1) the
        /// indexer throws and the error is shown. The field branch keeps the previous id until a
        /// field is selected in the tree.
        /// </summary>
        private void ComboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (LITHOLOGY_LIST_INDEX == comboBoxType.SelectedIndex)
                {
                    SelectedListId = CoreServices.Soil.GetActiveSoilListId();
                }
                else if (SOIL_LIST_INDEX == comboBoxType.SelectedIndex)
                {
                    SelectedListId = Convert.ToInt32(m_soilSpecifications.Rows[comboBoxSoilList.SelectedIndex]["Id"]);
                }
                else if (FIELD_LIST_INDEX == comboBoxType.SelectedIndex)
                {
                    if (templateTreeView.SelectedTemplateObject is Field field)
                    {
                        SelectedListId = field.ListId;
                    }
                    else
                    {
                        // Do nothing. When a field is selected, it shrinks the interpretation form and shows the field tree. When the user selects a field, 
                        // they are clicking the list drop down which fires ComboBoxType_SelectedIndexChanged firstly before TemplateTreeView_FieldSelected
                    }
                }
                else
                {
                    // Null makes UpdateTextureGrid bind the custom table instead of fetching list
                    // data.
                    SelectedListId = null;
                }

                UpdateTextureGrid();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Fills the soil list combo and registers the tree view with the shell. Setting
        /// comboBoxType.SelectedIndex fires ComboBoxType_SelectedIndexChanged, which itself calls
        /// UpdateTextureGrid.
        /// </summary>
        private void InterpretationForm_Load(object sender, EventArgs e)
        {
            try
            {
                m_soilSpecifications = CoreServices.Soil.GetSoilLists();

                foreach (DataRow row in m_soilSpecifications.Rows)
                {
                    comboBoxSoilList.Items.Add(row["Name"].ToString());
                }

                CoreServices.Shell.RegisterTemplateTreeView(templateTreeView);

                if (m_editMode)
                {
                    sourceLabel.Visible = false;
                    comboBoxType.Visible = false;
                    splitContainer.Panel1Collapsed = true;

                    // When editing a list-based interpretation, comboBoxType stays at -1.
                    // UpdateTextureGrid then loads that list with both source toolbars hidden, the
                    // tree collapsed and row-select clicks.
                    if (!SelectedListId.HasValue)
                    {
                        comboBoxType.SelectedIndex = CUSTOM_LIST_INDEX;
                    }

                    UpdateTextureGrid();
                }
                else
                {
                    if (!SelectedListId.HasValue)
                    {
                        comboBoxType.SelectedIndex = CUSTOM_LIST_INDEX;
                        UpdateTextureGrid();
                    }
                    else
                    {
                        // This runs while comboBoxType is still -1, so the soil list handler does
                        // nothing. If there are no soil lists this line throws, the error is
                        // shown, and lithology is never selected.
                        comboBoxSoilList.SelectedIndex = 0;
                        // Fires the type handler, which fetches the active soil list id and loads
                        // the grid.
                        comboBoxType.SelectedIndex = LITHOLOGY_LIST_INDEX;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Acts only when the source is the soil list, since 1 equals SOIL_LIST_INDEX. It takes the
        /// Id of the soil row at the same index as the combo.
        /// </summary>
        private void ComboBoxSoilList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (1 == comboBoxType.SelectedIndex)
                {
                    SelectedListId = Convert.ToInt32(m_soilSpecifications.Rows[comboBoxSoilList.SelectedIndex]["Id"]);

                    UpdateTextureGrid();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A non-null id fetches a fresh table through GetListData. Null reuses the shared custom
        /// table. The materials toolbar shows only for the soil list source, the tree panel only
        /// for the field source, and the add/delete toolbar only for custom. Only custom cells are
        /// editable on click. For example, the field source with list id 7 loads GetListData(7,
        /// false), expands the tree and selects whole rows.
        /// </summary>
        private void UpdateTextureGrid()
        {
            textureGrid.DataSource = null;

            if (SelectedListId.HasValue)
            {
                m_textureTable = BaseServices.Lists.GetListData(SelectedListId, false);
            }
            else
            {
                m_textureTable = m_customTextures;
            }

            textureGrid.DataSource = m_textureTable;

            toolStripMaterials.Visible = (SOIL_LIST_INDEX == comboBoxType.SelectedIndex);
            splitContainer.Panel1Collapsed = (FIELD_LIST_INDEX != comboBoxType.SelectedIndex);
            toolStripCustom.Visible = (CUSTOM_LIST_INDEX == comboBoxType.SelectedIndex);

            textureGrid.DisplayLayout.Override.CellClickAction = (CUSTOM_LIST_INDEX == comboBoxType.SelectedIndex) ? CellClickAction.Edit : CellClickAction.RowSelect;

            FormatGrid(textureGrid);
        }

        /// <summary>
        /// Blank or whitespace names are refused. Any name equal to an invalid name under an
        /// invariant, case-insensitive comparison is also refused, so "base" is rejected when
        /// "Base" is listed. Only a name that passes both sets DialogResult to OK and closes the
        /// form.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(textBoxName.Text))
                {
                    Messaging.ShowInformationMessage("Enter a name for the interpretation.");
                    textBoxName.Focus();
                    return;
                }

                foreach (string name in m_invalidNames)
                {
                    // An interpretation could have the same name if its currently being edited, so the invalid names
                    // has to include the original name.

                    if (name.Equals(textBoxName.Text, StringComparison.InvariantCultureIgnoreCase))
                    {
                        Messaging.ShowInformationMessage($"There is already an interpretation called '{name}'.");
                        textBoxName.Focus();
                        return;
                    }
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This covers the field-source case that ComboBoxType_SelectedIndexChanged leaves
        /// unchanged when no field was selected yet. A tree selection made under any other source
        /// is ignored.
        /// </summary>
        private void TemplateTreeView_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            try
            {
                // If the user is selecting or has selected another field, update the grid
                if (FIELD_LIST_INDEX == comboBoxType.SelectedIndex) 
                {
                    SelectedListId = e.Field.ListId;
                    UpdateTextureGrid();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Finds the smallest positive Id not yet used, restarting the scan after each clash. With
        /// Ids 1, 2 and 4, the candidate moves from 1 to 2 to 3, and 3 is chosen. The new row has
        /// no Value or Image until the user edits it. A row whose Id is DBNull makes
        /// Convert.ToInt32 throw, so the error is shown and nothing is added.
        /// </summary>
        private void ButtonAddTexture_Click(object sender, EventArgs e)
        {
            try
            {
                int newId = 1;

                bool found = false;
                while (!found)
                {
                    found = true;
                    foreach (DataRow row in m_textureTable.Rows)
                    {
                        if (Convert.ToInt32(row["Id"]) == newId)
                        {
                            newId = newId + 1;
                            found = false;
                            break;
                        }
                    }
                }

                var newRow = m_textureTable.NewRow();
                newRow["Id"] = newId;
                newRow["List_Id"] = -1;
                newRow["Visible"] = true;

                m_textureTable.Rows.Add(newRow);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Removes the grid's selected rows from the bound table.
        /// </summary>
        private void ButtonDeleteTextures_Click(object sender, EventArgs e)
        {
            try
            {
                textureGrid.DeleteSelectedRows(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Works only on a byte[] column. A chosen file's bytes go into the cell, and a blank Name
        /// is filled from the file name, so picking "sand.png" names the row "sand". DBNull turns
        /// into an empty string, so a newly added row counts as blank.
        /// </summary>
        private void TextureGrid_DoubleClick(object sender, EventArgs e)
        {
            ImageFile image = null;

            try
            {
                if (null == textureGrid.ActiveCell)
                {
                    return;
                }

                if (textureGrid.ActiveCell.Column.DataType == typeof(byte[]))
                {
                    image = ImageFile.LoadImage();
                    if (image != null && image.Image != null)
                    {
                        textureGrid.ActiveCell.SetValue(image.ToByteArray(), false);

                        Infragistics.Win.UltraWinGrid.UltraGridCell cell = textureGrid.ActiveCell.Row.Cells["Value"];
                        if (string.IsNullOrWhiteSpace(cell.Value.ToString()))
                        {
                            cell.Value = System.IO.Path.GetFileNameWithoutExtension(image.FilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Logger.LogException(ex);
                // The path stays empty when the failure happens before a file has been chosen.
                string path = string.Empty;
                if(image != null && !string.IsNullOrWhiteSpace(image.FilePath))
                {
                    path = image.FilePath;
                }
                MessageBox.Show(string.Format(Resources.UnsupportedFileType, path),
                    Resources.UnsupportedFileTypeTitle, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delete clears the active cell only when it is not being edited. The cleared value is an
        /// empty byte array for Image, false for Visible, and an empty string for any other column.
        /// Return commits the current edit.
        /// </summary>
        private void TextureGrid_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    if (textureGrid.ActiveCell != null && !textureGrid.ActiveCell.IsInEditMode)
                    {
                        if (string.Compare(textureGrid.ActiveCell.Column.Key, "Image", true) == 0)
                        {
                            textureGrid.ActiveCell.Value = new byte[0];
                        }
                        else if (string.Compare(textureGrid.ActiveCell.Column.Key, "Visible", true) == 0)
                        {
                            textureGrid.ActiveCell.Value = false;
                        }
                        else
                        {
                            textureGrid.ActiveCell.Value = string.Empty;
                        }
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    textureGrid.PerformAction(UltraGridAction.ExitEditMode);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires every event handler used above. The comboBoxType item
        /// order set here must match the *_LIST_INDEX constants.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InterpretationForm));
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
            this.toolStrip = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.textBoxName = new ToolStripTextBox();
            this.sourceLabel = new ToolStripLabel();
            this.comboBoxType = new ToolStripComboBox();
            this.panelButtons = new Panel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.textureGrid = new UltraGrid();
            this.toolStripMaterials = new ToolStrip();
            this.toolStripLabel3 = new ToolStripLabel();
            this.comboBoxSoilList = new ToolStripComboBox();
            this.toolStripCustom = new ToolStrip();
            this.buttonAddTexture = new ToolStripButton();
            this.buttonDeleteTextures = new ToolStripButton();
            this.splitContainer = new SplitContainer();
            this.templateTreeView = new TemplateTreeView();
            this.toolStrip.SuspendLayout();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textureGrid)).BeginInit();
            this.toolStripMaterials.SuspendLayout();
            this.toolStripCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.textBoxName,
            this.sourceLabel,
            this.comboBoxType});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // textBoxName
            // 
            this.textBoxName.Name = "textBoxName";
            resources.ApplyResources(this.textBoxName, "textBoxName");
            // 
            // sourceLabel
            // 
            this.sourceLabel.Name = "sourceLabel";
            resources.ApplyResources(this.sourceLabel, "sourceLabel");
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.Items.AddRange(new object[] {
            resources.GetString("comboBoxType.Items"),
            resources.GetString("comboBoxType.Items1"),
            resources.GetString("comboBoxType.Items2"),
            resources.GetString("comboBoxType.Items3")});
            this.comboBoxType.Name = "comboBoxType";
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.ComboBoxType_SelectedIndexChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textureGrid
            // 
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.InactiveCaption;
            this.textureGrid.DisplayLayout.Appearance = appearance1;
            this.textureGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.textureGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance2.BackColor = SystemColors.ActiveBorder;
            appearance2.BackColor2 = SystemColors.ControlDark;
            appearance2.BackGradientStyle = GradientStyle.Vertical;
            appearance2.BorderColor = SystemColors.Window;
            this.textureGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = SystemColors.GrayText;
            this.textureGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.textureGrid.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            appearance4.BackColor = SystemColors.ControlLightLight;
            appearance4.BackColor2 = SystemColors.Control;
            appearance4.BackGradientStyle = GradientStyle.Horizontal;
            appearance4.ForeColor = SystemColors.GrayText;
            this.textureGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.textureGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.textureGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = SystemColors.Window;
            appearance5.ForeColor = SystemColors.ControlText;
            this.textureGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = SystemColors.Highlight;
            appearance6.ForeColor = SystemColors.HighlightText;
            this.textureGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.textureGrid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.textureGrid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance7.BackColor = SystemColors.Window;
            this.textureGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = Color.Silver;
            appearance8.TextTrimming = TextTrimming.EllipsisCharacter;
            this.textureGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.textureGrid.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.textureGrid.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = SystemColors.Control;
            appearance9.BackColor2 = SystemColors.ControlDark;
            appearance9.BackGradientAlignment = GradientAlignment.Element;
            appearance9.BackGradientStyle = GradientStyle.Horizontal;
            appearance9.BorderColor = SystemColors.Window;
            this.textureGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            resources.ApplyResources(appearance10, "appearance10");
            this.textureGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.textureGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.textureGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = SystemColors.Window;
            appearance11.BorderColor = Color.Silver;
            this.textureGrid.DisplayLayout.Override.RowAppearance = appearance11;
            this.textureGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            this.textureGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.textureGrid.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.None;
            appearance12.BackColor = SystemColors.ControlLight;
            this.textureGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.textureGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.textureGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            resources.ApplyResources(this.textureGrid, "textureGrid");
            this.textureGrid.Name = "textureGrid";
            this.textureGrid.DoubleClick += new EventHandler(this.TextureGrid_DoubleClick);
            this.textureGrid.KeyUp += new KeyEventHandler(this.TextureGrid_KeyUp);
            // 
            // toolStripMaterials
            // 
            this.toolStripMaterials.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripMaterials.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel3,
            this.comboBoxSoilList});
            resources.ApplyResources(this.toolStripMaterials, "toolStripMaterials");
            this.toolStripMaterials.Name = "toolStripMaterials";
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            // 
            // comboBoxSoilList
            // 
            this.comboBoxSoilList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSoilList.Name = "comboBoxSoilList";
            resources.ApplyResources(this.comboBoxSoilList, "comboBoxSoilList");
            this.comboBoxSoilList.SelectedIndexChanged += new EventHandler(this.ComboBoxSoilList_SelectedIndexChanged);
            // 
            // toolStripCustom
            // 
            this.toolStripCustom.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripCustom.Items.AddRange(new ToolStripItem[] {
            this.buttonAddTexture,
            this.buttonDeleteTextures});
            resources.ApplyResources(this.toolStripCustom, "toolStripCustom");
            this.toolStripCustom.Name = "toolStripCustom";
            // 
            // buttonAddTexture
            // 
            this.buttonAddTexture.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonAddTexture.Image = Resources.@add;
            resources.ApplyResources(this.buttonAddTexture, "buttonAddTexture");
            this.buttonAddTexture.Name = "buttonAddTexture";
            this.buttonAddTexture.Click += new EventHandler(this.ButtonAddTexture_Click);
            // 
            // buttonDeleteTextures
            // 
            this.buttonDeleteTextures.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.buttonDeleteTextures.Image = Resources.delete;
            resources.ApplyResources(this.buttonDeleteTextures, "buttonDeleteTextures");
            this.buttonDeleteTextures.Name = "buttonDeleteTextures";
            this.buttonDeleteTextures.Click += new EventHandler(this.ButtonDeleteTextures_Click);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.templateTreeView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.textureGrid);
            // 
            // templateTreeView
            // 
            this.templateTreeView.AllowDragAndDrop = false;
            this.templateTreeView.CheckBoxStyle = TemplateTreeView.CheckStyle.None;
            resources.ApplyResources(this.templateTreeView, "templateTreeView");
            this.templateTreeView.DynamicSearch = false;
            this.templateTreeView.Name = "templateTreeView";
            this.templateTreeView.ShowInvisibleNodes = false;
            this.templateTreeView.ShowUnexposedNodes = false;
            this.templateTreeView.Template = null;
            this.templateTreeView.TemplateDisplayLevel = DisplayLevel.Fields;
            this.templateTreeView.FieldSelected += new TemplateTreeView.FieldSelectedEventHandler(this.TemplateTreeView_FieldSelected);
            // 
            // InterpretationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStripCustom);
            this.Controls.Add(this.toolStripMaterials);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.toolStrip);
            this.Name = "InterpretationForm";
            this.Load += new EventHandler(this.InterpretationForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textureGrid)).EndInit();
            this.toolStripMaterials.ResumeLayout(false);
            this.toolStripMaterials.PerformLayout();
            this.toolStripCustom.ResumeLayout(false);
            this.toolStripCustom.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
