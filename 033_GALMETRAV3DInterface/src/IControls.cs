namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Encapsulates a collection of IxsaTia UI controls, such as the
    /// collection provided by the DockPanes collection in IxsaTia MAIN
    /// </summary>
    public interface IControls
    {
        /// <summary>
        /// Total control count
        /// </summary>
        int Count {get;}
        
        /// <summary>
        /// Get a control by index 
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>control, which should be disposed</returns>
        IControl GetControl(int index);
    }
}
