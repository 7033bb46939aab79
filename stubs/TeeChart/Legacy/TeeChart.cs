// Stands in for the namespace TeeChart of the older TeeChart releases, which callers still import.
namespace TeeChart
{
	[System.Runtime.CompilerServices.CompilerGenerated]
	internal class NamespaceDoc
	{
	}
}
