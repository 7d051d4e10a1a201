using System;
using System.Globalization;
using System.Linq;
using MiniGame.DataBase;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>
    /// The endless run (jobs 16-21), played through stubs/Player. The track's first pieces are fixed
    /// (map.txt 1-5): coins in the middle lane, then a low barrier in the middle (reached about 6.3 s
    /// after GameStart), a chaser in the middle (about 7.2 s: with the one life the barrier left, it
    /// ends the run), left-lane coins beside the barrier, and a high bar in the middle (about 10.8 s).
    /// Role 1 of a new player has 2 lives.
    /// </summary>
    public class RunTests
    {
        /// <summary>
        /// A new player past the novice guide (guide.txt's last list is 2) whose map shows the
        /// endless GameStart (past point 3).
        /// </summary>
        private static GameProcess NewPlayer()
        {
            var game = GameProcess.PastTheGuide(user => user.isFirstGame = false);
            game.Write("DBMap.txt", new DBMapVO { city = 1, point = 4 });
            return game;
        }

        /// <summary>Home (the daily sign-in closed), GameStart, then the commands; the screens shown.</summary>
        private static string[] Play(GameProcess game, params string[] commands)
        {
            var all = new[] { "wait 3", "click Dialy sign/close", "wait 1", "click HomeWindow/BottomContainer/GameStart" }.Concat(commands);
            return GameProcess.Screens(game.Run(all.ToArray())).ToArray();
        }

        private static int Number(string screen, string suffix)
        {
            return int.Parse(GameProcess.Text(screen, suffix));
        }

        private static int Stars(string screen)
        {
            return GameProcess.Find(screen, "Stars").Count == 0 ? 0
                : Enumerable.Range(1, 5).Count(i => GameProcess.Shows(screen, "Stars/Star" + i));
        }

        [Fact]
        public void ARunStartsFromHomeAndTheHudCountsUp()
        {
            using (var game = NewPlayer())
            {
                // One and a half periods away: home shows 3, the run spends one from it and keeps the
                // half period that has passed.
                game.ChangeUser(user => user.energy = "2," + DateTime.Now.AddMinutes(-15).ToString(CultureInfo.InvariantCulture) + ",0");
                var screens = Play(game, "wait 2", "screen", "wait 2", "screen", "wait 3", "screen");
                var energy = game.Read<DBUserVO>("DBUser.txt").energy.Split(',');
                Assert.Equal("2", energy[0]);
                Assert.InRange((DateTime.Now - DateTime.Parse(energy[1], CultureInfo.InvariantCulture)).TotalMinutes, 5, 6);
                Assert.Equal("2", GameProcess.Text(GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1", "screen"))[0], "tili/Value"));
                Assert.True(GameProcess.Shows(screens[0], "Layer1/FightWindow"));
                Assert.Equal(2, Stars(screens[0]));
                int score = Number(screens[0], "Top/Score/Text");
                Assert.True(score > 0);
                Assert.True(Number(screens[1], "Top/Score/Text") > score);
                Assert.Equal("100米", GameProcess.Text(screens[2], "Distance/Text"));
            }
        }

        [Fact]
        public void ASwipeMovesThePlayerToAnotherLane()
        {
            using (var game = NewPlayer())
            {
                var screens = Play(game, "wait 1.2", "swipe left", "screen", "wait 3", "screen", "wait 3", "screen");
                int gold = Number(screens[0], "Top/Gold/Text");
                // The middle lane's coins pass by, the left lane's are taken, the barrier is missed.
                Assert.Equal(gold, Number(screens[1], "Top/Gold/Text"));
                Assert.Equal(gold + 5, Number(screens[2], "Top/Gold/Text"));
                Assert.Equal(2, Stars(screens[2]));
            }
        }

        [Fact]
        public void PauseFreezesTheDistanceAndContinueResumesIt()
        {
            using (var game = NewPlayer())
            {
                var screens = Play(game, "wait 3", "click Top/StopButton", "screen", "wait 2", "screen",
                    "click GameStopWindow/Continue", "wait 1", "screen");
                Assert.True(GameProcess.Shows(screens[0], "GameStopWindow/Continue"));
                int score = Number(screens[0], "Top/Score/Text");
                Assert.Equal(score, Number(screens[1], "Top/Score/Text"));
                Assert.False(GameProcess.Shows(screens[2], "GameStopWindow"));
                Assert.True(Number(screens[2], "Top/Score/Text") > score);
            }
        }

        [Fact]
        public void DecliningTheRevivalShowsTheResultsWhichSaveTheRecordAndTotals()
        {
            using (var game = NewPlayer())
            {
                game.ChangeUser(user => user.kill = 7);
                var screens = Play(game, "wait 10", "screen", "click ResurgenceWindow/No", "wait 3", "screen",
                    "click LotteryRearWindow/Home", "wait 3", "screen");
                Assert.Equal(0, Stars(screens[0]));
                Assert.Equal("5", GameProcess.Text(screens[0], "ResurgenceWindow/Price"));
                int gold = Number(screens[0], "Top/Gold/Text");
                string journey = GameProcess.Text(screens[1], "Result/JourneyValue");
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(user.extent + "m", journey);
                Assert.StartsWith(user.score + " ", GameProcess.Text(screens[1], "Result/ScoreValue"));
                Assert.True(user.score > user.extent);
                Assert.Equal(user.score, user.tScore);
                Assert.Equal(user.extent, user.tExtent);
                // The lifetime kills keep the earlier ones (this run's chaser was not struck).
                Assert.Equal(7, user.kill);
                Assert.Equal(5000 + gold, user.coins);
                Assert.Equal(user.score.ToString(), GameProcess.Text(screens[2], "HomeWindow/TopContainer/Container1/score/Value"));

                // Start on the results runs again: stamina spent again, totals add up, the record stays.
                screens = Play(game, "wait 10", "click ResurgenceWindow/No", "wait 3", "click LotteryRearWindow/Start", "wait 2", "screen");
                Assert.True(Number(screens[0], "Top/Score/Text") < user.extent);
                DBUserVO after = game.Read<DBUserVO>("DBUser.txt");
                Assert.StartsWith("2,", after.energy);
                Assert.Equal(2 * user.tScore, after.tScore);
                Assert.Equal(user.score, after.score);
            }
        }

        [Fact]
        public void RevivalPaidInDiamondsGoesOnAfterTheCountdown()
        {
            using (var game = NewPlayer())
            {
                var screens = Play(game, "wait 10", "click ResurgenceWindow/Yes", "wait 1", "screen",
                    "wait 3", "screen", "wait 1", "screen");
                Assert.Equal(95, game.Read<DBUserVO>("DBUser.txt").cash);
                Assert.True(GameProcess.Shows(screens[0], "CountDown/countdown"));
                Assert.False(GameProcess.Shows(screens[1], "CountDown"));
                Assert.Equal(2, Stars(screens[1]));
                Assert.True(Number(screens[2], "Top/Score/Text") > Number(screens[1], "Top/Score/Text"));
            }
        }

        [Fact]
        public void ARevivalShortOfDiamondsEndsTheRun()
        {
            using (var game = NewPlayer())
            {
                game.ChangeUser(user => { user.cash = 4; user.energy = "1," + DateTime.Now.ToString(CultureInfo.InvariantCulture) + ",0"; });
                // Out of stamina, Start on the results opens the energy window, whose close shows them again.
                var screens = Play(game, "wait 10", "click ResurgenceWindow/Yes", "screen", "wait 1", "screen",
                    "click LotteryRearWindow/Start", "wait 1", "click EnergyWnd/Button", "wait 1", "screen");
                Assert.Equal("钻石不足！", GameProcess.Text(screens[0], "ResurgenceWindow/MessagePanel/Text"));
                Assert.False(GameProcess.Shows(screens[1], "ResurgenceWindow"));
                Assert.True(GameProcess.Shows(screens[1], "LotteryRearWindow"));
                Assert.True(GameProcess.Shows(screens[2], "LotteryRearWindow"));
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(4, user.cash);
                // The round is saved once.
                Assert.Equal(user.score, user.tScore);
            }
        }

        [Fact]
        public void AScoreGoalFinishedDuringTheRunShowsItsBanner()
        {
            using (var game = NewPlayer())
            {
                // The first score task asks for one prop bought; the used-up Item1 slot sells one.
                var screens = Play(game, "wait 2", "click Goods/Item1", "wait 5", "screen", "click Goods/Item1", "wait 0.2", "screen");
                Assert.False(GameProcess.Shows(screens[0], "GameStartTaskItem"));
                Assert.Equal("购买1个道具", GameProcess.Text(screens[1], "GameStartTaskItem/Name"));
            }
        }

        [Fact]
        public void TheLanesEndAtTheEdgesAndARollPassesUnderTheBar()
        {
            using (var game = NewPlayer())
            {
                // One swipe back from either edge is the middle lane again, where the barrier is.
                Assert.Equal(1, Stars(Play(game, "wait 1.2", "swipe left", "swipe left", "swipe right", "wait 5.5", "screen")[0]));
                Assert.Equal(1, Stars(Play(game, "wait 1.2", "swipe right", "swipe right", "swipe left", "wait 5.5", "screen")[0]));

                // Jump the barrier, strike the chaser, then roll under the bar or not.
                string[] toTheBar = { "wait 6", "swipe up", "wait 1", "tap", "wait 3.5" };
                // Seen before the next piece, whose items are drawn at random.
                Assert.Equal(2, Stars(Play(game, toTheBar.Concat(new[] { "swipe down", "wait 0.6", "screen" }).ToArray())[0]));
                Assert.Equal(1, Stars(Play(game, toTheBar.Concat(new[] { "wait 0.6", "screen" }).ToArray())[0]));
            }
        }

        [Fact]
        public void TheShieldTakesAHitAndThePropSlotsCountDownAndSave()
        {
            using (var game = NewPlayer())
            {
                // Item2 is the shield (goods 3, 2 owned), Item1 the clear-screen prop (goods 8, 1 owned).
                var screens = Play(game, "wait 2", "click Goods/Item2", "click Goods/Item1", "screen", "wait 2", "screen",
                    "click Goods/Item1", "wait 2.5", "screen");
                Assert.Equal("x1", GameProcess.Text(screens[0], "Item2/Use/Num"));
                Assert.True(GameProcess.Shows(screens[0], "Item2/Use/Blank"));
                Assert.Equal(1, game.Read<System.Collections.Generic.Dictionary<int, DBGoodsVO>>("DBGoods.txt")[3].number);
                // Once its cooldown is over, the slot of a used-up prop sells one: 3 diamonds.
                Assert.Equal("3", GameProcess.Text(screens[1], "Item1/Buy/Price"));
                Assert.Equal(97, game.Read<DBUserVO>("DBUser.txt").cash);
                // The barrier took the shield, not a life.
                Assert.Equal(2, Stars(screens[2]));
            }
        }
    }
}
