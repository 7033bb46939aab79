using Microsoft.Practices.CompositeUI;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.Interface.Services;
using System;

namespace GALMETRA.DataManagement.Core
{
	/// <summary>
	/// Holds the work item and shows views in its workspaces.
	/// </summary>

	public abstract class WorkItemController : ProjectListener, IWorkItemController
	{
        private WorkItem _workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }
        /// <summary>
        /// The default does nothing; derived controllers override it to start their work.
        /// </summary>
        public virtual void Run()
		{
		}

        /// <summary>
        /// Service to hold and activate core actions
        /// </summary>
        public IActionCatalogService ActionCatalogService
        {
            get
            {
                // This is looked up on every access rather than cached.
                return _workItem.Services.Get<IActionCatalogService>();
            }
        }

        /// <summary>
        /// Adds the new view to the workitem smart parts collection, shows it in the workspace and returns the new view
        /// </summary>
        protected virtual TView ShowViewInWorkspace<TView>(string workspaceName)
        {
            // This always adds a new view, so each call shows another instance.
            TView view = WorkItem.SmartParts.AddNew<TView>();

            WorkItem.Workspaces[workspaceName].Show(view);
            return view;
        }
        /// <summary>
        /// Adds the new named view to the workitem smart parts collection, shows it in the workspace and returns the new view
        /// </summary>
        protected virtual TView ShowViewInWorkspace<TView>(string viewId, string workspaceName)
        {
            TView view;

            // A view is reused by id, so showing the same id twice does not add a second view.
            if (WorkItem.SmartParts.Contains(viewId))
                view = WorkItem.SmartParts.Get<TView>(viewId);
            else
                view = WorkItem.SmartParts.AddNew<TView>(viewId);

            WorkItem.Workspaces[workspaceName].Show(view);
            return view;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(true);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
