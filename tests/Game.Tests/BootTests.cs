/*
 * Checks two launches through PlayerPrefs. A first start with nothing saved seeds fifteen star
 * balls, makes ball 2 current, writes the star-ball key and shows the menu title. A later start
 * reads back an opened ball, the chosen index and the star count instead of seeding again.
 */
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

        [Fact]
        public void LaterStartReloadsSavedListsInsteadOfReseeding()
        {
            Load();
            // These values go straight into PlayerPrefs before Restart, so every later assertion
            // proves they were read back from storage.
            Database.instance.listStarBallData[5].Open();
            Database.instance.SaveListStarBallData();
            PlayerPrefs.SetInt("KEY_INDEX_CURRENT_BALL", 5);
            PlayerPrefs.SetInt("STAR", 120);
            Restart();
            Assert.Equal("120", TextOf("Canvas/TopBanner/StarMenu"));
            Assert.True(Database.instance.listStarBallData[5].isOpen);
            Assert.Equal(5, Database.instance.indexCurrentBallActive);
            Assert.Equal(6, ObjectPoolManager.instance._Pool.Count);
        }
    }
}
