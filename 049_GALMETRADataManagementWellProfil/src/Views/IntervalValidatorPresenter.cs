/*
 * Ties an IIntervalValidator view to the project lifecycle: on close it is cleared and disabled,
 * on open loaded and enabled, with any exception logged and shown.
 */
using System;
using GALMETRA.DataManagement.Core;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    class IntervalValidatorPresenter : Presenter<IIntervalValidator>
    {
        protected override void OnProjectClosed()
        {
            try
            {
                View.Clear();
                View.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                // If LoadControl throws, Enabled is not set to true and the error is reported
                // instead.
                View.LoadControl();
                View.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
