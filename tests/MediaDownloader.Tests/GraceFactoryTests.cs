using Grace.DependencyInjection;
using Grace.Factory;
using Xunit;

namespace MediaDownloader.Tests
{
    public class GraceFactoryTests
    {
        [Fact]
        public void Probe() { Assert.True(true); }
    }
}
