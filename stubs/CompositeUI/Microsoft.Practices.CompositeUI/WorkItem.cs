// Stands in for Microsoft.Practices.CompositeUI.WorkItem (Composite UI Application Block): the
// container of a use case's services, objects, child work items, smart parts and workspaces.
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A work item holds objects by id (<see cref="Items"/>, viewed as <see cref="WorkItems"/>,
    /// <see cref="SmartParts"/> and <see cref="Workspaces"/>) and services by type
    /// (<see cref="Services"/>). A work item created with <c>new</c> is a root; one built through
    /// <c>WorkItems.AddNew</c> is the child of the work item it was added to. Services and
    /// workspaces are looked up in the work item and then its parents; event topics belong to the root.
    /// </summary>
    public class WorkItem
    {
        // Every object the work item holds, by id; the collections below are filtered views of it.
        private readonly Dictionary<string, object> store = new Dictionary<string, object>();
        private readonly ServiceCollection services;
        private readonly EventTopicCollection eventTopics = new EventTopicCollection();
        private readonly ManagedObjectCollection<object> items;
        private readonly ManagedObjectCollection<WorkItem> workItems;
        private readonly ManagedObjectCollection<object> smartParts;
        private readonly ManagedObjectCollection<IWorkspace> workspaces;
        private WorkItem parent;

        public WorkItem()
        {
            services = new ServiceCollection(this);
            // A work item is the WorkItem service of the objects built in it.
            services.AddBuilt(typeof(WorkItem), this);
            items = new ManagedObjectCollection<object>(this, null, false);
            workItems = new ManagedObjectCollection<WorkItem>(this, null, false);
            smartParts = new ManagedObjectCollection<object>(this,
                o => o.GetType().IsDefined(typeof(SmartPartAttribute), true), false);
            workspaces = new ManagedObjectCollection<IWorkspace>(this, null, true);
        }

        /// <summary>
        /// The work item this one was added to, or null for a root.
        /// </summary>
        internal WorkItem Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// The top of this work item's chain of parents (itself when it is a root).
        /// </summary>
        public WorkItem RootWorkItem
        {
            get
            {
                WorkItem root = this;
                while (root.parent != null)
                    root = root.parent;
                return root;
            }
        }

        /// <summary>
        /// Services by type; <c>Get</c> also searches the parents.
        /// </summary>
        public ServiceCollection Services
        {
            get { return services; }
        }

        /// <summary>
        /// Every object the work item holds.
        /// </summary>
        public ManagedObjectCollection<object> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The child work items.
        /// </summary>
        public ManagedObjectCollection<WorkItem> WorkItems
        {
            get { return workItems; }
        }

        /// <summary>
        /// The held objects whose class is marked [SmartPart].
        /// </summary>
        public ManagedObjectCollection<object> SmartParts
        {
            get { return smartParts; }
        }

        /// <summary>
        /// Workspaces by name; the indexer also searches the parents.
        /// </summary>
        public ManagedObjectCollection<IWorkspace> Workspaces
        {
            get { return workspaces; }
        }

        /// <summary>
        /// The event topics, shared by the whole tree of work items (held by the root).
        /// </summary>
        public EventTopicCollection EventTopics
        {
            get { return RootWorkItem.eventTopics; }
        }

        internal Dictionary<string, object> Store
        {
            get { return store; }
        }

        /// <summary>
        /// Makes this work item a child of <paramref name="parentWorkItem"/>; called by the builder
        /// when it builds a work item in another one.
        /// </summary>
        internal void SetParent(WorkItem parentWorkItem)
        {
            for (WorkItem w = parentWorkItem; w != null; w = w.parent)
            {
                if (w == this)
                    throw new System.ArgumentException("A work item cannot be its own ancestor.", "parentWorkItem");
            }
            parent = parentWorkItem;
        }
    }
}
