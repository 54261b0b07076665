/*
 * Checks flags the shared fixture recorded at startup: the information screen came first, and the
 * title followed it.
 */
using Xunit;

namespace XNA_TANK.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void Start_ShowsTheInformationScreen_ThenHandsOnToTheTitle()
        {
            Assert.True(fixture.InformationAtStart);
            Assert.True(fixture.TitleAfterInformation);
        }
    }
}
