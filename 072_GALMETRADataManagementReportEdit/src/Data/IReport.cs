/*
 * Contract for a stored report or template entry; Id and IsTemplate are read-only.
 */
using System;

namespace GALMETRA.DataManagement.ReportEditor.Data
{
    public interface IReport
    {
        string Name { get; set; }
        ReportType Type { get; set; }
        int Id { get; }
        bool IsTemplate { get; }
    }
}
