/*
 * Wraps an existing property descriptor so a property grid shows localized names and descriptions,
 * while reading, writing and resetting values still go to the wrapped descriptor. Text is looked
 * up in the ComponentProperties resource under a key built from the owner's type name, the
 * unlocalized display name and a suffix. When no resource exists, the wrapped descriptor's own
 * text is used instead. Read-only state starts from the wrapped descriptor but can be changed
 * afterwards through ReadOnly, and ExtraDescription is appended to every description.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Text;
using GALMETRA.Interpolation.Business;
using GALMETRA.Interpolation.Internacionalization;

namespace GALMETRA.Interpolation.Adapters{
	internal class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor basePropertyDescriptor;
		private bool readyOnly;
		private bool visible;
		private String extraDescription;
		private Object propertyOwner;
		/// <summary>
		/// One resource manager shared by all instances of this descriptor.
		/// </summary>
		private static ResourceManager resources = 
			new ResourceManager ("GALMETRA.Interpolation.Adapters.ComponentProperties", Assembly.GetExecutingAssembly ());
		
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, Object propertyOwner) : base ((MemberDescriptor)basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
			this.propertyOwner = propertyOwner;
			// Only the initial value is copied; later ReadOnly assignments change what IsReadOnly
			// reports without touching the wrapped descriptor.
			this.readyOnly = basePropertyDescriptor.IsReadOnly;
		}
		public bool ReadOnly {
			get {
				return readyOnly;
			}
			set
			{
				readyOnly = value;
			}
		}
		public bool Visible {
			get {
				return visible;
			}
			set
			{
				visible = value;
			}
		}
		public string ExtraDescription {
			get {
				return extraDescription;
			}
			set
			{
				extraDescription = value;
			}
		}
		public Object Adapter{
			get{
				return propertyOwner;
			}
		}

		public override bool CanResetValue(Object component){
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType{
			get{
				return basePropertyDescriptor.ComponentType;
			}
		}

		public override Object GetValue(Object component){
			return basePropertyDescriptor.GetValue(component);
		}
		
		public override bool IsReadOnly{
			get{
				return readyOnly;
			}
		}

		public override string Name{
			get{
				return basePropertyDescriptor.Name;
			}
		}

		public override Type PropertyType{
			get{
				return basePropertyDescriptor.PropertyType;
			}
		}

		public override void ResetValue(Object component){
			basePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(Object component){
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(Object component, Object value){
			basePropertyDescriptor.SetValue(component,value);
		}

		public override string DisplayName{
			get
			{
				string resourceName= GetFullPropertyName("DisplayName");
				string resource = GlobalizedPropertyDescriptor.resources.GetString(resourceName); 
				// Any non-null resource wins, so an empty string stored under a key would show as
				// an empty name.
				if (resource != null) { 
					return resource; 
				} 
				return basePropertyDescriptor.DisplayName;
			}
		}

		public override string Description{
			get
			{
				String resourceName = GetFullPropertyName("Description");
				String resource = GlobalizedPropertyDescriptor.resources.GetString(resourceName); 
				// The extra text is appended even when unset; a null ExtraDescription concatenates
				// as empty, leaving a trailing space.
				if (!String.IsNullOrEmpty(resource)) {
						return resource+" "+extraDescription; 
				} 
				return basePropertyDescriptor.Description+" "+extraDescription;
			}
		}

		/// <summary>
		/// Key builder shared by DisplayName and Description, which differ only in the suffix they
		/// pass.
		/// </summary>
		private string GetFullPropertyName(String suffix){
			// Uses the wrapped, unlocalized display name, so the key does not depend on this
			// override. Example:
			// "GALMETRA.Interpolation.Adapters.GridSettings2DAdapter.XNodes.Description".
			return propertyOwner.GetType().FullName+"."+basePropertyDescriptor.DisplayName+"."+suffix;
		}
		
	}
}
