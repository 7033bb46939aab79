// ChartUtil imports PrintReady.Model, but no file uses a type of it: the chart model classes
// (ChartSheet, ChartMapping, ColumnMapping) stand in namespace PrintReady. The namespace is
// declared so that import resolves.
namespace PrintReady.Model
{
}
