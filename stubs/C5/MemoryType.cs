// Stands in for C5.MemoryType of the C5 collection library: the memory hint given to a
// collection's constructor. The framework's collections take no such hint, so it is kept only.
namespace C5
{
    public enum MemoryType
    {
        Normal,
        Safe,
        Strict
    }
}
