/*
 * Holds the current SettingsStore and a map of TypeConverters keyed by type id. The constructor
 * starts with an empty store, which LoadStore replaces with one read from a file.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using System.Xml.Xsl;
using System.Xml.Serialization;


using System.Collections.Generic;
using System.Xml.Schema;

using GALMETRA.V3D.Interface;

using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Exceptions;

#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
    #region SettingsCategory Attribute

    class SettingsCategoryAttribute : Attribute
    {
        private string m_name;

        public string Name
        {
            get { return m_name; }
        }
        private SettingsCategoryAttribute(string name)
        {
            m_name = name;
        }
    }

    #endregion

    [Service]
    public class SettingsService
    {
        public delegate void TypeConverterProvider(string typeId, TypeConverter converter);

        private SettingsStore m_SettingsStore;
        private Dictionary<string, TypeConverter> m_converters;

        public SettingsStore Store
        {
            get
            {
                return m_SettingsStore;
            }
        }

        public void AddConverter(string typeId, TypeConverter converter)
        {
            // Assigning through the indexer replaces any converter already registered under the
            // same id.
            m_converters[typeId] = converter;
        }

        public SettingsService()
        {
            m_SettingsStore = new SettingsStore();
            m_converters = new Dictionary<string, TypeConverter>();
        }

        //Loads object settings file into store -- new Settings.xml file
        public void LoadStore(string path)
        {
            // CreateNew throws on any failure, so the field keeps the previous store when loading
            // fails. Callers holding the old Store reference keep seeing it after a successful
            // load.
            m_SettingsStore = SettingsStore.CreateNew(path);
        }
    }
}
