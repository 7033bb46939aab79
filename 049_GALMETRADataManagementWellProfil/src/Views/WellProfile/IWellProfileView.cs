/*
 * Declares a well profile view: callers give it the borehole templates to offer and a design to
 * show, then read back the selected template.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile {

    public interface IWellProfileView {

        bool Enabled { get; set; }
        /// <summary>
        /// Unlike Enabled, Visible is get-only, so callers cannot change it through this interface.
        /// </summary>
        bool Visible { get; }

        IBoreholeTemplate SelectedTemplate { get; }
       
        void Clear();
        /// <summary>
        /// Despite the parameter name, it takes template objects, not strings.
        /// </summary>
        void UpdateAvailableTemplates(List<IBoreholeTemplate> templateNames);
        void ShowBHLP(IBHLPDesign design);

        void SetStationName(string  stationName);

        void SaveChanges(IBoreholeTemplate template);

        void Close();

        void LoadControl();
    }
}
