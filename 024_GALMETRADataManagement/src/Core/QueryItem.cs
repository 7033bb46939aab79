using System.Drawing;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Encapsulates any object that can be represented by a query string (SQL).
    /// </summary>
    public abstract class QueryItem
    {
        /// <summary>
        /// Gets the source (history or predefined) of the query item.
        /// </summary>
        public abstract QuerySource Source { get; }
        
        /// <summary>
        /// Gets the domain object this <see cref="QueryItem"/> represents.
        /// </summary>
        public abstract IExecutable QueryRecord { get; }

        /// <summary>
        /// Gets the domain object XML design
        /// </summary>
        public IQueryXML Design
        {
            get
            {
                // Null when there is no record.
                return this.QueryRecord?.Design;
            }
        }

        /// <summary>
        /// Gets the domain object id.
        /// </summary>
        public abstract int Id { get; }

        /// <summary>
        /// Gets the query as a SQL string.
        /// </summary>
        public abstract string SQL { get; }

        /// <summary>
        /// Gets or sets the Query Name.
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        /// Gets the flag indicating whether the domain object is query designer generated.
        /// </summary>
        public abstract bool IsDesigned { get; }

        /// <summary>
        /// Gets a value indicating whether the query is created in the query designer
        /// as opposed to defined in a configuration file.
        /// </summary>
        public abstract bool IsStandardQuery { get; }

        /// <summary>
        /// Gets the image associated with the query type.
        /// </summary>
        public abstract Image Icon { get; }

        /// <summary>
        /// Gets a descriptive value about the current query.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Returns whether the save succeeded.
        /// </summary>
        public abstract bool Save();
        public abstract void Execute();
        public abstract void Delete();
    }
}
