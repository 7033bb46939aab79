/*
 * Provides the union query kind of query source as one shared instance. It supplies fixed resource
 * names, an icon and an image key. It creates, saves, lists, validates and files queries through
 * BaseServices.Queries and BaseServices.Folders. Created and saved queries are wrapped in
 * UnionQueryRecordItem, while tree population wraps each listed query in a plain QueryRecordItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core
{
  public class UnionQuerySource : QuerySource
  {

    /// <summary>
    /// This is the only instance; the private constructor stops callers from making others.
    /// </summary>
    private static readonly UnionQuerySource m_instance = new UnionQuerySource();

    private UnionQuerySource()
    {
    }

    public static UnionQuerySource Instance
    {
      get { return m_instance; }
    }

    //<summary>name of tree node to create in project tree</summary>
    public override string ProjectTreeName
    {
      get { return Properties.Resources.Queries; }
    }

    public override string DefaultName
    {
      get { return Properties.Resources.NewUnionQuery; }
    }

    public override string DisplayName
    {
      get { return Properties.Resources.UnionQueryName; }
    }

    public override string Description
    {
      get { return Properties.Resources.UnionQueryToolTip; }
    }

    public override string ProjectTreeImageKey
    {
      get { return "Query"; }
    }

   public override bool SupportsProjectTree
   {
     get { return false; }
   }
   
    public override QueryItem CreateNewQueryItem(string name, IFolder folder)
    {
      var _queryRecord = BaseServices.Queries.CreateNewUnionQuery(name, folder);
      return new UnionQueryRecordItem(_queryRecord);
    }

    /// <summary>
    /// Renames the given item in place and moves its record to the folder when one is given,
    /// otherwise keeping the record's current folder id. It then stores the record as a new query
    /// through CreateNewQuery.
    /// </summary>
    public override QueryItem SaveQueryItemAs(string name, IFolder folder, QueryItem queryItem)
    {
      queryItem.Name = name;
      var queryRecord = queryItem.QueryRecord as IQueryRecord;
      if(folder != null)
        queryRecord.FolderId = folder.Id;
      var _queryRecord = BaseServices.Queries.CreateNewQuery(queryRecord) ;
      return new UnionQueryRecordItem(_queryRecord);
    }

    /// <summary>
    /// All folders are added first so that records can be placed under them; with foldersOnly set,
    /// only folders are added. A null whiteList lists every query, otherwise only the names it
    /// contains. Undesigned queries get the QueryManual image, and a query whose folder id matches
    /// no added folder goes under the root. The root is expanded in every case.
    /// </summary>
    public override void PopulateTreeNode(IProjectTreeFolder<QueryItem> rootNode, bool foldersOnly, List<string> whiteList = null)
    {
      List<IFolder> folders = BaseServices.Queries.GetAllFolders();
      rootNode.PopulateFolders(folders);

      if (!foldersOnly)
      {
        List<IQueryRecord> records = BaseServices.Queries.GetQueriesList();
        foreach (IQueryRecord rec in records)
        {
          if (whiteList == null || whiteList.Contains(rec.Name))
          {
            string imageKey = "Query";
            //If query is not designed, use 'Manual' image
            if (!rec.IsDesigned)
              imageKey = "QueryManual";

            QueryItem item = new QueryRecordItem(rec);
            if (rec.FolderId != null)
            {
              IProjectTreeFolder<QueryItem> folder = rootNode.GetSubFolder(rec.FolderId.Value);
              if (folder != null)
                folder.AddItem(rec.Name, item, imageKey);
              else
                rootNode.AddItem(rec.Name, item, imageKey);
            }
            else
            {
              rootNode.AddItem(rec.Name, item, imageKey);
            }
          }
        }
      }
      rootNode.Expand();
    }

    /// <summary>
    /// Rejects only names that already exist; on success errorMessage is empty rather than null.
    /// </summary>
    public override bool ValidQueryName(string name, out string errorMessage)
    {
      if (BaseServices.Queries.QueryNameExists(name))
      {
        errorMessage = Properties.Resources.QueryExistsError;
        return false;
      }

      errorMessage = string.Empty;
      return true;
    }

    /// <summary>
    /// Returns null without creating anything when the prompted name is null, empty or whitespace.
    /// Otherwise the new folder is created under parentFolder and tagged with the Query module id.
    /// </summary>
    public override IFolder CreateNewFolder(IFolder parentFolder)
    {
      string name = CoreServices.Shell.PromptForFolderName(ModuleId.Query);
      if (string.IsNullOrWhiteSpace(name))
        return null;
      return BaseServices.Folders.CreateNewFolder(name, (int)ModuleId.Query, parentFolder);
    }

    public override System.Drawing.Image GetIcon()
    {
      return Properties.Resources.databases_red_16;
    }
  }
}
