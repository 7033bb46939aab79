/*
 * Starts the desktop shell and keeps it running. The static constructor preloads native DLLs from
 * a bitness-specific folder. Start then configures product, logging, culture, designer editors,
 * settings and paging, checks the license, may show a splash screen, and runs the main form's
 * message loop. Failures at each stage go through the shared message and log helpers. Most
 * failures end the application, but a license failure only returns after logging, and a
 * NotImplementedException leaves it running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Infragistics;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Library.Services;
using GALMETRA.DataManagement.Internal;
using GALMETRA.DataManagement.Interface;
using Messaging = GALMETRA.Common.Messaging;

namespace GALMETRA.DataManagement.Core
{
    public class ShellApplication
    {
        /// <summary>
        /// Runs once, before any static member of this class is used, so native libraries from the
        /// "x64" or "x86" folder next to the executable are already loaded when later code needs
        /// them. The returned handles are not kept, and a missing folder is skipped.
        /// </summary>
        static ShellApplication()
        {
            string symbolsDirectory = Path.Combine(Application.StartupPath, Environment.Is64BitProcess ? "x64" : "x86");
            if (Directory.Exists(symbolsDirectory))
            {
                var symbolFiles = Directory.GetFiles(symbolsDirectory, "*.dll");
                foreach (var symbolFile in symbolFiles)
                {
                    LoadLibraryEx(symbolFile, IntPtr.Zero, default);
                }
            }
        }

        public static void Start(IProduct product)
        {
            try
            {
                // Points relative paths at the executable's folder, whatever folder the process
                // was started from.
                Environment.CurrentDirectory = Application.StartupPath;
                // The product is registered first because the launch log message below reads it
                // back through Product.CurrentProduct.
                Product.SetProduct(product);
                Internal.Logger.SetLogger(new DataProviderLogger());
                Internal.Messaging.SettingMessaging(new DataProviderMessaging());

                Common.Logger.LogFileFolder = FilesAndFolders.UserApplicationFolder;
                Common.Logger.LogFile = $"{product.ProductName}.log";
                Common.Logger.LoggingLevel = UserSettings.Default.LoggingLevel;

				FilesAndFolders.ProjectExtension = product.ProjectExtension;
				FilesAndFolders.ProjectFilter = product.ProjectFilter;

				#region override culture settings
				// Only threads that get their culture from these defaults are affected. A culture
				// name the system doesn't know throws and is handled by the outer catch.
				if (OverrideSettings.OverrideCulture)
                {
                    CultureInfo targetCultureInfo = new CultureInfo(OverrideSettings.TargetCulture);
                    CultureInfo.DefaultThreadCurrentCulture = targetCultureInfo;
                    CultureInfo.DefaultThreadCurrentUICulture = targetCultureInfo;
                }
                #endregion

                Common.Logger.LogMessage("==> Launching " + Product.CurrentProduct.ProductName + " " + Product.CurrentProduct.ProductVersion + " Build : " + Application.ProductVersion);
                if (Environment.Is64BitProcess)
                    Common.Logger.LogMessage("Running as 64-bit process");
                else
                    Common.Logger.LogMessage("Running as 32-bit process");
                Common.Logger.LogMessage("Running under culture info: " + CultureInfo.CurrentCulture.Name);
                // Makes property grids and other TypeDescriptor-based editors use these editors
                // and this converter for every Color and FriendlyFont property, without attributes
                // on each property.
                TypeDescriptor.AddAttributes(typeof(Color), new EditorAttribute(typeof(UltraColorDialogEditor), typeof(UITypeEditor))
                , new TypeConverterAttribute(typeof(NoTextColorConverter)));

                TypeDescriptor.AddAttributes(typeof(FriendlyFont), new EditorAttribute(typeof(FriendlyFontEditor), typeof(UITypeEditor)));

                // Must run before the first window is created, otherwise WinForms throws.
                Application.SetCompatibleTextRenderingDefault(false);

                UpgradeSettings();

                // The image order sets the image indexes. For example, index 0 is the index icon
                // and index 8 the message icon, so inserting an image shifts every later index.
                TemplateTreeView.NodeImages = new ImageList
                {
                    ColorDepth = ColorDepth.Depth32Bit,
                    Images =
                    {
                        Properties.Resources.index_16,
                        Properties.Resources.table_16,
                        Properties.Resources.key_16,
                        Properties.Resources.table_selection_column_16,
                        Properties.Resources.navigate_up_16,
                        Properties.Resources.funnel_16,
                        Properties.Resources.funnel_delete_16,
                        Properties.Resources.message_ok_16,
                        Properties.Resources.message_16
                    }
                };

				bool voFlag = false;
				#region Check Liscense for Runtime
				// A LicenseException is logged and Start returns without showing anything or
				// starting the UI. Any other exception from the check reaches the outer catch,
				// which shows it and exits.
				try
                {					
                    if (!voFlag)
                    {
                        InitProcess oStartSProcess = new InitProcess();
                        oStartSProcess.CheckLicense();
                    }
                }
                catch (Interface.LicenseException eLicEx)
                {
                    Common.Logger.LogException(eLicEx);
                    return;
                }
				#endregion
				// Limits how many records a data access load pulls at once, taken from the user's
				// saved setting.
				DataAccess.Instance.PageSize = UserSettings.Default.HghMaximumRecordsToLoad;

				Screen targetScreen;
                if (SplashScreenToBeShown(out targetScreen))
                {
                    SplashScreen.ShowSplashScreen(targetScreen);
                }

                if (voFlag)
                {
                    RunInDebugMode();
                }
                else
                {
                    RunInReleaseMode();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                Application.Exit();
            }
        }

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "LoadLibraryEx")]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        public static bool UpgradeUserSettings = false;

		private static void UpgradeSettings()
        {
            Version version = new Version(0, 0, 0, 0);
            if (UserSettings.Default.LastTemplateVersion != null)
            {
                // If parsing fails, TryParse sets version to null, and Version.CompareTo(null)
                // returns a positive value, so an unreadable stored version also triggers an
                // upgrade.
                Version.TryParse(UserSettings.Default.LastTemplateVersion, out version);
            }

            Version versionCurrent = Version.Parse(Application.ProductVersion);

            if (versionCurrent.CompareTo(version) > 0)
            {
                UpgradeUserSettings = true;
                UserSettings.Default.Upgrade();
            }
        }

        private static void RunInDebugMode()
        {
            AnonymousUsageAPI.SendApplicationStarted(Product.CurrentProduct.ProductName + " " + Product.CurrentProduct.Bitness + " Started. (Debug mode)");
            try
            {
                DependentModuleLoaderService.Run();
                Application.Run(ShellForm.Instance);
            }
            catch (Exception exceptionObject)
            {
                HandleException(exceptionObject);
            }
        }

        /// <summary>
        /// Subscribes to unhandled exceptions before anything else runs, so a crash on another
        /// thread is also reported. Application.Run blocks until the shell form closes.
        /// </summary>
        private static void RunInReleaseMode()
        {
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
            AnonymousUsageAPI.SendApplicationStarted(Product.CurrentProduct.ProductName + " " + Product.CurrentProduct.Bitness + " Started.");
            try
            {
                DependentModuleLoaderService.Run();
                Application.Run(ShellForm.Instance);
            }
            catch (Exception exceptionObject)
            {
                HandleException(exceptionObject);
            }
        }

        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// A null exception is ignored. A NotImplementedException is shown but the application
        /// keeps running. Any other exception is shown and then the application exits.
        /// </summary>
        private static void HandleException(Exception ex)
        {
            if (ex is null)
            {
                return;
            }

            string defaultMessage = Properties.Resources.msgUnhandledException;
            Messaging.LogAndShowErrorMessage(ex, defaultMessage);

            if (!(ex is NotImplementedException))
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// Returns false as soon as "-ns" appears, in any case. "-screen NAME" selects the screen
        /// whose DeviceName matches NAME exactly, and if several "-screen" switches match, the last
        /// one wins. If nothing matches, the screen of a temporary form is used. targetScreen is
        /// set even when false is returned.
        /// </summary>
        private static bool SplashScreenToBeShown(out Screen targetScreen)
        {
            using (Form defaultForm = new Form())
            {
                targetScreen = Screen.FromControl(defaultForm);
            }

            string[] commandLiArgs = Environment.GetCommandLineArgs();
            for (int i = 0; i < commandLiArgs.Length; i++)
            {
                string arg = commandLiArgs[i];
                if (arg.Equals("-ns", StringComparison.InvariantCultureIgnoreCase))
                    return false;
                if (arg.Equals("-screen", StringComparison.InvariantCultureIgnoreCase) && i + 1 < commandLiArgs.Length)
                {
                    foreach (Screen screen in Screen.AllScreens)
                    {
                        if (screen.DeviceName.Equals(commandLiArgs[i + 1]))
                        {
                            targetScreen = screen;
                        }
                    }
                }
            }

            return true;
        }
    }
}
