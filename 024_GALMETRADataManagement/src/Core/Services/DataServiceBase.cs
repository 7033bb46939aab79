/*
 * Abstract ProjectListener base that keeps the query executer given to its constructor, so derived
 * services can run queries through it; the executer cannot be replaced afterwards.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	public abstract class DataServiceBase : ProjectListener
	{
		protected IQueryExecuter QueryExecuter { get; }

		public DataServiceBase(IQueryExecuter queryExecuter)
		{
			QueryExecuter = queryExecuter;
		}
	}
	
}
