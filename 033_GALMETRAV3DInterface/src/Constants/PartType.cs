/*
 * Holds integer codes 0 through 5 for triangle strip, triangle fan and ring part kinds, as static
 * fields.
 */
namespace GALMETRA.V3D.Interface.Constants
{
    public static class PartType
    {
        private static int TriangleStrip = 0;
        private static int TriangleFan = 1;
        private static int OuterRing = 2;
        private static int InnerRing = 3;
        private static int FirstRing = 4;
        private static int Ring = 5;
    }
}
