/*
 * Describes the export choices for an event plan and turns one choice into plain text. Each
 * EventPlanExportOptions pairs a PlanExportOptions key with a display name, a checked flag and a
 * list of EventExportSubOptions. GetDefaultOptions builds five options, all checked, and only
 * Stations carries the three sub-options. WriteOutToString switches on one option's key and
 * appends that section of the plan to a StringBuilder. For Stations, it checks the sub-options to
 * decide which per-station details to include.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.EventPlanningModule.Constants;
using GALMETRA.DataManagement.EventPlanningModule.Properties;

namespace GALMETRA.DataManagement.EventPlanningModule.Views.EventPlanningWizard
{
    public class EventPlanExportOptions
    {
        public PlanExportOptions OptionKey { get; set; }

        public string Name { get; set; }

        public bool IsChecked { get; set; }
        /// <summary>
        /// The parameterless constructor leaves this null, which WriteOutToString tolerates through
        /// its ?. checks.
        /// </summary>
        public List<EventExportSubOptions> SubOptions { get; set; }


        public EventPlanExportOptions()
        {

        }

        /// <summary>
        /// Starts SubOptions as an empty list; an object initializer after this constructor, as
        /// used for Stations, replaces that list.
        /// </summary>
        public EventPlanExportOptions(PlanExportOptions eventPlanExportOptions, string name, bool isChecked)
        {
            OptionKey = eventPlanExportOptions;
            Name = name;
            IsChecked = isChecked;
            SubOptions = new List<EventExportSubOptions>();
        }


        public static IList<EventPlanExportOptions> GetDefaultOptions()
        {
            return new List<EventPlanExportOptions>()
            {
                new EventPlanExportOptions(PlanExportOptions.Name, Resources.ExportEventName, true),
                new EventPlanExportOptions(PlanExportOptions.Timing, Resources.ExportTiming, true),
                new EventPlanExportOptions(PlanExportOptions.Personnel, Resources.ExportPersonnel,true),
                new EventPlanExportOptions(PlanExportOptions.Checklist, Resources.ExportChecklist, true),
                new EventPlanExportOptions(PlanExportOptions.Stations, Resources.ExportStations, true)
                {
                    SubOptions = new List<EventExportSubOptions>()
                    {
                        new EventExportSubOptions()
                    {
                       OptionKey = PlanExportOptions.QAQCSamples,
                       Name = Resources.ExportQAQCSamples,
                       IsChecked = true
                    },
                    new EventExportSubOptions()
                    {
                       OptionKey = PlanExportOptions.Parameters,
                       Name = Resources.ExportParameters,
                       IsChecked = true
                    },
                        new EventExportSubOptions()
                    {
                       OptionKey = PlanExportOptions.AdditionalData,
                       Name = Resources.ExportAdditionalData,
                       IsChecked = true
                    }}
                }
            };
        }

        /// <summary>
        /// Writes only the section named by options.OptionKey and never reads the option's own
        /// IsChecked. A key without a case returns an empty string.
        /// </summary>
        public static string WriteOutToString(EventPlanExportOptions options, EventPlanModel eventPlan)
        {
            var results = new StringBuilder();


            switch (options.OptionKey)
            {
                case PlanExportOptions.Name:
                    results.AppendLine(eventPlan.EventPlanName);
                    // An empty string padded to 25 dashes forms the underline beneath the plan
                    // name.
                    results.AppendLine("".PadLeft(25, '-'));
                    break;
                case PlanExportOptions.Timing:
                    // Dates use DateTime's default ToString, so the format follows the current
                    // culture and includes the time.
                    results.AppendLine($"{Resources.StartDate}: {eventPlan.StartDate} {Resources.EndDate}: {eventPlan.EndDate}");
                    break;
                case PlanExportOptions.Personnel:
                    results.AppendLine();
                    results.AppendLine(Resources.FieldTechinician + ": " + eventPlan.FieldTechnician);
                    results.AppendLine(Resources.ApprovedBy + ": " + eventPlan.PlanApprover);
                    results.AppendLine(Resources.PrimaryLab + ": " + eventPlan.PrimaryLab);
                    results.AppendLine(Resources.Comments + ": " + eventPlan.Comments);
                    break;
                case PlanExportOptions.Checklist:
                    results.AppendLine();
                    results.AppendLine(Resources.ExportChecklist + ": " );
                    // Checklist must be non-null here. Each item has its trailing commas trimmed
                    // and then one comma added. For example, items "Gloves," and "Cooler" give
                    // "Gloves,Cooler,", and the TrimEnd at the return leaves "Gloves,Cooler".
                    foreach (var item in eventPlan.Checklist)
                        results.Append(item.Item.TrimEnd(new char[] {','}) + ",");
                    break;
                case PlanExportOptions.Stations:
                    // Reads StationsWithoutApplyToAllStations rather than Stations; a null or
                    // empty list writes nothing for this option.
                    if (eventPlan.StationsWithoutApplyToAllStations != null && eventPlan.StationsWithoutApplyToAllStations.Count > 0)
                    {
                        results.AppendLine();
                        results.AppendLine(Resources.CollectData);
                        foreach (var station in eventPlan.StationsWithoutApplyToAllStations)
                        {
                            results.AppendLine();
                            results.AppendLine("->" + station.Name);
                            // A sub-option is written only when its key is in the list and it
                            // is ticked.
                            if (options.SubOptions?.Where(oo => oo.OptionKey == PlanExportOptions.QAQCSamples && oo.IsChecked)
                                    .FirstOrDefault() != null)
                            {
                                if (station.QAQCAnalysisCollection != null && station.QAQCAnalysisCollection.Count > 0)
                                {
                                    results.AppendLine(Resources.ExportQAQCAnalysis + ": ");
                                    foreach (var qaqc in station.QAQCAnalysisCollection)
                                    {
                                        results.AppendLine(" * " + qaqc.QaqcSampleType);
                                    }
                                    results.AppendLine();
                                }
                            }

                            if (options.SubOptions?.Where(oo => oo.OptionKey == PlanExportOptions.Parameters && oo.IsChecked)
                                    .FirstOrDefault() != null)
                            {
                                if (station.ParameterGroups != null && station.ParameterGroups.Count > 0)
                                {
                                    // Each group goes on its own line as "Name( p1, p2)". For
                                    // example, "Metals(" plus " Pb," and " Zn," gives "Metals( Pb,
                                    // Zn,", and the Remove below drops the final comma before ")"
                                    // is appended.
                                    results.Append(Resources.ExportParameters + ": " );

                                    foreach (var paragroup in station.ParameterGroups)
                                    {
                                        results.Append(paragroup.GroupName + "(");
                                        foreach (var par in paragroup.ParameterCollection)
                                        {
                                            results.Append(" " + par.Name +",");
                                        }
                                        results.Remove(results.Length - 1, 1);
                                        results.AppendLine(")");
                                    }
                                    results.AppendLine();
                                }
                            }
                            if(options.SubOptions?.Where(oo => oo.OptionKey == PlanExportOptions.AdditionalData && oo.IsChecked)
                                    .FirstOrDefault() != null)
                            {
                                if (station.AdditionalDataCollection != null && station.AdditionalDataCollection.Count > 0)
                                {
                                    results.AppendLine(Resources.ExportAdditionalData + ": " );
                                    foreach (var data in station.AdditionalDataCollection)
                                    {
                                        // Tables follow the same pattern, giving "TableName (
                                        // col1, col2)" with the trailing comma removed.
                                        results.Append(data.Table.TableName + " (");
                                        foreach(System.Data.DataColumn col in data.Table.Columns)
                                        {
                                            results.Append(" " + col.ColumnName + ",");
                                        }
                                        results.Remove(results.Length - 1, 1);
                                        results.AppendLine(")");
                                    }
                                }
                            }

                            results.AppendLine();
                        }
                    }
                    break;
                default:
                    break;
            }

            // TrimEnd strips commas only at the very end of the whole text, which is what finishes
            // the Checklist case; sections ending in a newline are unaffected.
            return results.ToString().TrimEnd(new char[] {','});
        }
    }
}
