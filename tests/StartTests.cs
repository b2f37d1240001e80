using MTD.Views;
using UnityEngine;
using Xunit;

namespace MTD.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchCreatesTheSaveFromTheInitialConfig()
        {
            using (var game = new Game())
            {
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(game.DataPath, "game.db")));
                Assert.Equal(50, game.User.UserData.UserGem);
                Assert.Contains("GemText: 50", game.Do("show"));
            }
        }
    }
}
