// Stands in for SharpAvi.Output.IAviVideoStream of the SharpAvi library.
namespace SharpAvi.Output
{
    /// <summary>
    /// A video stream of an AVI file.
    /// </summary>
    public interface IAviVideoStream
    {
        /// <summary>
        /// The stream's name, written to the file's stream header; set before the first frame.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Writes one frame (for an encoding stream: the uncompressed frame, which it encodes).
        /// </summary>
        void WriteFrame(bool isKeyFrame, byte[] frameData, int startIndex, int length);
    }
}
