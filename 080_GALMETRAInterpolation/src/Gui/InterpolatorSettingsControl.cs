/*
 * Lets the user edit interpolation settings in a PropertyGrid and hands them to the
 * InterpolatorController singleton. One settings object is kept per method. A reload from the
 * controller clones its settings into the object of matching type. Switching method in the grid
 * copies the shared general fields from the last shown object into the new one, then wraps it in a
 * 2D or 3D adapter. Edits stay local until UpdateSettings sends the current method and object, and
 * ReturnSettings sends back what the last reload read. Controller notifications tagged with this
 * control's type are ignored, so its own updates do not cause a reload.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;
using GALMETRA.Interpolation.Adapters;
namespace GALMETRA.Interpolation.Gui
{
    public partial class InterpolatorSettingsControl : UserControl
    {
        /// <summary>
        /// Signature of PropertiesHaveChanged_Event; the grid's sender and event arguments are
        /// passed through unchanged.
        /// </summary>
        public delegate void PropertiesHaveChanged_Handler(object s, PropertyValueChangedEventArgs e);
        /// <summary>
        /// Raised after every grid value change, including a method switch once the grid has been
        /// rebuilt; with no handler attached nothing is raised.
        /// </summary>
        public event PropertiesHaveChanged_Handler PropertiesHaveChanged_Event;
        public bool ShowApplyButton
        {
            // Visibility is that of the whole button panel, so hiding it hides the apply button
            // with it.
            get { return panelButtons.Visible; }
            set { panelButtons.Visible = value; }            
        }
        /// <summary>
        /// Per-method objects start from defaults; a reload replaces only the one whose type
        /// matches the controller's settings, so the other three keep their earlier edits.
        /// </summary>
        KrigingInterpolationSettings m_KrigingInterpolationSettings = KrigingInterpolationSettings.GetDefaultInterpolationSettings();
        InverseDistanceInterpolationSettings m_InverseDistanceInterpolationSettings = InverseDistanceInterpolationSettings.getDefaultInterpolationSettings();
        NaturalNeighborInterpolationSettings m_NaturalNeighborInterpolationSettings = NaturalNeighborInterpolationSettings.getDefaultInterpolationSettings();
        BilinearInterpolationSettings m_BilinearInterpolationSettings = BilinearInterpolationSettings.getDefaultInterpolationSettings();
        /// <summary>
        /// Settings as last read from the controller; within this class it is only assigned on
        /// reload and otherwise read, as the copy source while lastSettingType is int.MaxValue and
        /// by ReturnSettings.
        /// </summary>
        public InterpolationSettings m_InterpolationSettings;
        /// <summary>
        /// Method reported by the controller at the last reload; ReturnSettings sends it back.
        /// </summary>
        InterpolatorType m_InterpolationMethod;
        /// <summary>
        /// Method shown in the grid: set from m_InterpolationMethod on reload, then changed through
        /// the grid's method property; UpdateSettings sends it.
        /// </summary>
        InterpolatorType m_CurrentInterpolationMethod;
        /// <summary>
        /// Dimension.XY selects the 2D adapters; any other value selects the 3D ones.
        /// </summary>
        Dimension m_Dimension;
        /// <summary>
        /// Index of the per-method object shown last: 0 inverse distance, 1 kriging, 2 natural
        /// neighbor, 3 bilinear. int.MaxValue means none has been shown since settings were last
        /// read, so the next adapter copies its general fields from m_InterpolationSettings.
        /// </summary>
        int lastSettingType = int.MaxValue;
        /// <summary>
        /// Last non-null tables handed in; a null table never replaces them. They are also pushed
        /// to static PropertyGridAdapter members, so every adapter shares them.
        /// </summary>
        private Hashtable m_ReadOnlyAttributeList;
        private Hashtable m_VisibleAttributeList;
        private Hashtable m_DescriptionAttributeList;
        public InterpolatorSettingsControl()
        {

            InterpolatorController.Instance.OnInterpolationMethodChanged += new InterpolatorController.InterpolationMethodChanged(Instance_OnInterpolationMethodChanged);
            InterpolatorController.Instance.OnInterpolationSettingsChanged += new InterpolatorController.InterpolationSettingsChanged(Instance_OnInterpolationSettingsChanged);
            InitializeComponent();
            // Must follow InitializeComponent, because GetNewSettings writes to propertyGrid,
            // which is created there.
            this.GetNewSettings();
        }
        private void GetSettingsFromController()
        {
            // Method and settings are read separately and may disagree; the grid follows the
            // method, and GetSelectPropertyGridAdapter copies the general fields from these
            // settings into that method's object.
            m_InterpolationSettings = InterpolatorController.Instance.GetInterpolationSettings();
            m_InterpolationMethod = InterpolatorController.Instance.GetInterpolationMethod();
            m_Dimension = InterpolatorController.Instance.InterpolatorDimensions;
        }
        private void GetNewSettings()
        {
            // Full reload: read controller state, clone it into the per-method objects, push the
            // attribute tables, then rebuild the adapter.
            GetSettingsFromController();
            SetPropertyGrid();
            SetVisible(m_VisibleAttributeList);
            SetReadOnly(m_ReadOnlyAttributeList);
            SetExtraDescription(m_DescriptionAttributeList);

            // Built again after the tables are pushed; SetPropertyGrid already set lastSettingType
            // to this method, so the general fields are copied from the object onto itself.
            this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
            this.propertyGrid.ExpandAllGridItems();

        }
        private void SetPropertyGrid()
        {
            // The grid starts on the controller's method; a null settings object overrides this
            // with kriging below.
            m_CurrentInterpolationMethod = m_InterpolationMethod;
            if (m_InterpolationSettings != null)
            {
                // Resets the copy source so the first adapter built takes its general fields from
                // the freshly read m_InterpolationSettings.
                lastSettingType = int.MaxValue;
                if (m_InterpolationSettings is KrigingInterpolationSettings)
                {
                    // The controller's object is cloned into the field, and the grid edits the
                    // clone.
                    this.m_KrigingInterpolationSettings = (KrigingInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else if (m_InterpolationSettings is InverseDistanceInterpolationSettings)
                {
                    this.m_InverseDistanceInterpolationSettings = (InverseDistanceInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else if (m_InterpolationSettings is NaturalNeighborInterpolationSettings)
                {
                    this.m_NaturalNeighborInterpolationSettings = (NaturalNeighborInterpolationSettings)m_InterpolationSettings.Clone();
                }
                else
                {
                    // Any type not matched above is cast to BilinearInterpolationSettings; if it
                    // is not one, the cast throws InvalidCastException.
                    this.m_BilinearInterpolationSettings = (BilinearInterpolationSettings)m_InterpolationSettings.Clone();
                }
            }
            else
            {
                // With no settings the grid shows kriging; lastSettingType 1 makes the kriging
                // object its own copy source, so the null m_InterpolationSettings is never read.
                m_CurrentInterpolationMethod = InterpolatorType.kriging;
                lastSettingType = 1;
            }
            this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
            this.propertyGrid.ExpandAllGridItems();
        }
        /// <summary>
        /// Copies the fields every method shares: value bounds, extents, node counts and the log
        /// flag. InputFile and OutputFile are not copied, so each method's object keeps its own.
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
        /// Example: with kriging shown (lastSettingType 1) and bilinear chosen, MinX, XNodes and
        /// the other general fields move from the kriging object to the bilinear one,
        /// lastSettingType becomes 3, and the bilinear object's own fields stay as they were.
        /// </summary>
        private PropertyGridAdapter GetSelectPropertyGridAdapter(InterpolatorType method)
        {
            InterpolationSettings settings = null;
            // Picks the copy source: the object shown last, or m_InterpolationSettings right after
            // a reload.
            switch (lastSettingType)
            {
                case 0:
                    settings = this.m_InverseDistanceInterpolationSettings;
                    break;
                case 1:
                    settings = this.m_KrigingInterpolationSettings;
                    break;
                case 2:
                    settings = this.m_NaturalNeighborInterpolationSettings;
                    break;
                case 3:
                    settings = this.m_BilinearInterpolationSettings;
                    break;
                default:
                    settings = this.m_InterpolationSettings;
                    break;
            }
            // Bilinear has its own 2D and 3D adapter types; the other methods share the generic
            // ones.
            if (method == InterpolatorType.bilinear)
            {
                CopyGeneralSettings(settings, this.m_BilinearInterpolationSettings);
                lastSettingType = 3;
                if (m_Dimension == Dimension.XY)
                    return new PropertyGridAdapter(new BilinearInterpolationSettings2DAdapter(this.m_BilinearInterpolationSettings, method));
                else
                    return new PropertyGridAdapter(new BilinearInterpolationSettings3DAdapter(this.m_BilinearInterpolationSettings, method));
            }
            else if (method == InterpolatorType.inverseDistance)
            {
                CopyGeneralSettings(settings, this.m_InverseDistanceInterpolationSettings);
                lastSettingType = 0;
                if (m_Dimension == Dimension.XY)
                    return new PropertyGridAdapter(new InterpolationSettings2DAdapter(this.m_InverseDistanceInterpolationSettings, method));
                else
                    return new PropertyGridAdapter(new InterpolationSettings3DAdapter(this.m_InverseDistanceInterpolationSettings, method));
            }
            else if (method == InterpolatorType.kriging)
            {
                CopyGeneralSettings(settings, this.m_KrigingInterpolationSettings);
                lastSettingType = 1;
                if (m_Dimension == Dimension.XY)
                    return new PropertyGridAdapter(new InterpolationSettings2DAdapter(this.m_KrigingInterpolationSettings, method));
                else
                    return new PropertyGridAdapter(new InterpolationSettings3DAdapter(this.m_KrigingInterpolationSettings, method));
            }
            else
            {
                // Any method other than the three tested above is treated as natural neighbor.
                CopyGeneralSettings(settings, this.m_NaturalNeighborInterpolationSettings);
                lastSettingType = 2;
                if (m_Dimension == Dimension.XY)
                    return new PropertyGridAdapter(new InterpolationSettings2DAdapter(this.m_NaturalNeighborInterpolationSettings, method));
                else
                    return new PropertyGridAdapter(new InterpolationSettings3DAdapter(this.m_NaturalNeighborInterpolationSettings, method));
            }
        }

        private void Instance_OnInterpolationSettingsChanged(InterpolationSettings settings, Type callerType)
        {
            // Types are compared, not instances, so a notification from any
            // InterpolatorSettingsControl is skipped, including those sent by UpdateSettings and
            // ReturnSettings here.
            if (!callerType.Equals(this.GetType()))
            {
                GetNewSettings();
            }
        }

        /// <summary>
        /// Notifications raised by this type are skipped, as in the settings handler; any other
        /// method change the controller reports reloads the grid and discards unapplied edits.
        /// </summary>
        private void Instance_OnInterpolationMethodChanged(InterpolatorType method, Type callerType)
        {
            if (!callerType.Equals(this.GetType()))
            {
                GetNewSettings();
            }
        }
        private void InterpolatorSettingsControl_Load(object sender, EventArgs e)
        {
            // Re-clones from the settings read at construction and puts the grid back on the
            // controller's method, dropping edits made before the control loaded; the controller
            // is not read again.
            SetPropertyGrid();
        }
        private void ButtonApplySettings_Click(object sender, EventArgs e)
        {
            UpdateSettings();
        }
        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                // Only the method property triggers a switch; label and value are compared with
                // localized strings from MessageKeys, and any unmatched value means natural
                // neighbor.
                if (e.ChangedItem.Label.Equals(MessageKeys.get("InterpolationMethod")))
                {
                    if (e.ChangedItem.Value.Equals(MessageKeys.get("BilinearMethod")))
                    {
                        this.m_CurrentInterpolationMethod = InterpolatorType.bilinear;
                    }
                    else if (e.ChangedItem.Value.Equals(MessageKeys.get("KrigingMethod")))
                    {
                        this.m_CurrentInterpolationMethod = InterpolatorType.kriging;
                    }
                    else if (e.ChangedItem.Value.Equals(MessageKeys.get("InverseDistanceMethod")))
                    {
                        this.m_CurrentInterpolationMethod = InterpolatorType.inverseDistance;
                    }
                    else
                    {
                        this.m_CurrentInterpolationMethod = InterpolatorType.naturalNeighbor;
                    }
                    SetVisible(m_VisibleAttributeList);
                    SetReadOnly(m_ReadOnlyAttributeList);
                    SetExtraDescription(m_DescriptionAttributeList);
                    // Rebuilding the adapter carries the general fields over from the previously
                    // shown method's object.
                    this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                    this.propertyGrid.ExpandAllGridItems();
                }
                if(PropertiesHaveChanged_Event != null)
                    PropertiesHaveChanged_Event(s, e);
            }
            catch (Exception exx)
            {
                throw exx;
            }
        }
        private bool VerifyMandatoryInterpolationSettings(InterpolationSettings settings)
        {
            // Null and empty both count as missing; the input file is checked first, so at most
            // one warning is shown per call.
            if ((settings.InputFile == null) || (settings.InputFile.Equals("")))
            {
                ShowMessage.Warning("FillInputFile");
                return false;
            }
            if ((settings.OutputFile == null) || (settings.OutputFile.Equals("")))
            {
                ShowMessage.Warning("FillOutputFile");
                return false;
            }
            return true;
        }
        private void SetExtraDescription(PropertyGridAdapter adapter, Hashtable DescriptionList)
        {
            try
            {
                if (DescriptionList != null)
                {
                    m_DescriptionAttributeList = DescriptionList;
                    // Recurses into nested properties whose type name is PropertyGridAdapter, so
                    // descriptions reach nested adapters; a null list leaves the stored table and
                    // the descriptors unchanged.
                    foreach (GlobalizedPropertyDescriptor pda in adapter.GetProperties())
                    {
                        if (m_DescriptionAttributeList[pda.Name] != null)
                        {
                            pda.ExtraDescription = (string)m_DescriptionAttributeList[pda.Name];
                        }
                        if (pda.PropertyType.Name.Equals("PropertyGridAdapter"))
                            SetExtraDescription((PropertyGridAdapter)pda.GetValue(pda.Adapter), m_DescriptionAttributeList);
                    }
                }
            }
            catch (Exception exx)
            {
                throw exx;
            }

        }
        private void SetExtraDescription(PropertyGridAdapter adapter, string Name, string value)
        {
            try
            {
                // Adds or replaces the single entry in the stored table, creating the table if
                // needed, then applies it to every matching descriptor at any nesting depth.
                if (m_DescriptionAttributeList == null)
                {
                    m_DescriptionAttributeList = new Hashtable();
                    m_DescriptionAttributeList.Add(Name, value);
                }
                else if (!m_DescriptionAttributeList.ContainsKey(Name))
                    m_DescriptionAttributeList.Add(Name, value);
                else
                    m_DescriptionAttributeList[Name] = value;

                foreach (GlobalizedPropertyDescriptor pda in adapter.GetProperties())
                {
                    if (pda.Name.Equals(Name))
                    {
                        pda.ExtraDescription = value;
                    }
                    if (pda.PropertyType.Name.Equals("PropertyGridAdapter"))
                        SetExtraDescription((PropertyGridAdapter)pda.GetValue(pda.Adapter), Name, value);
                }
            }
            catch (Exception exx)
            {

                throw exx;
            }

        }
        private void SetReadOnly(PropertyGridAdapter adapter, Hashtable NameList)
        {
            try
            {
                if (NameList != null)
                {
                    m_ReadOnlyAttributeList = NameList;
                    foreach (GlobalizedPropertyDescriptor pda in adapter.GetProperties())
                    {
                        if (NameList[pda.Name] != null)
                        {
                            // Table values must be boxed Boolean; any other type fails the cast.
                            pda.ReadOnly = (Boolean)NameList[pda.Name];
                        }
                        if (pda.PropertyType.Name.Equals("PropertyGridAdapter"))
                            SetReadOnly((PropertyGridAdapter)pda.GetValue(pda.Adapter), NameList);
                    }
                }
            }
            catch (Exception exx)
            {
                throw exx;
            }

        }
        private void SetReadOnly(Hashtable NameList)
        {
            if (NameList != null)
            {
                m_ReadOnlyAttributeList = NameList;
                // Assigned to a static member, so the table applies to every PropertyGridAdapter,
                // including those of other controls.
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
        private void SetVisible(Hashtable VisibleList)
        {
            if (VisibleList != null)
            {
                m_VisibleAttributeList = VisibleList;
                PropertyGridAdapter.VisibleProperties = m_VisibleAttributeList;
            }
        }
        private void SetReadOnly(PropertyGridAdapter adapter, string Name, Boolean value)
        {
            try
            {
                if (m_ReadOnlyAttributeList == null)
                {
                    // Same add-or-replace as the description overload, with a Boolean read-only
                    // flag.
                    m_ReadOnlyAttributeList = new Hashtable();
                    m_ReadOnlyAttributeList.Add(Name, value);
                }
                else if (!m_ReadOnlyAttributeList.ContainsKey(Name))
                    m_ReadOnlyAttributeList.Add(Name, value);
                else
                    m_ReadOnlyAttributeList[Name] = value;

                foreach (GlobalizedPropertyDescriptor pda in adapter.GetProperties())
                {
                    if (pda.Name.Equals(Name))
                    {
                            pda.ReadOnly = value;
                    }
                    if (pda.PropertyType.Name.Equals("PropertyGridAdapter"))
                        SetReadOnly((PropertyGridAdapter)pda.GetValue(pda.Adapter), Name, value);
                }
            }
            catch (Exception exx)
            {

                throw exx;
            }

        }
        public void UpdateSettings()
        {
            InterpolationSettings settings;
            // Only the object for the grid's current method is sent. The method goes before the
            // settings, both tagged with this type so this control's own handlers skip them.
            if (this.m_CurrentInterpolationMethod == InterpolatorType.bilinear)
            {
                settings = this.m_BilinearInterpolationSettings;
            }
            else if (this.m_CurrentInterpolationMethod == InterpolatorType.inverseDistance)
            {
                settings = this.m_InverseDistanceInterpolationSettings;
            }
            else if (this.m_CurrentInterpolationMethod == InterpolatorType.kriging)
            {
                settings = this.m_KrigingInterpolationSettings;
            }
            else
            {
                settings = this.m_NaturalNeighborInterpolationSettings;
            }
            InterpolatorController.Instance.SetInterpolationMethod(m_CurrentInterpolationMethod, this.GetType());
            InterpolatorController.Instance.SetInterpolationSettings(settings, this.GetType());
        }
        public void SetExtraDescriptionAttribute(Hashtable DescriptionList)
        {
            try
            {
                SetExtraDescription(DescriptionList);
                // Rebuilds the adapter so the grid reflects the new table; errors are shown in a
                // message box rather than thrown.
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                this.propertyGrid.ExpandAllGridItems();
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }
        public void SetReadOnlyAttribute(Hashtable NameList)
        {
            try
            {

                SetReadOnly(NameList);
                // Same rebuild as for descriptions, after the read-only table is replaced.
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                this.propertyGrid.ExpandAllGridItems();
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }
        public void SetVisibleAttribute(Hashtable NameList)
        {
            try
            {

                SetVisible(NameList);
                // Same rebuild, after the visibility table is replaced.
                this.propertyGrid.SelectedObject = GetSelectPropertyGridAdapter(m_CurrentInterpolationMethod);
                this.propertyGrid.ExpandAllGridItems();
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }
        public void ReturnSettings()
        {
            // Sends back the method and settings read at the last reload; UpdateSettings alone
            // does not change these, so this returns the controller to its state before the edits
            // were applied.
            InterpolatorController.Instance.SetInterpolationMethod(m_InterpolationMethod, this.GetType());
            InterpolatorController.Instance.SetInterpolationSettings(m_InterpolationSettings, this.GetType());
        }

    }
}
