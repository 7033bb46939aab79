namespace GALMETRA.NetCDF
{
    /// <summary>
    /// A dimension of a netCDF file: its name, its length and, once it is in a file, its id
    /// </summary>
    public class NCDimension
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NCDimension"/> class.
        /// </summary>
        /// <param name="name">Name of the dimension</param>
        /// <param name="size">Length of the dimension; 0 defines the unlimited (record) dimension</param>
        public NCDimension(string name, ulong size)
        {
            Name = name;
            Size = size;
        }

        /// <summary>
        /// Name of the dimension
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Length of the dimension
        /// </summary>
        public ulong Size { get; private set; }

        /// <summary>
        /// Id of the dimension in the file it was read from
        /// </summary>
        public int Id { get; set; }
    }
}
