/*
 * Drives the daily sign-in and the task window through a separate GameProcess. Saves are edited
 * between runs with ChangeUser and Write to set up streaks, finished tasks and partly counted
 * score tasks. A first run creates the save before PastTheGuide edits it, and each later Run
 * starts the game again from the saves left behind, so an edit made between runs is what the next
 * start reads. Results are checked on the screen dumps and on the saves afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.DataBase.VO;
using MiniGame.Core;
using MiniGame.DataBase;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>The daily sign-in and the task window (jobs 13, 14).</summary>
    public class SignInAndTaskTests
    {
        /// <summary>Sets the player's save past the novice guide and the first game.</summary>
        private static void PastTheGuide(GameProcess game)
        {
            game.ChangeUser(user =>
            {
                // One step past the last guide step, with the first game marked done, so the next
                // start goes straight to the home screen.
                user.guide = GuideConfig.Instance.tstep + 1;
                user.isFirstGame = false;
            });
        }

        private static void SetSign(GameProcess game, string sign)
        {
            // The sign save is "date,streak", the form the game writes.
            game.ChangeUser(user => user.DailySignRewards = sign);
        }

        [Fact]
        public void TodaysSignInOpensByItselfIsClaimedOnceAndSaved()
        {
            using (var game = new GameProcess())
            {
                // A new player is on the guide: no sign-in yet.
                Assert.False(GameProcess.Shows(GameProcess.Screens(game.Run("wait 3", "screen"))[0], "Dialy sign"));
                PastTheGuide(game);
                // Screen 0 is the sign-in that opened by itself, and screen 1 is after claiming.
                // The second get and the item click that follow change nothing.
                var screens = GameProcess.Screens(game.Run("wait 3", "screen", "click Dialy sign/get", "wait 0.5", "screen",
                    "click Dialy sign/get", "click DailyItems/Dialyitem1", "wait 0.5"));
                Assert.Equal("第一天", GameProcess.Text(screens[0], "Dialyitem1/day"));
                Assert.Equal("x200", GameProcess.Text(screens[1], "Dialy sign/Get/Value"));
                Assert.True(GameProcess.Shows(screens[1], "Dialyitem1/yidian"));

                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                // That is 5000 starting coins plus day one's 200.
                Assert.Equal(5200, user.coins);
                string[] sign = user.DailySignRewards.Split(',');
                // A claim stores today's date and a streak of 1.
                Assert.Equal(DateTime.Now.Date, DateTime.Parse(sign[0]).Date);
                Assert.Equal("1", sign[1]);

                // Signed today: the next start does not open it again, and it grants nothing more.
                screens = GameProcess.Screens(game.Run("wait 3", "screen", "click VipWindow/Close", "wait 1",
                    "click BottomContainer/qiandao", "wait 1", "click Dialy sign/get", "click DailyItems/Dialyitem1", "wait 0.5"));
                Assert.False(GameProcess.Shows(screens[0], "Dialy sign"));
                Assert.Equal(5200, game.Read<DBUserVO>("DBUser.txt").coins);
                Assert.Equal(user.DailySignRewards, game.Read<DBUserVO>("DBUser.txt").DailySignRewards);
            }
        }

        [Fact]
        public void TheStreakMovesOnFromYesterdayRestartsAfterAGapAndStaysAtSeven()
        {
            using (var game = new GameProcess())
            {
                // This first run creates the save that PastTheGuide and SetSign then edit.
                game.Run("wait 3");
                PastTheGuide(game);
                // "date,streak" as the game writes it. dailysign.txt: day 1 200 coins, day 3 500 coins, day 7 30 diamonds.
                var cases = new[]
                {
                    new { sign = DateTime.Now.AddDays(-1) + ",2", streak = "3", coins = 500, cash = 0 },
                    new { sign = DateTime.Now.AddDays(-2) + ",4", streak = "1", coins = 200, cash = 0 },
                    new { sign = DateTime.Now.AddDays(-1) + ",7", streak = "7", coins = 0, cash = 30 },
                };
                // Traced: signed yesterday at 2 becomes 3 with day 3's 500 coins. Signed two days
                // ago at 4 restarts at 1 with 200 coins. Signed yesterday at 7 stays 7 with 30
                // diamonds.
                foreach (var c in cases)
                {
                    SetSign(game, c.sign);
                    // Before and after are read around each run, so each case checks only its own
                    // change.
                    DBUserVO before = game.Read<DBUserVO>("DBUser.txt");
                    game.Run("wait 3", "click Dialy sign/get", "wait 0.5");
                    DBUserVO after = game.Read<DBUserVO>("DBUser.txt");
                    Assert.Equal(c.streak, after.DailySignRewards.Split(',')[1]);
                    Assert.Equal(before.coins + c.coins, after.coins);
                    Assert.Equal(before.cash + c.cash, after.cash);
                }
            }
        }

        [Fact]
        public void AFinishedTargetTaskIsClaimedOnceAndItsRewardSaved()
        {
            using (var game = new GameProcess())
            {
                game.Run("wait 3");
                PastTheGuide(game);
                // task.txt 103 "4,10": ten kills in all, rewarded with 2 shields (goods 3).
                var tasks = game.Read<Dictionary<int, DBTaskVO>>("DBTask.txt");
                // The new record takes id Count + 1 as its key and id.
                int id = tasks.Count + 1;
                // Target task 4 saved with progress 10, which meets its goal of ten.
                tasks[id] = new DBTaskVO { id = id, type = TaskEnum.Target, taskId = 4, progress = "10" };
                game.Write("DBTask.txt", tasks);
                int shields = game.Read<Dictionary<int, DBGoodsVO>>("DBGoods.txt")[3].number;

                // Screen 0 is home with the task badge at 1. Screen 1 is the target list. Screen 2
                // follows two claim clicks, and screen 3 is home again with the badge gone.
                var screens = GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1", "screen",
                    "click BottomContainer/renwu", "wait 1", "click Mubiaorenwu/bg/but", "screen", "click Grid/103/lingqu", "wait 1",
                    "click Grid/103/lingqu", "wait 1", "screen", "click Task/Close", "wait 1", "screen"));
                Assert.Equal("1", GameProcess.Text(screens[0], "renwu/Tag/Text"));
                Assert.Equal("10/10", GameProcess.Text(screens[1], "Grid/103/lab/Text"));
                Assert.False(GameProcess.Shows(screens[1], "Grid/101/lingqu"));
                // The claimed row 103 leaves the list and row 104 appears in its place.
                Assert.False(GameProcess.Shows(screens[2], "Grid/103"));
                Assert.True(GameProcess.Shows(screens[2], "Grid/104"));
                Assert.False(GameProcess.Shows(screens[3], "renwu/Tag"));

                tasks = game.Read<Dictionary<int, DBTaskVO>>("DBTask.txt");
                // The claim is saved by setting the task record's targetId to the claimed row
                // "103".
                Assert.Equal("103", tasks.Values.Single(x => x.type == TaskEnum.Target && x.taskId == 4).targetId);
                // Two shields are added only once, despite the second claim click.
                Assert.Equal(shields + 2, game.Read<Dictionary<int, DBGoodsVO>>("DBGoods.txt")[3].number);
            }
        }

        [Fact]
        public void PayAllCompletesTheScoreTaskWithEnoughDiamondsElseOpensTheDiamondPack()
        {
            using (var game = new GameProcess())
            {
                game.Run("wait 3");
                PastTheGuide(game);
                // Screen 0 shows score-task level 1 with a pay-all price of 6. After paying it
                // shows level 2, and cash is 100 - 6 = 94.
                var screens = GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1",
                    "click BottomContainer/renwu", "wait 1", "screen", "click Mubiaorenwu/GetAll", "wait 4", "screen"));
                Assert.Equal("1", GameProcess.Text(screens[0], "Mubiaorenwu/defendengji"));
                Assert.Equal("6", GameProcess.Text(screens[0], "GetAll/Value"));
                Assert.Equal("2", GameProcess.Text(screens[1], "Mubiaorenwu/defendengji"));
                Assert.Equal(94, game.Read<DBUserVO>("DBUser.txt").cash);
                var tasks = game.Read<Dictionary<int, DBTaskVO>>("DBTask.txt");
                Assert.True(tasks.Values.Single(x => x.type == TaskEnum.Score && x.taskId == 1).isReceive);

                // With 5 diamonds against a price above that, pay-all only shows the message and
                // opens the diamond pack. Cash and level are unchanged.
                game.ChangeUser(user => user.cash = 5);
                screens = GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1",
                    "click BottomContainer/renwu", "wait 1", "click Mubiaorenwu/GetAll", "wait 0.1", "screen", "wait 1", "screen"));
                Assert.Equal("钻石不足！", GameProcess.Text(screens[0], "Task/MessagePanel/Text"));
                Assert.True(GameProcess.Shows(screens[1], "LBzuanshi"));
                Assert.Equal(5, game.Read<DBUserVO>("DBUser.txt").cash);
                Assert.Equal("2", GameProcess.Text(screens[1], "Mubiaorenwu/defendengji"));

                // task.txt 2-5 saved with two of their three groups, empty, with the level clear of 4
                // counted (so shown done), and with two groups never counted: each opens and is charged
                // the price shown, 9, 12, 10 and 18 diamonds; the last one then shows done, nothing to pay.
                game.ChangeUser(user => user.cash = 100);
                tasks = game.Read<Dictionary<int, DBTaskVO>>("DBTask.txt");
                // Prices 9 + 12 + 10 + 18 = 49, so 100 - 49 = 51 remains. The final click, with
                // price 0, charges nothing.
                string[] saved = { "4,100#9,50", "", "0,0#0,0#14,2", "9,100#0,0#0,0" };
                for (int i = 0; i < 4; i++)
                {
                    // Count + 1 is taken fresh each time, so the four records get consecutive ids.
                    tasks[tasks.Count + 1] = new DBTaskVO { id = tasks.Count + 1, type = TaskEnum.Score, taskId = i + 2, progress = saved[i] };
                }
                game.Write("DBTask.txt", tasks);
                screens = GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1", "click BottomContainer/renwu", "wait 1",
                    "screen", "click Mubiaorenwu/GetAll", "wait 4", "screen", "click Mubiaorenwu/GetAll", "wait 4", "screen", "click Mubiaorenwu/GetAll",
                    "wait 4", "screen", "click Mubiaorenwu/GetAll", "wait 4", "screen", "click Mubiaorenwu/GetAll"));
                Assert.Equal(new[] { "9", "12", "10", "18", "0" }, screens.Select(x => GameProcess.Text(x, "GetAll/Value")));
                Assert.Equal(51, game.Read<DBUserVO>("DBUser.txt").cash);
            }
        }
    }
}
