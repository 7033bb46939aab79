/*
 * Wraps a parameter picker as a section editor whose config is a "parameters" array of name/type
 * objects. The constructor lets the subclass configure the picker before its lists load, then
 * forwards the picker's selection and order events as Changed. Load reads the array, or uses the
 * subclass defaults when it is absent, and resolves each entry by name. Entries that do not
 * resolve are dropped without notice. Save writes the current selection back in the same shape.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;

namespace GALMETRA.DataManagement.QcReportModule.Editors
{
    internal abstract class ParameterListSectionEditor : IQcSectionEditor
    {
        private const string ParametersKey = "parameters";

        private readonly ParameterSelector _selector = new ParameterSelector();

        protected ParameterListSectionEditor()
        {
            // This is a virtual call made from the base constructor, so a subclass override runs
            // before that subclass's own constructor body; overrides should only touch the picker
            // argument and static state.
            ConfigurePicker(_selector);
            _selector.LoadParameterLists();
            _selector.ParameterSelectionChanged += (s, e) => Changed?.Invoke(this, System.EventArgs.Empty);
            _selector.ParameterOrderChanged += (s, e) => Changed?.Invoke(this, System.EventArgs.Empty);
        }

        public Control Control => _selector;

        public event System.EventHandler Changed;

        /// <summary>Configure the picker.</summary>
        protected abstract void ConfigurePicker(ParameterSelector picker);

        /// <summary>Used when the saved configuration has no parameter list.</summary>
        protected abstract IReadOnlyList<QcParameterRef> Defaults { get; }

        public void Load(JObject config)
        {
            // ReadRefs returns null when the key is missing or is not an array, and only then are
            // Defaults used; an empty array stays empty and gives an empty selection.
            IReadOnlyList<QcParameterRef> refs = ReadRefs(config) ?? Defaults;
            var list = new BindingList<IParameter>();
            foreach (QcParameterRef r in refs)
            {
                IParameter resolved = r.Resolve();
                // Resolve returns null for blank or unknown names; such entries are skipped here,
                // so they are absent from the next Save.
                if (resolved != null)
                {
                    list.Add(resolved);
                }
            }
            _selector.SelectedParameters = list;
        }

        public JObject Save()
        {
            var array = new JArray();
            foreach (IParameter p in _selector.SelectedParameters)
            {
                array.Add(new JObject
                {
                    ["name"] = p.InternalName,
                    ["type"] = (int)p.Type,
                });
            }
            return new JObject { [ParametersKey] = array };
        }

        private static IReadOnlyList<QcParameterRef> ReadRefs(JObject config)
        {
            var array = config?[ParametersKey] as JArray;
            if (array == null)
            {
                return null;
            }
            var refs = new List<QcParameterRef>(array.Count);
            foreach (JToken token in array)
            {
                // An entry without "type" reads as 0. Resolve looks up by Name only, so Type does
                // not affect which parameter is loaded.
                refs.Add(new QcParameterRef((string)token["name"], (int?)token["type"] ?? 0));
            }
            return refs;
        }
    }

    /// <summary>A picker entry in persistable form: name + type.</summary>
    internal struct QcParameterRef
    {
        public QcParameterRef(string name, int type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public int Type { get; }

        /// <summary>Resolve by name; null when unknown.</summary>
        public IParameter Resolve()
        {
            return string.IsNullOrWhiteSpace(Name) ? null : KnownParameters.FindParameter(Name);
        }

        public static QcParameterRef Of(
            string name,
            ParameterType type = default(ParameterType))
        {
            return new QcParameterRef(name, (int)type);
        }
    }
}
