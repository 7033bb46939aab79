using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.V3D.Backbone.CFunctions;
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

        private class Constant : ISpatialAttributes
        {
            private readonly double m_value;
            public Constant(double value) { m_value = value; }
            public ICFValue this[string attributeName] => CFFactory.Create((x, y, z) => m_value);
            public IEnumerator<string> GetNameEnumerator() { yield break; }
        }

        // An attribute's value function keeps sampling that attribute after another one is read.
        [Fact]
        public void ASurfaceAttributeKeepsItsOwnValuesWhenAnotherIsRead()
        {
            var surface = new SurfacePlugin();
            surface.AddAttribute("Depth", new Constant(12.5));
            surface.AddAttribute("Temperature", new Constant(8.0));

            var depth = (ICFValue)surface.GetObject("Depth")[0];
            surface.GetObject("Temperature");

            Assert.Equal(12.5, depth[0, 0, 0]);
        }
    }
}
