/*
 * Drives the game with scripted commands and checks both the rendered screens and the saved data
 * files after each purchase path. Most tests get a fresh game from GameProcess.PastTheGuide,
 * sometimes after editing the user or a save file first. They run their commands through Play,
 * which puts Home in front, fails on any "[Exception]" in the output and returns the printed
 * screens in order. Each test indexes those screens by the order of its "screen" commands and
 * reads element text or visibility by path. It then reads DBUser.txt, DBRole.txt and DBGoods.txt
 * back through game.Read. One test instead runs a GamePlayer in this process and turns on
 * UnityStubs.CarrierBilling.AnswerPaid, resetting it in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniGame.DataBase;
using ProtoBuf;
using Xunit;

namespace MiniGame.Tests
{
    /// <summary>Roles, upgrades, shops, VIP, gift packs, stamina and the payment (jobs 4, 8-12, 15, 28).</summary>
    public class BuyingTests
    {
        // The home screen after a later start: the daily sign-in opens by itself and is closed.
        private static readonly string[] Home = { "wait 3", "click Dialy sign/close", "wait 1" };

        /// <summary>The player's screens after the home screen and these commands.</summary>
        private static List<string> Play(GameProcess game, params string[] commands)
        {
            // Home goes first, so every command list starts on the home screen with the sign-in
            // dialog already closed.
            var all = new List<string>(Home);
            all.AddRange(commands);
            string output = game.Run(all.ToArray());
            // Any exception the game logged fails the test, even when the later assertions would
            // still pass.
            Assert.DoesNotContain("[Exception]", output);
            return GameProcess.Screens(output);
        }

        private static int Owned(GameProcess game, int goodsId)
        {
            DBGoodsVO goods;
            // A goods id missing from DBGoods.txt counts as zero owned, so tests can check items
            // the save never held.
            return game.Read<Dictionary<int, DBGoodsVO>>("DBGoods.txt").TryGetValue(goodsId, out goods) ? goods.number : 0;
        }

        [Fact]
        public void BuyingACoinPricedRoleDeductsItsPriceAndSavesIt()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // Page5 selects role 5. Its Buy button shows 3000, and after the purchase the
                // default 5000 coins drop to 2000 and the button is gone.
                var screens = Play(game, "click Page/Page5", "screen", "click Container2/Buy", "screen");
                Assert.Equal("3000", GameProcess.Text(screens[0], "Container2/Buy/Text"));
                Assert.Equal("2000", GameProcess.Text(screens[1], "Gold/Value"));
                Assert.False(GameProcess.Shows(screens[1], "Container2/Buy"));
                // The new role is saved at level 1 with life 1, and the coin deduction reaches
                // DBUser.txt, not just the screen.
                DBRoleVO role = game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt")[5];
                Assert.Equal(1, role.level);
                Assert.Equal(1, role.life);
                Assert.Equal(2000, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void EnoughFragmentsExchangeForTheRole()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // The save is edited before Play starts the game, so the game loads 10 of goods
                // 13, the count the exchange needs.
                var goods = game.Read<Dictionary<int, DBGoodsVO>>("DBGoods.txt");
                goods[13].number = 10;
                game.Write("DBGoods.txt", goods);
                var screens = Play(game, "click Container2/Up", "screen", "click Container2/Exchange", "screen");
                // All 10 fragments are spent (goods 13 goes to 0) and role 5 is saved at level 1.
                // Upgrade replaces Exchange, and coins stay at 5000, so the exchange costs no
                // coins.
                Assert.Equal("10/10", GameProcess.Text(screens[0], "suipian/Value"));
                Assert.False(GameProcess.Shows(screens[1], "Container2/Exchange"));
                Assert.True(GameProcess.Shows(screens[1], "Container2/Upgrade"));
                Assert.Equal(0, Owned(game, 13));
                Assert.Equal(1, game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt")[5].level);
                Assert.Equal(5000, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void ATooDearRoleShowsTheTipAndOpensThePack()
        {
            // With 1000 coins the 3000-coin role is refused. The tip shows at once and, a second
            // later, the gold pack offering 3000 coins for 20 diamonds appears. The role stays
            // absent and coins stay at 1000.
            using (var game = GameProcess.PastTheGuide(user => user.coins = 1000))
            {
                var screens = Play(game, "click Page/Page5", "click Container2/Buy", "screen", "wait 1", "screen");
                Assert.Equal("金币不足！", GameProcess.Text(screens[0], "HomeWindow/MessagePanel/Text"));
                Assert.Equal("用20钻石换取3000金币", GameProcess.Text(screens[1], "LBjinbi/Container/Intro"));
                Assert.False(game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt").ContainsKey(5));
                Assert.Equal(1000, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void AnUpgradeRaisesLevelAndLife()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                var screens = Play(game, "click Container2/Upgrade", "wait 1", "screen", "click UpgradeWnd/Container/Upgrade", "wait 1", "screen");
                // Role 1 (coins) at level 2: one level costs 2000 coins, all to the top 1600+2400+3200.
                Assert.Equal("2000", GameProcess.Text(screens[0], "Container/Gold/Text"));
                Assert.Equal("7200", GameProcess.Text(screens[0], "Container/Diamonde/Text"));
                Assert.True(GameProcess.Shows(screens[1], "Container/Star/Star3/star"));
                Assert.True(GameProcess.Shows(screens[1], "Container/Blood/Star3/star"));
                DBRoleVO role = game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt")[1];
                // Level 2 becomes 3, the third star and life marks appear, life follows level to
                // 3, and 5000 - 2000 leaves 3000 coins.
                Assert.Equal(3, role.level);
                Assert.Equal(3, role.life);
                Assert.Equal(3000, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void AStageShopPurchaseRaisesTheOwnedCount()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // The shield (护盾) is goods 3. Its owned count goes from 2 to 3, and its 300-coin
                // price takes 5000 to 4700, both on screen and in the saves.
                var screens = Play(game, "click BottomContainer/Goods", "wait 1", "screen", "click 护盾/Button", "screen");
                Assert.Equal("2", GameProcess.Text(screens[0], "Grid/护盾/owner"));
                Assert.Equal("3", GameProcess.Text(screens[1], "Grid/护盾/owner"));
                Assert.Equal("4700", GameProcess.Text(screens[1], "StageShopWindow/Container/Gold/Text"));
                Assert.Equal(3, Owned(game, 3));
                Assert.Equal(4700, game.Read<DBUserVO>("DBUser.txt").coins);
            }
        }

        [Fact]
        public void ADiamondShopPurchaseIsRefusedUnpaid()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                var screens = Play(game, "click Diamond/Add", "wait 1", "click DiamondItem1/Buy",
                    // The phone-message command cannot answer for the carrier.
                    "message GameMain PayComplete MG0051", "screen", "wait 0.1", "screen");
                // Loading covers the screen right after Buy. 0.1 seconds later the unpaid answer
                // removes it, shows 支付失败 and leaves the saved cash at 100.
                Assert.True(GameProcess.Shows(screens[0], "Layer5/Loading"));
                Assert.False(GameProcess.Shows(screens[1], "Layer5/Loading"));
                Assert.Equal("支付失败", GameProcess.Text(screens[1], "DiamondShopWindow/MessagePanel/Text"));
                Assert.Equal("100", GameProcess.Text(screens[1], "DiamondShopWindow/Diamond/Text"));
                Assert.Equal(100, game.Read<DBUserVO>("DBUser.txt").cash);
            }
        }

        /// <summary>
        /// The only test that starts the game in this process: the one place allowed to switch the
        /// carrier stand-in to paid answers.
        /// </summary>
        [Fact]
        public void APaidDiamondShopPurchaseCreditsTheOffer()
        {
            var output = new StringWriter();
            var player = new MiniGamePlayer.GamePlayer(output);
            player.Start();
            // The flag is static, so it is set only after Start and always reset in finally. A
            // failed assertion then cannot leave paid answers on for later tests in this process.
            UnityStubs.CarrierBilling.AnswerPaid = true;
            try
            {
                player.Execute("wait 3");
                // Opens by itself unless the shared in-process player was created moments ago.
                player.Execute("click Dialy sign/close");
                player.Execute("wait 1");
                // The live balance is read first and the check is relative to it, because the
                // shared in-process player's starting cash is not fixed.
                int cash = DBUserManager.Instance.dbUserVO.cash;
                player.Execute("click Diamond/Add");
                player.Execute("wait 1");
                player.Execute("click DiamondItem1/Buy");
                player.Execute("wait 0.1");
                player.Execute("screen");
                string screen = GameProcess.Screens(output.ToString())[0];
                // DiamondItem1 credits 60 diamonds: from 100 the label reads 160, and the Loading
                // layer is already gone after 0.1 seconds.
                Assert.Equal((cash + 60).ToString(), GameProcess.Text(screen, "DiamondShopWindow/Diamond/Text"));
                Assert.False(GameProcess.Shows(screen, "Layer5/Loading"));
                // The save file is read directly with ProtoBuf's Serializer to prove the credit
                // was written, not only displayed.
                using (var stream = File.OpenRead(Path.Combine(InProcess.DataDir, "DBUser.txt")))
                {
                    Assert.Equal(cash + 60, Serializer.Deserialize<DBUserVO>(stream).cash);
                }

                // Role 2's pack (1000 coins, 2 shields) bought from home is granted once.
                int coins = DBUserManager.Instance.dbUserVO.coins;
                int shields = DBGoodsManager.Instance.GetDBGoodsVOById(3).number;
                // With paid answers on, buying role 2 from its home page goes through the
                // XJtankuang/get pack and is answered paid.
                foreach (var command in new[] { "click DiamondShopWindow/Close", "wait 1", "click Page/Page2", "click Container2/Buy", "wait 1", "click XJtankuang/get", "wait 1" })
                {
                    player.Execute(command);
                }
                // The counts must rise by exactly 1000 and 2, so a double credit would show up as
                // 2000 coins or 4 shields.
                Assert.NotNull(DBRoleManager.Instance.GetDBRoleVOById(2));
                Assert.Equal(coins + 1000, DBUserManager.Instance.dbUserVO.coins);
                Assert.Equal(shields + 2, DBGoodsManager.Instance.GetDBGoodsVOById(3).number);
            }
            finally
            {
                UnityStubs.CarrierBilling.AnswerPaid = false;
            }
        }

        [Fact]
        public void APackBoughtWithDiamondsCreditsItsRewards()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // GGjingping is paid in diamonds: cash 100 - 60 = 40, coins 5000 + 2000 = 7000,
                // and shields (goods 3) 2 + 3 = 5. Goods 5 and 7 end at 5 and 2.
                var screens = Play(game, "click Container1/GGjingping", "wait 1", "click LBGGjinping/Container/get", "screen", "wait 1", "screen");
                Assert.Equal("金币x2000 护盾x3 磁铁x3 生命x2 ", GameProcess.Text(screens[0], "LBGGjinping/MessagePanel/Text"));
                Assert.Equal("7000", GameProcess.Text(screens[1], "Gold/Value"));
                Assert.Equal("40", GameProcess.Text(screens[1], "Diamond/Value"));
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(40, user.cash);
                Assert.Equal(7000, user.coins);
                Assert.Equal(5, Owned(game, 3));
                Assert.Equal(5, Owned(game, 5));
                Assert.Equal(2, Owned(game, 7));
            }
        }

        [Fact]
        public void TheStarterPackIsRefusedTheSecondTime()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                var screens = Play(game, "click Container1/xinshoulibao", "wait 1",
                    "click LBxinshou/Container/get", "click LBxinshou/Container/get", "screen", "wait 1", "screen");
                // The second get adds a second message text, the already-bought notice. A second
                // later the starter pack button is gone from the home screen.
                Assert.Equal(2, GameProcess.Find(screens[0], "LBxinshou/MessagePanel/Text").Count);
                Assert.Contains("已经购买过新手礼包了", screens[0]);
                Assert.False(GameProcess.Shows(screens[1], "Container1/xinshoulibao"));
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.True(user.IsBuyXinShouLiBao);
                // There is only one charge: 5000 - 500 = 4500 coins, one of goods 7, and the
                // bought flag saved.
                Assert.Equal(4500, user.coins);
                Assert.Equal(1, Owned(game, 7));
            }
        }

        [Fact]
        public void TheFreePacksAfterALevelGrantTheirItemsAndChainToTheNextPush()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // Enters stage 0 from the map, swipes left and waits 30 seconds. The two free
                // packs then open in turn, and closing the LBGGhaohua push leads back to the
                // success panel.
                var screens = Play(game, "click Gamechuangguan", "wait 1", "click map0/MapPoint0", "wait 1", "click Maptarget/Start",
                    "wait 1", "swipe left", "wait 30", "click LBfree0/Container/get", "screen", "wait 1",
                    "click LBfree1/Container/get", "screen", "wait 1", "click LBGGhaohua/Container/close", "wait 1", "screen");
                Assert.Equal("护盾x1 磁铁x1 ", GameProcess.Text(screens[0], "LBfree0/MessagePanel/Text"));
                Assert.Equal("金币x300 无敌x1 ", GameProcess.Text(screens[1], "LBfree1/MessagePanel/Text"));
                Assert.True(GameProcess.Shows(screens[2], "Layer3/Mapsuccess"));
                Assert.False(GameProcess.Shows(screens[2], "Layer3/LBGGhaohua"));
                // The level's own drop gives coins or coins and a shield, never these two.
                Assert.Equal(3, Owned(game, 5));
                Assert.Equal(2, Owned(game, 2));
            }
        }

        [Fact]
        public void VipClaimsOnceADay()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // Bought for 30 diamonds, then the first day's reward: 1000 coins, 20 diamonds, 2 shields, 2 magnets.
                var screens = Play(game, "click Container1/vip", "wait 1", "click VipWindow/Owner", "click VipWindow/Owner", "screen");
                Assert.Contains("已经领取奖励了！", screens[0]);
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                // One purchase and one claim: cash 100 - 30 + 20 = 90, coins 5000 + 1000 = 6000,
                // shields 2 + 2 = 4, and VIP level 1.
                Assert.Equal(1, user.viplevel);
                Assert.Equal(90, user.cash);
                Assert.Equal(6000, user.coins);
                Assert.Equal(4, Owned(game, 3));

                // Moving rewardTime back a day makes the next claim a new day: cash 90 + 20 = 110,
                // coins 6000 + 1000 = 7000, and rewardTime becomes today.
                user.rewardTime = DateTime.Now.AddDays(-1);
                game.Write("DBUser.txt", user);
                Play(game, "click Container1/vip", "wait 1", "click VipWindow/Owner");
                user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(110, user.cash);
                Assert.Equal(7000, user.coins);
                Assert.Equal(DateTime.Now.Date, user.rewardTime.Date);
            }
        }

        [Fact]
        public void EnergyPurchaseAddsStaminaAndCountsTheBuy()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                // The first tier is 10 diamonds for 1 stamina, so stamina 5 becomes 6 and cash 100
                // becomes 90.
                var screens = Play(game, "click tili/Add", "wait 1", "screen", "click EnergyWnd/jiesuo", "screen");
                Assert.Equal("使用10钻石增加1点体力", GameProcess.Text(screens[0], "EnergyWnd/Intro"));
                Assert.Equal("6", GameProcess.Text(screens[1], "tili/Value"));
                // Still open, the window offers the next tier.
                Assert.Equal("使用20钻石增加2点体力", GameProcess.Text(screens[1], "EnergyWnd/Intro"));
                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(90, user.cash);
                // The saved energy string is comma-separated: index 0 holds the stamina and index
                // 2 the number of buys made today.
                string[] energy = user.energy.Split(',');
                Assert.Equal("6", energy[0]);
                Assert.Equal("1", energy[2]);

                // The second buy today is the second tier.
                screens = Play(game, "click tili/Add", "wait 1", "screen");
                Assert.Equal("使用20钻石增加2点体力", GameProcess.Text(screens[0], "EnergyWnd/Intro"));
            }
        }

        [Fact]
        public void ShortOfCoinsOpensTheGoldPackShortOfDiamondsTheDiamondPackAndClosingReturnsToTheCaller()
        {
            // With 1000 coins and 5 diamonds every price below is out of reach. Each try shows the
            // tip and opens a pack, whose close button must return to the window that asked.
            using (var game = GameProcess.PastTheGuide(user => { user.coins = 1000; user.cash = 5; }))
            {
                var screens = Play(game,
                    // Role 3 costs 80 diamonds.
                    "click Page/Page3", "click Container2/Buy", "screen", "wait 1", "screen",
                    "click LBzuanshi/Container/close", "wait 1", "screen",
                    // Role 1's next level costs 2000 coins.
                    "click Container2/Up", "click Container2/Up", "click Container2/Upgrade", "wait 1", "click UpgradeWnd/Container/Upgrade", "screen", "wait 1", "screen",
                    "click LBjinbi/Container/close", "wait 1", "screen",
                    // Stamina costs 10 diamonds.
                    "click UpgradeWnd/Container/Close", "wait 1", "click tili/Add", "wait 1", "click EnergyWnd/jiesuo", "screen", "wait 1", "screen",
                    "click LBzuanshi/Container/close", "wait 1", "screen");
                Assert.Equal("钻石不足！", GameProcess.Text(screens[0], "HomeWindow/MessagePanel/Text"));
                Assert.True(GameProcess.Shows(screens[1], "Layer3/LBzuanshi"));
                // Closing the diamond pack opened from role 3 returns to the home window (screens
                // 0 to 2).
                Assert.False(GameProcess.Shows(screens[2], "Layer3/LBzuanshi"));
                Assert.True(GameProcess.Shows(screens[2], "Layer2/HomeWindow"));

                Assert.Equal("金币不足！", GameProcess.Text(screens[3], "UpgradeWnd/MessagePanel/Text"));
                Assert.True(GameProcess.Shows(screens[4], "Layer3/LBjinbi"));
                Assert.False(GameProcess.Shows(screens[5], "Layer3/LBjinbi"));
                // The gold pack opened from an upgrade closes back onto the still-open upgrade
                // window (screens 3 to 5).
                Assert.True(GameProcess.Shows(screens[5], "UpgradeWnd/Container/Upgrade"));

                Assert.Equal("钻石不足！", GameProcess.Text(screens[6], "EnergyWnd/MessagePanel/Text"));
                Assert.True(GameProcess.Shows(screens[7], "Layer3/LBzuanshi"));
                // For stamina the diamond pack replaces the energy window, and closing the pack
                // brings that window back (screens 6 to 8).
                Assert.False(GameProcess.Shows(screens[7], "Layer3/EnergyWnd"));
                Assert.True(GameProcess.Shows(screens[8], "Layer3/EnergyWnd"));

                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                // Nothing was charged: coins 1000, cash 5, stamina 5, and role 1 still at level 2.
                Assert.Equal(1000, user.coins);
                Assert.Equal(5, user.cash);
                Assert.Equal("5", user.energy.Split(',')[0]);
                Assert.Equal(2, game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt")[1].level);
            }
        }

        [Fact]
        public void APurchaseIsCheckedAndChargedInItsOwnCurrencyOnly()
        {
            using (var game = GameProcess.PastTheGuide(user => user.coins = 0))
            {
                var roles = game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt");
                // Role 3 is written into the save before start so it can be upgraded. With coins
                // set to 0, every coin price fails.
                roles[3] = new DBRoleVO { id = 3, level = 1, life = 1 };
                game.Write("DBRole.txt", roles);

                var screens = Play(game,
                    // Role 3 upgrades for diamonds (20 for level 2), with no coins at all.
                    "click Page/Page3", "click Container2/Upgrade", "wait 1", "screen", "click UpgradeWnd/Container/Upgrade",
                    "click UpgradeWnd/Container/Close", "wait 1",
                    // The starter pack costs 500 coins; the shield 300 coins, invincibility 5 diamonds.
                    "click Container1/xinshoulibao", "wait 1", "click LBxinshou/Container/get", "screen",
                    "click LBxinshou/Container/close", "wait 1",
                    "click BottomContainer/Goods", "wait 1", "click 护盾/Button", "click 无敌/Button", "screen");
                Assert.Equal("20", GameProcess.Text(screens[0], "Container/Gold/Text"));
                Assert.Equal("金币不足！", GameProcess.Text(screens[1], "LBxinshou/MessagePanel/Text"));
                Assert.Equal("金币不足！", GameProcess.Text(screens[2], "StageShopWindow/MessagePanel/Text"));
                // Cash is 100 - 20 for role 3's level - 5 for invincibility = 75, while both coin
                // purchases are refused.
                Assert.Equal("75", GameProcess.Text(screens[2], "StageShopWindow/Container/Diamond/Text"));

                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(0, user.coins);
                Assert.Equal(75, user.cash);
                Assert.False(user.IsBuyXinShouLiBao);
                Assert.Equal(2, game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt")[3].level);
                Assert.Equal(2, Owned(game, 3));
                // Goods 3 stays at 2 after the refused shield. Goods 2 rises to 2 because
                // invincibility was bought with diamonds.
                Assert.Equal(2, Owned(game, 2));
            }
        }

        [Fact]
        public void EveryRealMoneyPurchaseWaitsForTheCarrierAndGrantsNothingUnpaid()
        {
            using (var game = GameProcess.PastTheGuide())
            {
                var roles = game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt");
                // The raw bytes are kept so the final check proves the goods save did not change.
                var goods = File.ReadAllBytes(game.SavePath("DBGoods.txt"));
                var screens = Play(game,
                    // Role 2 is sold for money through its pack.
                    "click Page/Page2", "click Container2/Buy", "wait 1", "click XJtankuang/get", "screen", "wait 0.1", "screen", "wait 1",
                    "click BottomContainer/libao", "wait 1", "click LBjisu/Container/get", "screen", "wait 0.1", "screen",
                    "click LBjisu/Container/close", "wait 1",
                    "click Container1/GGhaohua", "wait 1", "click LBGGhaohua/Container/get", "screen", "wait 0.1", "screen");
                // Three purchases give two screens each: Loading right after the buy, then the
                // failure text once 0.1 seconds have passed.
                for (int i = 0; i < screens.Count; i += 2)
                {
                    Assert.True(GameProcess.Shows(screens[i], "Layer5/Loading"));
                    Assert.False(GameProcess.Shows(screens[i + 1], "Layer5/Loading"));
                    Assert.Contains("\"支付失败\"", screens[i + 1]);
                }
                // Screen 1 follows the failed role 2 payment, and the Buy button is still offered
                // there.
                Assert.True(GameProcess.Shows(screens[1], "Container2/Buy"));

                DBUserVO user = game.Read<DBUserVO>("DBUser.txt");
                Assert.Equal(5000, user.coins);
                Assert.Equal(100, user.cash);
                // The role count is unchanged, coins and cash keep their defaults, and the goods
                // save is byte-identical, so the failed payments granted nothing.
                Assert.Equal(roles.Count, game.Read<Dictionary<int, DBRoleVO>>("DBRole.txt").Count);
                Assert.Equal(goods, File.ReadAllBytes(game.SavePath("DBGoods.txt")));
            }
        }
    }
}
