/*
 * Starts the game as a GameProcess and checks the home screen, the role pages, the exit dialog,
 * stamina restoring, the menu and phone messages. Results are read from the screen dumps, the save
 * files and the process output. Each Run starts the game again from the saves the previous run
 * left, so an edit made with Write or ChangeUser between runs is what the next start reads.
 */
using System;
using System.Globalization;
using System.IO;
using MiniGame.DataBase;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>Start, the home screen and its menu, the back button and the phone's messages (jobs 1-3, 5-7, 30).</summary>
    public class StartAndHomeTests
    {
        [Fact]
        public void AFirstStartCreatesThePlayerAndASecondReadsItBack()
        {
            using (var game = new GameProcess())
            {
                // A new player starts with 5000 coins and 100 diamonds, and the first start also
                // creates the role and goods saves.
                string output = game.Run("wait 3", "screen");
                string home = GameProcess.Screens(output)[0];
                Assert.Equal("5000", GameProcess.Text(home, "HomeWindow/TopContainer/Container1/Gold/Value"));
                Assert.Equal("100", GameProcess.Text(home, "HomeWindow/TopContainer/Container1/Diamond/Value"));
                Assert.True(File.Exists(game.SavePath("DBRole.txt")));
                Assert.True(File.Exists(game.SavePath("DBGoods.txt")));

                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(5000, user.coins);
                // The save is edited directly. The second start must show 1234 and leave it saved
                // as it is.
                user.coins = 1234;
                game.Write("DBUser.txt", user);

                home = GameProcess.Screens(game.Run("wait 3", "screen"))[0];
                Assert.Equal("1234", GameProcess.Text(home, "Gold/Value"));
                Assert.Equal(1234, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void UpAndNextChangeTheRoleShownWithWrapAround()
        {
            using (var game = new GameProcess())
            {
                // Screen 0 is the start, 1 is after Next, 2 is after Up (back to the first role),
                // 3 is after another Up (wrapping to the last page), and 4 and 5 are after
                // clicking page 3 twice.
                var screens = GameProcess.Screens(game.Run("wait 3", "screen",
                    "click Container2/Next", "screen", "click Container2/Up", "screen", "click Container2/Up", "screen", "click Page/Page3", "screen", "click Page/Page3", "screen"));
                string first = GameProcess.Text(screens[0], "Container2/Infor");
                string next = GameProcess.Text(screens[1], "Container2/Infor");
                Assert.NotEqual(first, next);
                Assert.Equal(first, GameProcess.Text(screens[2], "Container2/Infor"));
                // Up from the first role wraps to Page5, the last page. The dump marks each page
                // "[on]" or "[off]".
                Assert.Contains("[on]", GameProcess.Find(screens[3], "Page/Page5")[0].Value);
                Assert.Contains("[off]", GameProcess.Find(screens[3], "Page/Page1")[0].Value);
                // A page shows its role alone; the page already on stays on.
                Assert.NotEqual(GameProcess.Text(screens[3], "Container2/Infor"), GameProcess.Text(screens[4], "Container2/Infor"));
                Assert.Contains("[on]", GameProcess.Find(screens[4], "Page/Page3")[0].Value);
                Assert.Contains("[off]", GameProcess.Find(screens[4], "Page/Page5")[0].Value);
                Assert.Contains("[on]", GameProcess.Find(screens[5], "Page/Page3")[0].Value);
            }
        }

        [Fact]
        public void EscapeOpensTheExitDialogWhichResumesOrEndsTheGame()
        {
            using (var game = new GameProcess())
            {
                // Escape opens the exit dialog, and GoOnGame closes it again.
                var screens = GameProcess.Screens(game.Run("wait 3", "key Escape", "screen", "click Fail/GoOnGame", "wait 1", "screen"));
                Assert.True(GameProcess.Shows(screens[0], "Fail/ExitGame"));
                Assert.False(GameProcess.Shows(screens[1], "Fail/ExitGame"));

                // ExitGame ends the process, so the later "screen" prints nothing and the exit
                // code is 0.
                string output = game.Run("wait 3", "key Escape", "click Fail/ExitGame", "wait 1", "screen");
                Assert.Empty(GameProcess.Screens(output));
                Assert.Equal(0, game.ExitCode);
            }
        }

        [Fact]
        public void StaminaRestoresAfterTheConfiguredMinutesOfPlayAndOnResume()
        {
            using (var game = new GameProcess())
            {
                game.Run("wait 3");
                game.ChangeUser(user => user.energy = "3," + DateTime.Now.ToString(CultureInfo.InvariantCulture) + ",0");

                // Waiting 600 seconds of play adds one stamina, 3 to 4, and the restore timer
                // shows as mm:ss.
                var screens = GameProcess.Screens(game.Run("wait 3", "screen", "wait 600", "screen"));
                Assert.Equal("3", GameProcess.Text(screens[0], "tili/Value"));
                Assert.Matches(@"^\d\d:\d\d$", GameProcess.Text(screens[0], "tili/Time"));
                Assert.Equal("4", GameProcess.Text(screens[1], "tili/Value"));
                Assert.StartsWith("4,", game.Read<DBUserVO>("DBUser.txt").energy);

                // Two hours away fills stamina to the cap of 5.
                game.ChangeUser(user => user.energy = "2," + DateTime.Now.AddHours(-2).ToString(CultureInfo.InvariantCulture) + ",0");
                screens = GameProcess.Screens(game.Run("wait 3", "screen"));
                Assert.Equal("5", GameProcess.Text(screens[0], "tili/Value"));

                // Part of a period away counts on from the stored count, and never past 5.
                game.ChangeUser(user => user.energy = "4," + DateTime.Now.AddMinutes(-15).ToString(CultureInfo.InvariantCulture) + ",0");
                screens = GameProcess.Screens(game.Run("wait 3", "screen", "wait 600", "screen"));
                Assert.Equal("5", GameProcess.Text(screens[0], "tili/Value"));
                Assert.Equal("5", GameProcess.Text(screens[1], "tili/Value"));

                // One and a half periods away: one is added, half a period is left, and a resume adds nothing.
                game.ChangeUser(user => user.energy = "2," + DateTime.Now.AddMinutes(-15).ToString(CultureInfo.InvariantCulture) + ",0");
                // Traced: 2 with 15 minutes away, at one per 10 minutes, gives 3 with about 5
                // minutes left. So the timer reads 04 or 05, the pause and resume pairs add
                // nothing, and 300 seconds more reach 4.
                screens = GameProcess.Screens(game.Run("wait 3", "screen", "pause", "resume", "pause", "resume", "screen", "wait 300", "screen"));
                Assert.Equal("3", GameProcess.Text(screens[0], "tili/Value"));
                Assert.Matches(@"^0[45]:\d\d$", GameProcess.Text(screens[0], "tili/Time"));
                Assert.Equal("3", GameProcess.Text(screens[1], "tili/Value"));
                Assert.Equal("4", GameProcess.Text(screens[2], "tili/Value"));
                Assert.StartsWith("4,", game.Read<DBUserVO>("DBUser.txt").energy);

                // A day-first phone reads the restore time as it was stored.
                game.Culture = "en_GB.UTF-8";
                game.ChangeUser(user => user.energy = "2," + DateTime.Now.AddMinutes(-15).ToString(CultureInfo.InvariantCulture) + ",0");
                screens = GameProcess.Screens(game.Run("wait 3", "screen"));
                Assert.Equal("3", GameProcess.Text(screens[0], "tili/Value"));
                Assert.Matches(@"^0[45]:\d\d$", GameProcess.Text(screens[0], "tili/Time"));
            }
        }

        [Fact]
        public void TheMenuShowsTheAboutTextAndTheSoundSwitch()
        {
            using (var game = new GameProcess())
            {
                // Screen 0 is the about window, screen 1 is after closing it and switching the
                // sound, and screen 2 is the about window opened again.
                var screens = GameProcess.Screens(game.Run("wait 3", "click Container1/Menu", "click Menu1/shezhi", "wait 1", "screen",
                    "click youxixiangqing/close", "wait 1", "click Menu1/shengyin", "screen", "click Menu1/shezhi", "wait 1", "screen"));
                Assert.Contains("stand-in", GameProcess.Text(screens[0], "youxixiangqing/Panel/Intro"));
                Assert.False(GameProcess.Shows(screens[1], "youxixiangqing/Panel"));
                // Shown again: one window (its Init ran once), shown by its Show.
                Assert.Single(GameProcess.Find(screens[2], "youxixiangqing/Panel/Intro"));
                Assert.True(GameProcess.Shows(screens[1], "Menu1/shengyin/off"));
                Assert.False(GameProcess.Shows(screens[1], "Menu1/shengyin/on"));
                // Sound off is kept as SOUND_BG 0 in PlayerPrefs.txt.
                Assert.Contains("SOUND_BG\t0", File.ReadAllText(game.SavePath("PlayerPrefs.txt")));
            }
        }

        [Fact]
        public void PhoneMessagesSetTheBuyLabelAndReachAnalytics()
        {
            using (var game = new GameProcess())
            {
                // The message command calls SetBuyText with 1 on GameMain, which switches the buy
                // label from the LiJiBuy text to the LiJiBuy_2 text. The pause and resume must
                // each reach the analytics log.
                string output = game.Run("wait 3", "click BottomContainer/libao", "wait 1", "screen", "click LBjisu/Container/close", "wait 1",
                    "message GameMain SetBuyText 1", "click BottomContainer/libao", "wait 1", "screen", "pause", "resume", "wait 1");
                var screens = GameProcess.Screens(output);
                Assert.Equal(LanguageConfig.Instance.GetValueByKey("LiJiBuy"), GameProcess.Text(screens[0], "LBjisu/Container/get/Text"));
                Assert.Equal(LanguageConfig.Instance.GetValueByKey("LiJiBuy_2"), GameProcess.Text(screens[1], "LBjisu/Container/get/Text"));
                Assert.Contains("[UMeng] OnPause", output);
                Assert.Contains("[UMeng] OnResume", output);
            }
        }
    }
}
