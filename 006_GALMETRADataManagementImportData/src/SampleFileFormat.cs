/*
 * Sample file layouts; Unknown is -1, so OneAnalysisResultPerRow is 0 and SamplesAsRowsOrColumns
 * is 1.
 */
namespace GALMETRA.DataManagement.ImportData
{
	public enum SampleFileFormat
	{
		Unknown = -1,
		OneAnalysisResultPerRow,
		SamplesAsRowsOrColumns
	}
}
