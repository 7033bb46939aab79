/*
 * Base user control for extension panels in a query builder. The host passes the active query and
 * its design through SetActiveQuery, which stores both and then calls the overridable
 * ActiveQueryChanged hook. Subclasses call Alert to notify the listener given at construction; a
 * null listener is skipped.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    public class QueryBuilderExtension : UserControl
    {
        protected QueryItem m_activeQuery;
        protected IQueryXML m_activeDesign;

        public IListener Listener { get; private set; }

        protected QueryBuilderExtension(IListener listener)
        {
            this.Listener = listener;
        }

        public void SetActiveQuery(QueryItem query, IQueryXML activeDesign)
        {
            m_activeQuery = query;
            m_activeDesign = activeDesign;
            ActiveQueryChanged();
        }

        protected void Alert()
        {
            if (this.Listener != null)
            {
                this.Listener.Notify();
            }
        }

        protected virtual void ActiveQueryChanged()
        {
        }

        /// <summary>
        /// Signals that the <see cref="IDisplayField"/> combobox contents have changed.
        /// </summary>
        public virtual void DisplayFieldsChanged()
        {
        }

        public virtual void ProjectOpened()
        {
        }
    }
}
