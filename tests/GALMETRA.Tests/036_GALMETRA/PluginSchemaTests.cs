using System;
using System.Linq;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;
using GALMETRA.V3D.Interface;
using GALMETRA.V3D.Settings;
using Objects;
using Xunit;

namespace GALMETRA.Tests.V3DObjects
{
    public class PluginSchemaTests
    {
        // A surface and a georeferenced bitmap offer the 3D view their style pages through their
        // geometry schemas, which the view's settings read in the engine's schema namespace.
        [Fact]
        public void SurfaceAndBitmapSchemasAreReadByTheView()
        {
            var view = new Viewer3DObjectSettings(Guid.NewGuid(), ViewType.Viewer3D);
            Func<IGeometry, string[]> pages = plugin => view.GetDataObjectGeometry(plugin).GetSettingsArray().Select(s => s.Page).ToArray();

            Assert.Equal(new[] { "/SurfaceFill", "/Legend/General", "/Colors", "/SurfaceLines" }, pages(new SurfacePlugin()));
            Assert.Equal(new[] { "/Bitmap" }, pages(new ZalnevexBitmapPlugin(Guid.NewGuid(), "no map", "Site map")));
        }
    }
}
