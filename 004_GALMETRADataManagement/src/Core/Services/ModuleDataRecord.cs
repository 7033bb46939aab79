namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// One record of SYS_ModuleData: a named item of a module, in a project folder, whose Data
    /// column holds <typeparamref name="T"/> as JSON.
    /// </summary>
    public class ModuleDataRecord<T> : IGroupedItem
    {
        /// <summary>
        /// -1 until the record is saved.
        /// </summary>
        public int Id { get; set; } = -1;

        public int? FolderId { get; set; }

        public string Name { get; set; }

        public T Data { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
