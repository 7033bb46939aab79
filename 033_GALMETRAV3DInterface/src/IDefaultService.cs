/*
 * Declares a settings store with user and application levels, an XML document holding its
 * contents, string-array access by path, and a save step.
 */
using System;
using System.Xml;
using System.Security;

namespace GALMETRA.V3D.Interface
{
    public interface IDefaultService
    {
        IDefaultService User { get; }
        IDefaultService Application { get; }
        void Save();
        bool ReadOnly { get; } // readonly service
        /// <summary>
        /// Both indexers read and write string arrays; this one takes the path as separate
        /// segments, while the next takes a single path string.
        /// </summary>
        string[] this[params string[] pathItems] { get; set; } // multilevel index
        string[] this[string path] { get; set; } // index
        XmlDocument Document { get; } // to manipulate what's inside

        void UpdateSettings(String settingsPath, string element);
        void UpdateViewCanShowSettings(String pluginType);
    }
}
