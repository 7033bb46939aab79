// Stands in for Microsoft.Practices.CompositeUI.ManagedObjectCollection<TItem> (Composite UI
// Application Block): a work item's objects by id, as Items, WorkItems, SmartParts or Workspaces.
using System;
using Microsoft.Practices.CompositeUI.Utility;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// One view of the objects a work item holds by id: those that are a <typeparamref name="TItem"/>
    /// and pass the view's filter. Objects added here are built (or built up) in the work item, so
    /// their dependencies are filled and their event subscriptions made.
    /// </summary>
    public class ManagedObjectCollection<TItem>
    {
        private readonly WorkItem workItem;
        private readonly Predicate<object> filter;
        private readonly bool searchParents;

        internal ManagedObjectCollection(WorkItem workItem, Predicate<object> filter, bool searchParents)
        {
            this.workItem = workItem;
            this.filter = filter;
            this.searchParents = searchParents;
        }

        /// <summary>
        /// Builds a <typeparamref name="TTypeToBuild"/> in the work item and holds it under a new id.
        /// </summary>
        public TTypeToBuild AddNew<TTypeToBuild>() where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), null);
        }

        /// <summary>
        /// Builds a <typeparamref name="TTypeToBuild"/> in the work item and holds it under <paramref name="id"/>.
        /// </summary>
        public TTypeToBuild AddNew<TTypeToBuild>(string id) where TTypeToBuild : TItem
        {
            return (TTypeToBuild)AddNew(typeof(TTypeToBuild), id);
        }

        /// <summary>
        /// Builds an object of <paramref name="typeToBuild"/> in the work item and holds it under a new id.
        /// </summary>
        public TItem AddNew(Type typeToBuild)
        {
            return AddNew(typeToBuild, null);
        }

        /// <summary>
        /// Builds an object of <paramref name="typeToBuild"/> in the work item and holds it under
        /// <paramref name="id"/> (a new id when null). A work item built so becomes a child of this one.
        /// </summary>
        public TItem AddNew(Type typeToBuild, string id)
        {
            Guard.ArgumentNotNull(typeToBuild, "typeToBuild");
            if (!typeof(TItem).IsAssignableFrom(typeToBuild))
                throw new ArgumentException(string.Format("{0} is not a {1}.", typeToBuild, typeof(TItem)), "typeToBuild");

            string key = id ?? Guid.NewGuid().ToString();
            CheckFreeId(key);
            object item = Builder.Build(typeToBuild, workItem);
            Put(key, item);
            return (TItem)item;
        }

        /// <summary>
        /// Holds an existing object under <paramref name="id"/>, filling its dependencies and event
        /// subscriptions in the work item if it was not built by a work item yet.
        /// </summary>
        public void Add(TItem item, string id)
        {
            Guard.ArgumentNotNull(item, "item");
            Guard.ArgumentNotNull(id, "id");
            CheckFreeId(id);
            Builder.BuildUp(item, workItem);
            Put(id, item);
        }

        /// <summary>
        /// The object held under <paramref name="id"/>, or null; a Workspaces lookup also searches
        /// the parent work items.
        /// </summary>
        public TItem this[string id]
        {
            get { return Get(id); }
        }

        /// <summary>
        /// The object held under <paramref name="id"/> if it belongs to this view, else null.
        /// </summary>
        public TItem Get(string id)
        {
            Guard.ArgumentNotNull(id, "id");
            for (WorkItem w = workItem; w != null; w = searchParents ? w.Parent : null)
            {
                object found;
                lock (w.Store)
                {
                    w.Store.TryGetValue(id, out found);
                }
                if (found != null && Accepts(found))
                    return (TItem)found;
            }
            return default(TItem);
        }

        /// <summary>
        /// The object held under <paramref name="id"/> as a <typeparamref name="TTypeToGet"/>, or null.
        /// </summary>
        public TTypeToGet Get<TTypeToGet>(string id) where TTypeToGet : TItem
        {
            TItem item = Get(id);
            return item is TTypeToGet ? (TTypeToGet)item : default(TTypeToGet);
        }

        /// <summary>
        /// Whether an object of this view is held under <paramref name="id"/>.
        /// </summary>
        public bool Contains(string id)
        {
            return Get(id) != null;
        }

        private bool Accepts(object item)
        {
            return item is TItem && (filter == null || filter(item));
        }

        private void CheckFreeId(string id)
        {
            lock (workItem.Store)
            {
                if (workItem.Store.ContainsKey(id))
                    throw new ArgumentException(string.Format("An object with id \"{0}\" is already in the work item.", id), "id");
            }
        }

        private void Put(string id, object item)
        {
            lock (workItem.Store)
            {
                CheckFreeId(id);
                workItem.Store.Add(id, item);
            }
        }
    }
}
