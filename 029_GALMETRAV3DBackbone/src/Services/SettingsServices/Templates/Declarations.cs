/*
 * Holds the schema version constant for the settings templates as a compile-time string.
 */
namespace GALMETRA.V3D.Backbone.Services.SettingsServices.Templates
{
    public struct Declarations
    {
        public const string SchemaVersion = "http://settings.example/viewer/settings";
    }
}
