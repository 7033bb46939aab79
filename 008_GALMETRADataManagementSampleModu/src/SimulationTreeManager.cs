/*
 * Lists simulation settings in a project tree through the modeling service and opens a modal
 * SimulationForm to edit an existing item or create a new one. Before either form opens, Validate
 * checks three prerequisites in order: a usable PHREEQC executable path, a default thermodynamic
 * database, and a valid species mapping. For each failed check it shows a message, opens the
 * matching settings dialog and checks again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Modeling;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.SampleModule.Properties;
using GALMETRA.Common;
using ModuleId = GALMETRA.DataManagement.Core.ModuleId;

namespace GALMETRA.DataManagement.SampleModule
{
    internal class SimulationTreeManager : ProjectTreeManager<ISimulationSettings>, IPHREEQCSettings
    {
        /// <summary>
        /// Returns the stored user setting as is; IsPhreeqcPathOk is where it gets checked.
        /// </summary>
        string IPHREEQCSettings.PHREEQCPath { get { return UserSettings.Default.PHREEQCPath; } }
        
        protected override ModuleId ModuleId
        {
            get { return ModuleId.Simulations; }
        }

        protected override string ItemName
        {
            get { return Resources.SimulationTreeItemName; }
        }

        public SimulationTreeManager() : base(Resources.Simulations, "SimulationSettings")
        {
        }

        protected override void ActivateItem(ISimulationSettings item)
        {
            // If a prerequisite is still unmet after the settings dialog, the form is not opened.
            if (!Validate()) return;

            using( var frm = new SimulationForm(this, this, item))
            {
                frm.ShowDialog();
            }
        }

        protected override List<ISimulationSettings> GetAllItems()
        {
            return ChemicalServices.Modeling.GetAllSimulations();
        }

        public override void NewItem()
        {
            if(!Validate()) return;

            using (var frm = new SimulationForm(this, this))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Each check gets one retry after its dialog closes, and false is returned if it still
        /// fails. The database null check must run before the species-mapping check, which
        /// dereferences the default database.
        /// </summary>
        public bool Validate()
        {
            if(!IsPhreeqcPathOk())
            {
                Messaging.ShowInformationMessage(Resources.InvalidPHREEQCSettings);
                // The PHREEQC path is in program-wide settings, while the database and mapping are
                // handled through project settings.
                CoreServices.Shell.ShowProgramSettings("ModelingSettings");

                if(!IsPhreeqcPathOk())
                    return false;
            }

            if(ChemicalServices.Modeling.GetDefaultThermodynamicDatabase() == null)
            {
                Messaging.ShowInformationMessage(Resources.NoThermodynamicDatabaseSet);
                CoreServices.Project.ShowSettings("ModelingSettings");
                if (ChemicalServices.Modeling.GetDefaultThermodynamicDatabase() == null) return false;
            }

            if(ChemicalServices.Modeling.GetDefaultThermodynamicDatabase().ValidateSpeciesMapping() == false)
            {
                Messaging.ShowInformationMessage(Resources.InvalidSpeciesMapping);
                CoreServices.Project.ShowSettings("ModelingSettings");
                if (ChemicalServices.Modeling.GetDefaultThermodynamicDatabase().ValidateSpeciesMapping() == false) return false;
            }

            return true;
        }

        /// <summary>
        /// The path must be non-blank, end in ".exe" in any letter case, and name an existing file,
        /// so "phreeqc.EXE" passes only if that file is present.
        /// </summary>
        private bool IsPhreeqcPathOk()
        {
            if (string.IsNullOrWhiteSpace(UserSettings.Default.PHREEQCPath)) return false;

            if (!UserSettings.Default.PHREEQCPath.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase)) return false;
            
            if (!File.Exists(UserSettings.Default.PHREEQCPath)) return false;

            return true;
        }
    }
}
