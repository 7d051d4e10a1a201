/*
 * Checks the data tables and the save layer in this process, through the game's own singletons.
 * The static constructor wires the proxy manager and starts the user manager once. Each test then
 * changes data through a manager and reads the protobuf save back from InProcess.DataDir with
 * Read. The singletons and save files are shared by every test that runs here, so results are
 * compared against values read just before the change rather than fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Script.DataBase.Common;
using Assets.Script.DataBase.VO;
using MiniGame.Core;
using MiniGame.DataBase;
using MiniGame.FrameWork;
using MiniGame.Proxy;
using ProtoBuf;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>The tables and the save layer, through the game's own classes.</summary>
    public class DataTests
    {
        /// <summary>
        /// Runs once, before the first test of this class. The data manager gets its proxy manager
        /// before DBUserManager starts, the same order the other in-process class uses.
        /// </summary>
        static DataTests()
        {
            DataManager.Instance.proxyManager = ProxyManager.Instance;
            DBUserManager.Instance.Start();
        }

        [Fact]
        public void EveryTableLoadsWithItsConfig()
        {
            // Finds the config singletons by reflection: every type in the game assembly whose
            // name ends in Config and that has a public static Instance property.
            var configs = typeof(GameMain).Assembly.GetTypes()
                .Where(t => t.Name.EndsWith("Config") && t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static) != null)
                .ToList();
            // The lower bound keeps the loop from passing with nothing in it if the name filter
            // stops matching.
            Assert.True(configs.Count >= 30, "configs found: " + configs.Count);
            foreach (var config in configs)
            {
                // Reading Instance is what loads each table, and a null value fails with the
                // config's name in the message.
                var instance = config.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                Assert.True(instance != null, config.Name + " did not load");
            }
            Assert.Equal(5, RoleInfoConfig.Instance.GetRoleInfo().Length);
        }

        [Fact]
        public void SavesLandInDBUserAndReachTheLoginProxy()
        {
            // Records every id passed to a login refresh. The listener is removed in finally so
            // that later tests do not keep adding to this list.
            var refreshed = new List<ushort>();
            HttpRefreshData listener = id => refreshed.Add(id);
            LoginProxy.Instance.AddRefreshEvent(listener);
            try
            {
                // Before-values are read first because earlier tests may already have changed and
                // saved the user.
                int coins = DBUserManager.Instance.dbUserVO.coins;
                int cash = DBUserManager.Instance.dbUserVO.cash;
                DBUserManager.Instance.AddData(DBUserEnum.COINS, 25);
                DBUserManager.Instance.AddData(DBUserEnum.CASH, -3);
                // The energy save is a comma-separated string whose first field is the count. The
                // time is written with the invariant culture so the string can be compared exactly
                // after the round trip.
                string energy = "4," + DateTime.Now.ToString(CultureInfo.InvariantCulture) + ",1";
                DBUserManager.Instance.UpdateData(DBUserEnum.Energy, energy);
                DBUserManager.Instance.AddData(DBUserEnum.TSCORE, 700);

                // Reading DBUser.txt from disk shows that each change was written out, not only
                // held in memory.
                DBUserVO saved = Read<DBUserVO>("DBUser.txt");
                Assert.Equal(coins + 25, saved.coins);
                Assert.Equal(cash - 3, saved.cash);
                Assert.Equal(energy, saved.energy);
                Assert.Equal(DBUserManager.Instance.dbUserVO.tScore, saved.tScore);
                // Four changes were made, so four refreshes are expected, each carrying the login
                // proxy's id.
                Assert.Equal(4, refreshed.Count);
                Assert.All(refreshed, id => Assert.Equal(ProxyID.LOGIN, id));
            }
            finally
            {
                LoginProxy.Instance.RemoveRefreshEvent(listener);
            }
        }

        [Fact]
        public void ANewRoleCountsTaskOneAndAKnownRoleDoesNot()
        {
            // Role 4 is new the first time, so target task 1 rises by one. A second AddOrUpdate
            // with the same id only replaces the record and leaves the count alone.
            int before = TargetCount(1);
            var role = new DBRoleVO { id = 4, level = 1, life = 1 };
            DBRoleManager.Instance.AddOrUpdate(role);
            Assert.Equal(before + 1, TargetCount(1));
            DBRoleManager.Instance.AddOrUpdate(new DBRoleVO { id = 4, level = 2, life = 2 });
            Assert.Equal(before + 1, TargetCount(1));
            // The role save is a dictionary keyed by role id, and it holds the later level 2.
            Dictionary<int, DBRoleVO> roles = Read<Dictionary<int, DBRoleVO>>("DBRole.txt");
            Assert.Equal(2, roles[4].level);
        }

        [Fact]
        public void TargetTaskProgressKeepsTheLargerOrAdds()
        {
            // With the flag true the larger value is kept; without it the value is added. For
            // example, start 10 becomes 15 after the first call, stays 15 after the second, then
            // 15 + 3 = 18, which is start + 8.
            const int type = 18;
            int start = TargetCount(type);
            ComUtils.SetTargetTask(type, start + 5, true);
            ComUtils.SetTargetTask(type, start + 3, true);
            Assert.Equal(start + 5, TargetCount(type));
            ComUtils.SetTargetTask(type, 3);
            Assert.Equal(start + 8, TargetCount(type));
        }

        [Fact]
        public void ScoreTaskCountsOnlyItsOwnGoalsAndCompletes()
        {
            var task = ComUtils.GetScoreTask();
            Assert.NotNull(task);
            // The task's types string is split into goals: "#" separates goals and "," separates
            // each goal's type from its target value.
            int[][] goals = task.types.Split('#').Select(g => g.Split(',').Select(int.Parse).ToArray()).ToArray();
            // A goal type that is not in the task's list records nothing, so no score record
            // exists for this task id.
            ComUtils.SetScoreTask(9999, 1000);
            Assert.Null(DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Score, task.id));
            foreach (var goal in goals)
            {
                // Each goal is left one short, so the check keeps the same task current.
                ComUtils.SetScoreTask(goal[0], goal[1] - 1, true);
            }
            ComUtils.CheckSuccessScoreTask();
            Assert.Equal(task.id, ComUtils.GetScoreTask().id);
            foreach (var goal in goals)
            {
                // Every goal is now met, so the check moves to another task.
                ComUtils.SetScoreTask(goal[0], goal[1], true);
            }
            ComUtils.CheckSuccessScoreTask();
            Assert.NotEqual(task.id, ComUtils.GetScoreTask().id);
        }

        /// <summary>
        /// A missing record or empty progress counts as 0. Otherwise target progress is stored as
        /// an integer string.
        /// </summary>
        private static int TargetCount(int type)
        {
            DBTaskVO record = DBTaskManager.Instance.GetByIdDbTaskVo(TaskEnum.Target, type);
            return record == null || string.IsNullOrEmpty(record.progress) ? 0 : int.Parse(record.progress);
        }

        private static T Read<T>(string save)
        {
            // Opens a save under InProcess.DataDir and deserializes it with protobuf-net. The
            // using block closes the file before the assertions read it again.
            using (var stream = File.OpenRead(Path.Combine(InProcess.DataDir, save)))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }
    }
}
