/*
 * Declares small contracts for status text, error and warning reporting and move notifications,
 * plus a Direction enum whose Horizontal equals LeftToRight.
 */
namespace GALMETRA.Common {
  public interface IStatusListener {
    void SetStatusText(string text);
    void ResetStatusText();
  }

  public interface IProblemReporter {
    void ReportError(string message);
    void ReportWarning(string message);
    void ClearProblems();
  }

  public enum Direction {
    LeftToRight, RightToLeft, TopToBottom, BottomToTop,
    /// <summary>
    /// Another name of LeftToRight, used by designers.
    /// </summary>
    Horizontal = LeftToRight
  }
  public interface IMovable {
    void Moved(object fromFolder, object toFolder);
  }
}
