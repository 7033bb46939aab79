using System;

namespace GALMETRA.V3D.Backbone
{
    /// <summary>
    /// Settings Page Attribute
    /// </summary>
    public class SettingsPageAttribute : Attribute
    {
        /// <summary>
        /// Page Name
        /// </summary>
        private string m_pageName;

        /// <summary>
        /// Gets the Page Name
        /// </summary>
        public string PageName { get { return m_pageName; } }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="pageName">Page Name</param>
        public SettingsPageAttribute(string pageName)
        {
            // Stored as given; a null or empty page name is not rejected.
            m_pageName = pageName;
        }
    }
}
