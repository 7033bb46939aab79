/*
 * Edits the properties of one template field: each control's event handler checks the input, hands
 * an accepted change to a FieldViewPresenter, and in most cases then invokes the project-refresh
 * delegate, and for name changes the tree-refresh delegate, so the host can save and redraw.
 * SetField stores the field and calls UpdateView, which copies every field property into the
 * controls while m_viewMode is Load and ends in Edit. Handlers that check the mode return early
 * during that copy. The presenter is created in OnLoad, so the control must have loaded before
 * SetField is called. Validation failures and list-setup problems clear the shared m_canClose
 * flag, which CanCloseView reports to the host.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GALMETRA.Common;

using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

using GALMETRA.DataManagement.Infrastructure.Library;
using static GALMETRA.DataManagement.Infrastructure.Library.UtilDisplayFormat;

using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.ListEditorModule;


namespace GALMETRA.DataManagement.TemplateManager
{
    public partial class FieldView: UserControl, IFieldView, ICanCloseView
    {

        /// <summary>
        /// Optional callback set through RefreshDelegate. It is invoked with ?. after an alias or
        /// field-name change so the tree can show the new text; a null value simply skips the
        /// refresh.
        /// </summary>
        private RefreshTreeView m_refreshDelegate;
        /// <summary>
        /// Optional callback set through RefreshProjectNeeded. It is invoked after most accepted
        /// changes so the host knows the project must be saved; a null value skips it.
        /// </summary>
        private RefreshProjectNeeded m_refreshProjectNeeded;
        /// <summary>
        /// Set a delegate that will be invoked when the treeview should 
        /// refresh itself after changes made in the view (like when the 
        /// name is changed).
        /// </summary>
        public RefreshTreeView RefreshDelegate { set { this.m_refreshDelegate = value; } }

        /// <summary>
        /// Set a delegate that will be invoked when the project that contains the field has changed 
        /// and need to be serialized before closing the application
        /// </summary>
        public RefreshProjectNeeded RefreshProjectNeeded { set { this.m_refreshProjectNeeded = value; } }

        /// <summary>
        /// The field being edited. It stays null until SetField runs, and handlers that write
        /// changes either check it for null or rely on a field already being loaded.
        /// </summary>
        GALMETRA.DataManagement.Data.Field m_field = null;
        /// <summary>
        /// The data-type entry last accepted for the field. UpdateView sets it from the field's
        /// type and size. ComboBoxDataType_SelectedIndexChanged compares each new choice against
        /// it, reverts to it when a change is refused or fails, and replaces it after a change
        /// succeeds.
        /// </summary>
        ZALNEVEXDataTypeMapping m_previousDataTypeSelection = null;
        /// <summary>
        /// Load while UpdateView or a programmatic revert runs, Edit otherwise. Handlers that test
        /// it return early, so values the code assigns to controls are not written back to the
        /// field.
        /// </summary>
        ViewMode m_viewMode;         // Used to block unnessessary events
        /// <summary>
        /// Assigned each time the Generic list editor is opened. CanCloseHostForm_FormClosing reads
        /// it while that dialog is up.
        /// </summary>
        GALMETRA.DataManagement.ListEditorModule.ListEditorView m_listEditor = null;  // Used to check if packages are able to close
        /// <summary>
        /// Created in OnLoad and null before then, so SetField, UpdateView and every handler that
        /// uses it need the control to have loaded.
        /// </summary>
        private FieldViewPresenter _presenter;

        /// <summary>
        /// Controls mode, should be set before updating the view
        /// </summary>
        public ViewMode ViewMode { get { return m_viewMode; } set { m_viewMode = value; } }
        /// <summary>
        /// Get the field showing here
        /// </summary>
        public GALMETRA.DataManagement.Data.Field Field { get { return m_field; } }

        /// <summary>
        /// Null when no list type is selected (index -1); otherwise the selected ListType item.
        /// </summary>
        public ListType? SelectedListType =>
            comboBoxListTypes.SelectedIndex >= 0 ? (ListType?)comboBoxListTypes.SelectedItem : null;

        /// <summary>
        /// Shared close flag. Validation and list handlers set it false when they put an error on
        /// the error provider and true when they clear one. CanCloseView returns it, so the handler
        /// that ran last decides.
        /// </summary>
        private bool m_canClose = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldView"/> class.
        /// </summary>
        public FieldView()
        {
            // Creates the designer controls and wires their event handlers. The presenter and the
            // combo contents are set up later, in OnLoad.
            this.InitializeComponent();
        }

        /// <summary>
        /// Activate a field (view all properties)
        /// </summary>
        public void SetField( Field field, ViewMode mode )
        {
            // Selecting the field that is already shown does not reload the controls, so edits in
            // progress are kept; only the visibility warning is refreshed.
            if( field.Equals( m_field ) )
            {
                this.toolStripStatusLabel.Visible = _presenter.ShowVisibilityWarningMessage();
                return;
            }
            this.m_field = field;
            this.m_viewMode = mode;

            UpdateView();
            // Focus lands in the alias box with its text selected, ready to be overwritten.
            this.textBoxAlias.Focus();
            this.textBoxAlias.SelectAll();
        }

        /// <summary>
        /// Applies the presenter's enable rules to each control. The show-all-types box is enabled
        /// only when the data type combo is enabled and its selected type is an ZALNEVEX basic type, so
        /// a field with a non-basic type cannot switch back to the short list.
        /// </summary>
        private void EnableDisableControls()
        {
            // Before SetField there is no field, so the controls keep their designer state.
            if ( m_field == null ) return;
            bool value = true; //start value so we can have different rules for different basicdatatypes

            if ( comboBoxDataType.SelectedItem != null )
            {
                value = (comboBoxDataType.SelectedItem as ZALNEVEXDataTypeMapping).IsZALNEVEXBasicType;
            }
            textBoxAlias.ReadOnly = !_presenter.EnableAlias();
            textBoxFieldName.ReadOnly = !_presenter.EnableFieldName();
            comboBoxDataType.Enabled = _presenter.EnableDataType();
            checkBoxShowAllDataTypes.Enabled = comboBoxDataType.Enabled && value;
            textBoxDefaultValue.ReadOnly = !_presenter.EnableDefaultValue();
            comboBoxUnitCategories.Enabled = _presenter.EnableUnitCategories();
            comboBoxUnits.Enabled = _presenter.EnableUnit();
            comboBoxFormat.ReadOnly = !_presenter.EnableDisplayFormat();
            checkBoxIdentityField.Enabled = _presenter.EnableIdentity();
            checkBoxNullable.Enabled = _presenter.EnableNullable();
            comboBoxListStyles.Enabled = _presenter.EnableListStyle();
            // Unlike the other controls, this one does not ask the presenter. It follows the same
            // rule as ComboBoxListStyles_SelectedIndexChanged, which also treats index 0 as None.
            comboBoxListTypes.Enabled = comboBoxListStyles.SelectedIndex > 0; //Enable Listttyoe combobox when ListStyle isn't None
            checkBoxHyperlink.Enabled = _presenter.EnableHyperlink();
        }

        #region ICanCloseView Members

        /// <summary>
        /// The host asks this before the view is closed. A field with a list style but no list
        /// triggers a yes/no prompt. No keeps the view open. Yes resets the list style to None,
        /// which runs ComboBoxListStyles_SelectedIndexChanged; that handler clears the list type
        /// and sets m_canClose back to true before the flag is returned.
        /// </summary>
        public bool CanCloseView()
        {
            
            if (m_field != null && m_field.ListStyle != ListStyle.None)
            {
                if (m_field.ListId == null)
                {
                    if (Messaging.ShowYesNoMessage(GALMETRA.DataManagement.TemplateManager.Properties.Resources.ListNotSelected, false) ==
                        System.Windows.Forms.DialogResult.No)
                    {
                        return false;
                    }

                    // The list-style items are in ListStyle enum order, so an enum value doubles
                    // as a combo index. The handlers rely on the same match when they cast the
                    // index back to ListStyle.
                    this.comboBoxListStyles.SelectedIndex = Convert.ToInt16(ListStyle.None);
                }
            }

            // In every other case the answer is whatever the last validation or list handler left
            // in the flag.
            return m_canClose;
        }

        #endregion

        /// <summary>
        /// Builds and wires the presenter before base.OnLoad raises Load, so code handling that
        /// event already finds a presenter. It then fills the combos: the short data-type list, the
        /// unit categories shown by Name, and the list types the template service supports. Any
        /// failure is logged and shown, and the combos keep whatever was filled up to that point.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            try
            {
                _presenter = new FieldViewPresenter();
                _presenter.View = this;
                _presenter.ProjectService = CoreServices.Data.Projects;
                _presenter.TemplateService = BaseServices.TemplateService;
                // Called only after View and both services are assigned, so the presenter sees a
                // complete setup.
                _presenter.OnViewReady();
                base.OnLoad( e );

                //Add data types to list
                this.comboBoxDataType.Items.Clear();
                // The short list is the default. UpdateView swaps in the full list for a field
                // whose type is not a basic type.
                foreach( var item in ZALNEVEXDataTypeMappings.ShortList )
                {
                    this.comboBoxDataType.Items.Add( item ); //Limit available datatypes to the ZALNEVEX basic classes  
                }
                this.comboBoxDataType.DisplayMember = ZALNEVEXDataTypeMappings.DisplayMember;

                //Add unit categories to list
                this.comboBoxUnitCategories.DataSource = UnitManager.GetUnitCategoryList(true);
                this.comboBoxUnitCategories.DisplayMember = "Name";

                // List types are added as enum values. ButtonOpenListEditor_Click compares their
                // position in the combo with ListType values by index.
                foreach (ListType type in BaseServices.TemplateService.GetSupportedListTypes())
                {
                    comboBoxListTypes.Items.Add(type);
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Runs when the list editor dialog tries to close. Cancelling the close keeps the dialog
        /// open until the editor reports that it can close.
        /// </summary>
        private void CanCloseHostForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            try
            {
                e.Cancel = !m_listEditor.CanCloseView();
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Opens the list editor as a modal dialog for the current field. Afterwards it brings the
        /// list label, the list style and the list assignment in line with what the editor left on
        /// the field.
        /// </summary>
        private void ButtonOpenListEditor_Click( object sender, EventArgs e )
        {
            try
            {
                if( Field == null )
                {
                    return;
                }

                // Captured before the dialog opens so that a list change made inside the editor
                // can be detected afterwards.
                int? listId = m_field.ListId;

                using( Form frm = new Form() )
                {
                    // The editor opens only when the list-type index equals the numeric value of
                    // ListType.Generic, which relies on the supported types having been added in
                    // enum order. For any other type the click does nothing.
                    if ( comboBoxListTypes.SelectedIndex == Convert.ToInt16(ListType.Generic))
                    {
                        m_listEditor = new GALMETRA.DataManagement.ListEditorModule.ListEditorView(BaseServices.Lists,
                            BaseServices.TemplateService);
                        m_listEditor.SetValuesForSelectedField( Field );
                        m_listEditor.Dock = DockStyle.Fill;
                        frm.Controls.Add( m_listEditor );
                        frm.Text = GALMETRA.DataManagement.TemplateManager.Properties.Resources.ListEditor;
                        frm.ShowIcon = false;
                        frm.Size = new Size( 600, 400 );
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.ShowInTaskbar = false;
                        // Hooking FormClosing lets the editor veto the close, and the handler is
                        // unhooked once ShowDialog returns. The using block then disposes the form
                        // together with the editor inside it.
                        frm.FormClosing += new FormClosingEventHandler( CanCloseHostForm_FormClosing );
                        frm.ShowDialog();
                        frm.FormClosing -= new FormClosingEventHandler( CanCloseHostForm_FormClosing );

                        UpdateListLabel();

                        // With no list chosen, index 0 sets the style back to None. That raises
                        // ComboBoxListStyles_SelectedIndexChanged, which runs its own checks and
                        // presenter update.
                        if( m_field.ListId == null )
                        {
                            this.comboBoxListStyles.SelectedIndex = 0;
                        }
                        // The style is stored directly on the field so the field matches the combo
                        // even when the style handler did not run.
                        m_field.ListStyle = (GALMETRA.DataManagement.Data.ListStyle)this.comboBoxListStyles.SelectedIndex;

                        // Example: the field held list 7 before the dialog and the editor left
                        // list 9, or it had no list and now has one. In either case the presenter
                        // records the new id, the project is marked as changed, and the
                        // missing-list error is cleared.
                        if(listId != m_field.ListId)
                        {
                            _presenter.UpdateFieldList(m_field.ListId);
                            this.m_refreshProjectNeeded?.Invoke();
                            errorProvider1.SetError(buttonOpenListEditor, String.Empty);
                            m_canClose = true;
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                // Reloads the controls from the field so they do not show a half-applied change.
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Runs on every list-style change, including those UpdateView makes. The enabling and
        /// label visibility are applied in every mode; the checks and the write-back run only
        /// outside Load.
        /// </summary>
        private void ComboBoxListStyles_SelectedIndexChanged( object sender, EventArgs e )
        {
            try
            {
                //Should always be active if ListStyle isn't None
                this.comboBoxListTypes.Enabled = (comboBoxListStyles.SelectedIndex != Convert.ToInt16(ListStyle.None));
                this.labelListName.Visible = comboBoxListTypes.Enabled;
                
                //Skip checks if in LoadView
                if (m_viewMode == ViewMode.Load)
                    return;
                
                // A style other than None needs a list type. Without one the combo is flagged and
                // closing is blocked until a type is picked.
                if (comboBoxListStyles.SelectedIndex != Convert.ToInt16(ListStyle.None))
                {
                    if (comboBoxListTypes.SelectedIndex == -1)
                    {
                        errorProvider1.SetError(comboBoxListTypes, Properties.Resources.selectAListType);
                        m_canClose = false;
                    }
                    else
                    {
                        errorProvider1.SetError(comboBoxListTypes, String.Empty);
                    }
                }
                else
                {
                    // Setting -1 raises ComboBoxListTypes_SelectedIndexChanged, which hides the
                    // editor button and returns.
                    comboBoxListTypes.SelectedIndex = -1; //Forcing Listtype to None because we've chosen not to use a List as template
                    errorProvider1.SetError(comboBoxListTypes, String.Empty);
                    m_canClose = true;
                }

                // Only a real change reaches the presenter, so selecting the same style again does
                // not mark the project as changed.
                if (m_field.ListStyle != (ListStyle)comboBoxListStyles.SelectedIndex)
                {
                    _presenter.UpdateFieldListStyle((ListStyle) comboBoxListStyles.SelectedIndex);
                    this.m_refreshProjectNeeded?.Invoke();
                }
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Shows or hides the list editor button and sets up the field's list for the chosen type.
        /// Only the soil branch's write-back checks for Load mode.
        /// </summary>
        private void ComboBoxListTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //Default action: hide the editor button
                buttonOpenListEditor.Visible = false;

                // An index of -1 means no type, as set when the style goes to None or no list
                // exists; the button stays hidden.
                if (comboBoxListTypes.SelectedIndex < 0)
                {
                    return;
                }

                ListType listT = (ListType)this.comboBoxListTypes.SelectedItem;
                switch (listT)
                {
                    case ListType.Generic:
                        // Switching to Generic drops through the presenter any list the field
                        // already had, so a list has to be picked in the editor.
                        if (m_field.ListId.HasValue)
                            _presenter.UpdateFieldList(null);
                        buttonOpenListEditor.Image = Properties.Resources.drop_down_list_edit_16;
                        buttonOpenListEditor.Visible = true;
                        buttonOpenListEditor.Enabled = true;
                        errorProvider1.SetError(comboBoxListTypes, String.Empty);
                        m_canClose = true;
                        errorProvider1.SetError(buttonOpenListEditor, String.Empty);
                        this.labelListName.Visible = true;
                        // While m_field.ListId has no value, the error on the button keeps
                        // m_canClose false. ButtonOpenListEditor_Click clears it once the editor
                        // assigns a list.
                        if (!m_field.ListId.HasValue)
                        {
                            m_canClose = false;
                            errorProvider1.SetError(buttonOpenListEditor, Properties.Resources.selectAGenericList);
                        }
                        break;
                    case ListType.Soil:
                        buttonOpenListEditor.Image = Properties.Resources.drop_down_list_brown_edit_16;
                        // The user does not choose a soil list. The field is pointed at whichever
                        // list the list service reports as active, and no editor button is shown.
                        int activeSoilListId = BaseServices.Lists.GetActiveSoilListId();
                        // Outside Load, the field is written only when its id differs from the
                        // active one. Reloading a field that is already on the active soil list
                        // therefore writes nothing.
                        if (m_viewMode != ViewMode.Load && activeSoilListId != m_field.ListId)
                        {
                            m_field.ListId = BaseServices.Lists.GetActiveSoilListId();
                            _presenter.UpdateFieldList(m_field.ListId);
                            m_refreshProjectNeeded?.Invoke();
                        }

                        this.labelListName.Visible = false;
                        errorProvider1.SetError(comboBoxListTypes, String.Empty);
                        errorProvider1.SetError(buttonOpenListEditor, String.Empty);
                        m_canClose = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Rebinds the unit combo to the units of the chosen category. There is no Load check here,
        /// so when UpdateView selects a category the units are repopulated before the unit itself
        /// is selected.
        /// </summary>
        private void ComboBoxUnitCategories_SelectedIndexChanged( object sender, EventArgs e )
        {
            try
            {
                //Make sure that it is a user selection
                if( comboBoxUnitCategories.SelectedIndex < 0 )
                {
                    return;
                }

                UnitCategory category = comboBoxUnitCategories.SelectedItem as UnitCategory;
                if( category == null )
                {
                    // An item that is not a UnitCategory is reported through the
                    // ArgumentNullException branch, which shows the message without logging it.
                    throw new ArgumentNullException( Properties.Resources.InvalidSelectedUnitCategory );
                }

                // A category with an id above zero has its units bound. Any other id empties the
                // unit list and its text.
                if( category.CategoryId > 0 )
                {
                    // Rebinding can move the unit selection. That raises
                    // ComboBoxUnits_SelectedIndexChanged, which outside Load stores the newly
                    // selected unit on the field.
                    comboBoxUnits.DataSource = category.GetUnitsWithoutNullValues(true);
                    comboBoxUnits.DisplayMember = "Name";
                }
                else
                {
                    comboBoxUnits.DataSource = null;
                    comboBoxUnits.Items.Clear();
                    comboBoxUnits.Text = "";
                }
            }
            catch( ArgumentNullException ane )
            {
                UpdateView();
                Messaging.ShowErrorMessage( ane );
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Writes the chosen unit to the field through the presenter. It sends -1 when no unit is
        /// selected, for example after a category without units has emptied the list.
        /// </summary>
        private void ComboBoxUnits_SelectedIndexChanged( object sender, EventArgs e )
        {
            try
            {
                if( m_field == null || m_viewMode == ViewMode.Load )
                {
                    return;
                }

                int newId = -1;
                if( comboBoxUnits.SelectedIndex >= 0 )
                {
                    // No ValueMember is set, so SelectedValue is the bound IUnitItem itself and
                    // its UnitId can be read directly.
                    IUnitItem item = comboBoxUnits.SelectedValue as IUnitItem;
                    newId = item.UnitId;
                }
                _presenter.UpdateFieldUnit( newId, false );
                this.m_refreshProjectNeeded?.Invoke();
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Checks the default value against the selected type before focus can leave the box; a
        /// failure cancels the event so focus stays. The check is skipped in Load mode or when no
        /// type is selected.
        /// </summary>
        private void TextBoxDefaultValue_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_viewMode == ViewMode.Load || comboBoxDataType.SelectedIndex < 0 )
                {
                    return;
                }

                // The error and the close flag are reset first, so a corrected value clears an
                // earlier failure.
                errorProvider1.SetError( textBoxDefaultValue, string.Empty );
                m_canClose = true;

                ZALNEVEXDataTypeMapping type = (ZALNEVEXDataTypeMapping)comboBoxDataType.SelectedItem;
                string errorMessage = string.Empty;

                // Both the DataType and the Size of the selected entry go to the presenter,
                // together with the raw text.
                if( !_presenter.ValidDefaultValue( type.DataType, type.Size, textBoxDefaultValue.Text, out errorMessage ) )
                {
                    errorProvider1.SetError( textBoxDefaultValue, errorMessage );
                    textBoxDefaultValue.SelectAll();
                    m_canClose = false;
                    e.Cancel = true;
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs only after validation has passed. It writes the text through the presenter when it
        /// differs from the stored value, and a null stored value always counts as different.
        /// </summary>
        private void TextBoxDefaultValue_Validated( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_field == null || m_viewMode == ViewMode.Load )
                {
                    return;
                }

                if( m_field.DefaultValue == null || !m_field.DefaultValue.Equals( textBoxDefaultValue.Text, StringComparison.CurrentCulture ) )
                {
                    _presenter.UpdateFieldDefaultValue( textBoxDefaultValue.Text );
                    this.m_refreshProjectNeeded?.Invoke();
                }
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Applies a data-type change chosen in the combo, reverting to m_previousDataTypeSelection
        /// when the change is refused or fails. Every revert sets SelectedItem and so re-enters
        /// this handler, where the same-type check below ends the call at once.
        /// </summary>
        private void ComboBoxDataType_SelectedIndexChanged( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            // Read before the try so the catch blocks can name the attempted type in their
            // messages.
            ZALNEVEXDataTypeMapping tempType = (ZALNEVEXDataTypeMapping)this.comboBoxDataType.SelectedItem;
            try
            {
                if( m_field == null ||
                    m_viewMode == ViewMode.Load ||
                    comboBoxDataType.SelectedIndex < 0 )
                {
                    return;
                }

                // The same DataType and Size as the last accepted entry means nothing has changed.
                // This check also stops the re-entry that a revert causes.
                if( tempType.DataType == m_previousDataTypeSelection.DataType &&
                    tempType.Size == m_previousDataTypeSelection.Size )
                {
                    return;
                }

                // A required field keeps its type: the user is told, and the combo is set back.
                if( m_field.Required )
                {
                    Messaging.ShowInformationMessage( GALMETRA.DataManagement.TemplateManager.Properties.Resources.CannotChangeDataTypeOfRequiredField );
                    this.comboBoxDataType.SelectedItem = m_previousDataTypeSelection;
                    return;
                }

                // A string entry with a negative size asks for a size. Example: entering 50 sends
                // String with size 50 to the presenter, and a new small-string entry is inserted
                // at the top of the list and selected. That entry is already the baseline, so the
                // re-entry it causes returns early.
                if( tempType.DataType == DataType.String && tempType.Size < 0 )
                {
                    using( NewStringSizeForm frm = new NewStringSizeForm() )
                    {
                        frm.Value = m_previousDataTypeSelection.Size;
                        if( frm.ShowDialog() == DialogResult.OK )
                        {
                            _presenter.UpdateFieldDataType( tempType.DataType, frm.Value );

                            //Create new smallstring column for combobox
                            m_previousDataTypeSelection = ZALNEVEXDataTypeMappings.CreateSmallStringZALNEVEXType( frm.Value );
                            comboBoxDataType.Items.Insert( 0, m_previousDataTypeSelection );
                            comboBoxDataType.SelectedItem = m_previousDataTypeSelection;
                        }
                        else
                        {
                            comboBoxDataType.SelectedItem = m_previousDataTypeSelection;
                            return;
                        }
                    }
                }
                else
                {
                    // Any other entry is applied with the size it carries.
                    _presenter.UpdateFieldDataType( tempType.DataType, tempType.Size );
                }
                // The enable rules may depend on the new type, so they are applied again.
                this.EnableDisableControls();

                // Date and time types get the presenter's default display formats; every other
                // type leaves the format list empty.
                if( tempType.DataType.IsDateAndOrTime() )
                {
                    comboBoxFormat.DataSource = _presenter.GetDefaultFormats();
                }
                else
                {
                    comboBoxFormat.DataSource = null;
                }
                // Becomes the baseline for the next change and for any revert.
                this.m_previousDataTypeSelection = (ZALNEVEXDataTypeMapping)comboBoxDataType.SelectedItem;
                this.m_refreshProjectNeeded?.Invoke();
            }
            catch( SqlException se )
            {
                // A database error is treated as the stored data not fitting the new type. The
                // combo is reverted, and the message names the field alias and both types.
                comboBoxDataType.SelectedItem = m_previousDataTypeSelection;
                Messaging.ShowInformationMessage(
                    String.Format( GALMETRA.DataManagement.TemplateManager.Properties.Resources.IncompatibleDataTypes, m_field.Alias, m_previousDataTypeSelection.ToString(), tempType.ToString() )
                    , se );
            }
            catch( Exception ex )
            {
                comboBoxDataType.SelectedItem = m_previousDataTypeSelection;
                Messaging.ShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Datatype is only for visual purpose no custom data should be accepted
        /// </summary>
        private void ComboBoxDataType_KeyPress( object sender, KeyPressEventArgs e )
        {
            try
            {
                if( this.comboBoxDataType.DropDownStyle == ComboBoxStyle.DropDown )
                {
                    e.Handled = true;
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Switches the data-type combo between the short and the full list. AutoCheck is off, so
        /// the checkbox's Checked state changes only here and in UpdateView. Load mode is held
        /// while the list is rebuilt so the selection changes do not write a data type, and it also
        /// stops a second click from running while one is in progress.
        /// </summary>
        private void CheckBoxShowAllDataTypes_Click( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( this.ViewMode == ViewMode.Load ) return;

                this.ViewMode = ViewMode.Load;

                if( checkBoxShowAllDataTypes.Checked == false )
                {
                    this.comboBoxDataType.Items.Clear();
                    foreach( var item in ZALNEVEXDataTypeMappings.FullList )
                    {
                        this.comboBoxDataType.Items.Add( item );
                    }

                    // Selecting the baseline again keeps the field's current type shown after the
                    // list has been rebuilt.
                    this.comboBoxDataType.SelectedItem = this.m_previousDataTypeSelection;
                    this.checkBoxShowAllDataTypes.Checked = true;
                }
                else if( comboBoxDataType.SelectedIndex >= 0 )
                {
                    ZALNEVEXDataTypeMapping newType = (ZALNEVEXDataTypeMapping)this.comboBoxDataType.SelectedItem;

                    // Only basic types are in the short list. A non-basic type therefore keeps the
                    // full list, and the user is told why.
                    if( newType.IsZALNEVEXBasicType )
                    {
                        this.comboBoxDataType.Items.Clear();
                        foreach( var item in ZALNEVEXDataTypeMappings.ShortList )
                        {
                            this.comboBoxDataType.Items.Add( item );//Limit available datatypes to the ZALNEVEX basic classes                  
                        }
                        this.comboBoxDataType.SelectedItem = this.m_previousDataTypeSelection;
                        this.checkBoxShowAllDataTypes.Checked = false;
                    }
                    else
                    {
                        Messaging.ShowInformationMessage( string.Format( Properties.Resources.CannotChangeToShortList, newType.LocalizedDataTypeName, textBoxAlias.Text ) );
                        this.checkBoxShowAllDataTypes.Checked = true;
                    }
                }

                // An exception skips this line, but the UpdateView called in the catch ends by
                // setting Edit.
                this.ViewMode = ViewMode.Edit;
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves a changed alias through the presenter once validation has passed. The title is
        /// rebuilt from m_field.Alias after the update, and both the tree and the project are
        /// refreshed.
        /// </summary>
        private void TextBoxAlias_Validated( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_field == null || m_viewMode == ViewMode.Load )
                {
                    return;
                }

                if( !m_field.Alias.Equals( textBoxAlias.Text, StringComparison.CurrentCulture ) )
                {
                    _presenter.UpdateFieldAlias( textBoxAlias.Text );
                    labelTitle.Text =  string.Format( Properties.Resources.ColumnNameProperties, m_field.Alias );
                    m_refreshDelegate?.Invoke();
                    this.m_refreshProjectNeeded?.Invoke();
                }
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unchanged alias text returns before m_canClose or the presenter are touched. A changed
        /// alias is checked by the presenter, and a failure keeps focus in the box.
        /// </summary>
        private void TextBoxAlias_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_viewMode == ViewMode.Load )
                {
                    return;
                }

                errorProvider1.SetError( textBoxAlias, string.Empty );

                if( m_field.Alias.Equals( textBoxAlias.Text, StringComparison.CurrentCulture ) )
                {
                    return;
                }
                m_canClose = true;
                string errorMessage = String.Empty;

                if( !_presenter.ValidDisplayName( textBoxAlias.Text, out errorMessage ) )
                {
                    errorProvider1.SetError( textBoxAlias, errorMessage );
                    textBoxAlias.SelectAll();
                    m_canClose = false;
                    e.Cancel = true;
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Unlike the alias, the field name is checked on every validation, changed or not, against
        /// the field's table.
        /// </summary>
        private void TextBoxFieldName_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_viewMode == ViewMode.Load )
                {
                    return;
                }
                errorProvider1.SetError( textBoxFieldName, string.Empty );

                m_canClose = true;
                string errorMessage = String.Empty;

                if( !_presenter.ValidFieldName( m_field.Table, textBoxFieldName.Text, out errorMessage ) )
                {
                    errorProvider1.SetError( textBoxFieldName, errorMessage );
                    textBoxFieldName.SelectAll();
                    m_canClose = false;
                    e.Cancel = true;
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Renames the column only after the user confirms in a dialog that shows the original and
        /// the new name; this handler never renames a required field. On an error it refreshes the
        /// tree and reloads the controls from the field.
        /// </summary>
        private void TextBoxFieldName_Validated( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                //Ask before update
                if( m_field == null || m_viewMode == ViewMode.Load || m_field.Required )
                {
                    return;
                }

                if( !m_field.Name.Equals( textBoxFieldName.Text, StringComparison.CurrentCulture ) )
                {
                    if( Messaging.ShowOkCancelMessage(
                        string.Format( GALMETRA.DataManagement.TemplateManager.Properties.Resources.ConfirmFieldNameChange, m_field.OriginalName, textBoxFieldName.Text ), false ) == DialogResult.OK )
                    {
                        _presenter.RenameField( textBoxFieldName.Text );
                        m_refreshDelegate?.Invoke();
                        m_refreshProjectNeeded?.Invoke();
                    }
                }
            }
            catch( Exception ex )
            {
                m_refreshDelegate?.Invoke();
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keys that NameRestriction rejects are dropped before they reach the text box.
        /// </summary>
        private void TextBoxFieldName_KeyPress( object sender, KeyPressEventArgs e )
        {
            try
            {
                if( !NameRestriction.ValidKeyPressed( e.KeyChar ) )
                {
                    e.Handled = true;
                }
            }
            catch( Exception ex )
            {
                Messaging.LogAndShowErrorMessage( ex );
            }
        }

        /// <summary>
        /// Hides the Type and Format columns of the format drop-down so that only the other columns
        /// show. The column keys come from FieldFormat property names read through expressions, so
        /// they follow a rename of those properties.
        /// </summary>
        private void ComboBoxFormat_InitializeLayout( object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                FieldFormat tempObj = new FieldFormat();
                string typePropName = ReflectionHelper.GetPropertyName( () => tempObj.Type );
                e.Layout.Bands[0].Columns[typePropName].Hidden = true;

                string formatPropName = ReflectionHelper.GetPropertyName( () => tempObj.Format );
                e.Layout.Bands[0].Columns[formatPropName].Hidden = true;

                //Set width for comboBox to column
                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            }
            catch( Exception ex )
            {
                Messaging.ShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The typed text is used as the format unless a row is selected; then that row's hidden
        /// Format value is stored instead of its displayed text. A null stored format always counts
        /// as a change.
        /// </summary>
        private void ComboBoxFormat_Validated( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_field == null || m_viewMode == ViewMode.Load )
                {
                    return;
                }
                string newFormat = comboBoxFormat.Text;
                if( comboBoxFormat.SelectedRow != null )
                {
                    newFormat = ( comboBoxFormat.SelectedRow.ListObject as FieldFormat ).Format;
                }

                if( m_field.DisplayFormat == null || !m_field.DisplayFormat.Equals( newFormat, StringComparison.CurrentCulture ) )
                {
                    _presenter.UpdateDisplayFormat( newFormat );
                    this.m_refreshProjectNeeded?.Invoke();
                }
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.ShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void CheckBoxIdentityField_CheckedChanged( object sender, EventArgs e )
        {
        }

        /// <summary>
        /// Sends the nullability to the presenter and applies the enable rules again. On failure
        /// the checkbox is set back to the field's value while Load is briefly set, so the revert
        /// does not trigger another update.
        /// </summary>
        private void CheckBoxNullable_CheckedChanged( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_viewMode != ViewMode.Load )
                {
                    _presenter.UpdateFieldNullable( checkBoxNullable.Checked );
                    this.m_refreshProjectNeeded?.Invoke();
                    EnableDisableControls();
                }
            }
            catch( Exception ex )
            {
                ViewMode oldValue = m_viewMode;
                m_viewMode = ViewMode.Load;
                checkBoxNullable.Checked = m_field.Nullable;
                m_viewMode = oldValue;
                Messaging.ShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores a changed description through the presenter; a null stored description counts as
        /// changed.
        /// </summary>
        private void TextBoxDescription_Validated( object sender, EventArgs e )
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if( m_field == null || m_viewMode == ViewMode.Load )
                {
                    return;
                }
                if( m_field.Description == null || !m_field.Description.Equals( textBoxDescription.Text, StringComparison.CurrentCulture ) )
                {
                    _presenter.UpdateFieldDescription( textBoxDescription.Text );
                }
            }
            catch( Exception ex )
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage( ex );
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Changes to the exposed and required flags are accepted only while the advanced template
        /// view setting is on. Otherwise their panel is hidden and any change is ignored.
        /// </summary>
        private void CheckBoxExposed_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (m_viewMode == ViewMode.Load || !OverrideSettings.ShowAdvancedTemplateView) return;

                _presenter.UpdateFieldExposedStatus(checkBoxExposed.Checked);
                this.m_refreshProjectNeeded?.Invoke();
            }
            catch (Exception ex)
            {
                UpdateView();
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Follows the same gating as the exposed flag and reloads the view when the presenter
        /// rejects the change.
        /// </summary>
        private void CheckBoxRequired_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (m_viewMode == ViewMode.Load || !OverrideSettings.ShowAdvancedTemplateView) return;

                _presenter.UpdateFieldRequiredStatus(checkBoxRequired.Checked);
                this.m_refreshProjectNeeded?.Invoke();
            }
            catch (Exception ex)
            {
                UpdateView();
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Hyperlink can be set only on string fields. Checking it on any other type shows a
        /// message and unchecks the box under Load, so the uncheck does nothing further. A failure
        /// restores the field's stored value in the same way.
        /// </summary>
        private void CheckBoxHyperLink_CheckedChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (m_viewMode != ViewMode.Load )
                {
                    if (checkBoxHyperlink.Checked && Field.DataType != DataType.String)
                    {
                        var tempMode = m_viewMode;
                        Messaging.ShowInformationMessage(GALMETRA.DataManagement.TemplateManager.Properties.Resources.InvalidHyperlinkDataType);
                        m_viewMode = ViewMode.Load;
                        this.checkBoxHyperlink.Checked = false;
                        m_viewMode = tempMode;
                        return;
                    }
                    _presenter.UpdateHyperlink(checkBoxHyperlink.Checked);
                    this.m_refreshProjectNeeded?.Invoke();
                    EnableDisableControls();
                }
            }
            catch (Exception ex)
            {
                var tempMode = m_viewMode;
                m_viewMode = ViewMode.Load;
                this.checkBoxHyperlink.Checked = m_field.Hyperlink;
                m_viewMode = tempMode;
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        ///<summary>
        ///Update the list label text with the name of the list assigned to the selected field
        ///</summary>
        private void UpdateListLabel()
        {
            // With a list id, the label shows that list's name from the list service; without one
            // it shows the no-list text.
            if (m_field.ListId != null)
            {
                var item = BaseServices.Lists.GetProjectList(m_field.ListId);
                this.labelListName.Text = string.Format( Properties.Resources.ListLabel, item.Name );
            }
            else
            {
                this.labelListName.Text = Properties.Resources.NoListAssigned;
            }
        }

        /// <summary>
        /// Copies every field property into the controls. Load is held throughout, so handlers that
        /// check the mode ignore these assignments. A few handlers have no such check, such as the
        /// unit-category and list-type ones, and they still run. Edit is restored at the end.
        /// </summary>
        private void UpdateView()
        {
            m_viewMode = ViewMode.Load; //To block events while updating the view

            //Update general stuff        
            this.labelTitle.Text = string.Format( Properties.Resources.ColumnNameProperties, m_field.Alias );
            this.textBoxFieldName.Text = m_field.Name;
            this.textBoxFieldName.MaxLength = NameRestriction.MaxSizeName;
            this.textBoxAlias.Text = m_field.Alias;
            this.textBoxAlias.MaxLength = NameRestriction.MaxSizeAliasName;
            this.textBoxDefaultValue.Text = m_field.DefaultValue;
            this.textBoxDescription.Text = m_field.Description;
            this.checkBoxIdentityField.Checked = m_field.Identity;

            // The key text comes from the presenter, and blank text hides the label.
            this.toolStripStatusLabelKey.Text = _presenter.GetFieldPartOfKeyText();
            this.toolStripStatusLabelKey.Visible = !string.IsNullOrWhiteSpace( this.toolStripStatusLabelKey.Text );

            //Update list stuff
            this.comboBoxListStyles.SelectedIndex = Convert.ToInt16(m_field.ListStyle);

            //Advanced template changes
            this.checkBoxExposed.Checked = m_field.Exposed;
            this.checkBoxRequired.Checked = m_field.Required;
            
            // The format list and text are set here for every type. The data-type handler limits
            // the list to date and time types only after a change.
            this.comboBoxFormat.DataSource = _presenter.GetDefaultFormats();
            comboBoxFormat.Text = _presenter.GetFieldDisplayFormat();

            this.checkBoxHyperlink.Checked = m_field.Hyperlink;

            // A style of None or a missing list id means no list type. A list id whose list no
            // longer exists is also cleared from the field.
            if( m_field.ListStyle == ListStyle.None || m_field.ListId == null)
            {
                comboBoxListTypes.SelectedIndex = -1;
            }
            else
            {
                ProjectList projectList = BaseServices.Lists.GetProjectList( m_field.ListId );
                if (projectList == null)
                {
                    comboBoxListTypes.SelectedIndex = -1;
                    m_field.ListId = null;
                }
                else
                {
                    // The list type is matched by value against the combo items, not by index.
                    foreach (ListType listType in comboBoxListTypes.Items)
                    {
                        if (listType == projectList.ListType)
                            comboBoxListTypes.SelectedItem = listType;
                    }
                }
            }

            UpdateListLabel();

            this.checkBoxNullable.Checked = m_field.Nullable;

            //DataType           
            if(!ZALNEVEXDataTypeMappings.IsZALNEVEXBasicType( m_field.DataType, m_field.Size ) )
            {
                // A type outside the basic set needs the full list with the show-all box checked;
                // basic types use the short list.
                this.comboBoxDataType.Items.Clear();
                foreach( var item in ZALNEVEXDataTypeMappings.FullList )
                {
                    this.comboBoxDataType.Items.Add( item );
                }

                this.checkBoxShowAllDataTypes.Checked = true;
            }
            else
            {
                this.comboBoxDataType.Items.Clear();
                foreach( var item in ZALNEVEXDataTypeMappings.ShortList )
                {
                    this.comboBoxDataType.Items.Add( item ); //Short list
                }

                this.checkBoxShowAllDataTypes.Checked = false;
            }

            // The entry for the stored type and size may be in neither list, such as a string with
            // a size not listed. It is then inserted at the top so it can be selected.
            ZALNEVEXDataTypeMapping dataTypeMapping = ZALNEVEXDataTypeMappings.GetZALNEVEXTypeMapping( m_field.DataType, m_field.Size );
            if( !comboBoxDataType.Items.Contains( dataTypeMapping ) )
            {
                this.comboBoxDataType.Items.Insert( 0, dataTypeMapping );
            }

            this.comboBoxDataType.DropDownStyle = ComboBoxStyle.DropDownList; //Make combobox read-only
            this.comboBoxDataType.SelectedItem = dataTypeMapping;
            // Sets the baseline for ComboBoxDataType_SelectedIndexChanged.
            this.m_previousDataTypeSelection = dataTypeMapping;

            //Units lists             
                   
            IUnitItem unitItem = UnitManager.GetUnitItem(m_field.UnitId);
            // A unit verification failure is reported, but loading continues with the item as it
            // stands. The category is selected first so its handler rebinds the unit list before
            // the unit is selected.
            if( unitItem != null )
            {
                try
                {
                    _presenter.VerifyUnit( ref unitItem );
                }
                catch( Exception ex )
                {
                    Messaging.LogAndShowErrorMessage( ex, GALMETRA.DataManagement.TemplateManager.Properties.Resources.InvalidUnit );
                }
                UnitCategory unitCategory = UnitManager.GetUnitCategory( unitItem.CategoryId );
                this.comboBoxUnitCategories.SelectedItem = unitCategory;
                this.comboBoxUnits.SelectedItem = unitItem;

            }
            else
            {
                // With no unit, the first category is selected and no unit is.
                this.comboBoxUnitCategories.SelectedIndex = 0;
                this.comboBoxUnits.SelectedIndex = -1;
            }
            

            this.toolStripStatusLabel.Visible = _presenter.ShowVisibilityWarningMessage();

            SetAdvancedTemplateViewMode();
            this.EnableDisableControls();

            m_viewMode = ViewMode.Edit;
        }

        /// <summary>
        /// When the advanced template view setting is on, shows the advanced panel and gives the
        /// table's last row style a height of 90; otherwise hides the panel and collapses that row
        /// to 0.
        /// </summary>
        private void SetAdvancedTemplateViewMode()
        {
            if (OverrideSettings.ShowAdvancedTemplateView) //show in advanced project mode only
            {
                panelAdvanced.Visible = true;
                tableLayoutPanel1.RowStyles[tableLayoutPanel1.RowCount - 1].Height = 90;
            }
            else
            {
                panelAdvanced.Visible = false;
                tableLayoutPanel1.RowStyles[tableLayoutPanel1.RowCount-1].Height = 0;
            }
        }

        #region IFieldView Members

        /// <summary>
        /// IFieldView member that forwards to the presenter, which takes the table as its first
        /// argument.
        /// </summary>
        public bool ValidateName( string value, Table table, out string errorMessage )
        {
            return _presenter.ValidFieldName( table, value, out errorMessage );
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed cleanup happens only when disposing, and the presenter may be null if the
            // control never loaded.
            if( disposing )
            {
                _presenter?.Dispose(); //This will unregister project events used in this class
                if( components != null ) components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
    }
}
