/*
 * Covers the check-point map, level runs, the level-failed window and the pass reward window. Most
 * tests start the game as a GameProcess set past the guide, replay a script of waits, clicks and
 * swipes, then check the printed screen dumps and the save files written. Play prefixes every
 * script with PointOne, so each run begins at point 1's level and fails if any exception was
 * logged. Screens are indexed in the order of their "screen" commands, so index 0 is always the
 * map inside PointOne. Two tests instead drive CheckPointManager and the pass reward window in
 * this process against the shared singletons.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using MiniGame.Scenes;
using MiniGame.VO;
using MiniGame.Windows;
using ProtoBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>The check-point map, a level run and its end, the level-failed window and the pass reward (jobs 22-26).</summary>
    public class MapAndLevelTests
    {
        // From the home screen of a later start (the daily sign-in closed) to point 1's run.
        private static readonly string[] PointOne = { "wait 3", "click Dialy sign/close", "wait 1",
            "click BottomContainer/Gamechuangguan", "wait 1", "screen", "click map0/MapPoint0", "wait 1", "click Maptarget/Start", "wait 2" };

        /// <summary>
        /// Gives the in-process tests the same wiring as the data tests: the proxy manager is set,
        /// then the user manager starts.
        /// </summary>
        static MapAndLevelTests()
        {
            DataManager.Instance.proxyManager = ProxyManager.Instance;
            DBUserManager.Instance.Start();
        }

        /// <summary>
        /// Fails on any "[Exception]" line in the output, then returns one screen dump per "screen"
        /// command, PointOne's map first.
        /// </summary>
        private static List<string> Play(GameProcess game, params string[] commands)
        {
            string output = game.Run(PointOne.Concat(commands).ToArray());
            Assert.DoesNotContain("[Exception]", output);
            return GameProcess.Screens(output);
        }

        [Fact]
        public void PointOneClearedShowsItsStarsSavesThemAndUnlocksPointTwo()
        {
            // Stamina starts at 1, so the run spends the last point and the later replay has none
            // left. That is why the energy window opens and is closed.
            using (var game = GameProcess.PastTheGuide(x => x.energy = "1," + System.DateTime.Now.ToString(CultureInfo.InvariantCulture) + ",0"))
            {
                // The left lane of level 1 is free of obstacles; after the banner the free packs are pushed, then success;
                // a replay without stamina opens the energy window over it, closed again.
                var screens = Play(game, "swipe left", "wait 18", "click LBfree0/Container/close", "wait 1",
                    "click LBfree1/Container/close", "wait 1", "click LBGGhaohua/Container/close", "wait 4", "screen",
                    "click Mapsuccess/Container/Start", "wait 1", "click EnergyWnd/Button", "wait 1",
                    "click Mapsuccess/Container/Home", "wait 4", "screen");
                // Before the run, point 1 is the one being played, point 2 is locked and the star
                // total is 0.
                Assert.True(GameProcess.Shows(screens[0], "map0/MapPoint0/passing"));
                Assert.True(GameProcess.Shows(screens[0], "map0/MapPoint1/locked"));
                Assert.False(GameProcess.Shows(screens[0], "map0/MapPoint1/passing"));
                Assert.Equal("0", GameProcess.Text(screens[0], "Bottom/Star/Value"));

                int score = int.Parse(GameProcess.Text(screens[1], "Mapsuccess/Container/Result/ScoreValue"));
                // Stars come from the score: 600 or more gives three, 300 or more gives two,
                // anything else one. For example, 450 gives 2.
                int stars = score >= 600 ? 3 : score >= 300 ? 2 : 1;
                Assert.True(score >= 240, "score " + score);
                Assert.Equal(stars, new[] { "Star1", "Star2", "Star3" }.Count(x => GameProcess.Shows(screens[1], "Mapsuccess/Container/Stars/" + x)));

                // Clearing point 1 moves the frontier to city 1, point 2. The stars land both in
                // the map total and in the point record keyed "1_1", which is city_point.
                DBMapVO map = game.Read<DBMapVO>("DBMap.txt");
                Assert.Equal(1, map.city);
                Assert.Equal(2, map.point);
                Assert.Equal(stars, map.star);
                Assert.Equal(stars, game.Read<Dictionary<string, DBMPointVO>>("DBPoint.txt")["1_1"].star);
                // Stamina went from 1 to 0 with the run. The refused replay spent nothing, and the
                // total score saved equals this run's score.
                Assert.Equal(0, int.Parse(game.Read<DBUserVO>("DBUser.txt").energy.Split(',')[0]));
                Assert.Equal(score, game.Read<DBUserVO>("DBUser.txt").tScore);

                // Back on the map, point 1 shows as passed and point 2 is now the one to play.
                Assert.True(GameProcess.Shows(screens[2], "map0/MapPoint0/passed/star_00"));
                Assert.True(GameProcess.Shows(screens[2], "map0/MapPoint1/passing"));
                Assert.Equal(stars.ToString(), GameProcess.Text(screens[2], "Bottom/Star/Value"));
            }
        }

        [Theory]
        [InlineData("Next")]
        [InlineData("Start")]
        public void NextAndReplayPlayFromTheStartAndSpendStamina(string button)
        {
            // Uses the default past-the-guide save. The first run and the run started by Next or
            // Start each spend one stamina, leaving 3.
            using (var game = GameProcess.PastTheGuide())
            {
                var screens = Play(game, "swipe left", "wait 18", "click LBfree0/Container/close", "wait 1",
                    "click LBfree1/Container/close", "wait 1", "click LBGGhaohua/Container/close", "wait 4",
                    "click Mapsuccess/Container/" + button, "wait 1.5", "screen");
                // The slider dump looks like "[value]". The brackets are trimmed and the rest is
                // parsed with the invariant culture. A small value shows the new run began near
                // the start rather than carrying on.
                float progress = float.Parse(GameProcess.Find(screens[1], "CheckPoint/Slider")[0].Value.Trim('[', ']'), CultureInfo.InvariantCulture);
                Assert.InRange(progress, 0.01f, 0.2f);
                Assert.False(GameProcess.Shows(screens[1], "GameStartWindow/Distance"));
                // The frontier stays at point 2 whichever button started the second run.
                Assert.Equal(2, game.Read<DBMapVO>("DBMap.txt").point);
                Assert.Equal(3, int.Parse(game.Read<DBUserVO>("DBUser.txt").energy.Split(',')[0]));
            }
        }

        [Fact]
        public void TheTargetPopupShowsOnlyThisPointsDrops()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // Point 7 (city 2) drops three things, point 1 two.
                game.Write("DBMap.txt", new DBMapVO { city = 2, point = 7 });
                game.Write("DBPoint.txt", new[] { "1_1", "1_2", "1_3", "1_4", "2_5", "2_6" }.ToDictionary(x => x, x => new DBMPointVO { key = x, star = 1 }));
                // Screen 0 is point 7's target popup and screen 1 is point 1's, opened after
                // closing the first.
                var screens = GameProcess.Screens(game.Run("wait 3", "click Dialy sign/close", "wait 1", "click BottomContainer/Gamechuangguan", "wait 1",
                    "click map1/MapPoint2", "wait 1", "screen", "click Maptarget/Close", "wait 1", "click map0/MapPoint0", "wait 1", "screen"));
                // The number of drop slots shown follows the point's drop count: Goods3 for three
                // drops, and Goods2 without Goods3 for two.
                Assert.True(GameProcess.Shows(screens[0], "Maptarget/Goods/Goods3"));
                Assert.True(GameProcess.Shows(screens[1], "Maptarget/Goods/Goods2"));
                Assert.False(GameProcess.Shows(screens[1], "Maptarget/Goods/Goods3"));
            }
        }

        [Fact]
        public void DyingWithoutRevivalOpensTheLevelFailedWindowWhoseRetrySpendsStamina()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // The middle lane of level 1 holds a low barrier and a high bar: two lives are lost there.
                var screens = Play(game, "wait 10", "click ResurgenceWindow/No", "wait 1", "screen",
                    "click Mapfail/Start", "wait 2", "screen");
                // Screen 1 is the failed window after refusing revival. Screen 2, after its Start,
                // shows a new run with that window gone.
                Assert.True(GameProcess.Shows(screens[1], "Mapfail/Home"));
                Assert.Equal("600", GameProcess.Text(screens[1], "Mapfail/Result/ScoreText"));
                Assert.True(int.Parse(GameProcess.Text(screens[1], "Mapfail/Result/ScoreValue")) > 0);
                Assert.False(GameProcess.Shows(screens[2], "Mapfail/Home"));
                Assert.True(GameProcess.Shows(screens[2], "GameStartWindow/Top/CheckPoint"));
                // One for the level's start, one for the retry.
                Assert.Equal(3, int.Parse(game.Read<DBUserVO>("DBUser.txt").energy.Split(',')[0]));
            }
        }

        /// <summary>
        /// CheckPointManager's rules, in process: stars 3/2/1 by star3/star2, a replay keeps the best
        /// stars and adds only the improvement, the frontier moves on point by point and to the next
        /// city after a city's last point, and the drop is one of the point's drop lists.
        /// </summary>
        [Fact]
        public void StarsFollowTheThresholdsAndOnlyTheImprovementCounts()
        {
            // Uses the first city's first point. The score bonus and kill score are zeroed so the
            // extent set each round is the only input that changes.
            List<CityVO> cities = MapPointConfig.Instance.cityList;
            MPointVO first = cities[0].list[0];
            RLPlusManager.Instance.scorePlus = 0;
            ResultManager.Instance.killScore = 0;
            DBMapVO map = DBMapManager.Instance.dbMapVO;
            // Assumes nothing earlier in this process has given the map any stars.
            Assert.Equal(0, map.star);

            // Traced: star2-1 gives 1 star and a total of 1. star2 gives 2, and only the +1
            // improvement is added, for a total of 2. A score of 0 gives 1 star but the total
            // stays 2. star3 gives 3 and a total of 3.
            int[] scores = { first.star2 - 1, first.star2, 0, first.star3 };
            int[] stars = { 1, 2, 1, 3 };
            int[] totals = { 1, 2, 2, 3 };
            for (int i = 0; i < scores.Length; i++)
            {
                CheckPointManager.Instance.SetData(first);
                // Only the first round is a first pass, because the point is recorded once it is
                // cleared.
                Assert.Equal(i == 0, CheckPointManager.Instance.isfirst);
                ResultManager.Instance.extent = scores[i];
                CheckPointManager.Instance.RunOverpoint();
                Assert.Equal(stars[i], CheckPointManager.Instance.star);
                Assert.Equal(totals[i], DBMapManager.Instance.dbMapVO.star);
                Assert.Equal(totals[i], DBMapManager.Instance.GetDBPointByKey("1_1").star);
                // Replaying point 1 never moves the frontier beyond point 2.
                Assert.Equal(2, DBMapManager.Instance.dbMapVO.point);
                // The == compares list references, so the chosen drop must be one of the point's
                // own drop lists, not a copy.
                Assert.Contains(DropConfig.Instance.GetDropsById(first.dropid), x => x.list == CheckPointManager.Instance.DropItemVos);
            }

            ResultManager.Instance.extent = 0;
            // Clears every other point of the first city with a zero extent. Each is a first pass
            // and adds one star.
            for (int i = 1; i < cities[0].list.Count; i++)
            {
                MPointVO point = cities[0].list[i];
                CheckPointManager.Instance.SetData(point.cityid, point.id);
                Assert.True(CheckPointManager.Instance.isfirst);
                CheckPointManager.Instance.RunOverpoint();
            }
            map = DBMapManager.Instance.dbMapVO;
            // After the city's last point the frontier moves to the next city's first point. The
            // total is 3 from point 1 plus one per other point; for example, a ten-point city
            // gives 3 + 9 = 12.
            Assert.Equal(cities[1].id, map.city);
            Assert.Equal(cities[1].list[0].id, map.point);
            Assert.Equal(3 + cities[0].list.Count - 1, map.star);
            // Reading the map save from disk shows that the move to the next city was written out.
            using (var stream = File.OpenRead(Path.Combine(InProcess.DataDir, "DBMap.txt")))
            {
                Assert.Equal(map.point, Serializer.Deserialize<DBMapVO>(stream).point);
            }
        }

        /// <summary>
        /// An empty component that stands in as FrameRefreshManager's main script while the window
        /// runs. The previous script is restored in finally.
        /// </summary>
        private class Runner : MonoBehaviour
        {
        }

        /// <summary>
        /// The pass reward window (10011; no window of the game opens it), in process on a canvas of its
        /// own: one free flip per show, granted at once; the other cards wait for pay-all, which charges for each.
        /// </summary>
        [Fact]
        public void ThePassRewardWindowGivesOneFreeFlipPerShow()
        {
            // The canvas is the root that LayersManager builds its layers under, which is where
            // the window is found, under Layer3.
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            var runner = new GameObject("Runner").AddComponent<Runner>();
            // An EventSystem is added only when none exists yet, so there is never a second one.
            if (Object.FindObjectOfType<EventSystem>() == null)
            {
                runner.gameObject.AddComponent<EventSystem>();
            }
            MonoBehaviour main = FrameRefreshManager.Instance.MainMonoScript;
            FrameRefreshManager.Instance.MainMonoScript = runner;
            LayersManager.Instance.Init(canvas.transform);
            var view = new PassRewardWindowView();
            try
            {
                view.Init();
                Transform panel = canvas.transform.Find("Layer3/PassRewardWindow");
                int before = Rewards();
                // Two shows: each grants exactly one free flip, so the reward count rises by the
                // show number.
                for (int show = 1; show <= 2; show++)
                {
                    view.Show();
                    // Host.Run advances time so the window's opening can finish before cards are
                    // clicked. Of the three clicks, only one grant is counted per show.
                    UnityStubs.Host.Run(0.5f);
                    UnityStubs.Touch.Click(panel.Find("Rewards/Reward1").gameObject);
                    UnityStubs.Touch.Click(panel.Find("Rewards/Reward2").gameObject);
                    UnityStubs.Host.Run(2f);
                    UnityStubs.Touch.Click(panel.Find("Rewards/Reward3").gameObject);
                    UnityStubs.Host.Run(1f);
                    Assert.Equal(before + show, Rewards());
                    Assert.True(panel.Find("Rewards/Reward1/Next").gameObject.activeSelf);
                    // The four other cards wait at 5 diamonds each; pay-all charges for all of them.
                    Assert.Equal("20", panel.Find("GetAll/Value").GetComponent<UnityEngine.UI.Text>().text);
                    // Pay-all takes 20 diamonds, the price shown for the four unflipped cards.
                    int cash = DBUserManager.Instance.dbUserVO.cash;
                    UnityStubs.Touch.Click(panel.Find("GetAll").gameObject);
                    Assert.Equal(cash - 20, DBUserManager.Instance.dbUserVO.cash);
                    view.Hide();
                }
            }
            finally
            {
                // Disposes the view, destroys both objects, runs one frame so the destroys take
                // effect, then puts the earlier main script back.
                view.Dispose();
                Object.Destroy(canvas);
                Object.Destroy(runner.gameObject);
                UnityStubs.Host.Frame();
                FrameRefreshManager.Instance.MainMonoScript = main;
            }
        }

        /// <summary>What the free flip can give (passreward.txt type 1): 100 coins, a shield or a magnet, counted as one each.</summary>
        private static int Rewards()
        {
            // Uses integer division on coins: 5250 coins count as 52, so a 100-coin reward adds
            // exactly one whatever the remainder. Shields (goods 3) and magnets (goods 5) count
            // one each, and a missing record counts 0.
            DBGoodsVO shield = DBGoodsManager.Instance.GetDBGoodsVOById(3);
            DBGoodsVO magnet = DBGoodsManager.Instance.GetDBGoodsVOById(5);
            return DBUserManager.Instance.dbUserVO.coins / 100 + (shield == null ? 0 : shield.number) + (magnet == null ? 0 : magnet.number);
        }
    }
}
