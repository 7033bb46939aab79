namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Drawing with a CutOptions object passed in per call, without replacing the cut options
    /// stored on the object.
    /// </summary>
    public interface IDrawableWithCutaway
    {
        /// <summary>
        /// This method will draw the object being currently displayed (i.e. the one on-screen) using
        /// the given parameters. This way the object can be rendered on-screen with specific cutaway options,
        /// and given its own cutaway options stored with the object
        /// </summary>
        /// <param name="option"> The `CutOptions` object that will be used in place of the CutOptions defined in the class</param>
        void DrawObjects(CutOptions option);
    }
}
