using Xunit;

namespace TeltaTro.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void TestAssemblyLoads() => Assert.True(true);
    }
}
