/*
 * Four float margins; the write-only All property sets every side at once, as ReportPage and
 * ReportTemplate do for their defaults.
 */
namespace GALMETRA.DataManagement.ReportEditor.Services
{
    public struct PaddingF
    {
        public float Top { get; set; }

        public float Bottom { get; set; }

        public float Left { get; set; }

        public float Right { get; set; }

        public float All
        {
            set
            {
                Top = value;
                Bottom = value;
                Left = value;
                Right = value;
            }
        }
    }
}
