using Script.Customize;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests : GameTest
    {
        public BootTests(AdServer server) : base(server) { }

        [Fact]
        public void FirstStartSeedsListsAndShowsTheMenu()
        {
            Load();
            Assert.NotNull(Main.instance);
            Assert.Equal(15, Database.instance.listStarBallData.Length);
            Assert.Equal(2, Database.instance.indexCurrentBallActive);
            Assert.True(PlayerPrefs.HasKey("KEY_STAR_BALL"));
            Assert.True(Active("Canvas/MenuPanel/Title"));
        }
    }
}
