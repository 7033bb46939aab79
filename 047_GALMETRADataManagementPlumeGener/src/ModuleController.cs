/*
 * Adds a disabled plume generator item to the shell's module menu during Load, and enables it only
 * while a project is open, through the project opening and closed callbacks. Clicking the item
 * shows a query picker and passes on the record the user chose, while the report editor's event
 * delivers a record directly. Both paths meet in LaunchPlumeGenerator, which shows the generator
 * view modally and can then hand its query to the query builder. Every path logs errors and shows
 * a message instead of letting them propagate.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.DataManagement.PlumeGeneratorModule.Properties;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
    public class ModuleController : ProjectListener, ISimpleModule
    {

        #region "Add Plume Generator Menu"

        /// <summary>
        /// ExtendMenu creates this item and the project callbacks toggle it, so Load must run
        /// before any project opens or closes; otherwise the toggles reach a null item and only log
        /// the resulting exception.
        /// </summary>
        private ToolStripMenuItem m_plumeGeneratorMenuItem;

        public void Load()
        {
            ExtendMenu();
        }

        /// <summary>
        /// Adds a Plume Generator menu item to the module menu options
        /// </summary>
        private void ExtendMenu()
        {
            // Add the 3D plume menu item, this item invokes the 3DGenerator.
            m_plumeGeneratorMenuItem = new ToolStripMenuItem(Resources.Menu3DInterpolation);
            m_plumeGeneratorMenuItem.Image = Resources.plume_16;

            // Starts disabled because no project is open yet; OnProjectOpening turns it on.
            m_plumeGeneratorMenuItem.Enabled = false;
            m_plumeGeneratorMenuItem.Click += Launch3DPlumeGeneratorClickHandler;

            CoreServices.Shell.AddModuleMenuItem(m_plumeGeneratorMenuItem);

            //Launch 3D plume interpolator from simulation report menu option also
            CoreServices.ReportEditor.LaunchInterpolate3DPlumeFromDataQuery += LaunchInterpolate3DPlumeFromDataQuery;
        }

        private void Launch3DPlumeGeneratorClickHandler(object sender, EventArgs e)
        {
            try
            {
                var modelPicker = new QueryPickerForm(true);
                modelPicker.StartPosition = FormStartPosition.CenterParent;
                // Cancelling the picker launches nothing. The record is cast with as, so a query
                // record of another type reaches LaunchPlumeGenerator as null.
                if (modelPicker.ShowDialog() == DialogResult.OK)
                {
                    LaunchPlumeGenerator(modelPicker.Query.QueryRecord as IQueryRecord);
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage(Resources.Error3DInterpolation);
            }
        }

        /// <summary>
        /// Launch the plume generator on right-clicking on simulation in report toolstrip.
        /// </summary>
        public void LaunchInterpolate3DPlumeFromDataQuery(object sender, IQueryRecord e)
        {
            try
            {
                LaunchPlumeGenerator(e);
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage(Resources.Error3DInterpolation);
            }
        }

        protected override void OnProjectOpening()
        {
            try
            {
                m_plumeGeneratorMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                m_plumeGeneratorMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Main plume generator launching method called from all entry points
        /// (1. core menu, 2. sim report)
        /// </summary>
        private void LaunchPlumeGenerator(IQueryRecord query)
        {
            try
            {
                // The using block disposes the view after its modal dialog closes, so its
                // LaunchQueryBuilder flag and Query are read inside the block, before disposal.
                using (var plumeGenerator = new PlumeGeneratorView(query))
                {
                    plumeGenerator.StartPosition = FormStartPosition.CenterParent;

                    // The open and close usage actions bracket ShowDialog, which blocks until the
                    // user closes the generator.
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module._3DPlumeGenerator, "Open");
                    plumeGenerator.ShowDialog();
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module._3DPlumeGenerator, "Close");

                    if (plumeGenerator.LaunchQueryBuilder)
                    {
                        CoreServices.QueryBuilder.OpenQueryBuilder(plumeGenerator.Query);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogAndShowErrorMessage(Resources.Error3DInterpolation);
            }
        }

        #endregion

    }
}
