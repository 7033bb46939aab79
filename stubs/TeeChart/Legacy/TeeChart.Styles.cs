// Stands in for the namespace TeeChart.Styles of the older TeeChart releases, which callers still import.
namespace TeeChart.Styles
{
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
