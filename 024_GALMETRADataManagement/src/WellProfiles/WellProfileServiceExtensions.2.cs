/*
 * Checks a well profile service's settings, with correlation settings when asked. If they fail, it
 * shows a message, opens the project's "WellProfileSettings" page and checks freshly fetched
 * settings once more.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Windows.Forms;
    using Resources = DataManagement.Core.Properties.Resources;
    using Common;
    using Core;
    using Core.Services;

    /// <summary>
    /// Well Profile Service Settings Verification extensions
    /// </summary>
    public static class WellProfileServiceExtensions
    {
        public static bool VerifyProjectSettings(this Core.Services.IWellProfileService service, bool includeCorrelationSettings = false)
        {
            var settings = service.GetWellProfileSettings();
            if (service.VerifySettings(settings, includeCorrelationSettings))
                return true;

            // The same flag that widens the check also picks which of the two messages is shown.
            if (includeCorrelationSettings)
            {
                Messaging.ShowInformationMessage(Resources.InvalidCorrelationSettings);
            }
            else
            {
                Messaging.ShowInformationMessage(Resources.InvalidWellProfileSettings);
            }

            // A true result from ShowSettings ends the method with false and skips the second
            // check.
            if (CoreServices.Project.ShowSettings("WellProfileSettings"))
                return false;

            // Settings are fetched again so the second check reads their current state rather than
            // the earlier copy.
            settings = service.GetWellProfileSettings();
            if (service.VerifySettings(settings, includeCorrelationSettings))
                return true;

            return false;
        }
    }
}
