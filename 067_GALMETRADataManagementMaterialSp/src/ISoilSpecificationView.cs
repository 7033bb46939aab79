/*
 * Declares the contract between the soil specification presenter and its form: a launcher that
 * opens the form, and the view operations the presenter drives.
 */
namespace GALMETRA.DataManagement.MaterialSpecificationModule
{
    using GALMETRA.DataManagement.Interface;

    public interface ISoilSpecificationLauncher
    {
        void ShowSoilSpecificationForm();
    }

    public interface ISoilSpecificationView : ICanCloseView
    {
        bool ControlsEnabled { set; }

        void ClearForm();
        void LoadSoilSpecifications();
        void LoadProjectInformation();
        void UpdateControls(bool enabled);
    }
}
