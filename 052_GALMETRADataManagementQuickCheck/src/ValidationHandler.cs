/*
 * Declares three callback signatures: a tab index and column name, a ValidationLog, and progress
 * with a total.
 */
namespace GALMETRA.DataManagement.QuickChecker {

    public delegate void UniqueValueEventHandler(int tabIndex, string columnName);

    public delegate void InvalidDataEventHandler(ValidationLog validationLog);

    public delegate void ProgressChangedEventHandler(int progress, int total);
}
