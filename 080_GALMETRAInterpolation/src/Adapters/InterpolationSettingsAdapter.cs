/*
 * Shows interpolation settings in a property grid by wrapping one shared InterpolationSettings
 * object in small adapter classes whose properties read and write it directly. The 2D and 3D
 * top-level adapters keep the chosen method and hand out general, grid, domain and method-specific
 * adapters, each wrapped in a PropertyGridAdapter, so the grid shows them as expandable sections.
 * Converters supply the method drop-down and blank summary text for those sections, and an editor
 * fills a string from a file dialog. GlobalizedPropertyDescriptor replaces display names and
 * descriptions with entries from a resource file. Range checks in the domain, grid and neighbor
 * setters throw before anything is stored, so a rejected edit leaves the settings as they were.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GALMETRA.Interpolation.Business.Model;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters{
    /// <summary>
    /// Top-level object for the 3D view. It keeps the settings and the selected method, and builds
    /// child adapters over that same settings object, so a change made in one section is seen by
    /// the others.
    /// </summary>
    internal class InterpolationSettings3DAdapter{
        private object m_GeneralSettings;
        private object m_GridSettings;
        private object m_InterpolationDomain;
        /// <summary>
        /// The constructor sets only the method-specific wrapper that matches the runtime type of
        /// settings. AdvancedSettings fills a field lazily only if its type check picks that field.
        /// </summary>
        private object m_InverseDistanceInterpolationSettingsAdapter;
        private object m_KrigingInterpolationSettingsAdapter;
        private object m_NaturalNeighborInterpolationSettingsAdapter;

        private InterpolationSettings settings;
        /// <summary>
        /// Held apart from settings. Changing InterpolationMethod updates only this field. It does
        /// not change which advanced wrapper AdvancedSettings returns, because that choice follows
        /// the runtime type of settings.
        /// </summary>
        private InterpolatorType interpolationMethod;

        public InterpolationSettings3DAdapter(InterpolationSettings settings, InterpolatorType interpolationMethod){
            this.settings = settings;
            this.interpolationMethod = interpolationMethod;

            m_GeneralSettings = new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings));
            m_GridSettings = new PropertyGridAdapter(new GridSettings3DAdapter(settings));
            m_InterpolationDomain = new PropertyGridAdapter(new InterpolationDomain3DAdapter(settings));

            // Precondition: settings must be inverse-distance, kriging or natural-neighbor
            // settings. Any other subtype reaches the last branch, where the cast throws
            // InvalidCastException during construction.
            if (settings is InverseDistanceInterpolationSettings){
                m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter(new InverseDistanceInterpolationSettingsAdapter((InverseDistanceInterpolationSettings)settings));
            }else if (settings is KrigingInterpolationSettings){
                m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter(new KrigingInterpolationSettingsAdapter((KrigingInterpolationSettings)settings));
            }else{
                m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter(new NaturalNeighborInterpolationSettingsAdapter((NaturalNeighborInterpolationSettings)settings));
            }
        }
        /// <summary>
        /// StringRelationConverter gives this row its drop-down. The value passes through the
        /// display strings returned by MessageKeys.get rather than through the enum.
        /// </summary>
        [TypeConverter(typeof(StringRelationConverter))]
        [Category("Details")]
        public string InterpolationMethod{
            get{
                // Starts empty, so an enum value outside the four handled cases is shown as an
                // empty string.
                string interpolationMethodResult="";
                if (this.interpolationMethod==InterpolatorType.InverseDistance){
                    interpolationMethodResult = MessageKeys.get("InverseDistanceMethod");
                }else if (this.interpolationMethod==InterpolatorType.Kriging){
                    interpolationMethodResult = MessageKeys.get("KrigingMethod");
                }else if (this.interpolationMethod==InterpolatorType.NaturalNeighbor){
                    interpolationMethodResult = MessageKeys.get("NaturalNeighborMethod");
                }else if (this.interpolationMethod==InterpolatorType.Bilinear) { interpolationMethodResult = MessageKeys.get("BilinearMethod"); }

                return interpolationMethodResult;
            }
            // Matches by exact, case-sensitive equality with the current MessageKeys text. Any
            // text that doesn't match becomes Bilinear, including free text the non-exclusive
            // drop-down lets the user type. A null value throws NullReferenceException at
            // value.Equals.
            set{
                if (value.Equals(MessageKeys.get("InverseDistanceMethod"))){
                    this.interpolationMethod=InterpolatorType.InverseDistance;
                }else if (value.Equals(MessageKeys.get("KrigingMethod"))){
                    this.interpolationMethod=InterpolatorType.Kriging;
                }else if (value.Equals(MessageKeys.get("NaturalNeighborMethod"))){
                    this.interpolationMethod=InterpolatorType.NaturalNeighbor;
                }else{
                    this.interpolationMethod=InterpolatorType.Bilinear;
                }
            }
        }
        /// <summary>
        /// Each read builds a new wrapper around the same settings object, as GridSettings and
        /// InterpolationDomain below also do. The returned objects differ from call to call, but
        /// all of them edit the same data.
        /// </summary>
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor GeneralSettings{
            get{
                return new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings));
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor GridSettings{
            get{
                return new PropertyGridAdapter(new GridSettings3DAdapter(settings));
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor InterpolationDomain{
            get{
                return new PropertyGridAdapter(new InterpolationDomain3DAdapter(settings));
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public ICustomTypeDescriptor AdvancedSettings{
            // Picks the wrapper by the runtime type of settings, in the same order as the
            // constructor, and caches it in the matching field so repeated reads return one
            // instance. The natural-neighbor branch is the fallback and casts without a type
            // check.
            get{
                if (settings is InverseDistanceInterpolationSettings){
                    if (m_InverseDistanceInterpolationSettingsAdapter == null){
                        m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter(new InverseDistanceInterpolationSettingsAdapter((InverseDistanceInterpolationSettings) settings));
                    }
                    return (PropertyGridAdapter)m_InverseDistanceInterpolationSettingsAdapter;
                }else if (settings is KrigingInterpolationSettings){
                    if (m_KrigingInterpolationSettingsAdapter == null){
                        m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter(new KrigingInterpolationSettingsAdapter((KrigingInterpolationSettings) settings));
                    }
                    return (PropertyGridAdapter)m_KrigingInterpolationSettingsAdapter;
                }
                if (m_NaturalNeighborInterpolationSettingsAdapter == null){
                    m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter(new NaturalNeighborInterpolationSettingsAdapter((NaturalNeighborInterpolationSettings) settings));
                }
                return (PropertyGridAdapter)m_NaturalNeighborInterpolationSettingsAdapter;
            }
        }
    }

    /// <summary>
    /// Bounds of the 3D interpolation region. The X and Y bounds read and write the shared
    /// settings.
    /// </summary>
    internal class InterpolationDomain3DAdapter{
        private InterpolationSettings settings;

        public InterpolationDomain3DAdapter(InterpolationSettings settings){
            this.settings = settings;
        }
        [ComponentPropertyAttribute(false)]
        public double MaxX
        {
            get
            {
                return settings.MaxX;
            }
            set
            {
                // Accepts only values strictly inside (-10,000,000, 10,000,000). For example,
                // 9,999,999.5 is stored, while 10,000,000 or -10,000,000 throws
                // ArgumentOutOfRangeException. NaN also throws, because every comparison with NaN
                // is false. Each bound is checked on its own, not against the opposite bound.
                if ((double)value > -10000000.0 && (double)value < 10000000.0)
                {
                    this.settings.MaxX = (double)value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MaxY
        {
            get
            {
                return settings.MaxY;
            }
            set
            {
                // Same open-interval check as MaxX. A rejected value throws before the assignment,
                // so settings keeps its previous MaxY.
                if ((double)value > -10000000.0 && (double)value < 10000000.0)
                {
                    this.settings.MaxY = (double)value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MaxZ
        {
            get
            {
                return 100;
            }
            set {
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                  
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MinX
        {
            get
            {
                return settings.MinX;
            }
            set
            {
                // Same open interval as MaxX, applied to the lower X bound.
                if ((double)value > -10000000.0 && (double)value < 10000000.0)
                {
                    this.settings.MinX = (double)value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        [ComponentPropertyAttribute(false)]
        public double MinY
        {
            get
            {
                return settings.MinY;
            }
            set
            {
                if ((double)value > -10000000.0 && (double)value < 10000000.0)
                {
                    this.settings.MinY = (double)value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MinZ
        {
            get
            {
                return 0;
            }
            set {
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                  
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
    }

    /// <summary>
    /// Node counts of the output grid for the 3D view. XNodes and YNodes write to the shared
    /// settings.
    /// </summary>
    internal class GridSettings3DAdapter{
        private InterpolationSettings settings;

        public GridSettings3DAdapter(InterpolationSettings settings){
            this.settings = settings;
        }

        public int XNodes{
            get{return settings.XNodes;}
            set{
                try{
                    Convert.ToInt32(value);
                }catch (Exception){
                    throw new System.InvalidCastException();
                }
                
                // Zero or negative counts throw ArgumentOutOfRangeException before settings
                // changes, so a stored count is at least 1. For example, 1 is accepted and 0
                // throws.
                if (value > 0){
                    settings.XNodes = value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public int YNodes{
            get{return settings.YNodes;}
            set{
                try{
                    Convert.ToInt32(value);
                }catch (Exception){
                    throw new System.InvalidCastException();
                }
                
                // Same lower bound as XNodes. A rejected count leaves settings.YNodes at its old
                // value.
                if (value > 0){
                    settings.YNodes = value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        public int ZNodes{
            get{return 25;}
            set{
                try{
                    Convert.ToInt32(value);
                }catch (Exception){
                    throw new System.InvalidCastException();
                }
                
                if (value <= 0){
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
    }

    /// <summary>
    /// Options shared by all methods, used by both the 2D and 3D top-level adapters. Each property
    /// passes straight through to settings, with no range checks of its own.
    /// </summary>
    internal class General2DInterpolationSettingsAdapter{
        private InterpolationSettings settings;

        public General2DInterpolationSettingsAdapter(InterpolationSettings settings){
            this.settings=settings;
        }
        /// <summary>
        /// Flags are exposed as strings so that BoolRelationConverter can offer its choices.
        /// Util.GetStringValue and Util.GetBoolValue convert between the bool in settings and that
        /// text.
        /// </summary>
        [TypeConverter(typeof(BoolRelationConverter))]
        public string RestrictToMin{
            get { return  Util.GetStringValue(settings.RestrictToMin);  }
            set { settings.RestrictToMin=Util.GetBoolValue(value);   }
        }
        [TypeConverter(typeof(BoolRelationConverter))]
        public string RestrictToMax{
            get { return Util.GetStringValue(settings.RestrictToMax); }
            set { settings.RestrictToMax = Util.GetBoolValue(value); }
        }
        /// <summary>
        /// MinValue and MaxValue are stored exactly as given. This class does not compare them with
        /// each other or with the restrict flags.
        /// </summary>
        public float MinValue{
            get { return settings.MinValue; }
            set { settings.MinValue=value; }
        }
        public float MaxValue{
            get { return settings.MaxValue; }
            set { settings.MaxValue=value; }
        }
        [ComponentPropertyAttribute(false)]
        public float RealMin
        {
            get { return settings.RealMin; }
            set { settings.RealMin=value; }
        }
        [ComponentPropertyAttribute(false)]
        public float RealMax
        {
            get { return settings.RealMax; }
            set { settings.RealMax=value; }
        }
        /// <summary>
        /// Same string-for-bool pattern as RestrictToMin, applied to the log interpolation flag.
        /// </summary>
        [TypeConverter(typeof(BoolRelationConverter))]
        public string UseLogInterpolation
        {
            get { return Util.GetStringValue(settings.UseLogInterpolation); }
            set { settings.UseLogInterpolation = Util.GetBoolValue(value); }
        }

        [ComponentPropertyAttribute(false)]
        public float MinTrimming
        {
            get { return settings.MinTrimming; }
            set { settings.MinTrimming = value; }
        }

        [ComponentPropertyAttribute(false)]
        public float MaxTrimming
        {
            get { return settings.MaxTrimming; }
            set { settings.MaxTrimming =  value; }
        }
    }

    /// <summary>
    /// 2D counterpart of GridSettings3DAdapter with only X and Y node counts, under the same rule
    /// that a count must be at least 1.
    /// </summary>
    internal class GridSettings2DAdapter{
        private InterpolationSettings settings;

        public GridSettings2DAdapter(InterpolationSettings settings){
            this.settings = settings;
        }
        [ComponentPropertyAttribute(false)]
        public int XNodes{
            get{return settings.XNodes;}
            set{
                try{
                    Convert.ToInt32(value);
                }catch (Exception){
                    throw new System.InvalidCastException();
                }
                
                // For example, 50 is stored, while -3 throws ArgumentOutOfRangeException and
                // settings.XNodes keeps its old value.
                if (value > 0){
                    settings.XNodes = value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public int YNodes{
            get{return settings.YNodes;}
            set{
                try{
                    Convert.ToInt32(value);
                }catch (Exception){
                    throw new System.InvalidCastException();
                }
                
                if (value > 0){
                    settings.YNodes = value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
    }

    /// <summary>
    /// 2D region bounds, with the same open interval (-10,000,000, 10,000,000) for each coordinate
    /// as the 3D domain adapter.
    /// </summary>
    internal class InterpolationDomain2DAdapter{
        private InterpolationSettings settings;

        public InterpolationDomain2DAdapter(InterpolationSettings settings){
            this.settings = settings;
        }
        [ComponentPropertyAttribute(false)]
        public double MaxX{
            get{return settings.MaxX;}
            set{
                // A rejected value throws before the assignment, so settings keeps its previous
                // bound.
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                    this.settings.MaxX = (double)value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MaxY{
            get{return settings.MaxY;}
            set{
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                    this.settings.MaxY = (double)value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MinX{
            get{return settings.MinX;}
            set{
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                    this.settings.MinX = (double)value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }
        [ComponentPropertyAttribute(false)]
        public double MinY{
            get{return settings.MinY;}
            set{
                if ((double)value > -10000000.0 && (double)value < 10000000.0){
                    this.settings.MinY = (double)value;
                }else{
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

    }

    /// <summary>
    /// Top-level object for the 2D view. Unlike the 3D adapter, its general, grid and domain
    /// sections are built once in the constructor, and the same instances are returned on every
    /// read.
    /// </summary>
    internal class InterpolationSettings2DAdapter{
        private object m_GeneralSettings;
        private object m_GridSettings;
        private object m_InterpolationDomain;
        private object m_InverseDistanceInterpolationSettingsAdapter;
        private object m_KrigingInterpolationSettingsAdapter;
        private object m_NaturalNeighborInterpolationSettingsAdapter;

        private InterpolationSettings settings;
        private InterpolatorType interpolationMethod;

        public InterpolationSettings2DAdapter(InterpolationSettings settings, InterpolatorType interpolationMethod){
            this.settings = settings;
            this.interpolationMethod = interpolationMethod;

            // All three wrappers share the one settings object, so edits made in any section land
            // in the same InterpolationSettings.
            m_GeneralSettings = new PropertyGridAdapter(new General2DInterpolationSettingsAdapter(settings));
            m_GridSettings = new PropertyGridAdapter(new GridSettings2DAdapter(settings));
            m_InterpolationDomain = new PropertyGridAdapter(new InterpolationDomain2DAdapter(settings));

            // Same precondition as the 3D constructor. A settings subtype other than the three
            // listed fails the natural-neighbor cast.
            if (settings is InverseDistanceInterpolationSettings){
                m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter(new InverseDistanceInterpolationSettingsAdapter((InverseDistanceInterpolationSettings)settings));
            }else if (settings is KrigingInterpolationSettings){
                m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter(new KrigingInterpolationSettingsAdapter((KrigingInterpolationSettings)settings));
            }else{
                m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter(new NaturalNeighborInterpolationSettingsAdapter((NaturalNeighborInterpolationSettings)settings));
            }
        }
        [TypeConverter(typeof(StringRelationConverter))]
        [Category("Details")]
        public string InterpolationMethod{
            get{
                string interpolationMethodResult="";
                if (this.interpolationMethod==InterpolatorType.InverseDistance){
                    interpolationMethodResult = MessageKeys.get("InverseDistanceMethod");
                }else if (this.interpolationMethod==InterpolatorType.Kriging){
                    interpolationMethodResult = MessageKeys.get("KrigingMethod");
                }else if (this.interpolationMethod==InterpolatorType.NaturalNeighbor){
                    interpolationMethodResult = MessageKeys.get("NaturalNeighborMethod");
                }else if (this.interpolationMethod == InterpolatorType.Bilinear) { interpolationMethodResult = MessageKeys.get("BilinearMethod"); }
                return interpolationMethodResult;
            }
            // Same mapping as the 3D setter. Text matching none of the three MessageKeys strings
            // selects Bilinear.
            set{
                if (value.Equals(MessageKeys.get("InverseDistanceMethod"))){
                    this.interpolationMethod=InterpolatorType.InverseDistance;
                }else if (value.Equals(MessageKeys.get("KrigingMethod"))){
                    this.interpolationMethod=InterpolatorType.Kriging;
                }else if (value.Equals(MessageKeys.get("NaturalNeighborMethod"))){
                    this.interpolationMethod=InterpolatorType.NaturalNeighbor;
                }else { this.interpolationMethod = InterpolatorType.Bilinear; }
            }
        }
        /// <summary>
        /// Returns the instance built in the constructor, so the grid sees a stable object across
        /// reads. GridSettings and InterpolationDomain below do the same.
        /// </summary>
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public PropertyGridAdapter GeneralSettings{
            get{
                return (PropertyGridAdapter)m_GeneralSettings;
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public PropertyGridAdapter GridSettings{
            get{
                return (PropertyGridAdapter)m_GridSettings;
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public PropertyGridAdapter InterpolationDomain{
            get{
                return (PropertyGridAdapter)m_InterpolationDomain;
            }
        }
        [TypeConverter(typeof(ExpandOptionsConverter))]
        public PropertyGridAdapter AdvancedSettings{
            get{
                // Same type-ordered selection and per-type caching as the 3D adapter's
                // AdvancedSettings.
                if (settings is InverseDistanceInterpolationSettings){
                    if (m_InverseDistanceInterpolationSettingsAdapter == null){
                        m_InverseDistanceInterpolationSettingsAdapter = new PropertyGridAdapter(new InverseDistanceInterpolationSettingsAdapter((InverseDistanceInterpolationSettings) settings));
                    }
                    return (PropertyGridAdapter)m_InverseDistanceInterpolationSettingsAdapter;
                }else if (settings is KrigingInterpolationSettings){
                    if (m_KrigingInterpolationSettingsAdapter == null){
                        m_KrigingInterpolationSettingsAdapter = new PropertyGridAdapter(new KrigingInterpolationSettingsAdapter((KrigingInterpolationSettings) settings));
                    }
                    return (PropertyGridAdapter)m_KrigingInterpolationSettingsAdapter;
                }
                if (m_NaturalNeighborInterpolationSettingsAdapter == null){
                    m_NaturalNeighborInterpolationSettingsAdapter = new PropertyGridAdapter(new NaturalNeighborInterpolationSettingsAdapter((NaturalNeighborInterpolationSettings) settings));
                }
                return (PropertyGridAdapter)m_NaturalNeighborInterpolationSettingsAdapter;
            }
        }
    }

    /// <summary>
    /// Supplies the drop-down choices for InterpolationMethod: three method names read from
    /// MessageKeys, offered as suggestions only.
    /// </summary>
    class StringRelationConverter : StringConverter{
        /// <summary>
        /// Declaration order matters. Static initializers run top to bottom, so this list must
        /// exist before the next initializer calls GetInterpolationMethods. Otherwise type
        /// initialization would fail with a NullReferenceException.
        /// </summary>
        private static System.Collections.IList InterpolationMethodList = new System.Collections.ArrayList();
        private static StandardValuesCollection InterpolationMethodRelations = new StandardValuesCollection(GetInterpolationMethods());

        public StringRelationConverter(){}

        /// <summary>
        /// Clears and refills the one shared list, so every caller gets the same list object
        /// holding the current texts. Calling it twice never duplicates entries.
        /// </summary>
        private static System.Collections.IList GetInterpolationMethods(){
            InterpolationMethodList.Clear();
            InterpolationMethodList.Add(MessageKeys.get("InverseDistanceMethod"));
            InterpolationMethodList.Add(MessageKeys.get("KrigingMethod"));
            InterpolationMethodList.Add(MessageKeys.get("NaturalNeighborMethod"));
            return InterpolationMethodList;
        }
        /// <summary>
        /// True makes the grid offer a drop-down for rows that use this converter.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context){
            return true;
        }
        /// <summary>
        /// False lets the user type a value that is not in the list. The InterpolationMethod
        /// setters map any such text to Bilinear.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context){
            return false;
        }
        /// <summary>
        /// Rebuilds on every request, so the names follow the current MessageKeys texts, and stores
        /// the new collection in the static field.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){
            return (InterpolationMethodRelations = new StandardValuesCollection(GetInterpolationMethods()));
        }
    }

    /// <summary>
    /// Editor that sets a string property from a file picker. Modal makes the grid show an ellipsis
    /// button, which calls EditValue.
    /// </summary>
    class UIOpenDialog : UITypeEditor{
        public override bool GetPaintValueSupported(ITypeDescriptorContext context){
            return false;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
              return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// Returns the incoming value unchanged when the dialog is not confirmed, so cancelling
        /// leaves the property as it was. On OK the value becomes the single selected path, since
        /// Multiselect is off.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj){
            OpenFileDialog oFD = new OpenFileDialog();
            oFD.Multiselect = false;
            // The filter is label|pattern pairs. The first pair, which matches both *.txt and
            // *.grd, is preselected by default.
            string filter = "All Recognized Types|*.txt;*.grd|Text file (*.emf)|*.txt|Grid file (*.png)|*.grd";
            
            oFD.Filter = filter;

            if (oFD.ShowDialog() == System.Windows.Forms.DialogResult.OK){
                obj = oFD.FileName;
            }

            return obj;
        }
    }

    /// <summary>
    /// Makes a section row expandable into its child properties while showing empty text on the
    /// collapsed row.
    /// </summary>
    class ExpandOptionsConverter : ExpandableObjectConverter{
        public ExpandOptionsConverter(){}

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only conversion to string is blanked. Every other target type goes to
            // ExpandableObjectConverter unchanged.
            if (destinationType == typeof(string))
            {
                return "";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }


    /// <summary>
    /// Wraps another PropertyDescriptor. Values, reset and serialization go straight to the wrapped
    /// descriptor. Read-only state is kept here, and the shown name and description come from the
    /// ComponentProperties resources when an entry exists.
    /// </summary>
    class GlobalizedPropertyDescriptor: PropertyDescriptor{
        PropertyDescriptor basePropertyDescriptor;
        /// <summary>
        /// Shared by all instances. It reads from the executing assembly's resources, and GetString
        /// without a culture uses the current UI culture.
        /// </summary>
        private static ResourceManager resources = new ResourceManager("GALMETRA.Interpolation.Adapters.ComponentProperties", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// readyOnly starts from the wrapped descriptor, can be changed through ReadOnly, and is
        /// what IsReadOnly reports, so a row can be locked or unlocked without touching the wrapped
        /// descriptor. visible starts false and is only stored here.
        /// </summary>
        private bool readyOnly, visible;
        private string extraDescription;
        /// <summary>
        /// The object whose type name forms the prefix of every resource key. It is also handed
        /// back through Adapter.
        /// </summary>
        private object propertyOwner;

        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor,object propertyOwner)
            : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
            this.propertyOwner = propertyOwner;
            this.readyOnly=basePropertyDescriptor.IsReadOnly;
        }
        public bool ReadOnly{
            get{
                return readyOnly;
            }
            set{
                this.readyOnly=value;
            }
        }
        public bool Visible{
            get{
                return visible;
            }
            set{
               visible=value;
            }
        }
        public string ExtraDescription{
            get{
                return extraDescription;
            }
            set{
                extraDescription = value;
            }
        }        
        #region PropertyDescriptor members

        public object Adapter
        {
            get{
                return propertyOwner;
            }
        }        
        public override bool CanResetValue(object component){
            return basePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get {
                return basePropertyDescriptor.ComponentType; 
            }
        }

        public override object GetValue(object component){
            return basePropertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get { 
                return readyOnly;   
            }
        }

        public override string Name
        {
            get {
                return basePropertyDescriptor.Name;
            }
        }

        public override Type PropertyType
        {
            get { 
                 return basePropertyDescriptor.PropertyType;
            }
        }

        public override void ResetValue(object component){
            basePropertyDescriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return basePropertyDescriptor.ShouldSerializeValue(component);
        }

        /// <summary>
        /// Writes through the wrapped descriptor without consulting readyOnly. The read-only flag
        /// acts only through callers reading IsReadOnly.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            basePropertyDescriptor.SetValue(component, value);
        }
        
        public override string DisplayName
        {
            get
            {
                // The key is the owner type's full name, the wrapped display name and the suffix.
                // For example, owner GridSettings2DAdapter with property XNodes gives
                // GALMETRA.Interpolation.Adapters.GridSettings2DAdapter.XNodes.DisplayName.
                string fullDisplayNamePath = GetFullPropertyName("DisplayName");
                string simpleDisplayName = resources.GetString(fullDisplayNamePath);
                // Only null falls back here, so an entry that is present but empty gives a blank
                // name. Description, by contrast, also falls back when its entry is empty.
                if (simpleDisplayName != null)
                {
                    return simpleDisplayName;
                }
                else
                {
                    return basePropertyDescriptor.DisplayName;
                }
            }
        }
        public override string Description
        {
            get
            {
                string fullDescriptionPath = GetFullPropertyName("Description");
                string simpleDescription = resources.GetString(fullDescriptionPath);
                // ExtraDescription is always appended after a space. When it is null the result
                // ends with a lone space, because concatenating null adds nothing.
                if (!string.IsNullOrEmpty(simpleDescription))
                {
                    return simpleDescription + " " + extraDescription;
                }
                else
                {
                    return basePropertyDescriptor.Description + " " + extraDescription;
                }
            }
        }
        /// <summary>
        /// Built from the wrapped descriptor's DisplayName, not its Name, so a DisplayName
        /// attribute on the property changes the resource key.
        /// </summary>
        string GetFullPropertyName(string suffix){
            return propertyOwner.GetType().FullName + "." + this.basePropertyDescriptor.DisplayName + "."+suffix;
        }
        #endregion        
    }

    /// <summary>
    /// Exposes the neighbor count of inverse-distance settings with a lower bound.
    /// </summary>
    internal class InverseDistanceInterpolationSettingsAdapter{
        private InverseDistanceInterpolationSettings settings;

        public InverseDistanceInterpolationSettingsAdapter(InverseDistanceInterpolationSettings settings){
            this.settings = settings;
        }
        [ComponentPropertyAttribute(false)]
        public int NumberOfNeighbors{
            get{ return settings.NumberOfNeighbors; }
            set
            {
                // Counts below 1 throw ArgumentOutOfRangeException and leave the stored count
                // unchanged. For example, 0 throws and 1 is stored; no upper bound is checked
                // here.
                if (value < 1)
                    throw new ArgumentOutOfRangeException("numberOfNeighbors",
                                                          settings.NumberOfNeighbors,
                                                          "Number of neighbors must be grater than zero!");
                this.settings.NumberOfNeighbors = value;
            }
        }
    }
}
