using System.Net.Http;
using Xunit;

namespace MediaDownloader.Tests
{
    [Collection(ServiceHostCollection.Name)]
    public class FixtureProbe
    {
        private readonly ServiceHostFixture _host;
        public FixtureProbe(ServiceHostFixture host) { _host = host; }

        [Fact]
        public void HostAnswers()
        {
            var response = new HttpClient().GetAsync(_host.BaseAddress + "nothing").Result;
            Assert.Equal(404, (int)response.StatusCode);
        }
    }
}
