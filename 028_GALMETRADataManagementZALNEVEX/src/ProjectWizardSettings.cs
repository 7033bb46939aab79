/*
 * Supplies the project wizard with its pages and start parameters. Demo mode gets a single demo
 * install page. Otherwise the wizard gets data source, template and project details pages in that
 * order. DefaultTemplate is always "Environmental_Metric". Both properties build new objects on
 * every read, so each caller gets fresh controls and a fresh dictionary.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.ZALNEVEX
{
    public class ProjectWizardSettings : IProjectWizardSettings
    {
        private bool m_isDemo;

        public ProjectWizardSettings(bool isDemo)
        {
            this.m_isDemo = isDemo;
        }

        public Dictionary<string, object> Parameters
        {
            get
            {
                return new Dictionary<string, object>() { { "DefaultTemplate", "Environmental_Metric"} };
            }
        }

        public List<Control> Controls
        {
            get
            {
                if (m_isDemo)
                {
                    // The data service is passed to the demo page, just as it is to the data
                    // source page below.
                    return new List<Control>() { new DemoInstallView(CoreServices.Data) };
                }
                else
                {
                    return new List<Control>() { new DataSourceSettingsView(CoreServices.Data), new TemplateSettingsView(), new ProjectDetailsView() };
                }
            }
        }
    }
}
