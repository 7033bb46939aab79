/*
 * Reports usage events from the application's modules to an anonymous usage service, but only when
 * the user has turned this on in settings. Each public Send method picks an event type and passes
 * the module, an action or name string and optional key/value details to one private routine. That
 * routine sets up the shared sender once, on first use. It then turns the module's Description
 * text and the details into a small JSON object and posts it with the current local time. Failures
 * during sending are caught and written to the verbose log instead of reaching the caller.
 */
using GALMETRA.AnonymousUsage;
using GALMETRA.Common;
using GALMETRA.Common.Win;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Being static, it gives all callers one details provider and one sender setup for the whole
    /// process.
    /// </summary>
    public static class AnonymousUsageAPI
    {
        /// <summary>
        /// Stays null until the first send made while reporting is enabled. Once it is non-null it
        /// also marks AnonymousUsageSender as set up, and no code here resets it.
        /// </summary>
        private static WindowsUsageDetailsProvider m_detailsProvider;

        /// <summary>
        /// The Description text, not the member name, goes into the "Module" field of the payload.
        /// Renaming a member leaves the reported data unchanged, while editing a Description
        /// changes it.
        /// </summary>
        public enum Module
        {
            [Description("Application")]
            Application,
            [Description("Project Properties")]
            ProjectProperties,
            [Description("Program Settings")]
            ProgramSettings,
            [Description("Calculate WaterType")]
            CalculateWaterType,
            [Description("Template Manager")]
            TemplateManager,
            [Description("Import General")]
            ImportGeneralData,
            [Description("Import Samples")]
            ImportSamplesData,
            [Description("Import EDD")]
            ImportEDD,
            [Description("Import Mobile EDD")]
            ImportMobileEDD,
            [Description("Import Chemical")]
            ImportChemical,
            [Description("Import Diver")]
            ImportDiver,
            [Description("Import LAS")]
            ImportLAS,
            [Description("Import Images")]
            ImportImages,
            [Description("EDD Template Designer")]
            EDDTemplateDesigner,
            [Description("Export File")]
            ExportFile,
            [Description("Data Filter")]
            DataFilter,
            [Description("Station Data")]
            StationData,
            [Description("Non-Station Data")]
            NonStationData,
            [Description("Station Manager")]
            StationManager,
            [Description("Lab QAQC")]
            LabQAQC,

            [Description("Event Planner")]
            EventPlanner,
            [Description("Time Series")]
            TimeSeries,
            /// <summary>
            /// The leading underscore is needed because an identifier cannot begin with a digit.
            /// The payload still shows "3D Plume Generator" from the Description.
            /// </summary>
            [Description("3D Plume Generator")]
            _3DPlumeGenerator,

            [Description("Query Builder")]
            QueryBuilder,
            [Description("Query Results")]
            QueryResults,

            [Description("Map Viewer")]
            MapViewer,
            [Description("Map Manager Editor")]
            MapManager,

            [Description("Cross-Section Viewer")]
            CrossSectionViewer,
            [Description("Cross-Section Editor")]
            CrossSection,
            [Description("AquiferTest")]
            AquiferTest,
            [Description("List Editor")]
            ListEditor,
            [Description("Soil Specification")]
            SoilSpecification,
            [Description("Online Sharing")]
            OnlineSharing,

            [Description("Project")]
            ProjectManager,
            [Description("Parameter Editor")]
            ParameterEditor,
            [Description("Permissions Manager")]
            PermissionsModule,
            [Description("UserManager")]
            UserManager,
            [Description("Well Profile")]
            WellProfileModule,
            [Description("Interval Validator")]
            IntervalValidator,

            [Description("Scene Viewer")]
            SceneViewer,
            [Description("Plot")]
            Plot,
            [Description("Symbol Editor")]
            SymbolEditor,
            [Description("Old Report")]
            OldReportEditor,
            [Description("Report Editor")]
            ReportEditor,

            [Description("Sample Manager")]
            SampleManager,
            [Description("Sample Analysis Viewer")]
            SampleAnalysisViewer,
            [Description("Water Quality Standards")]
            WaterQualityStandards,
            [Description("Sample Report")]
            SampleReport,
            [Description("R-Console")]
            RConsole,
            [Description("User Manager")]
            UnitManager,
            [Description("Sample Set Editor")]
            SampleSetEditor,
            [Description("Trend Analysis")]
            TrendAnalysis,
            [Description("PHREEQC")]
            PHREEQC,
            [Description("PHREEQCi")]
            PHREEQCi,
            [Description("Exceedence Report")]
            ExceedenceReport,
            [Description("QC Report")]
            QcReport,
            [Description("Water Quality Data")]
            WaterQualityData,

            [Description("Start Page")]
            StartPage,
            [Description("Backup Database")]
            BackupDatabase,
            [Description("Manage Databases")]
            ManageDatabases,
            [Description("Help Contents")]
            HelpContents,
            [Description("Help About")]
            HelpAbout,
            [Description("Help Release Notes")]
            HelpReleaseNotes,
            [Description("View LogFile")]
            ViewLogFile,
            [Description("TEmail LogFile")]
            EmailLogFile,
            [Description("Updates")]
            Licensing,
            [Description("Updates")]
            Updates,
        }

        /// <summary>
        /// String constants for the userAction argument of the Send methods; each is sent as
        /// written as the action name.
        /// </summary>
        public class Actions
        {
            public const string Create = "Create";
            public const string Open = "Open";
            public const string Cancel = "Cancel";
            public const string Close = "Close";
            public const string Save = "Save";
            public const string Remove = "Remove";
            public const string Execute = "Execute";
            public const string Clone = "Clone";
            public const string Export = "Export";
            public const string Import = "Import";
            public const string ChangeSettings = "Change settings";
            public const string Edit = "Edit";
        }

        /// <summary>
        /// Keys of the details sent with an action.
        /// </summary>
        public class ParameterName
        {
            public const string EditType = "EditType";
            public const string Feature = "Feature";
        }

        /// <summary>
        /// The public senders below differ only in the event type they pass on. When details is
        /// null the payload carries just the module.
        /// </summary>
        public static void SendUserAction(Module sourceModule, string userAction, Dictionary<string, string> details = null)
        {
            SendAnonymousUsage(sourceModule, userAction, details, ApplicationEventType.UserAction);
        }

        public static void SendError(Module sourceModule, string userAction, Dictionary<string, string> details = null)
        {
            SendAnonymousUsage(sourceModule, userAction, details, ApplicationEventType.Error);
        }
        public static void SendWarning(Module sourceModule, string userAction, Dictionary<string, string> details = null)
        {
            SendAnonymousUsage(sourceModule, userAction, details, ApplicationEventType.Warning);
        }
        public static void SendInformation(Module sourceModule, string name, Dictionary<string, string> details = null)
        {
            SendAnonymousUsage(sourceModule, name, details, ApplicationEventType.Information);
        }
        /// <summary>
        /// The start event always carries a Bitness detail taken from the current product,
        /// alongside the module.
        /// </summary>
        public static void SendApplicationStarted(string userAction)
        {
            Dictionary<string, string> details = new Dictionary<string, string>();
            details.Add("Bitness", Product.CurrentProduct.Bitness);
            SendAnonymousUsage(Module.Application, userAction, details, ApplicationEventType.ApplicationStarted);
        }
        public static void SendApplicationShutdown(string userAction)
        {
            // An empty dictionary and a null one give the same payload here:
            // {"Module":"Application"}.
            SendAnonymousUsage(AnonymousUsageAPI.Module.Application, userAction, new Dictionary<string, string>(), ApplicationEventType.ApplicationShutdown);
        }

        private static void SendAnonymousUsage(Module sourceModule, string userAction, Dictionary<string, string> details, ApplicationEventType eventType)
        {
            try
            {
                // This check comes before anything else. With reporting turned off, the sender is
                // never set up and no JSON is built.
                if (!UserSettings.Default.SendAnonymousUsage)
                {
                    return;
                }

                if (m_detailsProvider == null)
                {
                    m_detailsProvider = new WindowsUsageDetailsProvider();


                    // The version it registers joins two strings with " - ": the product's own
                    // version first, then Application.ProductVersion. For example, "A" and "B"
                    // give "A - B".
                    AnonymousUsageSender.InitializeApplicationDetails(Product.CurrentProduct.AnonymousUsageId, Product.CurrentProduct.ProductVersion + " - " + Application.ProductVersion, m_detailsProvider);
                }
                string detailsJson = GetDetailsJson(sourceModule, details);
                // The timestamp is local time from DateTime.Now, taken at the moment of this call
                // rather than when the post completes.
                AnonymousUsageSender.SendPostToApiAsync(userAction, detailsJson, eventType, DateTime.Now);
            }
            catch(Exception ex)
            {
                Logger.LogVerbose("ERROR: Unable to send anonymous usage. " + ex.Message);
            }
        }

        private static string GetDetailsJson(Module module, Dictionary<string, string> details)
        {
            // Starts from the enum name, so a value with no Description still yields a readable
            // module. A number outside the enum, such as (Module)999, formats as "999"; GetMember
            // then finds no member, and "999" is sent.
            string descriptionForModule = string.Format("{0}", module);
            MemberInfo[] memInfo = typeof(Module).GetMember(module.ToString());
            if (memInfo != null && memInfo.Length != 0)
            {
                // Only the first Description found is used, and inherited attributes are not
                // searched.
                var descriptionAttribs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (descriptionAttribs != null && descriptionAttribs.Length != 0)
                {
                    descriptionForModule = ((DescriptionAttribute)descriptionAttribs[0]).Description;
                }
            }
            // For Module.MapViewer the builder starts as {"Module":"Map Viewer". The closing brace
            // is added after the details.
            StringBuilder json = new StringBuilder(@"{""Module"":""" + descriptionForModule + @"""");
            
            if (details != null)
            {
                // Each pair is appended as ,"Key":"Value" in the dictionary's enumeration order.
                // For example, details {Feature: Grid} with MapViewer give {"Module":"Map
                // Viewer","Feature":"Grid"}.
                foreach (var item in details)
                {
                    json.Append(@",""" + item.Key + @""":""" + item.Value + @"""");
                }
            }
            json.Append("}");

            return json.ToString();
        }
    }
}
