/*
 * Minimal sample record: read-only id, name, date and symbol id.
 */
using System;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface ISample
    {
        int Id { get; }
        string Name { get; }
        DateTime Date { get; }
        int SymbolId { get; }
    }
}
