namespace GALMETRA.DataManagement.Data.Design
{
    /// <summary>
    /// How deep TemplateTreeView builds the tree: categories only, down to tables, or down to
    /// fields. The plural names used by some views are the same levels.
    /// </summary>
    public enum DisplayLevel
    {
        Category,
        Table,
        Field,
        Tables = Table,
        Fields = Field,
        TablesAndFields = Field,
        Full = Field
    }
}
