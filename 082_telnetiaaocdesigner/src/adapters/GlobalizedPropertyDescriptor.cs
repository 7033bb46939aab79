using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

namespace telnetia.aoc.designer.adapters
{
	/// <summary>
	/// This class implements a MemberDescriptur supports services with a globalized 
	/// values of property.
	/// </summary>
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		///<summary> A static field that applies resources to the ComponentProperties assembly. </summary>
		static ResourceManager resources = new ResourceManager("telnetia.aoc.designer.adapters.ComponentProperties", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Wrapped descriptor. Every member not overridden with extra logic is forwarded to it.
		/// </summary>
		private PropertyDescriptor basePropertyDescriptor;
		/// <summary>
		/// Object whose type name builds the resource keys and whose ToString() builds the
		/// PropertyCommands key.
		/// </summary>
		private object propertyOwner;

		/// <summary>
		/// Per-property overrides looked up by "owner.ToString().Name". Only ReadOnly is read here.
		/// </summary>
		private PropertyCommands PropertyCommands;

		/// <summary>
		/// GlobalizedPropertyDescriptor constructor, basePropertyDescriptor, propertyOwner 
		/// and PropertyCommands are the required parameters for the constructor.
		/// </summary>
		/// <param name="basePropertyDescriptor">A MemberDescriptor that specifies the parameter name or member being globalized.</param>
		/// <param name="propertyOwner">An object that specifies the owner of property being globalized.</param>
		/// <param name="PropertyCommands">A PropertyCommands collection that holds the set of property commands.</param>
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, object propertyOwner, PropertyCommands PropertyCommands) : 
			base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
			this.propertyOwner = propertyOwner;

			this.PropertyCommands = PropertyCommands;
		}

		/// <summary>
		/// Indicates whether reset will change the value of the component.
		/// </summary>
		/// <param name="component">An object that specifies the component on which to reset the value.</param>
		/// <returns>true if resetting the component changes its value; otherwise false.</returns>
		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		/// <summary>
		/// Retrieves the type of the component this PropertyDescriptor is bound to.
		/// </summary>
		/// <returns>A Type that represents the type of component this class is bound to.</returns>
		public override Type ComponentType
		{
			get 
			{
				return basePropertyDescriptor.ComponentType;
			}
		}

		/// <summary>
		/// Gets the current value of base property on specific component.
		/// </summary>
		/// <param name="component">An object that specifies the component on which to retrieve the value.</param>
		/// <returns>An object representing the value of the property.</returns>
		public override object GetValue(object component)
		{
			// Any exception thrown by the wrapped getter is swallowed, and the grid gets null
			// instead.
			try
			{
				return basePropertyDescriptor.GetValue(component);
			}
			catch(Exception) {}
			return null;
		}

		/// <summary>
		/// Gets the name of base property.
		/// </summary>
		/// <returns>A string that specifies the name of base property.</returns>
		public override string Name
		{
			get
			{
				return basePropertyDescriptor.Name;
			}
		}

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		/// <returns>A Type that represents the type of property.</returns>
		public override Type PropertyType
		{
			get 
			{
				return basePropertyDescriptor.PropertyType;
			}
		}

		/// <summary>
		/// Resets the value for base property on this component if an event has been raised for 
		/// that property.
		/// </summary>
		/// <param name="component">An object that specifies the component on which to reset the value.</param>
		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		/// <summary>
		/// Determines a value indicating whether the value of base property should be persisted.
		/// </summary>
		/// <param name="component">An object that specifies the component to test for persistence.</param>
		/// <returns>true if the property should be persisted; otherwise false.</returns>
		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		/// Sets the value of base property on component.
		/// </summary>
		/// <param name="component">An object that specifies the component on which to set the value.</param>
		/// <param name="value">An object that specifies the new value of property.</param>
		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}

		/// <summary>
		/// Retrieves the formatted name of base property based on a format.
		/// </summary>
		/// <returns>A string that specifies the formatted display name. </returns>
		public override string DisplayName
		{
			get
			{
				// The key is built from the owner type's full name, the base display name and
				// "DisplayName", for example "Ns.Owner.AxisTitle.DisplayName".
				string resourceKey = getFullPropertyName("DisplayName");
				
				string keyValue = resources.GetString(resourceKey);

				// A missing resource returns null, so the untranslated name from the base
				// descriptor is shown.
				if(keyValue != null) 
				{
					return keyValue;
				}

				return basePropertyDescriptor.DisplayName;

			}
		}

		/// <summary>
		/// Retrieves the description of the base property.
		/// </summary>
		/// <returns>A string that specifies the property's description.</returns>
		public override string Description
		{
			get
			{
				// Same key scheme with the "Description" suffix.
				string resourceKey = getFullPropertyName("Description");
				
				string keyValue = resources.GetString(resourceKey);

				if(keyValue != null) 
				{
					return keyValue;
				}

				return basePropertyDescriptor.Description;
			}
		}

		/// <summary>
		/// Indicates whether this property is read-only.
		/// </summary>
		/// <returns>true if the property is read-only; false if the property is read/write.</returns>
		public override bool IsReadOnly
		{
			get
			{
				// The lookup key uses propertyOwner.ToString(), not the type name, so it depends
				// on how the owner formats itself.
				PropertyCommand propertyCommand = 
					PropertyCommands[propertyOwner.ToString() + "." + Name];

				// A matching command decides read-only state and replaces the base descriptor's
				// flag.
				if (propertyCommand != null)
				{
					return propertyCommand.ReadOnly;
				}
				return basePropertyDescriptor.IsReadOnly;
			}
		}

		/// <summary>
		/// Uses the base descriptor's DisplayName, not the translated one, so the key does not
		/// depend on the current translation.
		/// </summary>
		private string getFullPropertyName(string suffix) 
		{
			return  propertyOwner.GetType().FullName + "." + this.basePropertyDescriptor.DisplayName + "." + suffix;
		}

	}
}
