/*
 * Checks the Geometry schema builder and parser. A fluent chain builds elements with subs, values
 * and style settings, and Geometry.Create reads its XML back. GetSettingsArray gathers style
 * settings only from elements of certain types, and ParseCFValueKey splits a slash-separated key.
 */
using System;
using GALMETRA.V3D.Schemas.Constants;
using GALMETRA.V3D.Schemas.Geometry;
using Xunit;

namespace GALMETRA.Tests.Schemas
{
    public class GeometryTests
    {
        [Fact]
        public void BuiltElement_SurvivesTheXmlRoundTrip()
        {
            // AddSub, AddCFValueElement and AddStyleSettings apply to the element created last.
            // Result is the XML, which is turned into text and parsed back.
            string xml = Geometry.CreateFirstElement("Wells", ElementType.Points)
                .AddSub(SubElementType.Points, "WellPoints")
                .AddCFValueElement("WellNames", "string")
                .AddStyleSettings("/Style/Wells/General", "/Style/Vertices/General", PageType.PageVerticesGeneral)
                .AddElement("Screens", ElementType.PolyLines)
                .AddSub(SubElementType.PolyLines, "ScreenLines")
                .Result.ToString();

            Geometry geometry = Geometry.Create(xml);

            Assert.Equal(2, geometry.Count);
            TElement wells = geometry[0];
            Assert.Equal("Wells", wells.Name);
            Assert.Equal("Points", wells.Type);
            Assert.Equal("WellPoints", wells.SubCollection[0].Key);
            Assert.Equal(AttributeType.@string, wells.CFValueCollection[0].AttributeType);
            // The stored page is the second path without its leading /Style, while Value keeps the
            // full path.
            Assert.Equal("/Vertices/General", wells.SettingsCollection[0].Page);
            Assert.Equal("/Style/Vertices/General", wells.SettingsCollection[0].Value);
            Assert.Equal("PolyLines", geometry[1].Type);
            Assert.Equal("ScreenLines", geometry[1].SubCollection[0].Key);
        }

        [Fact]
        public void GetSettingsArray_SkipsElementsOfUnlistedTypes_AndIsNullWhenNoneLeft()
        {
            Geometry geometry = Geometry.CreateFirstElement("Points", ElementType.Points)
                .AddSub(SubElementType.Points, "P")
                .AddStyleSettings("/Style/Colors", PageType.PageColors)
                .AddElement("Dxf", ElementType.Dxf)
                .AddSub(SubElementType.PolyLines, "L")
                .AddStyleSettings("/Style/Time/General", PageType.PageTimeGeneral)
                .Result;

            TSettings[] settings = geometry.GetSettingsArray();

            // Of the two elements only the Points one yields its settings; the Dxf element's
            // settings are skipped by type.
            Assert.Single(settings);
            Assert.Equal("/Colors", settings[0].Page);
            geometry.Remove(0);
            // With no element of a listed type left, the result is null rather than an empty
            // array.
            Assert.Null(geometry.GetSettingsArray());
        }

        [Fact]
        public void ParseCFValueKey_SplitsUpToThreeParts_AndRejectsMore()
        {
            string element, sub, caption;
            // The key is trimmed, then returned and split.
            Assert.Equal("Wells/Top/Head", Geometry.ParseCFValueKey(" Wells/Top/Head ", out element, out sub, out caption));
            Assert.Equal(new[] { "Wells", "Top", "Head" }, new[] { element, sub, caption });

            Geometry.ParseCFValueKey("a//b", out element, out sub, out caption);
            // An empty middle part gives a null sub, not an empty string.
            Assert.Equal(new[] { "a", null, "b" }, new[] { element, sub, caption });

            Assert.Throws<ArgumentException>(() => Geometry.ParseCFValueKey("a/b/c/d", out element, out sub, out caption));
        }
    }
}
