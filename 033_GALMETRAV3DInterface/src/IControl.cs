namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Encapsulates a IxsaTia UI controls, such as the
    /// LayoutControl and ViewTreeview controls in IxsaTia MAIN
    /// </summary>
    public interface IControl
    {
        /// <summary>
        /// Underlying UI control object; callers cast it to the concrete control type.
        /// </summary>
        object ControlObject { get; }
    }
}
