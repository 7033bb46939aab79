/*
 * Shows interpolation settings in a PropertyGrid and sends the user's choice back to the singleton
 * InterpolatorController. The method and settings read from the controller are cloned into one of
 * four per-method settings objects, and that object is wrapped in a 2D or 3D adapter chosen by the
 * dimension. When the method is switched in the grid, the shared bounds, value range, node counts
 * and log flag are copied from the object shown last into the new one. Tables keyed by property
 * name for read-only, visible and extra-description flags are stored on static PropertyGridAdapter
 * properties before a new adapter is built. UpdateSettings sends the method and its settings
 * object to the controller, tagged with this control's type, so the change events this control
 * listens to skip its own updates while changes from elsewhere reload everything.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using GALMETRA.Interpolation.Adapters;
using GALMETRA.Interpolation.Business;
using System.ComponentModel.Design;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Gui
{
    partial class InterpolatorSettingsControl : UserControl
    {

        #region Atributos
        /// <summary>
        /// The settings object last read from the controller, kept as read; the grid edits the
        /// per-method objects instead, and ReturnSettings sends this one back.
        /// </summary>
        public InterpolationSettings m_InterpolationSettings;
        /// <summary>
        /// The method the controller reported at the last read; m_CurrentInterpolationMethod starts
        /// from it and then follows the user's choice in the grid.
        /// </summary>
        private InterpolationMethods m_InterpolationMethod;
        /// <summary>
        /// The method whose adapter the grid shows; UpdateSettings uses it to pick which per-method
        /// object to send.
        /// </summary>
        private InterpolationMethods m_CurrentInterpolationMethod;
        private Dimension m_Dimension;
        /// <summary>
        /// One settings object per method, each starting from its defaults and replaced by a clone
        /// when the controller's settings are of that type, so edits to one method survive
        /// switching to another and back.
        /// </summary>
        KrigingInterpolationSettings m_KrigingInterpolationSettings = KrigingInterpolationSettings.GetDefaultInterpolationSettings();
        InverseDistanceInterpolationSettings m_InverseDistanceInterpolationSettings = InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
        NaturalNeighborInterpolationSettings m_NaturalNeighborInterpolationSettings = NaturalNeighborInterpolationSettings.getDefaultInterpolationSettings();
        BilinearInterpolationSettings m_BilinearInterpolationSettings = BilinearInterpolationSettings.getDefaultInterpolationSettings();

        /// <summary>
        /// Property name to Boolean, as cast in SetReadOnly; a null list passed in leaves this
        /// table unchanged.
        /// </summary>
        private Hashtable m_ReadOnlyAttributeList;
        /// <summary>
        /// Property name to visibility flag; it is handed unchanged to
        /// PropertyGridAdapter.VisibleProperties.
        /// </summary>
        private Hashtable m_VisibleAttributeList;
        /// <summary>
        /// Property name to String description, as cast in SetExtraDescription.
        /// </summary>
        private Hashtable m_DescriptionAttributeList;
        /// <summary>
        /// Holds the code of the method whose settings were last shown: 0 inverse distance, 1
        /// kriging, 2 natural neighbour, 3 bilinear. int.MaxValue means nothing has been shown since
        /// settings were last read, so the next adapter takes its shared bounds from the controller's settings.
        /// </summary>
        private int lastSettingType = int.MaxValue;
        #endregion

        #region Propriedades
        /// <summary>
        /// Shows or hides the whole panel around the apply button, not just the button.
        /// </summary>
        public Boolean ShowApplyButton
        {
            get
            {
                return this.panelButtons.Visible;
            }
            set
            {                
                this.panelButtons.Visible = value;
            }
        }
        #endregion

        /// <summary>
        /// Subscribes to the controller's change events before the grid exists, then builds the
        /// grid and loads the first settings.
        /// </summary>
        public InterpolatorSettingsControl()
        {
            // Any exception from subscribing, building or loading is caught and discarded, so the
            // control is still created, with whatever state was reached before the exception.
            try
            {
                //poe o controlador como ouvinte
                InterpolatorController.Instance.OnInterpolationMethodChanged += new InterpolatorController.InterpolationMethodChanged(Instance_OnInterpolationMethodChanged);
                InterpolatorController.Instance.OnInterpolationSettingsChanged += new InterpolatorController.InterpolationSettingsChanged(Instance_OnInterpolationSettingsChanged);
                //inicia o componente
                InitializeComponent();
                //pega os atributos pela primeira vez
                GetNewSettings();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Takes the settings, the method and the dimension in one step; the dimension decides
        /// later whether 2D or 3D adapters are built.
        /// </summary>
        private void GetSettingsFromController()
        {
            m_InterpolationSettings = InterpolatorController.Instance.GetInterpolationSettings();
            m_InterpolationMethod = InterpolatorController.Instance.GetInterpolationMethod();
            m_Dimension = InterpolatorController.Instance.InterpolatorType;
        }

        /// <summary>
        /// SetPropertyGrid builds an adapter before the attribute tables are stored, and the
        /// adapter is then built again afterwards. The second build finds lastSettingType already
        /// set by the first, so it copies the object's shared values onto itself and changes
        /// nothing.
        /// </summary>
        private void GetNewSettings()
        {
            GetSettingsFromController();
            SetPropertyGrid();
            SetVisible(m_VisibleAttributeList);
            SetReadOnly(m_ReadOnlyAttributeList);
            SetExtraDescription(m_DescriptionAttributeList);

            this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
            propertyGrid.ExpandAllGridItems();
        }

        /// <summary>
        /// Also runs on Load, where it re-clones from the stored m_InterpolationSettings without
        /// asking the controller again, and resets the shown method to the stored one.
        /// </summary>
        private void SetPropertyGrid()
        {
            //pega o metodo de interpolacao
            m_CurrentInterpolationMethod = m_InterpolationMethod;

            //pega o objeto de configuracao
            if (m_InterpolationSettings != null)
            {
                // A fresh load must take its shared bounds from the controller's settings, not
                // from whichever per-method object was shown before.
                lastSettingType = int.MaxValue;
                //salva uma copia do objeto que surgiu do controlador
                if (m_InterpolationSettings is KrigingInterpolationSettings)
                {
                    // Only the object whose type matches is replaced; the other three keep their
                    // defaults or earlier edits.
                    m_KrigingInterpolationSettings = (KrigingInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else if (m_InterpolationSettings is InverseDistanceInterpolationSettings)
                {
                    m_InverseDistanceInterpolationSettings = (InverseDistanceInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else if (m_InterpolationSettings is NaturalNeighborInterpolationSettings)
                {
                    m_NaturalNeighborInterpolationSettings = (NaturalNeighborInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else
                {
                    // Any settings type not matched above is cast to bilinear here.
                    m_BilinearInterpolationSettings = (BilinearInterpolationSettings)m_InterpolationSettings.Clone();
                }
            }
            else
            {
                // With no settings from the controller the grid falls back to kriging, and since
                // lastSettingType is not reset, the source of the shared values stays as it was.
                m_CurrentInterpolationMethod = InterpolationMethods.kriging;
            }


            this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
            propertyGrid.ExpandAllGridItems();
        }

        /// <summary>
        /// Copies only the fields common to all methods, leaving method-specific ones alone; when
        /// from and to are the same object nothing changes.
        /// </summary>
        private void CopyGeneralSettings(InterpolationSettings from, InterpolationSettings to)
        {
            to.MinValue = from.MinValue;
            to.MaxValue = from.MaxValue;
            to.MinX = from.MinX;
            to.MinY = from.MinY;
            to.MaxX = from.MaxX;
            to.MaxY = from.MaxY;
            to.XNodes = from.XNodes;
            to.YNodes = from.YNodes;
            to.UseLogInterpolation = from.UseLogInterpolation;
        }
        /// <summary>
        /// Builds the adapter for a method and records its code in lastSettingType, so the next
        /// call knows which object to take shared values from.
        /// </summary>
        private PropertyGridAdapter GetSelectPropertyGridAdapter(InterpolationMethods method)
        {
            // On the first call this is m_InterpolationSettings, or the kriging defaults when that is null.
            // CopyGeneralSettings reads from it without a check.
            InterpolationSettings from = null;
            // Example: with kriging shown (code 1) and MinX 10, XNodes 50 in its object, choosing
            // bilinear copies MinX 10 and XNodes 50 into the bilinear object before its adapter is
            // built and sets the code to 3.
            switch (lastSettingType)
            {
                case 0: from = m_InverseDistanceInterpolationSettings; break;
                case 1: from = m_KrigingInterpolationSettings; break;
                case 2: from = m_NaturalNeighborInterpolationSettings; break;
                case 3: from = m_BilinearInterpolationSettings; break;
                default: from = m_InterpolationSettings ?? m_KrigingInterpolationSettings; break;
            }

            // The bilinear method has its own adapter classes; the other three methods share
            // InterpolationSettings2DAdapter and InterpolationSettings3DAdapter, told apart by the
            // method argument.
            if (method == InterpolationMethods.bilinear)
            {
                CopyGeneralSettings(from, m_BilinearInterpolationSettings);
                lastSettingType = 3;
                if (m_Dimension == Dimension.TwoDimension)
                {
                    return new PropertyGridAdapter(new Adapters.BilinearInterpolationSettings2DAdapter(m_BilinearInterpolationSettings, method));
                }
                else 
                {
                    return new PropertyGridAdapter(new Adapters.BilinearInterpolationSettings3DAdapter(m_BilinearInterpolationSettings, method));
                }
            }
            else if (method == InterpolationMethods.inverseDistance)
            {
                CopyGeneralSettings(from, m_InverseDistanceInterpolationSettings);
                lastSettingType = 0;
                if (m_Dimension == Dimension.TwoDimension)
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings2DAdapter(m_InverseDistanceInterpolationSettings, method));
                }
                else 
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings3DAdapter(m_InverseDistanceInterpolationSettings, method));
                }
            }
            else if (method == InterpolationMethods.kriging)
            {
                CopyGeneralSettings(from, m_KrigingInterpolationSettings);
                lastSettingType = 1;
                if (m_Dimension == Dimension.TwoDimension)
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings2DAdapter(m_KrigingInterpolationSettings, method));
                }
                else 
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings3DAdapter(m_KrigingInterpolationSettings, method));
                }
            }
            else
            {
                CopyGeneralSettings(from, m_NaturalNeighborInterpolationSettings);
                lastSettingType = 2;
                if (m_Dimension == Dimension.TwoDimension)
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings2DAdapter(m_NaturalNeighborInterpolationSettings, method));
                }
                else 
                {
                    return new PropertyGridAdapter(new Adapters.InterpolationSettings3DAdapter(m_NaturalNeighborInterpolationSettings, method));
                }
            }
        }

        /// <summary>
        /// Any other dimension value than TwoDimension gets the 3D adapters in the builder below.
        /// </summary>
        private void Instance_OnInterpolationSettingsChanged(InterpolationSettings settings, Type callerType)
        {
            //pega os valores caso o chamador e esse controle forem diferente
            if (callerType.Equals(this.GetType()))
            {
                // UpdateSettings and ReturnSettings pass this type as caller, so the control does
                // not reload and reset itself from its own update; as the check compares types,
                // updates from another instance of this control are skipped too.
                return;
            }
            GetNewSettings();
        }

        /// <summary>
        /// As in the settings handler, a change raised by this control is skipped; any other method
        /// change reloads from the controller.
        /// </summary>
        private void Instance_OnInterpolationMethodChanged(InterpolationMethods method,Type callerType)
        {
            if (callerType.Equals(this.GetType()))
            {
                return;
            }
            GetNewSettings();
        }

        /// <summary>
        /// The constructor already loaded the grid, so this reapplies the stored settings once the
        /// control is loaded.
        /// </summary>
        private void InterpolatorSettingsControl_Load(object sender, EventArgs e)
        {
            // atualiza as configuracoes ao criar o controle
            SetPropertyGrid();
        }
        private void buttonApplySettings_Click(object sender, EventArgs e)
        {
            // atualiza as configuracoes no controlador
            UpdateSettings();
        }
        public delegate void PropertiesHaveChanged_Handler(object s, PropertyValueChangedEventArgs e);
        public event PropertiesHaveChanged_Handler PropertiesHaveChanged_Event;

        /// <summary>
        /// Raised for every edited property; only an edit to the method property rebuilds the grid.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                //pega o metodo de interpolacao se foi este o campo alterado
                if (e.ChangedItem.Label.Equals(MessageKeys.get("InterpolationMethod")))
                {
                    // Labels and values are compared with the localized texts from MessageKeys, so
                    // these match only in the current language; any value other than bilinear,
                    // kriging or inverse distance is taken as natural neighbour.
                    if (e.ChangedItem.Value.Equals(MessageKeys.get("BilinearMethod")))
                        m_CurrentInterpolationMethod = InterpolationMethods.bilinear;
                    else if (e.ChangedItem.Value.Equals(MessageKeys.get("KrigingMethod")))
                        m_CurrentInterpolationMethod = InterpolationMethods.kriging;
                    else if (e.ChangedItem.Value.Equals(MessageKeys.get("InverseDistanceMethod")))
                        m_CurrentInterpolationMethod = InterpolationMethods.inverseDistance;
                    else m_CurrentInterpolationMethod = InterpolationMethods.naturalNeighbor;
                    //altera as propriedades de visibilidade
                    SetVisible(m_VisibleAttributeList);
                    //altera as propriedades de modo leitura
                    SetReadOnly(m_ReadOnlyAttributeList);
                    //exibe a descricao extra (Dicas)
                    SetExtraDescription(m_DescriptionAttributeList);
                    //atualiza o select a partir do novo metodo
                    this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                    propertyGrid.ExpandAllGridItems();
                }
                // Subscribers are told after the grid has been rebuilt, and this applies to method
                // changes as well as other edits.
                if (PropertiesHaveChanged_Event != null)
                    this.PropertiesHaveChanged_Event(s,e);
            }
            catch (Exception Error)
            {
                throw Error ;
            }
        }

        //verifica os atributos obrigatorios
        private Boolean VerifyMandatoryInterpolationSettings(InterpolationSettings settings)
        {
            // Null and empty strings both count as missing; the input file is checked first and
            // only one warning is shown before returning false.
            if (settings.InputFile == null || settings.InputFile.Equals(""))
            {
                ShowMessage.Warning("FillInputFile");
                return false;
            }
            if (settings.OutputFile == null || settings.OutputFile.Equals(""))
            {
                ShowMessage.Warning("FillOutputFile");
                return false;
            } 
            return true;
        }

        /// <summary>
        /// Stores the table and walks the adapter's descriptors, descending into every property
        /// whose type name is PropertyGridAdapter; names not in the table keep their description,
        /// and a null table does nothing.
        /// </summary>
        private void SetExtraDescription(PropertyGridAdapter adapter, Hashtable DescriptionList)
        {
            try
            {
                if (DescriptionList != null)
                {
                    m_DescriptionAttributeList = DescriptionList;
                    foreach (GlobalizedPropertyDescriptor PropertyElement in adapter.GetProperties())
                    {
                        //verifica se a propriedade pode ter a descricao extra alterada
                        if (m_DescriptionAttributeList[PropertyElement.Name] != null)
                            PropertyElement.ExtraDescription = (String)m_DescriptionAttributeList[PropertyElement.Name];
                        // Nested adapters are matched by type name, so the same table is applied
                        // at every depth.
                        if (PropertyElement.PropertyType.Name.Equals("PropertyGridAdapter"))
                            SetExtraDescription((PropertyGridAdapter)PropertyElement.GetValue(PropertyElement.Adapter), m_DescriptionAttributeList);

                    }
                }
            }
            catch (Exception Error)
            {
                throw Error;
            }
        }

        /// <summary>
        /// Adds or replaces one entry in the stored table, then sets that description on every
        /// descriptor with the name at any depth of the adapter tree.
        /// </summary>
        private void SetExtraDescription(PropertyGridAdapter adapter, string Name, string value)
        {
            try
            {
                // The key is checked first because Hashtable.Add throws on a duplicate key; an
                // existing key is overwritten instead.
                if (m_DescriptionAttributeList == null)
                {
                    m_DescriptionAttributeList = new Hashtable();
                    m_DescriptionAttributeList.Add(Name, value);
                }
                else if (!m_DescriptionAttributeList.ContainsKey(Name))
                {
                    m_DescriptionAttributeList.Add(Name, value);
                }
                else
                {
                    m_DescriptionAttributeList[Name] = value;
                }
                foreach (GlobalizedPropertyDescriptor PropertyElement in adapter.GetProperties())
                {
                    //verifica se a propriedade pode ter a descricao extra alterada
                    if (PropertyElement.Name.Equals(Name))
                        PropertyElement.ExtraDescription = value;
                    if (PropertyElement.PropertyType.Name.Equals("PropertyGridAdapter"))
                        SetExtraDescription((PropertyGridAdapter)PropertyElement.GetValue(PropertyElement.Adapter), Name, value);

                }
            }
            catch (Exception Error)
            {
                throw Error;
            }
        }

        /// <summary>
        /// Works like the description walk above, but casts each table value to Boolean and sets
        /// ReadOnly.
        /// </summary>
        private void SetReadOnly(PropertyGridAdapter adapter, Hashtable NameList)
        {
            try
            {
                if (NameList != null)
                {
                    m_ReadOnlyAttributeList = NameList;
                    foreach (GlobalizedPropertyDescriptor PropertyElement in adapter.GetProperties())
                    {
                        //verifica se a propriedade agora pode ter o modo leitura alterado
                        if (NameList[PropertyElement.Name] != null)
                            PropertyElement.ReadOnly = (Boolean)NameList[PropertyElement.Name];
                        if (PropertyElement.PropertyType.Name.Equals("PropertyGridAdapter"))
                            SetReadOnly((PropertyGridAdapter)PropertyElement.GetValue(PropertyElement.Adapter), NameList);

                    }
                }
            }
            catch (Exception Error)
            {
                throw Error;
            }
        }

        /// <summary>
        /// Stores the table and passes it to the static PropertyGridAdapter.ReadOnlyProperties, so
        /// it reaches every adapter through that property rather than per instance.
        /// </summary>
        private void SetReadOnly(Hashtable NameList)
        {
            if (NameList != null)
            {
                m_ReadOnlyAttributeList = NameList;
                PropertyGridAdapter.ReadOnlyProperties = m_ReadOnlyAttributeList;
            }
        }

        private void SetExtraDescription(Hashtable DescriptionList)
        {
            if (DescriptionList != null)
            {
                m_DescriptionAttributeList = DescriptionList;
                PropertyGridAdapter.ExtraDescritionProperties = m_DescriptionAttributeList;
            }
        }

        /// <summary>
        /// A null table keeps both the stored and the static visibility tables as they were.
        /// </summary>
        private void SetVisible(Hashtable VisibleList)
        {
            if (VisibleList != null)
            {
                m_VisibleAttributeList = VisibleList;
                PropertyGridAdapter.VisibleProperties = m_VisibleAttributeList;
            }
        }

        /// <summary>
        /// Adds or replaces one read-only flag in the stored table, creating the table if needed,
        /// then sets that flag on every matching descriptor in the adapter tree.
        /// </summary>
        private void SetReadOnly(PropertyGridAdapter adapter, string Name, Boolean value)
        {
            try
            {
                if (m_ReadOnlyAttributeList == null)
                {
                    m_ReadOnlyAttributeList = new Hashtable();
                    m_ReadOnlyAttributeList.Add(Name, value);
                }
                else if (!m_ReadOnlyAttributeList.ContainsKey(Name))
                {
                    m_ReadOnlyAttributeList.Add(Name, value);
                }
                else
                {
                    m_ReadOnlyAttributeList[Name] = value;
                }
                foreach (GlobalizedPropertyDescriptor PropertyElement in adapter.GetProperties())
                {
                    //verifica se a propriedade agora pode ter o modo leitura alterado
                    if (PropertyElement.Name.Equals(Name))
                        PropertyElement.ReadOnly = value;
                    if (PropertyElement.PropertyType.Name.Equals("PropertyGridAdapter"))
                        SetReadOnly((PropertyGridAdapter)PropertyElement.GetValue(PropertyElement.Adapter), Name, value);

                }
            }
            catch (Exception Error)
            {
                throw Error;
            }
        }
        /// <summary>
        /// Picks the per-method object that matches the shown method, so edits made to other
        /// methods' objects are not sent.
        /// </summary>
        public void UpdateSettings()
        {
            InterpolationSettings SettingsToVerify;
            if (m_CurrentInterpolationMethod == InterpolationMethods.bilinear)
                SettingsToVerify = m_BilinearInterpolationSettings;
            else if (m_CurrentInterpolationMethod == InterpolationMethods.inverseDistance)
                SettingsToVerify = m_InverseDistanceInterpolationSettings;
            else if (m_CurrentInterpolationMethod == InterpolationMethods.kriging)
                SettingsToVerify = m_KrigingInterpolationSettings;
            else SettingsToVerify = m_NaturalNeighborInterpolationSettings;

            // The method is sent before its settings, and both calls carry this type so this
            // control's own handlers skip them.
            InterpolatorController.Instance.SetInterpolationMethod(m_CurrentInterpolationMethod, this.GetType());
            InterpolatorController.Instance.SetInterpolationSettings(SettingsToVerify, this.GetType());
        }

        /// <summary>
        /// Stores the table and rebuilds the shown adapter; exceptions are shown in a message box
        /// here rather than passed to the caller.
        /// </summary>
        public void SetExtraDescriptionAttribute(Hashtable DescriptionList)
        {
            try
            {
                SetExtraDescription(DescriptionList);
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                propertyGrid.ExpandAllGridItems();
            }
            catch (Exception Error)
            {
                MessageBox.Show(Error.Message);
            }
        }

        public void SetReadOnlyAttribute(Hashtable NameList)
        {
            try
            {
                SetReadOnly(NameList);
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                propertyGrid.ExpandAllGridItems();
            }
            catch (Exception Error)
            {
                MessageBox.Show(Error.Message);
            }
        }

        public void SetVisibleAttribute(Hashtable NameList)
        {
            try
            {
                SetVisible(NameList);
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                propertyGrid.ExpandAllGridItems();
            }
            catch (Exception Error)
            {
                MessageBox.Show(Error.Message);
            }
        }

        /// <summary>
        /// Sends back the method and settings from the last read from the controller, not the
        /// per-method objects edited in the grid.
        /// </summary>
        public void ReturnSettings()
        {
            InterpolatorController.Instance.SetInterpolationMethod(m_InterpolationMethod, this.GetType());
            InterpolatorController.Instance.SetInterpolationSettings(m_InterpolationSettings,this.GetType());
        }

    }
}
