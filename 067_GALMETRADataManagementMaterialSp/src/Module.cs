/*
 * Adds a soil/material specification editor to the shell application. Loading Module creates a
 * child work item, and its ModuleController.Run registers a module identity with a toolbar button,
 * publishes the soil service on the root work item, adds soil to the template list types, adds a
 * menu item and registers for project settings. OnProjectOpening enables the button and menu item,
 * and OnProjectClosed disables them. The menu item and the identity's ShowTab delegate both go
 * through ShowSoilSpecificationForm, which reuses an open editor tab instead of creating a second
 * one.
 */
using System;
using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.MaterialSpecificationModule.Properties;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.MaterialSpecificationModule.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MaterialSpecificationModule
{
    public class Module : ModuleInit
    {
        /// <summary>
        /// Injected root work item; Load adds this module's work item beneath it.
        /// </summary>
        private WorkItem m_rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            m_rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            // The controller runs as soon as its work item is created.
            m_rootWorkItem.WorkItems.AddNew<Interface.ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }

    public class ModuleController : WorkItemController, ISoilSpecificationLauncher, IProjectSettingsListener
    {
        private ToolStripButton m_materialSpecificationButton;
        private ToolStripMenuItem m_materialSpecificationMenuItem;

        public override void Run()
        {
            // CreateModuleInfo sets the button field and ExtendMenu sets the menu item field. The
            // project open and close handlers read both fields, so these calls must finish before
            // any project event arrives.
            CreateModuleInfo();
            AddServices();
            ExtendMenu();
            
            CoreServices.Project.RegisterProjectSettings(this);
        }

        private void CreateModuleInfo()
        {
            ModuleIdentity module = new ModuleIdentity()
            {
                Name = Resources.MaterialSpecificationViewName,
                Icon = Resources.soil_specification,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "MaterialSpecificationEditor",
                ShowTab = () => ShowSoilSpecificationForm()
            };

            module.Register();

            m_materialSpecificationButton = CoreServices.Shell.AddModuleButton(module);
        }

        private void AddServices()
        {
            ISoilService soilService = CoreServices.Soil;
            WorkItem.RootWorkItem.Services.Add<ISoilService>(soilService);

            BaseServices.TemplateService.AddSupportedListType(ListType.Soil);
        }

        private void ExtendMenu()
        {
            m_materialSpecificationMenuItem = new ToolStripMenuItem(Resources.ModuleNameAccelerated);
            m_materialSpecificationMenuItem.Image = Resources.soil_specification;
            m_materialSpecificationMenuItem.Click += LaunchMaterialSpecificationClickHandler;
            // The menu item starts disabled, and OnProjectOpening is the only place that enables
            // it, so it cannot open the editor until a project is open.
            m_materialSpecificationMenuItem.Enabled = false;

            CoreServices.Shell.AddModuleMenuItem(m_materialSpecificationMenuItem);
        }

        /// <summary>
        /// Exceptions raised while opening the editor are logged and shown to the user rather than
        /// left to escape the click event.
        /// </summary>
        private void LaunchMaterialSpecificationClickHandler(object sender, EventArgs e)
        {
            try
            {
                ShowSoilSpecificationForm();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpening()
        {
            try
            {
                m_materialSpecificationMenuItem.Enabled = true;
                m_materialSpecificationButton.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                m_materialSpecificationMenuItem.Enabled = false;
                m_materialSpecificationButton.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        public void ShowSoilSpecificationForm()
        {
            // The identity Id, this lookup, SelectTab and CreateModuleForm all use the same id
            // string. Changing one without the others would stop an open tab from being found and
            // reused.
            if (CoreServices.Shell.ContainsTab("MaterialSpecificationEditor"))
            {
                CoreServices.Shell.SelectTab("MaterialSpecificationEditor");
                return;
            }

            // The view is created through the controller's work item, so that work item holds it
            // as a smart part.
            SoilSpecificationView soilSpecificationView = WorkItem.SmartParts.AddNew<SoilSpecificationView>();
            CoreServices.Shell.CreateModuleForm(soilSpecificationView, "MaterialSpecificationEditor", Resources.MaterialSpecificationViewName, true, AnonymousUsageAPI.Module.SoilSpecification);
        }

        public void GetProjectSettings(ISettingsHost settingsHost)
        {
            // The project service calls this after the registration in Run. It adds a settings
            // page that is given this controller.
            settingsHost.AddSettingsControl(new SoilSpecificationSettingsControl(this));
        }
    }
}
