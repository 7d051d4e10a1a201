using System.Collections.Generic;
using MiniGame.DataBase;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>The novice guide (job 27): the home guide, the first run's swipe guide, its end.</summary>
    public class GuideTests
    {
        /// <summary>Taps the hand through the home guide's three buttons: the map, its first point, Start.</summary>
        private static readonly string[] HomeGuide =
        {
            "wait 3", "click GuideHand", "wait 1", "click GuideHand", "wait 2", "click GuideHand", "wait 8",
        };

        private static string Slider(string screen)
        {
            return GameProcess.Find(screen, "CheckPoint/Slider")[0].Value;
        }

        [Fact]
        public void ANewPlayersHomeGuidePointsAtTheMapButtonAndTappingTheHandLeadsOn()
        {
            using (var game = new GameProcess())
            {
                // a second tap on the guide before its next step shows does nothing
                string output = game.Run("wait 3", "screen", "click GuideHand", "click NoviceGuide", "wait 1", "screen",
                    "click GuideHand", "wait 2", "screen");
                Assert.DoesNotContain("Exception", output);
                var screens = GameProcess.Screens(output);
                Assert.True(GameProcess.Shows(screens[0], "Layer4/NoviceGuide/GuideHand"));
                Assert.False(GameProcess.Shows(screens[0], "LimitWindow"));

                // the hand clicked the map button; the next step points at the map's first point
                Assert.True(GameProcess.Shows(screens[1], "LimitWindow/MapList"));
                Assert.Single(GameProcess.Find(screens[1], "NoviceGuide/GuideHand"));

                Assert.True(GameProcess.Shows(screens[2], "Maptarget/Start"));
                Assert.Single(GameProcess.Find(screens[2], "NoviceGuide/GuideHand"));
            }
        }

        [Fact]
        public void TheRunsTimedOfferWaitsForTheGuidesEnd()
        {
            using (var game = new GameProcess())
            {
                game.Run("wait 3");
                var goods = game.Read<Dictionary<int, DBGoodsVO>>("DBGoods.txt");
                goods[2].number = 0;
                game.Write("DBGoods.txt", goods);
                var commands = new List<string>(HomeGuide);
                commands.AddRange(new[]
                {
                    "swipe up", "wait 10", "swipe down", "wait 10", "swipe left", "wait 10", "swipe right", "wait 10", "screen", "tap", "wait 0.5", "screen",
                });
                var screens = GameProcess.Screens(game.Run(commands.ToArray()));
                Assert.False(GameProcess.Shows(screens[0], "GameStartWindow/PromptBuy"));
                Assert.True(GameProcess.Shows(screens[1], "GameStartWindow/PromptBuy"));
            }
        }

        [Fact]
        public void TheFirstRunPausesForEachSwipeAndTheEndedGuideDoesNotReturn()
        {
            using (var game = new GameProcess())
            {
                var commands = new List<string>(HomeGuide);
                commands.AddRange(new[]
                {
                    "screen", "swipe down", "tap", "wait 2", "screen", "swipe up", "wait 1", "screen",
                    "wait 10", "swipe down", "wait 10", "swipe left", "wait 10", "swipe right", "wait 10", "tap", "wait 10", "screen",
                });
                var screens = GameProcess.Screens(game.Run(commands.ToArray()));

                // paused at the first step's 40 m of level 1's 240 with the hand; a wrong gesture changes nothing
                Assert.Equal("[0.17]", Slider(screens[0]));
                Assert.True(GameProcess.Shows(screens[0], "NoviceGuide/GuideHand"));
                Assert.Equal("[0.17]", Slider(screens[1]));
                Assert.True(GameProcess.Shows(screens[1], "NoviceGuide/GuideHand"));
                // the asked swipe (up: jump) runs on
                Assert.NotEqual("[0.17]", Slider(screens[2]));
                Assert.False(GameProcess.Shows(screens[2], "GuideHand"));
                // after the last step (tap) the guide is gone and saved as done: past guide.txt's last list (2)
                Assert.False(GameProcess.Shows(screens[3], "NoviceGuide"));
                Assert.Equal(3, game.Read<DBUserVO>("DBUser.txt").guide);

                screens = GameProcess.Screens(game.Run("wait 3", "screen", "click Gamechuangguan", "wait 1", "screen"));
                Assert.True(GameProcess.Shows(screens[0], "HomeWindow/BottomContainer/Gamechuangguan"));
                Assert.False(GameProcess.Shows(screens[0], "NoviceGuide"));
                Assert.True(GameProcess.Shows(screens[1], "LimitWindow/MapList"));
                Assert.False(GameProcess.Shows(screens[1], "NoviceGuide"));
            }
        }
    }
}
