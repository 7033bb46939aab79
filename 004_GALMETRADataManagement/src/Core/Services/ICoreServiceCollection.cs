/*
 * Gathers the core service interfaces behind read-only properties, so code holding one
 * ICoreServiceCollection reaches folders, import, lists, projects, projection, queries, stations,
 * station paging, the template and project events.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface ICoreServiceCollection
    {
        IFolderService Folders { get; }
        IImportService Import { get; }
        IListService Lists { get; }
        ICoreProjectService Projects { get; }
        IProjectionService Projection { get; }
        IQueryRecordService Queries { get; }
        IStationService Stations { get; }
        IStationListService StationList { get; }
        ITemplateService Template { get; }
        IProjectEventManager ProjectEventManager { get; }


    }
}
