namespace GALMETRA.DataManagement.DataSourceReader
{
    /// <summary>
    /// IDataReader extensions
    /// </summary>
    public static class DataReaderExtensions
    {
        /// <summary>
        /// Copies the reader settings from one to another
        /// </summary>
        /// <param name="target">The data reader target to copy to</param>
        /// <param name="source">The date reader source to copy from</param>
        public static void CopySettings(this IDataReader target, IDataReader source)
        {
            // These three settings are shared by every reader type, so they are copied before any
            // type-specific settings.
            target.HeaderRow = source.HeaderRow;
            target.StartDataRow = source.StartDataRow;
            target.ColumnToSplit = source.ColumnToSplit;

            //Each variant has its own additional settings
            var targetText = target as TextDataReader;
            // Delimiters are copied only when both readers are TextDataReader. For any other
            // pairing the target keeps its own delimiters.
            if (targetText != null)
            {
                var sourceText = source as TextDataReader;
                if (sourceText != null)
                {
                    targetText.Delimiters = sourceText.Delimiters;
                }
            }

            target.SelectedTableName = source.SelectedTableName;
        }
    }
}
