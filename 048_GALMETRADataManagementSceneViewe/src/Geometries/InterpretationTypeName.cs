/*
 * Fixed names for the geology, hydrogeology and model interpretation types, held as string
 * constants.
 */
namespace GALMETRA.DataManagement.SceneViewerModule.Geometries
{
    internal class InterpretationTypeName
    {
        public const string Geology = "Geology";
        public const string Hydrogeology = "Hydrogeology";
        public const string Model = "Model";
    }
}
