using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	/// <summary>
	/// A very simple data access layer wrapper.
	/// </summary>
	public abstract class FancyDataService : DataService
	{
		///<summary>
		///The query executer used to run queries.
		///</summary>
		internal IDatabaseAccessor DatabaseAccessor { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="FancyDataService"/> class.
		/// </summary>
		/// <param name="databaseAccessor">The DataBase Accessor.</param>
		public FancyDataService(IDatabaseAccessor databaseAccessor)
			: base(databaseAccessor)
		{
			// Keeps its own reference to the accessor, because the base class holds it privately.
			this.DatabaseAccessor = databaseAccessor;
		}
	}
}
