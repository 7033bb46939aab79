namespace GALMETRA.DataManagement.Core.Reporting
{
    /// <summary> IOfficeReport is an interface that represents an MS Office Report</summary>
    public interface IOfficeReport
    {
        /// <summary> Name of the reprot</summary>
        string Name { get; }

        /// <summary> Full path of the report file</summary>
        string FilePath { get; }

        /// <summary> Indicates if report is template</summary>
        bool IsTemplate { get; }
    }
}
