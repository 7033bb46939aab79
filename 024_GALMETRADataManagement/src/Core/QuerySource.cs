using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Abstract base class for a source of predefined queries or query histories.
    /// </summary>
    /// <remarks>
    /// New framework-native sources of queries can be registered via the <see cref="Register(QuerySource)"/>
    /// method.
    /// </remarks>
    public abstract class QuerySource
    {
        /// <summary>
        /// Retrieves the name of the project tree image key.
        /// </summary>
        public abstract string ProjectTreeImageKey { get; }

        /// <summary>
        /// Retrieves the name of the project tree.
        /// </summary>
        public abstract string ProjectTreeName { get; }

        /// <summary>
        /// Retrieves the name displayed of the query source displayed to the user.
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Retrieves the description of the query source that will be used as the default query item name.
        /// </summary>
        public abstract string DefaultName { get; }

        /// <summary>
        /// Gets the default object description.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Creates a new <see cref="QueryItem"/> from an existing domain object.
        /// </summary>
        /// <param name="name">Value to use as the new <see cref="QueryItem"/> name.</param>
        /// <param name="folder">Folder the new <see cref="QueryItem"/> will be placed in.</param>
        /// <returns></returns>
        public abstract QueryItem CreateNewQueryItem(string name, IFolder folder);

        /// <summary>
        /// Creates a new <see cref="QueryItem"/> from an existing domain object.
        /// </summary>
        /// <param name="name">New <see cref="QueryItem"/> name.</param>
        /// <param name="folder">Folder the new <see cref="QueryItem"/> will be placed in.</param>
        /// <param name="queryItem">An existing <see cref="QueryItem"/> that will be used to as the basis of the new query item.</param>
        /// <returns></returns>
        public abstract QueryItem SaveQueryItemAs(string name, IFolder folder, QueryItem queryItem);

        /// <summary>
        /// queryFilter, when given, limits which queries are shown by name.
        /// </summary>
        public abstract void PopulateTreeNode(IProjectTreeFolder<QueryItem> projectTree, bool foldersOnly, List<string> queryFilter = null);

        /// <summary>
        /// Validates the name of a query.
        /// </summary>
        /// <param name="name">The query name to validate.</param>
        /// <param name="errorMessage">If the name was or is invalid, <paramref name="errorMessage"/> provides a concise description of why the query name is not valid.</param>
        /// <returns></returns>
        public abstract bool ValidQueryName(string name, out string errorMessage);

        /// <summary>
        /// May return null when the user cancels folder creation.
        /// </summary>
        public abstract IFolder CreateNewFolder(IFolder parentFolder);

        public abstract Image GetIcon();

        /// <summary>
        /// Gets a value indicating whether a <see cref="QueryItem"/>'s owned by this <see cref="QuerySource"/>
        /// are supported by the folder-based Project Tree implementation.
        /// </summary>
        public virtual bool SupportsProjectTree
        {
            // Sources that cannot be shown in the folder-based project tree override this to
            // return false.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Registers a custom query source with the framework.
        /// </summary>
        /// <param name="host">Instance of QuerySource to register with the app.</param>
        public static void Register(QuerySource host)
        {
            // Nothing prevents registering the same source twice, and the order of registration is
            // kept.
            m_sources.Add(host);
        }

        /// <summary>
        /// Returns a collection of query sources for the app.
        /// </summary>
        /// <returns>Collection of QuerySource instances.</returns>
        public static ReadOnlyCollection<QuerySource> GetAllSources()
        {
            // The view is read-only but reflects sources registered later.
            return m_sources.AsReadOnly();
        }

        /// <summary>
        /// Returns the value displayed to the user for this source.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Lets the source be shown directly in lists and combo boxes.
            return this.DisplayName;
        }

        /// <summary>
        /// Static, so all registered sources are shared across the whole process.
        /// </summary>
        static List<QuerySource> m_sources = new List<QuerySource>();
    }
}
