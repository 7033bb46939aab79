namespace GALMETRA.Interpolation
{
    public abstract partial class TFileReader
    {
        /// <summary>
        /// Numeric values are explicit and not contiguous. TFileReader.Create maps only ftASCII and
        /// ftSurfer to readers; any other value throws NotImplementedException.
        /// </summary>
        public enum TFileType
        {
            ftASCII = 0x0,
            ftSurf6Asc = 0x1,
            ftSurf6Bin = 0x2,
            ftSurf7Bin = 0x3,
            ftDXF = 0x4,
            ftShape = 0x5,
            ftVMNetCdf = 0x6,
            ftVMHDF5 = 0x7,
            ftXyzGrid = 0x8,
            ftSurfer3D = 0x65,
            ftSurfer = 0xFF,
            /// <summary>
            /// Names the GALMETRA.Interpolation configurers use: scattered "x y value" samples
            /// (WH3D, written "0" as bna) and Surfer 6 ASCII grids (UNF, written "1" as data).
            /// </summary>
            bna = ftASCII, WH3D = ftASCII,
            data = ftSurf6Asc, UNF = ftSurf6Asc,
            SurferGrid = ftSurfer
        }
    }
}
