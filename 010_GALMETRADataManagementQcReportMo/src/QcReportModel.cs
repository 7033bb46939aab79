using System;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Everything the renderer needs to draw the Sample QC report. The renderer only lays this out.
    /// An empty violation list means "no violations", and the section renders its none-found note.
    /// </summary>
    public sealed class QcReportModel
    {
        /// <summary>
        /// The renderer reads Metadata and every list below without null checks, so these
        /// initializers must stay, and a caller must never assign null to any of them.
        /// </summary>
        public MetadataSection Metadata { get; set; } = new MetadataSection();              // key/value header block

        /// <summary>
        /// Rows are drawn in list order as "Label: value unit". An empty list leaves only the
        /// section header.
        /// </summary>
        public System.Collections.Generic.List<LabelValue> SummaryChemistry { get; set; } = new System.Collections.Generic.List<LabelValue>(); // key/value table under header

        public System.Collections.Generic.List<LabelValue> Calculated { get; set; } = new System.Collections.Generic.List<LabelValue>();

        public System.Collections.Generic.List<IonRow> MajorIons { get; set; } = new System.Collections.Generic.List<IonRow>();

        public System.Collections.Generic.List<RatioRow> Ratios { get; set; } = new System.Collections.Generic.List<RatioRow>();

        /// <summary>
        /// Holding time, natural range and below-MDL are the only sections that draw a none-found
        /// note. Empty major-ion and ratio lists still draw their column headers.
        /// </summary>
        public System.Collections.Generic.List<HoldingRow> HoldingViolations { get; set; } = new System.Collections.Generic.List<HoldingRow>();   // empty → none-found note

        public System.Collections.Generic.List<RangeRow> RangeViolations { get; set; } = new System.Collections.Generic.List<RangeRow>();         // outside natural occurrence range

        public System.Collections.Generic.List<MdlRow> BelowMdl { get; set; } = new System.Collections.Generic.List<MdlRow>();                   // empty → none-found note

        public System.Collections.Generic.List<ReliabilityRow> Reliability { get; set; } = new System.Collections.Generic.List<ReliabilityRow>();// Pass/Fail per test

        public System.Collections.Generic.List<CustomNote> CustomSections { get; set; } = new System.Collections.Generic.List<CustomNote>();
    }

    /// <summary>A free-text section added by the user. Matched to its layout entry by Id;
    /// the renderer heads the section with the title and writes the body as a paragraph.</summary>
    public struct CustomNote
    {
        /// <summary>
        /// A null Id is what DrawCustomNote takes to mean "no match", so a note with a null Id is
        /// never drawn.
        /// </summary>
        public string Id;
        public string Title;
        public string Body;
        public CustomNote(string id, string title, string body) { Id = id; Title = title; Body = body; }
    }

    /// <summary>Metadata block: the fixed sample fields (Sample id, Sample date, Analysis date,
    /// Holding time, Station) followed by the configurable extra rows.</summary>
    public sealed class MetadataSection
    {
        public string SampleId { get; set; }
        public DateTime? SampleDate { get; set; }
        public DateTime? AnalysisDate { get; set; }
        public double? HoldingTimeDays { get; set; }
        public string Station { get; set; }
        /// <summary>
        /// These rows are appended after the five fixed fields, in list order.
        /// </summary>
        public System.Collections.Generic.List<LabelValue> Extra { get; set; } = new System.Collections.Generic.List<LabelValue>(); // configurable extra metadata, one line each
    }

    /// <summary>One "Label: Value Unit" key/value row. Text, when set, is shown instead of the number;
    /// DisplayFormat, when set, overrides the default number format.</summary>
    public struct LabelValue
    {
        public string Label;
        /// <summary>
        /// Null Value with no Text renders as a blank cell, and the unit is dropped too.
        /// </summary>
        public double? Value;
        public string Unit;
        public string DisplayFormat;   // nullable: overrides the default number format
        public string Key;             // nullable: internal name of the source parameter
        /// <summary>
        /// Any non-empty Text wins over Value. An empty string falls through to the number.
        /// </summary>
        public string Text;            // non-numeric body the renderer prefers over the number
        /// <summary>
        /// Text is always left null here. Set it with an object initializer when the row carries
        /// text.
        /// </summary>
        public LabelValue(string label, double? value, string unit = null, string displayFormat = null, string key = null)
        {
            Label = label; Value = value; Unit = unit; DisplayFormat = displayFormat; Key = key;
            Text = null;
        }
    }
}
