/*
 * Turns a QcReportModel into drawing calls on a ReportCanvas. Draw writes the title, then walks
 * the section ids in order, and DrawSection maps each id to a header plus a key/value list, a
 * table or a paragraph. The small helpers at the end turn numbers, dates and ranges into cell
 * text, giving blank strings for missing values. Ids that are not built-in fall through to a
 * lookup among the model's custom sections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Layout of a <see cref="QcReportModel"/> onto a GDI+ surface: the sections in
    /// the given order, drawn through <see cref="ReportCanvas"/>. The same draw call serves
    /// the preview and the printer.</summary>
    public static class QcReportRenderer
    {
        // Used when the caller passes no section order.
        private static readonly string[] DefaultOrder =
            { "metadata", "summary-chem", "calculated", "major-ions", "ratios", "holding-time", "natural-range", "below-mdl", "reliability" };

        /// <summary>Draws the whole model inside `area`; returns the final Y.
        /// `orderedSectionIds` names sections in order; null falls back to the default order.
        /// Ids that match neither a built-in section nor a custom section are no-ops.</summary>
        public static float Draw(Graphics g, RectangleF area, QcReportModel m, IReadOnlyList<string> orderedSectionIds = null)
        {
            // A null model draws nothing, not even the title, and reports the area's top as the
            // final Y.
            if (m == null) return area.Top;
            // DefaultOrder lists only the nine built-in ids, so custom sections appear only when
            // the caller passes an order that contains their ids.
            IReadOnlyList<string> order = orderedSectionIds ?? DefaultOrder;
            // The canvas is disposed when drawing ends; its Y is read inside the using block, so
            // the returned value is the position after the last section.
            using (ReportCanvas c = new ReportCanvas(g, area, 9f))
            {
                // The title is drawn once before any section, whatever the order list holds.
                c.Title("Sample QC Report");
                // Sections are drawn in list order, so a duplicated id draws its section twice.
                foreach (string id in order)
                    DrawSection(c, id, m);
                return c.Y;
            }
        }

        private static void DrawSection(ReportCanvas c, string id, QcReportModel m)
        {
            switch (id)
            {
                // The metadata block gets no section header and follows the title directly. A null
                // sample id or station shows as empty text, and the extra rows follow the five
                // fixed rows.
                case "metadata":
                    // Sample id/date, analysis date, holding time, station + the extra rows.
                    c.KeyValues(new[] {
                        ("Sample ID", m.Metadata.SampleId ?? ""), ("Sample Date", Date(m.Metadata.SampleDate)), ("Analysis Date", Date(m.Metadata.AnalysisDate)),
                        ("Holding time (days)", Num(m.Metadata.HoldingTimeDays)), ("Station", m.Metadata.Station ?? "")
                    }.Concat(m.Metadata.Extra.Select(lv => (lv.Label, Val(lv)))));
                    break;
                case "summary-chem":
                    c.SectionHeader("Summary chemistry");
                    c.KeyValues(m.SummaryChemistry.Select(lv => (lv.Label, Val(lv))));
                    break;
                case "calculated":
                    c.SectionHeader("Calculated");
                    c.KeyValues(m.Calculated.Select(lv => (lv.Label, Val(lv))));
                    break;
                case "major-ions":
                    c.SectionHeader("Major ion composition");
                    // The first header is empty because the first column holds the ion name.
                    c.Table(new[] { "", "mg/L", "mmol/L", "meq/L" },
                        m.MajorIons.Select(r => new[] { r.Name, Num(r.MgL), Num(r.MmolL), Num(r.MeqL) }).ToList());
                    break;
                case "ratios":
                    c.SectionHeader("Ratios");
                    c.Table(new[] { "", "mass ratio", "molar ratio" },
                        m.Ratios.Select(r => new[] { r.Name, Num(r.MassRatio), Num(r.MolarRatio) }).ToList());
                    break;
                case "holding-time":
                    // The three violation sections go through TableOrNone, so an empty list prints
                    // the none-found note; the other tables are drawn even when they have no rows.
                    c.SectionHeader("Parameters exceeding holding time:");
                    TableOrNone(c, new[] { "Parameter", "Max holding time", "Actual holding time" },
                        m.HoldingViolations.Select(r => new[] { r.Name, Num(r.MaxDays), Num(r.ActualDays) }).ToList());
                    break;
                case "natural-range":
                    c.SectionHeader("Parameters outside natural occurrence range:");
                    TableOrNone(c, new[] { "Parameter", "Value", "Range" },
                        m.RangeViolations.Select(r => new[] { r.Name, Num(r.Value), Range(r.Min, r.Max) }).ToList());
                    break;
                case "below-mdl":
                    c.SectionHeader("Parameters below MDL:");
                    TableOrNone(c, new[] { "Parameter", "Value", "MDL" },
                        m.BelowMdl.Select(r => new[] { r.Name, Num(r.Value), Num(r.Mdl) }).ToList());
                    break;
                case "reliability":
                    c.SectionHeader("Reliability tests");
                    // A test that did not run shows a blank result, and the boolean paired with
                    // each row is true only for a test that ran and failed.
                    c.ReliabilityTable(new[] { "Test", "Result", "Expected", "Sample value" },
                        m.Reliability.Select(r => (new[] { r.Name, r.Ran ? (r.Pass ? "Pass" : "Fail") : "", r.Expected, RelValue(r) }, r.Ran && !r.Pass)).ToList());
                    break;
                default:
                    // Any id not matched above is looked up among the custom sections.
                    DrawCustomNote(c, id, m);
                    break;
            }
        }

        private static void DrawCustomNote(ReportCanvas c, string id, QcReportModel m)
        {
            // CustomNote is a struct, so with no match FirstOrDefault returns the default value
            // whose Id is null. The null check below is how a missing section is detected, and it
            // also skips a custom note stored with a null Id.
            CustomNote n = m.CustomSections.FirstOrDefault(s => s.Id == id);
            if (n.Id == null) return;
            // A null title falls back to "Section", and a null body to an empty paragraph.
            c.SectionHeader(n.Title ?? "Section");
            c.Paragraph(n.Body ?? string.Empty);
        }

        private static void TableOrNone(ReportCanvas c, string[] headers, IReadOnlyList<string[]> rows)
        {
            if (rows.Count == 0) { c.NoneFound(); return; }
            c.Table(headers, rows);
        }

        // A LabelValue carries either a numeric Value (rendered with its format + unit) or a prepared Text
        // (rendered verbatim).
        private static string Val(LabelValue lv)
        {
            // Non-empty Text wins even when Value is also set.
            if (!string.IsNullOrEmpty(lv.Text)) return lv.Text;
            // The unit is appended only when a number was produced, so a null value gives an empty
            // cell rather than a lone unit. Example: 12.34567 with no format and unit "mg/L" gives
            // "12.346 mg/L" under a culture that uses a dot.
            string v = Num(lv.Value, lv.DisplayFormat);
            if (string.IsNullOrEmpty(v)) return "";
            return string.IsNullOrEmpty(lv.Unit) ? v : v + " " + lv.Unit;
        }
        /// <summary>
        /// The default "0.###" keeps up to three decimals and drops trailing zeros: 2.5 gives "2.5"
        /// and 3.0 gives "3". The current culture sets the decimal separator.
        /// </summary>
        private static string Num(double? v, string format = null)
            => v.HasValue ? v.Value.ToString(format ?? "0.###", CultureInfo.CurrentCulture) : "";
        // Value cell: appends the % sign when the row is a percentage.
        private static string RelValue(ReliabilityRow r)
        {
            string v = Num(r.Value);
            // The percent sign is added only to a non-empty number, so a null value stays blank.
            return r.Percent && !string.IsNullOrEmpty(v) ? v + "%" : v;
        }
        /// <summary>
        /// The short date pattern follows the current culture.
        /// </summary>
        private static string Date(DateTime? d) => d.HasValue ? d.Value.ToShortDateString() : "";
        /// <summary>
        /// Blank only when both bounds are null. A single open bound leaves its side empty: min
        /// null and max 5 gives " – 5".
        /// </summary>
        private static string Range(double? min, double? max)
            => (!min.HasValue && !max.HasValue) ? "" : Num(min) + " – " + Num(max);
    }
}
