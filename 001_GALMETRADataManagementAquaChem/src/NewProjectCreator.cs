/*
 * Gives the project wizard its pages: a single demo install view when built for a demo, otherwise
 * data source, template and project detail views in that order, plus an empty parameter
 * dictionary.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.AquaChem
{
    internal class NewProjectCreator : IProjectWizardSettings
    {
        private readonly bool m_isDemo;

        public NewProjectCreator(bool isDemo = false)
        {
            m_isDemo = isDemo;
        }

        /// <summary>
        /// Each read returns a new empty dictionary, so entries a caller adds are not kept for the
        /// next read.
        /// </summary>
        public Dictionary<string, object> Parameters
        {
            get
            {
                var parameters = new Dictionary<string, object>();

                return parameters;
            }
        }

        public List<Control> Controls
        {
            get
            {
                if (m_isDemo)
                {
                    return new List<Control>()
                    {
                        new DemoInstallView(CoreServices.Data)
                    };
                }
                return new List<Control>
                {
                   new DataSourceSettingsView(CoreServices.Data),
                    new TemplateSettingsView(),
                    new ProjectDetailsView(),
                };
            }
        }
    }
}
