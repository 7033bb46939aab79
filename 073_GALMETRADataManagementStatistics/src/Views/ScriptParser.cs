namespace GALMETRA.DataManagement.StatisticsModule.Views
{
    /// <summary>
    /// A script macro: KeyString(argument) in an R script is replaced with what Parse returns
    /// for the argument, before the script is sent to R.
    /// </summary>
    public abstract class ScriptParser
    {
        public abstract string KeyString { get; }

        public abstract string Parse(string variable);
    }
}
