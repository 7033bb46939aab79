using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Core.Modeling
{
    /// <summary>
    /// The outcome of one PHREEQC run for one sample. On failure Error tells why, and Output and
    /// OutputFile hold PHREEQC's output text and the path of its output file.
    /// </summary>
    public class SimulationResult
    {
        public ISample Sample { get; set; }
        public bool Success { get; set; }
        public string Error { get; set; }
        public string Output { get; set; }
        public string OutputFile { get; set; }
    }
}
