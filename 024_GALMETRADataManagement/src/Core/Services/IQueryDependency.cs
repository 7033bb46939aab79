/*
 * A named item that depends on a query and can be deleted.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Services
{
	public interface IQueryDependency
	{
		string Name { get; }
		void Delete();
	}
}
