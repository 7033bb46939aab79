/*
 * Two event handler signatures that pass the sender and a UnitEventArgs.
 */
namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    public delegate void UnitDoubleClickedHandler(object sender, UnitEventArgs e);
    public delegate void UnitSelectedHandler(object sender, UnitEventArgs e);

}
