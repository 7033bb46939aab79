// Generated-code-style binding of the stored chart designs (Telnetia.Aoc.Storage) over the Altova library.
namespace Telnetia.Aoc.Storage
{
	/// <summary>
	/// The document of the chart storage schema: reads stored designs, plot templates and query
	/// schemas from their XML text (LoadFromString). The schema has no target namespace.
	/// </summary>
	public class AOChartingStorageDoc : Altova.Xml.Document
	{
		public AOChartingStorageDoc() : base() {}

		protected override void DeclareNamespaces(Altova.Xml.Node node)
		{
		}
	}
}
