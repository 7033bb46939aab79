#region Using directives

using System;

using System.IO;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Xsl;

using System.Windows.Forms;

using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Exceptions;


#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services
{
    [Service(InterfaceType=typeof(IDefaultService))]
    public class DefaultService: IDefaultService, IListener
    {
        static private string m_userDirectory;

        private DefaultServiceState m_user;
        private DefaultServiceState m_application;
        private DefaultServiceState m_project;

        private DefaultServiceState m_state; //Default Setting is the "User Setting"

        /// <summary>
        /// The static constructor copies the installed settings to the user's folder when the user
        /// has no settings file yet, so user edits saved earlier are kept.
        /// </summary>
        static DefaultService()
        {
            m_userDirectory = Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData
                ) + @"\Example Vendor\VM3DBuilder";
            CopySystemSettingsToUserDirectory();
        }

        // This dictionary contains Event Types and Handlers/Delegates
        private Dictionary<Event_Type, BusEventHandler> m_handlers
            = new Dictionary<Event_Type, BusEventHandler>();

        public DefaultService()
        {
            // Application settings are resolved against the startup path and are opened read-only.
            m_application = new DefaultServiceState(this,
                System.Windows.Forms.Application.StartupPath + @"\Settings.config",true);

            m_user = new DefaultServiceState(this,
                m_userDirectory + @"\Settings.config",false);

            // User settings are the active layer until a project layer is chosen.
            m_state = m_user;

            m_handlers.Add(Event_Type.ProjectCloseEvent, ProjectClosed);
        }

        #region IDefaultService Members

        public string[] this[string path]
        {
            get { return m_state[path]; }
            set { m_state[path] = value; }
        }   

        public string[] this[params string[] pathItems]
        {
            get { return m_state[pathItems]; }
            set { m_state[pathItems] = value; }
        }

        public XmlDocument Document
        {
            get { return m_state.Document; }
        }
         
        /// <summary>
        /// The project file is saved before the user file; afterwards the project layer is dropped
        /// and reads fall back to user settings.
        /// </summary>
        public void ProjectClosed(IEvent eventArg)
        {
            //Save Project Settings to new project directory
            if (m_project != null)
                m_project.Save();

            //Save User-specific Settings after closing Project
            m_user.Save();

            // No other more project, so only use the User's Settings.
            m_state = m_user;
        }

        /// <summary>
        /// An existing project settings file is kept; only a missing one is seeded from the user's
        /// copy.
        /// </summary>
        private void CopyUserSettings(string directory)
        {
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            if (!File.Exists(directory + @"\Settings.config"))
                File.Copy(m_userDirectory + @"\Settings.config", directory + @"\Settings.config");

            // The project layer is writable and becomes active, so later reads and writes go to
            // the project file.
            m_project = new DefaultServiceState(this, directory + @"\Settings.config", false);

            //Now we change the pointer to Project Settings.
            m_state = m_project;

        }

        //Copy Installed Program Settings to User's Directory. 
        private static void CopySystemSettingsToUserDirectory()
        {
            // The first time a user opens the program, the Startup Path may not be the application's home folder.
            //Error = "Source file not found: C:\\Program Files\\Common Files\\Settings.config."
            string systemPath = System.Windows.Forms.Application.StartupPath;

            if (!Directory.Exists(m_userDirectory))
                Directory.CreateDirectory(m_userDirectory);

            string userSettingsLocation = Path.Combine(m_userDirectory, "Settings.config");
            string systemSettingsLocation = Path.Combine(systemPath, "Settings.config");

            // The copy is made only when no user file exists; a missing source
            // throws here, inside the static constructor, which makes the type unusable.
            if (!File.Exists(userSettingsLocation))
            {
                // Copy source and destination close together, and write a log message in between.
                View3DLogger.Log("Copy settings from source (systemSettingsLocation): " + systemSettingsLocation);
                View3DLogger.Log("Into destination folder (userSettingsLocation): " + userSettingsLocation);
                View3DLogger.Log("If you don't get a log message saying 'Settings File Copied!'. Make sure file is actually in source path. And that the target path doesn't include the file in readOnly mode!");
                File.Copy(systemSettingsLocation, userSettingsLocation, true);        
                View3DLogger.Log("Settings File Copied!");
            }
        }
        #endregion

        #region IDefaultService Members


        public IDefaultService User
        {
            get { return m_user; }
        }

        public IDefaultService Application
        {
            get { return m_application; }
        }

        #endregion

        #region IDefaultService Members


        public bool ReadOnly
        {
            get { return m_state.ReadOnly; }
        }

        public void Save()
        {
            // Saving the application layer is skipped because it is read-only; state saves also
            // require the dirty flag.
            if (!m_state.ReadOnly)
                m_state.Save();
        }

        /// <summary>
        /// The following method updates the CanShow setting of plugins.
        /// </summary>
        /// <param name="settingsPath">Path to the settings file in the application folder</param>
        /// <param name="element">Type to be added to the canShow setting</param>
        public void UpdateSettings(string settingsPath, string element)
        {
            if (m_state != null)
                m_state.UpdateSettings(settingsPath, element);
        }

        public void UpdateViewCanShowSettings(string pluginType)
        {
            if (m_state != null)
                m_state.UpdateViewCanShowSettings(pluginType);
        }

        #endregion

        #region IObject Members

        public void Command(IEvent event_arg)
        {
            try
            {
                // An event type with no registered handler asserts in debug builds and rethrows
                // the KeyNotFoundException.
                m_handlers[event_arg.Type].Invoke(event_arg);
            }
            catch (KeyNotFoundException)
            {
                System.Diagnostics.Debug.Assert(false, string.Format("No handler found for {0} event", event_arg.Type.ToString()));

                throw;
            }
        }
        #endregion
    }
}//End of namespace
