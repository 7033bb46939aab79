/*
 * Describes a module shown in the shell and keeps a static registry, keyed by Id, of the
 * identities that have called Register. AvailableModules returns a snapshot and GetModule returns
 * null for unknown ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.DataManagement.Core
{
    public class ModuleIdentity
    {
        static Dictionary<string, ModuleIdentity> m_loadedModules = new Dictionary<string, ModuleIdentity>();

        public static List<ModuleIdentity> AvailableModules
        {
            get
            {
                // Returns a new list on each call, so callers cannot change the registry through
                // it.
                return new List<ModuleIdentity>(m_loadedModules.Values);

            }
        }

        public static ModuleIdentity GetModule(string moduleId)
        {
            if (m_loadedModules.ContainsKey(moduleId))
            {
                return m_loadedModules[moduleId];
            }

            return null;
        }

        public Action ShowTab { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public Image Icon { get; set; }
        public string Id { get; set; }
        public bool AllowOnStartup { get; set; }
        public bool AllowOnToolStrip { get; set; }

        public void Register()
        {
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                throw new InvalidOperationException("Cannot register module: Name property cannot be null or empty.");
            }
            if (null == this.ShowTab)
            {
                throw new InvalidOperationException("Cannot register module: ShowTab action has not been set.");
            }
            // Name and ShowTab are checked but Id is not: Dictionary.Add throws
            // ArgumentNullException for a null Id and ArgumentException for an Id that is already
            // registered.
            m_loadedModules.Add(Id, this);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
