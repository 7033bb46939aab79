/*
 * Supplies the product-specific settings that the shared CoreProduct base reads: names, file
 * extensions, images, help locations, start-up modules and the list of module assemblies to load.
 * Many values switch on Licensing.Instance.ChemistryFeatureAvailable(), and the module catalog
 * also depends on whether the process is 64-bit. GetSupportedDataSources probes for the sqllocaldb
 * tool and, when it can be launched, creates and starts a named local instance before reporting
 * "Local Database" as a choice. Backup and restore go through modal dialogs, and restoring returns
 * the chosen project file or null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Interface.Interfaces;
using GALMETRA.DataManagement.ZALNEVEX.Properties;


namespace GALMETRA.DataManagement.ZALNEVEX
{
    /// <summary>
    /// Provide specific settings for ZALNEVEX
    /// </summary>
    public class HydroGeoAnalystProduct : CoreProduct
    {
        /// <summary>
        /// This name is passed to sqllocaldb in GetSupportedDataSources to create and then start
        /// the instance.
        /// </summary>
        private const string LocalDBInstanceName = "Welnenex";

        /// <summary>
        /// Holds the start-up module list once StartUpModules has been read; it is filled on the
        /// first read and reused after that.
        /// </summary>
        private string[] m_startUpModules;

        #region Information Propertys
        /// <inheritdoc/>
        public override string ProductName
        {
            get
            {
                return "Hydro GeoAnalyst";
            }
        }

        /// <inheritdoc/>
        public override string ShortName
        {
            get
            {
                return "ZALNEVEX";
            }
        }

        /// <inheritdoc/>
        public override string ProductVersion
        {
            get
            {
                return "11";
            }
        }

        /// <inheritdoc/>
        public override string Edition
        {
            get
            {
                // Returns "Plus" when the chemistry feature is licensed and an empty string
                // otherwise.
                if (Licensing.Instance.ChemistryFeatureAvailable())
                    return "Plus";
                else
                    return string.Empty;
            }
        }

        /// <inheritdoc/>
        /// <remarks>This is a file name, do not include a path. ex: "TestProjectFiles.zip"</remarks>
        public override string DemoProjectFilesZip
        {
            get
            {
                // Both values are bare file names with no folder, as the remarks above require.
                if (Licensing.Instance.ChemistryFeatureAvailable())
                    return ("ZALNEVEXPlusProjectFiles.zip");
                else
                    return ("ZALNEVEXProjectFiles.zip");
            }
        }

        /// <inheritdoc/>
        /// <remarks>This is a file name, do not include a path. ex: "TestTurorialFiles.zip"</remarks>
        public override string TutorialFilesZip
        {
            get
            {
                return ("ZALNEVEX_Turorials.zip");
            }
        }

        /// <inheritdoc/>
        public override string FAQWebLink
        {
            get
            {
                return ("https://www.software-vendor.example/support/software-faq/");
            }
        }

        /// <inheritdoc/>
        public override string YoutubeVideosLink
        {
            get
            {
                return ("https://www.youtube.com/playlist?list=YOUR_PLAYLIST_ID");
            }
        }

        /// <inheritdoc/>
        public override string DataTypeImportFilter
        {
            get
            {
                return Properties.Resources.ImportFilter;
            }
        }

        /// <inheritdoc/>
        public override ClientApplication AnonymousUsageId
        {
            get
            {
                return ClientApplication.HydroGeoAnalyst;
            }
        }

        /// <inheritdoc/>
        public override Bitmap SplashScreen
        {
            get
            {
                if (Licensing.Instance.ChemistryFeatureAvailable())
                    return Properties.Resources.ZALNEVEX_Splash_Chemistry;
                else
                    return Properties.Resources.ZALNEVEX_Splash;
            }
        }

        /// <inheritdoc/>
        public override Bitmap AboutScreen
        {
            get
            {
                return Properties.Resources.ZALNEVEX_About;
            }
        }

        /// <inheritdoc/>
        public override Icon Icon
        {
            get
            {
                return Properties.Resources.zalnevexIcon;
            }
        }

        /// <inheritdoc/>
        public override string ProjectExtension
        {
            get
            {
                return (".zalnevex");
            }
        }

        /// <inheritdoc/>
        public override string ProjectFilter
        {
            get
            {
                // Two patterns separated by a semicolon, so the open filter accepts both the
                // current extension and ".vbh" files.
                return ("*.zalnevex;*.vbh");
            }
        }

        /// <inheritdoc/>
        public override Version LicenseVersion
        {
            get
            {
                // The version checked for licensing, 20.0, is separate from the "11" returned by
                // ProductVersion.
                return new Version(20, 0);
            }
        }

        /// <inheritdoc/>
        public override byte[] DemoTemplate
        {
            get
            {
                // The demo template bytes follow the same licence switch as the splash screen and
                // the demo zip.
                if (Licensing.Instance.ChemistryFeatureAvailable())
                    return Properties.Resources.HGAplusDemo;
                else
                    return Properties.Resources.ZALNEVEXDemo;
            }
        }

        /// <inheritdoc/>
        public override bool EnforceDataTimeStamps
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc/>
        public override string HelpFilePath
        {
            get
            {
                // Resolved against the folder of the running executable, so the help file is
                // expected next to the application.
                return Path.Combine(Application.StartupPath, "ZALNEVEXHelp.chm");
            }
        }

        /// <inheritdoc/>
        public override string HelpUrl
        {
            get
            {
                return "http://www.software-vendor.example/help/zalnevex/";
            }
        }

        /// <inheritdoc/>
        public override string ReadMeUrl
        {
            get
            {
                return "http://www.software-vendor.example/hydro-geoanalyst-readme/";
            }
        }

        /// <inheritdoc/>
        public override string RSSFeedProductName
        {
            get
            {
                return "hydro-geoanalyst-updates";
            }
        }

        /// <inheritdoc/>
        public override string[] StartUpModules
        {
            get
            {
                // The licence is checked only on the first read; after that the cached array is
                // returned even if the licence state changes later.
                if (m_startUpModules == null)
                {
                    if (Licensing.Instance.ChemistryFeatureAvailable())
                        m_startUpModules = new string[] { "StationList", "SampleList", "StationData", "QueryResults", "DataFilter" };
                    else
                        m_startUpModules = new string[] { "StationList", "StationData", "QueryResults", "DataFilter" };
                }

                return m_startUpModules;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<string> ProfileCatalog
        {
            get
            {
                // A new list is built on every read, so callers can change it without touching
                // later results. The ternary picks exactly one projection assembly by process
                // bitness.
                List<string> modules = new List<string>
                {
                    "GALMETRA.DataManagement.PlotModule.dll",
                    "GALMETRA.DataManagement.QuickCheckerModule.dll",
                    "GALMETRA.DataManagement.QAQCModule.dll",
                    "GALMETRA.DataManagement.MaterialSpecificationModule.dll",
                    "GALMETRA.DataManagement.DatabaseManager.dll",
                    "GALMETRA.DataManagement.UserManagerModule.dll",
                    "GALMETRA.DataManagement.OnlineSharing.dll",
                    "GALMETRA.DataManagement.AquiferTestModule.dll",
                    "GALMETRA.DataManagement.ReportModule.dll",
                    "GALMETRA.DataManagement.ReportEditor.dll",
                    "GALMETRA.DataManagement.SceneViewerModule.dll",
                    "GALMETRA.DataManagement.MapManager.dll",
                    "GALMETRA.DataManagement.CrossSectionViewer.dll",
                    "GALMETRA.DataManagement.WellProfileModule.dll",
                    "GALMETRA.DataManagement.PlumeGeneratorModule.dll",
                    "GALMETRA.DataManagement.TimeSeriesModule.dll",
                    "GALMETRA.DataManagement.EventPlanningModule.dll",
                    Environment.Is64BitProcess ? "GALMETRA.DataManagement.DotSpatialProjection.dll" : "GALMETRA.DataManagement.MapObjectsProjection.dll",
                    "GALMETRA.DataManagement.ExternalProgramsModule.dll",
                    "GALMETRA.DataManagement.QueryBuilder.dll"
                };

                // Remove returns false when an entry is missing, so these four calls always run
                // without error. Example: the base list has 20 entries, leaving 16 in a 64-bit
                // process.
                if (Environment.Is64BitProcess)
                {
                    //Legacy components that won't completely compile without a full overhaul and don't work without being required to check if the 64bit process is in effect.
                    modules.Remove("GALMETRA.DataManagement.SceneViewerModule.dll");
                    modules.Remove("GALMETRA.DataManagement.ReportEditor.dll");
                    modules.Remove("GALMETRA.DataManagement.PlumeGeneratorModule.dll");
                    modules.Remove("GALMETRA.DataManagement.TimeSeriesModule.dll");
                }

                // Final counts: 32-bit with chemistry is 20 + 3 = 23, 32-bit without is 20 + 1 =
                // 21, 64-bit with chemistry is 16 + 3 = 19, and 64-bit without stays at 16.
                if (Licensing.Instance.ChemistryFeatureAvailable())
                {
                    modules.Add("GALMETRA.DataManagement.SampleModule.dll");
                    modules.Add("GALMETRA.DataManagement.ParametersEditor.dll");
                    modules.Add("GALMETRA.DataManagement.StatisticsModule.dll");
                }
                else if (!Environment.Is64BitProcess) // AquaChemModule doesn't work with a 64bit process.
                {
                    modules.Add("GALMETRA.DataManagement.AquaChemModule.dll");
                }

                return modules;
            }
        }
        #endregion


        /// <inheritdoc/>
        public override IProjectWizardSettings GetProjectWizardSettings()
        {
            // The regular wizard passes false and the demo wizard below passes true to the same
            // settings type.
            return new ProjectWizardSettings(false);
        }

        /// <inheritdoc/>
        public override IProjectWizardSettings GetDemoProjectWizardSettings()
        {
            return new ProjectWizardSettings(true);
        }

        /// <inheritdoc/>
        public override INewProjectSettings GetNewProjectSettings()
        {
            return new NewProjectSettings();
        }

        public override string NewFeaturesURL
        {
            get
            {
                // Returns a local file path under the install folder, picking the start page that
                // matches the licensed edition.
                String installLocation = Application.StartupPath;
                if (Licensing.Instance.ChemistryFeatureAvailable()) {
                    return Path.Combine(installLocation, "NewFeaturesHTML\\Start_Page_ZALNEVEX_Plus.htm");
                } else {
                    return Path.Combine(installLocation, "NewFeaturesHTML\\Start_Page_zalnevex.htm");
                }
            }
        }

        public override List<ProductFeature> GetNewFeatures()
        {
            bool chemistryFeature = Licensing.Instance.ChemistryFeatureAvailable();

            // Order is ZALNEVEX Plus, Plots, Analysis, then Functions and R with chemistry, then
            // Usability. That gives 6 entries with chemistry and 4 without.
            List<ProductFeature> features = new List<ProductFeature>()
            {
                new ProductFeature()
                {
                    Name = Resources.FeatureZALNEVEXPlusTitle,
                    Description = Resources.FeatureZALNEVEXPlusDescritpion,
                    Image = Resources.zalnevex_
                },
                new ProductFeature()
                {
                    Name = Resources.FeaturePlotsTitle,
                    Description = chemistryFeature? Resources.FeaturePlotsDescriptionZALNEVEXPlus : Resources.FeaturePlotsDescriptionZALNEVEX,
                    Image = Resources.plots
                },
                new ProductFeature()
                {
                    Name = Resources.FeatureAnalysisAndReportingTitle,
                    Description = chemistryFeature? Resources.FeatureAnalysisAndReportingDescriptionZALNEVEXPlus : Resources.FeatureAnalysisAndReportingDescriptionZALNEVEX,
                    Image = Resources.AnalysisReporting
                }
            };

            // The two extra entries are inserted before Usability, so Usability always stays last
            // in the list.
            if(chemistryFeature)
            {
                features.Add(new ProductFeature()
                {
                    Name = Resources.FeatureFunctionsTitle,
                    Description = Resources.FeatureFunctionDescription,
                    Image = Resources.functions
                });
                features.Add(new ProductFeature()
                {
                    Name = Resources.FeatureRTitle,
                    Description = Resources.FeatureRDescritpion,
                    Image = Resources.R
                });
            }
            // No Image is set here, so this entry keeps whatever default ProductFeature gives.
            features.Add(new ProductFeature()
            {
                Name = Resources.FeatureUsabilityTitle,
                Description = chemistryFeature ? Resources.FeatureUsabilityDescriptionZALNEVEXPlus : Resources.FeatureUsabilityDescriptionZALNEVEX
            });

            return features;
        }

        public override List<string> GetSupportedDataSources()
        {
            List<string> supportedDataSources = new List<string>();

            // SQL Server is always listed first, whatever happens with the local database probe
            // below.
            supportedDataSources.Add("Microsoft SQLServer");

            try
            {
                Process p = new Process();
                // UseShellExecute is false so the executable is launched directly and its outcome
                // reaches this code as an exception rather than through the shell.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = "sqllocaldb.exe";

                try
                {
                    // The first launch has no arguments and is not waited for; it only tests that
                    // sqllocaldb can be started, and if it cannot, Start throws before "Local
                    // Database" is added.
                    p.Start();
                    supportedDataSources.Add("Local Database");

                    //Create the local instance if it doesn't exist.
                    p.StartInfo.FileName = "sqllocaldb.exe";
                    // The same Process object is reused with new arguments: "create" and then
                    // "start" on the named instance, each waited for, so the instance is started
                    // only after the create call has exited.
                    p.StartInfo.Arguments = string.Format("create {0}", LocalDBInstanceName);
                    p.Start();
                    p.WaitForExit();

                    p.StartInfo.FileName = "sqllocaldb.exe";
                    p.StartInfo.Arguments = string.Format("start {0}", LocalDBInstanceName);
                    p.Start();
                    p.WaitForExit();
                }
                catch (Exception ex)
                {
                    // A failure in the create or start step is only logged; "Local Database" has
                    // already been added by then and stays in the list.
                    Logger.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers failures outside the inner block and logs them with the
                // local database failure message.
                Logger.LogException(ex, Resources.LocalDBInstanceFailed);
            }

            return supportedDataSources;
        }

        public override void BackUpProject()
        {
            // The dialog is shown modally and disposed by the using block when it closes.
            using (DatabaseBackupView dialog = new DatabaseBackupView())
            {
                dialog.ShowDialog();
            }
        }

        public override string GetProjectFromBackup(params string[] args)
        {
            // Exactly two arguments are passed to the dialog's two-argument constructor; null,
            // empty or any other count opens the dialog with no arguments.
            if (args != null && args.Length == 2)
            {
                using (OpenFromBackup dialog = new OpenFromBackup(args[0], args[1]))
                {
                    // The owner is the first open form, so at least one form must be open or this
                    // indexer throws.
                    dialog.Owner = Application.OpenForms[0];
                    // Only an OK result returns the chosen project file; cancel or any other
                    // result returns null.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        return dialog.ProjectFile;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                using (OpenFromBackup dialog = new OpenFromBackup())
                {
                    dialog.Owner = Application.OpenForms[0];
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        return dialog.ProjectFile;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
    }
}
