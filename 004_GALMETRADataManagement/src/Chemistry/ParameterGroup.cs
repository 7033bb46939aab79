/*
 * Holds a named, ordered group of parameters in a BindingList, identified by Id like Parameter.
 * Reloading the parameter list is handed to ReloadAction, which other code in the assembly can
 * replace and which does nothing by default. Clone copies the scalar settings and deep-copies each
 * parameter through its own Clone.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace GALMETRA.DataManagement.Chemistry
{
    public class ParameterGroup : IParameterGroup, ICloneable
    {
        /// <summary>
        /// The no-op default lets ReloadParameterCollection be called before any loader has been
        /// assigned.
        /// </summary>
        internal Action ReloadAction { get; set; } = () => {  };

        public ParameterGroup()
        {
            // New groups start with a localized default name, Id -1 for not yet stored, an empty
            // list and the User type.
            GroupName = Core.Properties.Resources.NewGroupDefaultName;
            Id = -1;
            ParameterCollection = new BindingList<IParameter>();
            GroupType = ParameterGroupType.User;
        }

        public string AutoField { get; set; }

        public string AutoValue { get; set; }

        public int Id { get; set; }

        public int CategoryID { get; set; }

        public string GroupName { get; set; }

        public int OrderID { get; set; }

        public ParameterGroupType GroupType { get; set; }

        public BindingList<IParameter> ParameterCollection { get; set; }

        public void ReloadParameterCollection()
        {
            // Whatever ReloadAction holds runs here; refilling ParameterCollection is left to that
            // delegate.
            ReloadAction();
        }

        public override string ToString()
        {
            return GroupName;
        }

        public override bool Equals(object obj)
        {
            // Matches only another ParameterGroup or a boxed int with the same Id; other
            // IParameterGroup implementations never compare equal.
            if (obj is ParameterGroup)
            {
                return (this.Id == ((ParameterGroup)obj).Id);
            }
            else if (obj is int)
            {
                return (this.Id == Convert.ToInt32(obj));
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public object Clone()
        {
            var ret = new ParameterGroup()
                                    {
                                        CategoryID = CategoryID,
                                        GroupName = GroupName,
                                        GroupType = GroupType,
                                        Id = Id,
                                        OrderID = OrderID,
                                        AutoField = AutoField,
                                        AutoValue = AutoValue,
                                    };
            // Each parameter is cloned, so edits to the copy's parameters leave the source
            // untouched. The clone keeps the default no-op ReloadAction.
            ret.ParameterCollection = new BindingList<IParameter>(ParameterCollection.Select(item => (IParameter)item.Clone()).ToList());
            return ret;
        }
    }
}
