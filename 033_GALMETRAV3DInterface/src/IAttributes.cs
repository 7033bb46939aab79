/*
 * Gives implementers a readable and writable System.Data DataRow of attributes.
 */
using System.Data;

namespace GALMETRA.V3D.Interface
{
    public interface IAttributes
    {
        DataRow Attributes { get; set; }
    }
}
