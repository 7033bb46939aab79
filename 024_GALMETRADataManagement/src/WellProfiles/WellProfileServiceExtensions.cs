/*
 * Checks the well profile settings and, when they fail, shows a message for correlation or well
 * profile settings, opens the project settings page, and checks once more.
 */
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfiles
{
    public static class WellProfileServiceExtensions
    {
        public static bool VerifyProjectSettings(this IWellProfileService service, bool includeCorrelationSettings = false)
        {
            IWellProfileSettings profileSettings = service.GetWellProfileSettings();
            if (service.VerifySettings(profileSettings, includeCorrelationSettings))
                return true;

            if (includeCorrelationSettings)
            {
                Messaging.ShowInformationMessage(Core.Properties.Resources.InvalidCorrelationSettings);
            }
            else
            {
                Messaging.ShowInformationMessage(Core.Properties.Resources.InvalidWellProfileSettings);
            }

            // When ShowSettings returns true the method returns false without rechecking; only a
            // false result rereads the settings and returns the second check's outcome.
            if (CoreServices.Project.ShowSettings("WellProfileSettings"))
                return false;

            profileSettings = service.GetWellProfileSettings();
            if (service.VerifySettings(profileSettings, includeCorrelationSettings))
                return true;

            return false;
        }
    }
}
