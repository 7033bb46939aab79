/*
 * An error made of a message and an issue kind of caller-chosen type T.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IError<T>
    {
        string Message { get; set; }
        T IssueType { get; set; }
    }
}
