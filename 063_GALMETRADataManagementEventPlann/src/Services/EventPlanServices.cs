/*
 * Generates event plan reports and calendar exports for the event planning module through a single
 * shared instance. A report is built by cloning the plan, filling a Word template and writing a
 * timestamped .docx under the project folder; printing opens that file, and one export path
 * attaches it. Calendar export asks the user to confirm, builds a description, gets iCalendar text
 * for the appointment from the Infragistics library, splices in the escaped description and an
 * optional base64 attachment, saves a timestamped .ics file and opens it. Name helpers compare
 * plan names case-insensitively against the stored plan collection.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinSchedule;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.EventPlanningModule.Data;
using GALMETRA.DataManagement.EventPlanningModule.Properties;
using GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard;
using GALMETRA.DataManagement.Infrastructure.Library.Services;
using System.ComponentModel;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.EventPlanningModule.Services
{
    public class EventPlanServices : IEventPlanServices
    {
        /// <summary>
        /// Created once when the type is first used; the private constructor leaves Instance as the
        /// only way to reach the services.
        /// </summary>
        static IEventPlanServices m_instance = new EventPlanServices();

        public static IEventPlanServices Instance => m_instance;

        private EventPlanServices()
        {
        }

        public bool PrintReport(EventPlanModel eventPlan)
        {
            // Called outside the try, so only the Win32Exception from opening the file is caught
            // here; an empty path means the template was missing and a message was already shown.
            string reportFilePath = GetEventPlanTemplateWordDocument(eventPlan);
            try
            {
                if (String.IsNullOrWhiteSpace(reportFilePath))
                    return false;

                // Opens the .docx with whatever program the system associates with it; a missing
                // association surfaces as the Win32Exception below.
                Process.Start(reportFilePath);
                return true;
            }
            catch (Win32Exception)
            {
                Messaging.ShowInformationMessage(Resources.ErrorWhenShowingWordResults);
                return false;
            }
        }

        public void ExportToCalendar(Appointment appointment, EventPlanModel eventPlan)
        {
            if (Messaging.ShowYesNoMessage(string.Format(Resources.ExportToCalendar, appointment.Text), false) == DialogResult.Yes)
            {
                // Regenerates the report so the .ics carries an attachment; passing the
                // appointment's own description sends the private export down its double line
                // break branch.
                string eventPlanFilePath = GetEventPlanTemplateWordDocument(eventPlan);
                ExportToCalendar(appointment, appointment.Description, eventPlanFilePath);
            }
        }

        public void ExportToCalendar(Appointment appointment, IList<IStation> stations)
        {
            if (Messaging.ShowYesNoMessage(string.Format(Resources.ExportToCalendar, appointment.Text), false) == DialogResult.Yes)
            {
                // No attachment is passed on this path, so the exported event holds only the
                // description text.
                string description = GetAppointmentDescription(appointment, stations);
                ExportToCalendar(appointment, description);
            }
        }

        public bool EventPlanNameAlreadyExists(string eventPlanName, int eventPlanId)
        {
            // The plan's own ID is excluded, so saving a plan under its current name is not
            // treated as a clash.
            if (DataAccess.GetEventPlanCollection().Where(oo => oo.EventPlanName.Equals(eventPlanName, StringComparison.OrdinalIgnoreCase)
                                                                    && oo.ID != eventPlanId).FirstOrDefault() != null)
            {
                return true;
            }

            return false;
        }

        public string GetValidEventPlanName()
        {
            return GetValidEventPlanName(Resources.EventPlanDefaultName);
        }

        public string GetValidEventPlanName(string baseName)
        {
            List<EventPlanModel> eventPlans = DataAccess.GetEventPlanCollection();
            string name = baseName;
            // Suffixes start at 1. With plans "Plan" and "plan 1", the loop tries "Plan", then
            // "Plan 1" (a case-insensitive match), and returns "Plan 2".
            int i = 1;

            // Check if this name already exists to ensure we do not choose a duplicate
            while (eventPlans.Where(oo => oo.EventPlanName.Equals(name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
            {
                name = $"{baseName} {i++}";
            }

            return name;
        }

        public string GetAppointmentDescription(Appointment appointment, EventPlanModel eventPlan)
        {
            var exportOptionsList = new List<EventPlanExportOptions>();
            using (var f = new FormEventPlanExportOptions())
            {
                // Cancelling the dialog yields an empty description rather than null.
                if (f.ShowDialog() != DialogResult.OK)
                {
                    return "";
                }

                exportOptionsList = f.ExportOptionsList.Where(oo => oo.IsChecked).ToList();
            }

            string result = "";

            foreach (EventPlanExportOptions eventPlanExportOption in exportOptionsList)
            {
                // Only the options the user left checked are written, in list order, each appended
                // to the previous text.
                result += EventPlanExportOptions.WriteOutToString(eventPlanExportOption, eventPlan);
            }

            return result.ToString();
        }

        private string GetAppointmentDescription(Appointment appointment, IList<IStation> stations)
        {
            string result = "";
            if (!String.IsNullOrWhiteSpace(appointment.Description))
                result = appointment.Description + "\n";

            if (stations != null && stations.Count > 0)
            {
                result += Resources.CollectData;

                foreach (IStation station in stations)
                {
                    // Each station name gets a leading space and a trailing comma. For description
                    // "Meet" and stations A and B, this gives "Meet\n" + CollectData + " A, B,",
                    // and the trim below drops the final comma.
                    result += " " + station.Name + ",";
                }
            }

            // TrimEnd removes every trailing comma, including any that end the original
            // description when no stations are given.
            result = result.TrimEnd(',');

            return result.ToString();
        }

        private string FormatIcsDescriptionUsingRFC5545(string description)
        {
            // CRLF is replaced before a bare line feed; the other order would leave a stray
            // carriage return in front of each escaped "\n".
            return description
                    .Replace(";", "\\;")
                    .Replace(",", "\\,")
                    .Replace("\r\n", "\\n")
                    .Replace("\n", "\\n");
        }

        private void ExportToCalendar(Appointment appointment, string description, string attachmentFileName = "")
        {
            //backup original description
            string originalDescription = appointment.Description;

            if (appointment.Description.Equals(description, StringComparison.OrdinalIgnoreCase))
            {
                // When the text is the appointment's own description, the footer is separated from
                // it by a blank line; otherwise by a single line break.
                description = $"{description}\\n\\n- Generated by {Product.CurrentProduct.ProductName} on {DateTime.Now}";
            }
            else
            {
                description = $"{description}\\n- Generated by {Product.CurrentProduct.ProductName} on {DateTime.Now}";
            }
            // Escape after the footer is appended. The footer's literal "\n" sequences survive
            // because backslashes are not escaped. CRLF pairs and bare line feeds become "\n". For example,
            // "a;b,c" becomes "a\;b\,c".
            description = FormatIcsDescriptionUsingRFC5545(description);

            // The real description is spliced into the text afterwards, so the library is given
            // only a single space to export.
            appointment.Description = " ";

            string icsFile = Infragistics.Win.UltraWinSchedule.UltraCalendarInfo.ExportICalendar(appointment);

            // Reduces the property to plain "DESCRIPTION:", the marker InsertDescriptionToICSFile
            // searches for.
            icsFile = icsFile.Replace("DESCRIPTION;ENCODING=QUOTED-PRINTABLE", "DESCRIPTION");

            icsFile = InsertDescriptionToICSFile(icsFile, description);

            if (!String.IsNullOrWhiteSpace(attachmentFileName))
            {
                if (File.Exists(attachmentFileName))
                {
                    icsFile = InsertAttachmentToICSFileText(icsFile, attachmentFileName);
                }
            }

            string folderPath = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "OutlookCalendar");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Timestamps have one-second resolution, so two exports in the same second target the
            // same name and File.CreateText overwrites the earlier file.
            string fileName = Path.Combine(folderPath, $"Calendar_{DateTime.Now:yyyy_MM_dd_HH_mm_ss}.ics");

            using (StreamWriter outputFile = File.CreateText(fileName))
            {
                outputFile.WriteLine(icsFile);
            }

            Process.Start(fileName);
            // Restores the in-memory appointment after the file has been written and opened.
            appointment.Description = originalDescription;

            // Records the export as a usage event tagged with the ics format.
            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.EventPlanner, "Export", new Dictionary<string, string>() { { "Format", "ics" } });
        }

        /// <summary>
        /// Changes ics file text to include the new description
        /// </summary>
        /// <param name="icsFileText"></param>
        /// <param name="newDescription"></param>
        /// <returns></returns>
        private string InsertDescriptionToICSFile(string icsFileText, string newDescription)
        {
            // The text is inserted right after the first "DESCRIPTION:" marker, ahead of whatever
            // the library wrote there.
            int i = icsFileText.IndexOf("DESCRIPTION:") + "DESCRIPTION:".Length;
            return icsFileText.Insert(i, newDescription);
        }

        /// <summary>
        /// Changes ics file text to include an attachment
        /// </summary>
        /// <param name="icsText"></param>
        /// <param name="attachmentFileName"></param>
        /// <returns></returns>
        private string InsertAttachmentToICSFileText(string icsText, string attachmentFileName)
        {
            // The whole attachment is read into memory and base64-encoded onto one ATTACH line.
            byte[] fileBytes = File.ReadAllBytes(attachmentFileName);
            string base64 = Convert.ToBase64String(fileBytes);

            // The ATTACH property is placed on a new line directly after the first BEGIN:VEVENT,
            // so it belongs to the event itself.
            int i = icsText.IndexOf("BEGIN:VEVENT") + "BEGIN:VEVENT".Length;

            string toInsert = Environment.NewLine + "ATTACH;ENCODING=BASE64;VALUE=BINARY;X-FILENAME=" + Path.GetFileName(attachmentFileName) + ":" + base64;

            return icsText.Insert(i, toInsert);
        }

        /// <summary>
        /// Each character the platform forbids in file names is removed rather than replaced, so
        /// the name only gets shorter.
        /// </summary>
        private static string CleanFileName(string fileName) => Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));

        private string GetEventPlanTemplateWordDocument(EventPlanModel eventPlan)
        {
            // Works on a clone so removing the ALL station below does not alter the caller's plan.
            EventPlanModel temporaryEventPlan = eventPlan.Clone();

            var fileName = CoreServices.Export.WordEventPlansTemplatesFile;

            // The file-time suffix keeps successive reports for the same plan from overwriting
            // each other.
            string eventPlanName = $"{temporaryEventPlan.EventPlanName}_{DateTime.Now.ToFileTimeUtc()}.docx";

            eventPlanName = CleanFileName(eventPlanName);

            string reportPath = Path.Combine(Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, Resources.EventPlanFolder), eventPlanName);

            // The template is checked before any generation work; a missing file means an empty
            // path, which callers treat as failure.
            if (!File.Exists(fileName))
            {
                Messaging.ShowInformationMessage(Resources.UnableToFindReportTemplate);
                return "";
            }

            //Ignore the ALL tag in this view, generator will add it automatically
            IEnumerable<EventPlanStation> allStations = temporaryEventPlan.Stations.Where(oo => oo.Id == -1);
            // Only the first station with Id -1 is removed.
            if (allStations != null && allStations.Count() > 0)
                temporaryEventPlan.Stations.Remove(allStations.First());

            EventPlanningReportGenerator generator = new EventPlanningReportGenerator(GetDocumentGenerationInfo("Event Plan Report", "1.0", temporaryEventPlan, fileName, false));

            byte[] fileContents = generator.GenerateDocument();

            // The template path is passed only for the console status messages.
            WriteOutputToFile(reportPath, fileName, fileContents);

            return reportPath;
        }

        private PrintReady.lib.DocumentGenerationInfo GetDocumentGenerationInfo(string docType, string docVersion, object dataContext, string fileName, bool useDataBoundControls)
        {
            var cc = new PrintReady.lib.DocumentGenerationInfo();
            cc.Metadata = new PrintReady.lib.DocumentMetadata() { DocumentType = docType, DocumentVersion = docVersion };
            cc.DataContext = dataContext;
            // The whole template file is loaded into memory for the generator.
            cc.TemplateData = File.ReadAllBytes(fileName);
            cc.IsDataBoundControls = useDataBoundControls;

            return cc;
        }

        /// <summary>
        /// Write the formatted document to the output folder and display a message regarding the success or failure of the document generation.
        /// </summary>
        /// <param name="fileName">Name for the output file.</param>
        /// <param name="templateName">Source template name for the document</param>
        /// <param name="fileContents">Formatted document.</param>
        private void WriteOutputToFile(string fileName, string templateName, byte[] fileContents)
        {
            ConsoleColor originalColor = Console.ForegroundColor;
            // A null result writes nothing and prints only the failure message.
            if (fileContents != null)
            {
                var dirName = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }

                File.WriteAllBytes(Path.Combine(Resources.SampleTemplates, fileName), fileContents);

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine(String.Format(Resources.GenerationSucceeded, templateName, fileName));
                Console.WriteLine();
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(String.Format(Resources.GenerationFailed, templateName, fileName));
            }
            // The console colour is restored on both branches so later console output is
            // unaffected.
            Console.ForegroundColor = originalColor;
        }
    }
}
