/*
 * Holds the settings schema version as a compile-time string constant.
 */
namespace GALMETRA.V3D.Backbone.Services.SettingsServices
{
    public struct Declarations
    {
        public const string SchemaVersion = "";
    }
}
