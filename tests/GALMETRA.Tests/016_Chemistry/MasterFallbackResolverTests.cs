/*
 * Checks the master-list fallback for analyte names. Each name is matched to a master row; when
 * that row's CAS number belongs to a project parameter, the name is bridged to that parameter, and
 * otherwise the master row is offered as a new parameter.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Chemistry.SmartMatching;
using Xunit;

namespace GALMETRA.Tests.Chemistry
{
    public class MasterFallbackResolverTests
    {
        private static readonly List<MasterParameter> Master = new List<MasterParameter>
        {
            new MasterParameter { Name = "Benzene", DisplayName = "Benzene", CASRegistryNumber = "71-43-2" },
            new MasterParameter { Name = "Toluene", DisplayName = "", CASRegistryNumber = "108-88-3" },
            new MasterParameter { Name = "Xylenes", DisplayName = "Xylenes (total)", CASRegistryNumber = "" },
        };

        [Fact]
        public void AnalyteWhoseMasterCasIsInTheProjectIsBridgedOthersAreAdded()
        {
            var projectBenzene = new Parameter { Name = "BENZ", CASRegistryNumber = "71-43-2" };
            // The null project entry and the blank analyte name are expected to be skipped, since
            // the counts asserted below leave room for neither.
            var project = new List<IParameter> { null, projectBenzene, new Parameter { Name = "Tol", CASRegistryNumber = "108-88-4" } };

            MasterFallbackResult result = new MasterFallbackResolver(Master).Resolve(
                new[] { "Benzne", "Toluene", "Xylenes (total)", " " }, null, project, null);

            // Bridged is looked up by the lower-cased analyte name, while the additions below are
            // looked up by the name exactly as given.
            Assert.Same(projectBenzene, result.Bridged["benzne"]);
            Assert.Single(result.Bridged);
            // Toluene's project namesake carries an invalid CAS, and the Xylenes row has none:
            // both are proposed as new parameters from their master row.
            Assert.Equal(2, result.Additions.Count);
            Assert.Equal("Toluene", result.Additions["Toluene"].Master.Name);
            Assert.Equal("Xylenes", result.Additions["Xylenes (total)"].Master.Name);
        }
    }
}
