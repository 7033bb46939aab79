/*
 * Adapts chart business objects for display and editing in a Windows Forms property grid.
 * PropertyGridAdapter implements ICustomTypeDescriptor by forwarding most queries to
 * TypeDescriptor on the wrapped object. On its first property request it builds a cached
 * collection of GlobalizedPropertyDescriptor wrappers, together with one PropertyCommand per
 * property holding its visibility and read-only flags. A static key list shared by all adapters
 * forces chosen properties read-only, so SetReadOnlyProperties must run before an adapter's first
 * GetProperties call to take effect there. The SeriesSettings wrappers flatten setting entry 0
 * into grid properties, and SeriesSettingsPropertyGridWrapper nests the line and marker wrappers
 * inside fresh adapters.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using AOUnits;

using telnetia.aoc.viewer.payload;
using telnetia.aoc.viewer.forms;
using telnetia.aoc.business;

namespace telnetia.aoc.designer.adapters
{
#region Property Commands

	/// <summary>
	/// Grid state for one property: a name key plus visible and read-only flags, defaulting to
	/// visible and writable; ToString yields Name, which is what CommandComparer sorts on.
	/// </summary>
	public class PropertyCommand
	{
		#region Attributes
		[CategoryAttribute("Property Name")]
		public string Name
		{
			get
			{
				return _Name;
			}
		}

		[CategoryAttribute("Visibility")]
		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				_ReadOnly = value;
			}
		}

		[CategoryAttribute("Visibility")]
		public bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				_Visible = value;
			}
		}
		#endregion

		#region Data
		private bool _ReadOnly = false;
		private bool _Visible = true;
		private string _Name = "Property Command";
		#endregion

		#region Constructors
		public PropertyCommand()
		{
		}

		public PropertyCommand(string Name)
		{
			_Name = Name;
		}

		public PropertyCommand(string Name, bool Visible, bool ReadOnly)
		{
			_Name = Name;
			_Visible = Visible;
			_ReadOnly = ReadOnly;
		}
		#endregion

		#region Methods
		override public string ToString()
		{
			return Name;
		}
		#endregion
	}

	/// <summary>
	/// Orders any two objects by their ToString text, ignoring case, so PropertyCommand items sort
	/// by Name.
	/// </summary>
	public class CommandComparer : IComparer
	{
		#region Methods
		int IComparer.Compare( Object o1, Object o2 )
		{
			return String.Compare(o1.ToString(), o2.ToString(), true);
		}
		#endregion
	}
#endregion

	public class PropertyGridAdapter : ICustomTypeDescriptor {

		#region Constructors
		public	PropertyGridAdapter( object adaptee ) {
			this.adaptee = adaptee;
		}
		#endregion

		#region Methods
		public object GetAdaptee() {
			return this.adaptee;
		}

		/// <summary>
		/// Removes any equal entry before appending, so the shared list holds each key at most
		/// once; keys are compared case-sensitively and take the form full type name, ".", property
		/// name.
		/// </summary>
		public static void SetReadOnlyProperties(string property)
		{
			DeleteExistProperty(property);
			ReadOnlyProperties.Add(property);
		}

		/// <summary>
		/// Linear scan of the shared list with exact string equality; returns true on the first
		/// match.
		/// </summary>
		public bool VerifyExistProperty(string property)
		{
			foreach(string item in ReadOnlyProperties)
			{
				if(property.Equals(item))
					return true;
			}
			return false;
		}

		public static void DeleteExistProperty(string property)
		{
			// Stops right after the first removal, because removing from the ArrayList and then
			// advancing the same foreach enumerator would throw.
			foreach(string item in ReadOnlyProperties)
			{
				if(property.Equals(item))
				{
					ReadOnlyProperties.Remove(item);
					break;
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Created lazily; each cache build in GetProperties appends one command per property to
		/// this collection.
		/// </summary>
		public PropertyCommands PropertyCommands
		{
			get
			{
				if(_PropertyCommands == null)    // Check if we have already instantiated a collection.
				{
					_PropertyCommands = new PropertyCommands();
				}
				return _PropertyCommands;
			}
		}
		#endregion

		#region ICustomTypeDescriptor Members
		public string GetClassName() {
			return TypeDescriptor.GetClassName(this.adaptee, true);
		}

		public AttributeCollection GetAttributes() {
			return TypeDescriptor.GetAttributes(this.adaptee, true);
		}

		public string GetComponentName() {
			return TypeDescriptor.GetComponentName(this.adaptee, true);
		}

		public TypeConverter GetConverter() {
			return TypeDescriptor.GetConverter(this.adaptee, true);
		}

		public EventDescriptor GetDefaultEvent() {
			return TypeDescriptor.GetDefaultEvent(this.adaptee, true);
		}

		public PropertyDescriptor GetDefaultProperty() {
			return TypeDescriptor.GetDefaultProperty(this.adaptee, true);
		}

		public object GetEditor( Type editorBaseType ) {
			return TypeDescriptor.GetEditor(this.adaptee, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents( Attribute[] attributes ) {
			return TypeDescriptor.GetEvents(this.adaptee, attributes, true);
		}

		public EventDescriptorCollection GetEvents() {
			return TypeDescriptor.GetEvents(this.adaptee, true);
		}

		/// <summary>
		/// Returns the wrapped object rather than the adapter, so the grid reads and writes values
		/// on the adaptee itself.
		/// </summary>
		public object GetPropertyOwner( PropertyDescriptor pd ) {
			return this.adaptee;
		}

		/// <summary>
		/// Builds the cache only once, so the attribute filter of the first call sticks and later
		/// calls get the same collection whatever attributes they pass; this cache is shared with
		/// the parameterless overload.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			if(globalizedProps != null)
				return globalizedProps;

			globalizedProps = new PropertyDescriptorCollection(null);

			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.adaptee, attributes, true);
			// Type.GetProperties returns PropertyInfo objects, so the cast back from MemberInfo
			// below always holds; only public properties are listed.
			System.Reflection.MemberInfo[] mems =  this.adaptee.GetType().GetProperties();

			// One slot per reflected public property, filled in the order reflection returns them.
			string[] names = new string[mems.GetLength(0)];
			int i=0;
			foreach(System.Reflection.MemberInfo mi in mems)
			{
				System.Reflection.PropertyInfo iProp = (System.Reflection.PropertyInfo) mi;
				names[i] = iProp.Name;
				i++;
			}

			// Sort(string[]) places the named descriptors first in the given order, then the rest;
			// for the line wrapper that could be LineVisible, LineWidth, LineColor, LineStyle if
			// reflection reports them in declaration order.
			props = OrderList(props, names);

			foreach (PropertyDescriptor prop in props) {
				GlobalizedPropertyDescriptor gPD = new GlobalizedPropertyDescriptor(prop, this.adaptee, this.PropertyCommands);
				PropertyCommand PC;

				// Read-only keys have the form "full type name.property", e.g.
				// "telnetia.aoc.designer.adapters.SeriesSettingsLinePropertyGridWrapper.LineWidth".
				// A match forces ReadOnly true; otherwise the descriptor's own flag is used.
				if(VerifyExistProperty(adaptee.GetType().ToString()+"."+prop.Name)==true)
					PC = new PropertyCommand(adaptee.GetType().ToString()+"."+prop.Name, prop.IsBrowsable, true);
				else
					PC = new PropertyCommand(adaptee.GetType().ToString()+"."+prop.Name, prop.IsBrowsable, prop.IsReadOnly);

				// The same command collection was passed to the descriptor above, so descriptors
				// created earlier can see commands added later.
				this.PropertyCommands.Add(PC);

				globalizedProps.Add(gPD);
			}
			return globalizedProps;
		}

		/// <summary>
		/// Same cache build as the filtered overload but with no ordering step; whichever overload
		/// runs first fixes the order and filter for this adapter.
		/// </summary>
		public PropertyDescriptorCollection GetProperties()
		{
			if(globalizedProps != null)
				return globalizedProps;

			globalizedProps = new PropertyDescriptorCollection(null);
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.adaptee, true);
			foreach (PropertyDescriptor prop in props) 
			{
				GlobalizedPropertyDescriptor gPD = new GlobalizedPropertyDescriptor(prop, this.adaptee, this.PropertyCommands);
				PropertyCommand PC;
				if(VerifyExistProperty(adaptee.GetType().ToString()+"."+prop.Name)==true)
					PC = new PropertyCommand(adaptee.GetType().ToString()+"."+prop.Name, prop.IsBrowsable, true);
				else
					PC = new PropertyCommand(adaptee.GetType().ToString()+"."+prop.Name, prop.IsBrowsable, prop.IsReadOnly);

				this.PropertyCommands.Add(PC);

				globalizedProps.Add(gPD);
			}
			return globalizedProps;
		}

		private PropertyDescriptorCollection OrderList(PropertyDescriptorCollection originalList, string[] order) 
		{
			return originalList.Sort(order);
		}
		#endregion

		#region Data

		/// <summary>
		/// Static, so a key added once applies to every adapter built afterwards for that type, in
		/// all grids.
		/// </summary>
		static IList ReadOnlyProperties = new ArrayList();

		private object adaptee;
		/// <summary>
		/// Stays null until the first GetProperties call fills it.
		/// </summary>
		private PropertyDescriptorCollection globalizedProps;
		private PropertyCommands _PropertyCommands;   // Contains all the commands

		#endregion
	}

	/// <summary>
	/// Exposes the line fields of setting entry 0 of a SeriesSettings; every getter and setter
	/// reads through to that object, so grid edits apply immediately.
	/// </summary>
	public class SeriesSettingsLinePropertyGridWrapper
	{
		public SeriesSettingsLinePropertyGridWrapper(telnetia.aoc.business.SeriesSettings settings)
		{	
			this.settings = settings;
		}

		/// <summary>
		/// Shown as yes/no text through BoolRelationConverter; the getter turns the stored bool
		/// into text and the setter converts the text back with Util.
		/// </summary>
		[TypeConverter(typeof(BoolRelationConverter))]		
		[CategoryAttribute("Details")]
		public string LineVisible 
		{
			get			
			{
				return telnetia.aoc.business.util.Util.ConvertBoolToYesOrNo(settings.GetSettings(0).LineVisible);                
			}
			set
			{
				settings.GetSettings(0).LineVisible = telnetia.aoc.business.util.Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value); 
			}
		}


		public int LineWidth 
		{
			get 
			{
				return settings.GetSettings(0).LineWidth;                
			}
			set 
			{
				// Zero is allowed; a negative width throws with that message key before the
				// setting is touched.
				if(value < 0) 
				{
					throw new AquaChartingException("Business.PlotSettings.InvalidPlotWidth");
				}
				settings.GetSettings(0).LineWidth = value;
			}
		}

		public Color LineColor 
		{
			get 
			{
				return settings.GetSettings(0).LineColor;					
			}
			set 
			{
				settings.GetSettings(0).LineColor = value;
			}
		}
		public System.Drawing.Drawing2D.DashStyle LineStyle
		{
			get
			{
				return settings.GetSettings(0).LineStyle;					
			}
			set
			{
				settings.GetSettings(0).LineStyle = value; 
			}
		}

		private telnetia.aoc.business.SeriesSettings settings;
	}


	/// <summary>
	/// Marker counterpart of the line wrapper, again reading and writing setting entry 0 directly.
	/// </summary>
	public class SeriesSettingsMarkerPropertyGridWrapper
	{
		public SeriesSettingsMarkerPropertyGridWrapper(telnetia.aoc.business.SeriesSettings settings)
		{	
			this.settings = settings;
		}

		[CategoryAttribute("Details")]
		[TypeConverter(typeof(BoolRelationConverter))]
		public string MarkerVisible 
		{
			get
			{
				return telnetia.aoc.business.util.Util.ConvertBoolToYesOrNo(settings.GetSettings(0).MarkerVisible);
			}
			set
			{
				settings.GetSettings(0).MarkerVisible = telnetia.aoc.business.util.Util.ConvertStringYesOrNoToBooleanTrueOrFalse(value);
			}
		}
		public System.Drawing.Font MarkerFont
		{
			get
			{
				return settings.GetSettings(0).MarkerFont;					
			}
			set
			{
				settings.GetSettings(0).MarkerFont = value; 
			}
		}
		
		public System.Drawing.Color MarkerFontColor
		{
			get
			{
				return settings.GetSettings(0).MarkerFontColor;					
			}
			set
			{
				settings.GetSettings(0).MarkerFontColor = value; 
			}
		}
		public telnetia.aoc.business.MarkerSymbol MarkerSymbol
		{
			get
			{
				return settings.GetSettings(0).MarkerSymbol;					
			}
			set
			{
				settings.GetSettings(0).MarkerSymbol = value; 
			}
		}
		public System.Drawing.Color MarkerColor
		{
			get
			{
				return settings.GetSettings(0).MarkerColor;					
			}
			set
			{
				settings.GetSettings(0).MarkerColor = value; 
			}
		}
		
		public System.Drawing.Size MarkerSize
		{
			get
			{
				return settings.GetSettings(0).MarkerSize;					
			}
			set
			{
				settings.GetSettings(0).MarkerSize = value;
			}
		}
		private telnetia.aoc.business.SeriesSettings settings;
	}

	/// <summary>
	/// Top-level grid object for one PlotLine, with a read-only Name taken from LineId.
	/// </summary>
	public class SeriesSettingsPropertyGridWrapper
	{
		public SeriesSettingsPropertyGridWrapper(telnetia.aoc.business.PlotLine line)
		{
			this.line = line;
		}
		public string Name
		{
			get
			{ 				                 
				return line.LineId;                
			}
		}

		/// <summary>
		/// Each get wraps LineSettings in a brand-new adapter, so its cached descriptors and
		/// commands start empty every time; ExpandOptionsConverter lets the grid expand it as a
		/// nested node.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Line
		{
			get
			{
				return new PropertyGridAdapter( new SeriesSettingsLinePropertyGridWrapper(line.LineSettings));				
			}
		}

		/// <summary>
		/// Built the same way as Line, wrapping the same LineSettings object but exposing its
		/// marker fields.
		/// </summary>
		[TypeConverter(typeof(ExpandOptionsConverter))]
		public ICustomTypeDescriptor Marker
		{
			get
			{
				return new PropertyGridAdapter(new SeriesSettingsMarkerPropertyGridWrapper(line.LineSettings));				
			}
		}
		private telnetia.aoc.business.PlotLine line;
	}
}
