/*
 * Declares a settings view that, besides the IWellProfileSettings members, receives seven lists of
 * candidate table names, one per kind of well data.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views {

    public interface IWellProfileSettingsView : IWellProfileSettings {

        /// <summary>
        /// The seven properties are set-only, so the view can be given candidates but no caller can
        /// read them back.
        /// </summary>
        List<string> LithologyTableCandidates { set; }
        List<string> HydrogeologyTableCandidates { set; }
        List<string> DrillingTableCandidates { set; }
        List<string> CasingTableCandidates { set; }
        List<string> ScreenTableCandidates { set; }
        List<string> FillingTableCandidates { set; }
        List<string> WaterLevelTableCandidates { set; }
    }
}
