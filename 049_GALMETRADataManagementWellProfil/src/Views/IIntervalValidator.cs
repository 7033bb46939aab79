/*
 * Contract for a control whose enabled state can change, with read-only visibility, clearing,
 * closing and loading.
 */
namespace GALMETRA.DataManagement.WellProfileModule.Views
{
    interface IIntervalValidator
    {
        bool Enabled { get; set; }
        bool Visible { get; }

        void Clear();
        void Close();
        void LoadControl();
    }
}
