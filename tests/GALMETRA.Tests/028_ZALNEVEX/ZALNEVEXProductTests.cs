/*
 * Checks a product without building a shell: what its start log shows, and the module list its
 * profile catalog gives a 64-bit process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.ZALNEVEX;
using Xunit;

namespace GALMETRA.Tests.ZALNEVEX
{
    public class ZALNEVEXProductTests
    {
        [Fact]
        public void TheProgramStartEndsAtTheRefusedLicence()
        {
            var product = new HydroGeoAnalystProduct();
            // StartLog runs the product's start under 028 and returns the log it wrote. The start
            // must reach the launch line and then the refused licence.
            string log = AquaChem.AquaChemProductTests.StartLog(product, "028");
            Assert.Contains("==> Launching " + product.ProductName, log);
            Assert.Contains("Invalid license.", log);
        }

        [Fact]
        public void WithoutTheChemistryFeatureA64BitProcessLoadsNeitherTheLegacyNorTheChemistryModules()
        {
            // The catalog checks below assume the tests run in a 64-bit process.
            Assert.True(Environment.Is64BitProcess);

            List<string> modules = new HydroGeoAnalystProduct().ProfileCatalog.ToList();

            Assert.Contains("GALMETRA.DataManagement.DotSpatialProjection.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.MapObjectsProjection.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.SceneViewerModule.dll", modules);
            Assert.DoesNotContain("GALMETRA.DataManagement.SampleModule.dll", modules);
            // The AquaChem module runs only in a 32-bit process.
            Assert.DoesNotContain("GALMETRA.DataManagement.AquaChemModule.dll", modules);
            // The catalog holds sixteen modules in all, so adding a module to it or dropping one
            // fails this check.
            Assert.Equal(16, modules.Count);
        }
    }
}
