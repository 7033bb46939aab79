/*
 * Edits a list of Variogram objects in a dialog: a checked list names each item by its position
 * and marks whether it is in use, while a detail group shows one item's angles, C parameter,
 * ranges and model. Edits go into CloneVariograms, a new list holding the same Variogram objects
 * as the caller's list. Switching items saves the previous item's text boxes into it, and OK, or
 * Yes on close, saves the selected item and points Variograms at it. IsLoad mutes change events
 * while code fills the controls, and modified and GeneralModified record user edits for the save
 * on switch and for the close prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Gui
{
    internal class FrmVariogram : Form
    {
        private Label label3;
        private Label lblAngleOne;
        private Label lblAngleTwo;
        private Label lblMaxHorizontalRanger;
        private Label lblMinHorizontalRanger;
        private TextBox txtAngleOne;
        private TextBox txtAngleTwo;
        private TextBox txtCParameter;
        private TextBox txtMaxHorizontalRanger;
        private TextBox txtMinHorizontalRanger;
        private ToolTip toolTip;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOk;
        private Label lblVerticalRanger;
        private System.ComponentModel.IContainer components;
        private TextBox txtVerticalRange;
        private Label label1;
        private ComboBox cmbModel;
        private GroupBox grpDetail;

        private GroupBox grpVariograms;
        private CheckedListBox lstVariograms;
        /// <summary>
        /// The list passed by the caller; ValidateVariogramUse and SetSemivariogramsModel read from
        /// it, and Apply replaces it with CloneVariograms.
        /// </summary>
        private IList Variograms;
        /// <summary>
        /// objeto que clona o objeto passado 
        /// por parâmetro no form
        /// </summary>
        private IList CloneVariograms;
        /// <summary>
        /// Set by an edit to the shown item and cleared whenever its values are saved or reloaded;
        /// lstVariograms_SelectedIndexChanged writes the previous item back only while this is
        /// true.
        /// </summary>
        private bool modified = false;
        /// <summary>
        /// Set by any user edit and cleared only by a successful OK, so it decides whether closing
        /// asks to save.
        /// </summary>
        private bool GeneralModified = false;
        /// <summary>
        /// Index shown in the detail group; when the selection changes it moves into
        /// LastSelectedIndex, so the handler knows which item the text boxes still hold.
        /// </summary>
        private int CurrentIndex;
        /// <summary>
        /// Index whose values are written back; ValidateVariogramUse skips this index when it looks
        /// for another item already using the same model.
        /// </summary>
        private int LastSelectedIndex;
        /// <summary>
        /// Starts true so that TextChanged and ItemCheck events raised while InitializeComponent
        /// and Load fill the controls do not count as edits; SetDefaultSettings raises it again
        /// around each refill.
        /// </summary>
        private bool IsLoad = true;

        /// <summary>
        /// Builds the controls only; the public constructor chains here, so the list is stored
        /// after InitializeComponent has run.
        /// </summary>
        private FrmVariogram()
        {
            InitializeComponent();
        }

        public FrmVariogram(IList variograms) : this()
        {
            this.Variograms = variograms;

            // A new list over the same Variogram objects, not copies, so the property setters in
            // UpdateValues change the caller's objects as soon as they run. Items that are not a
            // Variogram are added as null by the as cast.
            List<Variogram> cloneVariograms = new List<Variogram>();
            foreach (object item in variograms)
            {
                cloneVariograms.Add(item as Variogram);
            }
            this.CloneVariograms = cloneVariograms;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmVariogram));
            this.lblAngleOne = new System.Windows.Forms.Label();
            this.lblAngleTwo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblMaxHorizontalRanger = new System.Windows.Forms.Label();
            this.lblMinHorizontalRanger = new System.Windows.Forms.Label();
            this.txtAngleOne = new System.Windows.Forms.TextBox();
            this.txtAngleTwo = new System.Windows.Forms.TextBox();
            this.txtCParameter = new System.Windows.Forms.TextBox();
            this.txtMaxHorizontalRanger = new System.Windows.Forms.TextBox();
            this.txtMinHorizontalRanger = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.txtVerticalRange = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblVerticalRanger = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbModel = new System.Windows.Forms.ComboBox();
            this.grpDetail = new System.Windows.Forms.GroupBox();
            this.grpVariograms = new System.Windows.Forms.GroupBox();
            this.lstVariograms = new System.Windows.Forms.CheckedListBox();
            this.panel1.SuspendLayout();
            this.grpDetail.SuspendLayout();
            this.grpVariograms.SuspendLayout();
            this.SuspendLayout();
            //
            // lblAngleOne
            //
            resources.ApplyResources(this.lblAngleOne, "lblAngleOne");
            this.lblAngleOne.Name = "lblAngleOne";
            //
            // lblAngleTwo
            //
            resources.ApplyResources(this.lblAngleTwo, "lblAngleTwo");
            this.lblAngleTwo.Name = "lblAngleTwo";
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // lblMaxHorizontalRanger
            //
            resources.ApplyResources(this.lblMaxHorizontalRanger, "lblMaxHorizontalRanger");
            this.lblMaxHorizontalRanger.Name = "lblMaxHorizontalRanger";
            //
            // lblMinHorizontalRanger
            //
            resources.ApplyResources(this.lblMinHorizontalRanger, "lblMinHorizontalRanger");
            this.lblMinHorizontalRanger.Name = "lblMinHorizontalRanger";
            //
            // txtAngleOne
            //
            resources.ApplyResources(this.txtAngleOne, "txtAngleOne");
            this.txtAngleOne.Name = "txtAngleOne";
            this.toolTip.SetToolTip(this.txtAngleOne, resources.GetString("txtAngleOne.ToolTip"));
            this.txtAngleOne.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // txtAngleTwo
            //
            resources.ApplyResources(this.txtAngleTwo, "txtAngleTwo");
            this.txtAngleTwo.Name = "txtAngleTwo";
            this.toolTip.SetToolTip(this.txtAngleTwo, resources.GetString("txtAngleTwo.ToolTip"));
            this.txtAngleTwo.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // txtCParameter
            //
            resources.ApplyResources(this.txtCParameter, "txtCParameter");
            this.txtCParameter.Name = "txtCParameter";
            this.toolTip.SetToolTip(this.txtCParameter, resources.GetString("txtCParameter.ToolTip"));
            this.txtCParameter.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // txtMaxHorizontalRanger
            //
            resources.ApplyResources(this.txtMaxHorizontalRanger, "txtMaxHorizontalRanger");
            this.txtMaxHorizontalRanger.Name = "txtMaxHorizontalRanger";
            this.toolTip.SetToolTip(this.txtMaxHorizontalRanger, resources.GetString("txtMaxHorizontalRanger.ToolTip"));
            this.txtMaxHorizontalRanger.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // txtMinHorizontalRanger
            //
            resources.ApplyResources(this.txtMinHorizontalRanger, "txtMinHorizontalRanger");
            this.txtMinHorizontalRanger.Name = "txtMinHorizontalRanger";
            this.toolTip.SetToolTip(this.txtMinHorizontalRanger, resources.GetString("txtMinHorizontalRanger.ToolTip"));
            this.txtMinHorizontalRanger.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // txtVerticalRange
            //
            resources.ApplyResources(this.txtVerticalRange, "txtVerticalRange");
            this.txtVerticalRange.Name = "txtVerticalRange";
            this.toolTip.SetToolTip(this.txtVerticalRange, resources.GetString("txtVerticalRange.ToolTip"));
            this.txtVerticalRange.TextChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // panel1
            //
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            //
            // btnOk
            //
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            //
            // lblVerticalRanger
            //
            resources.ApplyResources(this.lblVerticalRanger, "lblVerticalRanger");
            this.lblVerticalRanger.Name = "lblVerticalRanger";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // cmbModel
            //
            this.cmbModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModel.Items.AddRange(new object[] {
            resources.GetString("cmbModel.Items"),
            resources.GetString("cmbModel.Items1"),
            resources.GetString("cmbModel.Items2"),
            resources.GetString("cmbModel.Items3"),
            resources.GetString("cmbModel.Items4")});
            resources.ApplyResources(this.cmbModel, "cmbModel");
            this.cmbModel.Name = "cmbModel";
            this.cmbModel.SelectedIndexChanged += new System.EventHandler(this.txt_TextChanged);
            //
            // grpDetail
            //
            this.grpDetail.Controls.Add(this.cmbModel);
            this.grpDetail.Controls.Add(this.txtMaxHorizontalRanger);
            this.grpDetail.Controls.Add(this.txtVerticalRange);
            this.grpDetail.Controls.Add(this.txtMinHorizontalRanger);
            this.grpDetail.Controls.Add(this.txtCParameter);
            this.grpDetail.Controls.Add(this.lblMinHorizontalRanger);
            this.grpDetail.Controls.Add(this.lblAngleOne);
            this.grpDetail.Controls.Add(this.label3);
            this.grpDetail.Controls.Add(this.lblVerticalRanger);
            this.grpDetail.Controls.Add(this.label1);
            this.grpDetail.Controls.Add(this.txtAngleOne);
            this.grpDetail.Controls.Add(this.lblAngleTwo);
            this.grpDetail.Controls.Add(this.txtAngleTwo);
            this.grpDetail.Controls.Add(this.lblMaxHorizontalRanger);
            resources.ApplyResources(this.grpDetail, "grpDetail");
            this.grpDetail.Name = "grpDetail";
            this.grpDetail.TabStop = false;
            //
            // grpVariograms
            //
            this.grpVariograms.Controls.Add(this.lstVariograms);
            resources.ApplyResources(this.grpVariograms, "grpVariograms");
            this.grpVariograms.Name = "grpVariograms";
            this.grpVariograms.TabStop = false;
            //
            // lstVariograms
            //
            resources.ApplyResources(this.lstVariograms, "lstVariograms");
            this.lstVariograms.Name = "lstVariograms";
            this.lstVariograms.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstVariograms_ItemCheck);
            this.lstVariograms.SelectedIndexChanged += new System.EventHandler(this.lstVariograms_SelectedIndexChanged);
            //
            // FrmVariogram
            //
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpDetail);
            this.Controls.Add(this.grpVariograms);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmVariogram";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmVariogram_Closing);
            this.Load += new System.EventHandler(this.FrmVariogram_Load);
            this.panel1.ResumeLayout(false);
            this.grpDetail.ResumeLayout(false);
            this.grpDetail.PerformLayout();
            this.grpVariograms.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Preenche os campos do parâmetro do variograma com os valores
        /// padrão na lista.
        /// </summary>
        /// <param name="Index">posição do variograma na lista</param>
        private void SetDefaultSettings(int Index)
        {
            try
            {
                // Raised first so the TextChanged and SelectedIndexChanged events fired by the
                // assignments below only clear modified instead of marking the item as edited.
                IsLoad = true;
                this.txtAngleOne.Text = ((Variogram)CloneVariograms[Index]).AngleOne.ToString();
                this.txtAngleTwo.Text = ((Variogram)CloneVariograms[Index]).AngleTwo.ToString();
                this.txtCParameter.Text = ((Variogram)CloneVariograms[Index]).CParameter.ToString();
                this.txtMaxHorizontalRanger.Text = ((Variogram)
                CloneVariograms[Index]).MaxHorizontalRange.ToString();
                this.txtMinHorizontalRanger.Text = (
                ((Variogram)CloneVariograms[Index]).MinHorizontalRange.ToString());
                this.txtVerticalRange.Text = ((Variogram)CloneVariograms[Index]).VerticalRange.ToString();
                // Picks the combo entry from Variograms at the list's selected index, not from
                // Index; the two agree in both callers, Load and
                // lstVariograms_SelectedIndexChanged, because the selection has already moved.
                this.SetSemivariogramsModel();
                // Lowered only after the model is set, so edits made by the user from here on
                // count as modifications.
                IsLoad = false;
            }
            catch
            {
            }
        }

        #region Auxiliar methods
        /// <summary>
        /// Aplica as modificações feitas para todas as configurações ok.
        /// </summary>
        /// <returns>True when the values were applied</returns>
        private bool Apply()
        {
            try
            {
                // Validation runs before anything is written; a failed check has already shown its
                // warning and focused the field, and Apply returns false.
                if (this.VerifyVariogramsValues())
                {
                    // ValidateVariogramUse leaves LastSelectedIndex out of its duplicate search,
                    // so it must name the item being saved here.
                    this.LastSelectedIndex = this.lstVariograms.SelectedIndex;
                    if (this.UpdateValues(this.lstVariograms.SelectedIndex))
                    {
                        // Reassigns only this field; the caller's list object is not replaced,
                        // though its Variogram objects are the ones UpdateValues has just changed.
                        this.Variograms = CloneVariograms;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached on a failed check, on false from UpdateValues or on a swallowed exception;
            // btnOk_Click then leaves the edit flags set.
            return false;
        }

        /// <summary>
        /// Verifica se os valores inseridos(parametros do variograma) estão válidos.
        /// </summary>
        /// <returns>True->está ok falso->caso contrário</returns>
        private bool VerifyVariogramsValues()
        {
            double maxRange, minRange;
            // Fields are checked for empty text in a fixed order, and the first empty one gets its
            // own warning key and the focus. Only the two horizontal ranges are parsed here; the
            // angles, C parameter and vertical range are parsed later by UpdateValues, which
            // reports text that is not a number as outOfRange.
            if (this.txtAngleOne.Text.Equals(""))
            {
                ShowMessage.Warning("AngleOneNotFilled");
                txtAngleOne.Focus();
                return false;
            }
            else if (this.txtAngleTwo.Text.Equals(""))
            {
                ShowMessage.Warning("AngleTwoNotFilled");
                txtAngleTwo.Focus();
                return false; ;
            }
            else if (this.txtCParameter.Text.Equals(""))
            {
                ShowMessage.Warning("CParameterNotFilled");
                txtCParameter.Focus();
                return false; ;
            }
            else if (this.txtMaxHorizontalRanger.Text.Equals(""))
            {
                ShowMessage.Warning("MaxHorizontalRangerNotFilled");
                txtMaxHorizontalRanger.Focus();
                return false; ;
            }
            else if (this.txtMinHorizontalRanger.Text.Equals(""))
            {
                ShowMessage.Warning("MinHorizontalRangerNotFilled");
                txtMinHorizontalRanger.Focus();
                return false; ;
            }
            else if (this.txtVerticalRange.Text.Equals(""))
            {

                ShowMessage.Warning("VerticalRangeNotFilled");
                txtVerticalRange.Focus();
                return false; ;
            }

            else if (this.txtAngleOne.Text.Equals(""))
            {
                ShowMessage.Warning("invalidDay");
                txtAngleTwo.Focus();
                return false; ;
            }
            else if (this.txtAngleTwo.Text.Equals(""))
            {
                ShowMessage.Warning("invalidDay");
                txtAngleTwo.Focus();
                return false; ;
            }
            else if (this.txtCParameter.Text.Equals(""))
            {
                ShowMessage.Warning("invalidDay");
                txtCParameter.Focus();
                return false; ;
            }
            else if (this.txtMaxHorizontalRanger.Text.Equals(""))
            {
                ShowMessage.Warning("invalidDay");
                txtMaxHorizontalRanger.Focus();
                return false; ;
            }
            else if (this.txtMinHorizontalRanger.Text.Equals(""))
            {
                ShowMessage.Warning("invalidDay");
                txtMinHorizontalRanger.Focus();
                return false; ;
            }
            else if (this.txtVerticalRange.Text.Equals(""))
            {

                ShowMessage.Warning("invalidDay");
                txtVerticalRange.Focus();
                return false; ;
            }
            else if (!double.TryParse(txtMaxHorizontalRanger.Text, out maxRange) ||
             !double.TryParse(txtMinHorizontalRanger.Text, out minRange))
            {
                // Reached when either range does not parse as a number in the current culture's
                // format; focus goes to the max field even when only the min field is bad.
                ShowMessage.Warning("outOfRange");
                txtMaxHorizontalRanger.Focus();
                return false;
            }
            else if (maxRange < minRange)
            {
                // Equal ranges pass. For example, max 100 with min 250 is rejected and the focus
                // goes to the max field, while max 100 with min 100 is accepted.
                ShowMessage.Warning("ValidateMinAndMaxValue");
                txtMaxHorizontalRanger.Focus();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Atualiza os dados da lista de acordo com as modificações
        /// feitas.
        /// </summary>
        /// <param name="index">posição do item na lista</param>
        private bool UpdateValues(int index)
        {
            try
            {
                // A negative index means nothing is selected; the method then writes nothing and
                // returns true.
                if (index >= 0)
                {
                    //caso seja válido modifica o objeto variogram escolhido
                    if (this.ValidateVariogramUse(GetVariogramModel(),
                        lstVariograms.GetItemChecked(index)))
                    {
                        ((Variogram)CloneVariograms[index]).AngleOne =
                                                float.Parse(this.txtAngleOne.Text); ;
                        ((Variogram)CloneVariograms[index]).AngleTwo =
                                                float.Parse(this.txtAngleTwo.Text);
                        ((Variogram)CloneVariograms[index]).CParameter =
                                                float.Parse(this.txtCParameter.Text);
                        ((Variogram)CloneVariograms[index]).MaxHorizontalRange =
                                                float.Parse(this.txtMaxHorizontalRanger.Text);
                        ((Variogram)CloneVariograms[index]).MinHorizontalRange =
                                                float.Parse(this.txtMinHorizontalRanger.Text);
                        ((Variogram)CloneVariograms[index]).UseVariogram =
                             lstVariograms.GetItemChecked(index);
                        ((Variogram)CloneVariograms[index]).VerticalRange =
                                                float.Parse(this.txtVerticalRange.Text);


                        ((Variogram)CloneVariograms[index]).VariogramModel =
                                                this.GetVariogramModel();
                    }
                    else //caso não seja válido retira o check do item da lista
                    {
                        // Unchecking raises ItemCheck, which sets GeneralModified while IsLoad is
                        // false; no field of the item is written, and the method still returns
                        // true.
                        lstVariograms.SetItemChecked(index, false);
                    }
                    // Cleared on both branches, after any ItemCheck that the uncheck raised, so
                    // the item counts as saved.
                    modified = false;
                }
            }
            catch (Exception)
            {
                // float.Parse throws on text that is not a number, and the properties assigned
                // before the failing field keep their new values. For example, with the C
                // parameter text "x", AngleOne and AngleTwo are already written. Returning false
                // makes Apply fail.
                ShowMessage.Warning("outOfRange");
                return false;
            }
            return true;
        }
        /// <summary> 
        /// Retorna a validade de um variograma a ser checked na lista Variogram
        ///checa se esse variograma ja foi utilizado
        ///return boolean com true se válido
        /// </summary>
        private bool ValidateVariogramUse(Variogram.VariogramModels model, bool ToUse)
        {
            // With ToUse false, any model is accepted. With ToUse true, every other in-use item
            // with the same model raises its own warning, so two conflicts show two warnings. For
            // example, if item 0 is a Spherical in use and item 2 is checked as Spherical, the
            // result is false and UpdateValues unchecks item 2.
            bool valid = true;
            if (ToUse)
            {
                for (int i = 0; i < Variograms.Count; i++)
                {
                    if (((Variogram)Variograms[i]).VariogramModel == model)
                        if (i != this.LastSelectedIndex)
                            if (((Variogram)Variograms[i]).UseVariogram == true)
                            {
                                ShowMessage.Warning("VariogramModelAlreadyUsed");
                                valid = false;
                            }
                }
            }
            return valid;
        }
        /// <summary>
        /// Seta o tipo de semivariograma do variograma em questão.
        /// </summary>
        private void SetSemivariogramsModel()
        {
            // Maps the model to a combo position in the order GetVariogramModel reads back,
            // Spherical 0 through HoleEffect 4; a model outside these five leaves the combo as it
            // was.
            Variogram.VariogramModels semivariogram =
                ((Variogram)Variograms[lstVariograms.SelectedIndex]).VariogramModel;
            if (semivariogram == Variogram.VariogramModels.Spherical)
                this.cmbModel.SelectedIndex = 0;
            if (semivariogram == Variogram.VariogramModels.Exponential)
                this.cmbModel.SelectedIndex = 1;
            if (semivariogram == Variogram.VariogramModels.Gaussian)
                this.cmbModel.SelectedIndex = 2;
            if (semivariogram == Variogram.VariogramModels.Power)
                this.cmbModel.SelectedIndex = 3;
            if (semivariogram == Variogram.VariogramModels.HoleEffect)
                this.cmbModel.SelectedIndex = 4;
        }

        private Variogram.VariogramModels GetVariogramModel()
        {
            Variogram.VariogramModels semivariogramModel;
            // Mirrors SetSemivariogramsModel; any index other than 0 to 3, including -1 when
            // nothing is chosen, yields HoleEffect.
            if (cmbModel.SelectedIndex == 0)
            {
                semivariogramModel = Variogram.VariogramModels.Spherical;
            }
            else if (cmbModel.SelectedIndex == 1)
            {
                semivariogramModel = Variogram.VariogramModels.Exponential;
            }
            else if (cmbModel.SelectedIndex == 2)
            {
                semivariogramModel = Variogram.VariogramModels.Gaussian;
            }
            else if (cmbModel.SelectedIndex == 3)
            {
                semivariogramModel = Variogram.VariogramModels.Power;
            }
            else
            {
                semivariogramModel = Variogram.VariogramModels.HoleEffect;
            }
            return semivariogramModel;
        }

        #endregion
        /// <summary>
        /// Aplica as modificações feitas para todas as propriedades
        /// do item (Variograms) da lista. Atualiza na lista.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // btnOk has no DialogResult, so this handler alone decides what OK does. Clearing
            // GeneralModified after a successful apply keeps a later close from asking to save
            // again.
            if (this.Apply())
            {
                modified = false;
                GeneralModified = false;
            }
        }



        private void FrmVariogram_Load(object sender, EventArgs e)
        {
            try
            {
                // IsLoad is still true from its initializer, so the ItemCheck events raised while
                // items are checked below do not mark edits.
                lstVariograms.Items.Clear();
                for (int i = 0; i < this.Variograms.Count; i++)
                {
                    lstVariograms.Items.Add("Variogram" + i.ToString());
                    lstVariograms.SetItemChecked(i, ((Variogram)Variograms[i]).UseVariogram);
                }
                IsLoad = true;
                this.CurrentIndex = 0;
                this.LastSelectedIndex = 0;
                // Setting the selection raises lstVariograms_SelectedIndexChanged, which does
                // nothing here because IsLoad is true and both indexes are 0; SetDefaultSettings
                // then fills the fields and clears IsLoad. With an empty list this assignment
                // throws ArgumentOutOfRangeException, which the catch reports.
                lstVariograms.SelectedIndex = 0;
                this.SetDefaultSettings(lstVariograms.SelectedIndex);
                this.modified = false;
            }
            catch (Exception ex)
            {
                GALMETRA.Interpolation.Internacionalization.ShowMessage.ErrorMessage(ex.Message, ex);
            }
        }

        private void lstVariograms_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shifts the old selection into LastSelectedIndex before reading the new one. For
            // example, editing item 0 and then clicking item 1 gives Last 0 and Current 1: the
            // edits are checked and written to item 0, then item 1 is shown.
            this.LastSelectedIndex = CurrentIndex;
            this.CurrentIndex = lstVariograms.SelectedIndex;
            if ((!IsLoad && LastSelectedIndex != CurrentIndex) || modified)
            {
                if (modified)
                {
                    // If the check fails, its warning is shown, but SetDefaultSettings below still
                    // overwrites the text boxes with the newly selected item, so those edits are
                    // not kept.
                    if (this.VerifyVariogramsValues())
                    {
                        UpdateValues(LastSelectedIndex);
                    }
                }
                this.SetDefaultSettings(CurrentIndex);
            }

        }

        /// <summary>
        /// Shared by all six text boxes and by the model combo's SelectedIndexChanged.
        /// </summary>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            if (IsLoad)
            {
                modified = false;
                return;
            }
            modified = true;
            GeneralModified = true;
        }

        private void FrmVariogram_Closing(object sender, CancelEventArgs e)
        {
            if (GeneralModified)
            {
                // Yes applies and closes even when Apply fails, and Cancel keeps the dialog open.
                // Any other answer closes without Apply, though values written to the shared
                // Variogram objects on earlier item switches remain. btnCancel's DialogResult
                // closes the form through this handler too.
                DialogResult result = ShowMessage.Question("VariogramSaveShowMessage");

                if (result == DialogResult.Yes)
                {
                    this.Apply();
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// ItemCheck fires before the check state changes; UpdateValues reads the state later with
        /// GetItemChecked, by which time it has changed.
        /// </summary>
        private void lstVariograms_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (IsLoad)
            {
                modified = false;
                return;
            }
            modified = true;
            GeneralModified = true;
        }
	}
}
