/*
 * Checks that Container.GetService resolves what was registered on the static Container.Main, both
 * by default and by name. Main is shared by all tests, so each test registers its own default
 * before asserting.
 */
using Portal.Infrastructure.Interface;
using Unity;
using Xunit;

namespace GALMETRA.Tests.PortalInfrastructure
{
    public class ContainerTests
    {
        public interface IGreeter { string Name { get; } }

        private class Greeter : IGreeter
        {
            public Greeter(string name) { Name = name; }
            public string Name { get; }
        }

        [Fact]
        public void GetService_ResolvesWhatWasRegisteredOnMain()
        {
            var service = new Greeter("default");
            Container.Main.RegisterInstance<IGreeter>(service);

            Assert.Same(service, Container.GetService<IGreeter>());
        }

        [Fact]
        public void GetService_ByName_PicksTheNamedRegistration_AndNullNameTheDefault()
        {
            Container.Main.RegisterInstance<IGreeter>(new Greeter("default"));
            // The named registration sits beside the default, and passing null as the name gives
            // the default one.
            Container.Main.RegisterInstance<IGreeter>("second", new Greeter("second"));

            Assert.Equal("second", Container.GetService<IGreeter>("second").Name);
            Assert.Equal("default", ((IGreeter)Container.GetService(typeof(IGreeter), null)).Name);
        }
    }
}
