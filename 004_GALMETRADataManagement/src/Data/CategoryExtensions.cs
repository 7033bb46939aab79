namespace GALMETRA.DataManagement.Data
{
    public static class CategoryExtensions
    {
        /// <summary>
        /// Determines if this instance contains the station table
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static bool ContainsStationTable(this Category category)
        {
            foreach (Table table in category.Tables)
            {
                if (TableExtensions.IsStationTable(table))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines if this instance contains visible tables
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public static bool ContainsVisibleTables(this Category category)
        {
            foreach (Table table in category.Tables)
            {
                // A table counts only when it is both visible and exposed.
                if (table.Visible && table.Exposed)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
