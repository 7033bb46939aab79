/*
 * Event data for deleting a query. It carries the query record and collects the dependencies that
 * modules report on it, grouped by module name.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Services
{
	public class QueryDeletingEventArgs : EventArgs
	{
		public GALMETRA.DataManagement.Core.IQueryRecord QueryToDelete { get; private set; }
		/// <summary>
		/// The same dictionary is returned behind a read-only interface, so dependencies added
		/// later are visible through this property.
		/// </summary>
		public IReadOnlyDictionary<string, List<IQueryDependency>> QueryDependencies { get => m_queryDependencies; }


        Dictionary<string, List<IQueryDependency>> m_queryDependencies = new Dictionary<string, List<IQueryDependency>>();

        public QueryDeletingEventArgs(GALMETRA.DataManagement.Core.IQueryRecord queryRecord)
		{
			QueryToDelete = queryRecord;
		}

        /// <summary>
        /// The list for a module is created on its first use. For example, two calls with the same
        /// module name give one key holding two entries, and duplicates are kept.
        /// </summary>
        public void AddDependency(IQueryDependency dependency, string moduleName)
        {
            if (!m_queryDependencies.ContainsKey(moduleName))
				m_queryDependencies.Add(moduleName, new List<IQueryDependency>());
         
            m_queryDependencies[moduleName].Add(dependency);
        }
	}
}
