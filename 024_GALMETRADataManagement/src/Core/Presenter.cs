using System;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Base presenter tying a view to project events. Setting View triggers OnViewSet, and disposal
    /// calls OnCloseView once a view exists.
    /// </summary>
    public abstract class Presenter<TView> : GALMETRA.DataManagement.Core.Services.ProjectListener, IDisposable
    {
        #region Constructor/Disposal

        /// <summary>
        /// Is disposed?
        /// </summary>
        private bool disposed = false;

        #endregion Constructor/Disposal

        #region Public Members

        private TView _view;

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        public TView View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
                // Called on every assignment, including null and reassigning the same view.
                this.OnViewSet();
            }
        }

        #region Virtual Methods

        /// <summary>
        /// Closes the view.
        /// </summary>
        protected virtual void CloseView()
        {
        }

        /// <summary>
        /// Called when [view ready].
        /// </summary>
        public virtual void OnViewReady()
        {
        }

        /// <summary>
        /// Called when [view set].
        /// </summary>
        protected virtual void OnViewSet()
        {
        }

        /// <summary>
        /// Called when [close view].
        /// </summary>
        public virtual void OnCloseView()
        {
        }

        #endregion Virtual Methods

        #endregion Public Members

        #region Dispose overrides

        /// <summary>
        /// Disposes the resources
        /// </summary>
        public override void Dispose()
        {
            // The listener base is disposed first and on every call, even repeated ones. Only this
            // class's own cleanup is guarded by the flag.
            base.Dispose();

            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Disposes resources
        /// </summary>
        /// <param name="disposing">Determines whether or not to dispose resources</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // OnCloseView runs only when a view was set, so presenters without a view skip
                // view teardown.
                if (View != null)
                    OnCloseView();
            }

            // Set even when not disposing, so later Dispose calls do not run the cleanup again.
            disposed = true;
        }

        #endregion Dispose overrides
    }
}
