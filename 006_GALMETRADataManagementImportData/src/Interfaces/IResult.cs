/*
 * A success flag plus an array of errors whose issue type is T.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IResult<T>
    {
        bool IsSuccess { get; set; }
        IError<T>[] Errors { get; set; }
    }
}
