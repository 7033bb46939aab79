/*
 * Declares a callback taking one CellError, and a four-state email request outcome.
 */
namespace GALMETRA.DataManagement.QuickChecker {
    public delegate void CellUpdatedEventHandler(CellError cellError);
    
    public enum EmailRequestStatus {
        Sent = 0,
        EmptyAttachment,
        InvalidAttachment,
        Fail
    }
}
