// Stands in for Infragistics.Shared.KeyedSubObjectsCollectionBase: a collection whose items have keys.
namespace Infragistics.Shared
{
    public abstract class KeyedSubObjectsCollectionBase
    {
        public abstract bool Exists(string key);
    }
}
