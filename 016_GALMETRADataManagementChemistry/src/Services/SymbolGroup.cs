/*
 * Holds a symbol group's id, name, active flag and optional IParameter. Id and Active can only be
 * set through the constructors, and the three-argument constructor passes a null parameter.
 */
namespace GALMETRA.DataManagement.Chemistry.Services
{
    public class SymbolGroup
    {
        public int Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool Active
        {
            get;
            private set;
        }

        public IParameter Parameter
        {
            get;
            set;
        }

        /// <summary>
        /// Only the group with Id 1 counts as the default group.
        /// </summary>
        public bool IsDefault
        { 
            get { return Id == 1; } 
        }

        public SymbolGroup(int id, string name, bool active)
            : this(id, name, active, null)
        { }

        public SymbolGroup(int id, string name, bool active, IParameter parameter)
        {
            Id = id;
            Name = name;
            Active = active;
            Parameter = parameter;
        }

        /// <summary>
        /// Returns Name, which is null when no name was given.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
