using System.Collections.Generic;

namespace GALMETRA.DataManagement.DomainModel
{
    /// <summary>
    /// The data source picker as its presenter sees it.
    /// </summary>
    public interface IDataSourcePicker
    {
        void LoadDataSourceTypes(List<string> dataSources);
    }
}
