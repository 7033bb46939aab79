using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using COORDUTILITYLib;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.EDDLoader;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Constants;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Properties;
using GALMETRA.DataManagement.ImportData.Views;
using GALMETRA.DataManagement.ImportData.Views.SamplesImport;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// The import module: an "Import Data" menu whose commands run, on the open project, the
    /// general import wizard, the samples and images imports, the chemistry import wizard, the
    /// EDD loader, and the Diver (MON) and well (LAS) data wizards.
    /// </summary>
    public class ModuleController : ProjectListener, ISimpleModule, IImportDataInterface, IInterfaceImportDataRunners
    {
        private ToolStripMenuItem m_importMenu;

        public void Load()
        {
            m_importMenu = new ToolStripMenuItem(Resources.Import) { Image = Resources.data_into_16, Enabled = false };
            AddCommand(Resources.MenuImportGeneral, (s, e) => RunImportData());
            AddCommand(Resources.MenuImportData, (s, e) => RunSamplesImport());
            AddCommand(Resources.MenuImportImages, (s, e) => RunImagesImport());
            AddCommand(Resources.MenuImportChemical, (s, e) => RunChemicalImport());
            m_importMenu.DropDownItems.Add(new ToolStripSeparator());
            AddCommand(Resources.MenuImportEDD, (s, e) => ImportEDDData());
            AddCommand(Resources.MenuImportMON, (s, e) => ImportMONData());
            AddCommand(Resources.MenuImportLAS, (s, e) => ImportLASData());
            CoreServices.Shell.AddMenuItem(m_importMenu);
        }

        private void AddCommand(string text, EventHandler run)
        {
            m_importMenu.DropDownItems.Add(new ToolStripMenuItem(text, null, (s, e) =>
            {
                try
                {
                    run(s, e);
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex);
                }
            }));
        }

        protected override void OnProjectOpening()
        {
            m_importMenu.Enabled = true;
        }

        protected override void OnProjectClosed()
        {
            m_importMenu.Enabled = false;
        }

        /// <summary>
        /// The general import wizard: source, mapping, then the import in one transaction.
        /// </summary>
        public void RunImportData()
        {
            RunWizard(ImportTypes.General, Resources.ImportWizardTitle);
        }

        /// <summary>
        /// The samples import: the general wizard with the sample file layout, parameter and unit
        /// mapping and the symbols of the new samples.
        /// </summary>
        public void RunSamplesImport()
        {
            RunWizard(ImportTypes.Samples, Resources.ImportSamplesWizard);
        }

        private void RunWizard(ImportTypes importType, string title)
        {
            IDataImport importer = BaseServices.Import.GetImporter();
            importer.ImportType = importType;
            using (FormWizard wizard = new FormWizard())
            {
                wizard.Text = title;
                wizard.HelpTopic = HelpTopics.ImportData;
                wizard.AddWizardUserControl(new DataSourceView(importer));
                wizard.AddWizardUserControl(new DataMappingView(importer));
                wizard.AddWizardUserControl(new MultiFileSettingsView(importer));
                if (importType == ImportTypes.Samples)
                {
                    wizard.AddWizardUserControl(new UnitMappingStep(importer));
                    wizard.AddWizardUserControl(new SymbolAssignmentStep(importer));
                }
                wizard.AddWizardUserControl(new ImportExecutionView(importer));
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Image files into a station image field, by file name or for one station.
        /// </summary>
        public void RunImagesImport()
        {
            using (FormWizard wizard = new FormWizard())
            {
                wizard.Text = Resources.ImportWizardImagesTitle;
                wizard.HelpTopic = HelpTopics.ImportData;
                wizard.AddParameter(ImportWizardParameterKeys.ImagePathListKey, new List<string>());
                wizard.AddWizardUserControl(new SelectImages());
                wizard.AddWizardUserControl(new ConfigureImages());
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// The chemistry import wizard on the open project.
        /// </summary>
        public void RunChemicalImport()
        {
            using (FormWizardImportChemicalData wizard = new FormWizardImportChemicalData(ProjectArguments()))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// The EDD loader on the open project; true when it ended with the packs imported.
        /// </summary>
        public bool ImportEDDData()
        {
            using (FormEDDLoader loader = new FormEDDLoader(CoreServices.Projection, ProjectArguments()))
            {
                return loader.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// The Diver (.MON) logger file wizard on the open project.
        /// </summary>
        public void ImportMONData()
        {
            Velroren.MONDTS.MONDTS mon = new Velroren.MONDTS.MONDTS();
            mon.OnHelp += () => CoreServices.Help.ShowHelpTopic(null, HelpTopics.FormDataFile);
            mon.SetEnvironment(CoreServices.Data.ConnectionString, WriteUnitsFile());
            mon.ImportData();
        }

        /// <summary>
        /// The well data (LAS) wizard on the open project, in the project's coordinate system.
        /// </summary>
        public void ImportLASData()
        {
            Velroren.WellDTS.WellDTS well = new Velroren.WellDTS.WellDTS();
            well.OnHelp += () => CoreServices.Help.ShowHelpTopic(null, HelpTopics.FormDataSource);
            well.SetEnvironment(CoreServices.Data.ConnectionString, WriteUnitsFile(), (int)CoordSysType(), CoreServices.Project.GetCurrentProjectCoordinateSystemId(), CoreServices.Project.GetCurrentProjectCoordinateSystemUnitId());
            well.ImportData();
        }

        /// <summary>
        /// Connection string and id of the open project, as the standalone programs take them.
        /// </summary>
        private static string[] ProjectArguments()
        {
            return new[] { CoreServices.Data.ConnectionString, CoreServices.Project.CurrentProject.Id.ToString() };
        }

        private static COORDSYSTYPE CoordSysType()
        {
            switch (CoreServices.Project.GetCurrentProjectCoordinateType())
            {
                case CoordinateType.Geographic:
                    return COORDSYSTYPE.cstGeogCRS;
                case CoordinateType.NonEarth:
                    return COORDSYSTYPE.cstLocalCRS;
                default:
                    return COORDSYSTYPE.cstProjCRS;
            }
        }

        /// <summary>
        /// The MON and LAS wizards read the project's units from a system file (Unit_List of
        /// Category and Item elements); it is written from the units the project has loaded.
        /// </summary>
        private static string WriteUnitsFile()
        {
            string file = Path.Combine(FilesAndFolders.TemporaryFolderPath, "ImportUnits.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (XmlWriter writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("Unit_List");
                foreach (UnitCategory category in UnitManager.GetUnitCategoryList())
                {
                    writer.WriteStartElement("Category");
                    writer.WriteAttributeString("Name", category.Name);
                    writer.WriteAttributeString("ID", category.CategoryId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Default", category.DefaultUnitId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    foreach (IUnitItem unit in category.GetUnitsWithoutNullValues(true))
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("Name", unit.Name);
                        writer.WriteAttributeString("Short_Name", unit.ShortName);
                        writer.WriteAttributeString("ID", unit.UnitId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Multiplier", unit.Multiplier.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return file;
        }
    }
}
