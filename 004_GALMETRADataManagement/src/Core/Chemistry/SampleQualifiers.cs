/*
 * Declares string setting keys for sample qualifiers, each equal to its own field name, and a
 * settings class pairing a non-detect analysis field and qualifier with a rendering.
 */
namespace GALMETRA.DataManagement.Core.Chemistry
{
    class SampleQualifiers
    {
        public static string NON_DETECT_FIELD = "NON_DETECT_FIELD";
        public static string NON_DETECT_VALUE = "NON_DETECT_VALUE";
        public static string NON_DETECT_OPTION = "NON_DETECT_OPTION";
        public static string DUPLICATE_ID_FIELD = "DUPLICATE_ID_FIELD";
        public static string QC_TYPE_FIELD = "QC_TYPE_FIELD";
    }

    public class NonDetectSettings
    {
        public string AnalysisField { get; set; }
        public string Qualifier { get; set; }

        public NonDetectRendering Rendering { get; set; }
    }
}
