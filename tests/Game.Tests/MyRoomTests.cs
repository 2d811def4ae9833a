/*
 * Checks the daily attendance and package offers, buying and equipping heroine parts, and the
 * room's links to other screens. Room boots the save against a local fake time server, so the day
 * the game sees is set by Clock. Shop and Shares help the purchase tests. The static server and
 * serverTime are shared by every test in the process, so each Room call changes the day that any
 * later request reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class MyRoomTests
    {
        // Clock
        static TcpListener server;
        static long serverTime;

        /// <summary>
        /// Sets the time the fake server returns to a fixed base plus day days, as Unix seconds.
        /// The first call starts a loopback listener on a free port. That listener answers each
        /// connection by skipping request lines up to the blank line, then sending serverTime as a
        /// one-line HTTP 200 body with an exact Content-Length.
        /// </summary>
        static void Clock(int day)
        {
            serverTime = new DateTimeOffset(2026, 6, 10 + day, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
            if (server == null)
            {
                server = new TcpListener(IPAddress.Loopback, 0);
                server.Start();
                Task.Run(() =>
                {
                    while (true)
                    {
                        using (TcpClient c = server.AcceptTcpClient())
                        {
                            NetworkStream s = c.GetStream();
                            StreamReader r = new StreamReader(s);
                            while (!string.IsNullOrEmpty(r.ReadLine())) { }
                            string body = serverTime.ToString();
                            s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n" + body));
                        }
                    }
                });
            }
        }

        // NewRun
        static MyRoomManager Room(int day, bool fresh = false, int gold = 0)
        {
            Clock(day);
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            // The game's requests during restart and boot are routed through the fake server by
            // pointing HTTP_PROXY at it. The finally block restores the old value even if booting
            // throws.
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
            // The static isPackageView flag is cleared by reflection so each boot can show package
            // offers again; a static value would otherwise carry over from the previous run in
            // this process.
            typeof(MyRoomManager).GetField("isPackageView", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            try
            {
                if (fresh) Fresh(); else Restart();
                Boot();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
            }
            DT.IsNewGame = false;
            // Extra gold is added after boot, on top of whatever boot itself paid.
            DT.Gold += gold;
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 2");
            Assert.Equal("MyRoom", Scene);
            return Find<MyRoomManager>();
        }

        static HeroineShop Shop(int page)
        {
            // Backs out of every open layer, such as the attendance or package popups, before
            // opening the shop page so the shop is on top.
            while (Find<MyRoomManager>().GetLayerCount() > 0)
            {
                Do("click baseManager.backPress");
                Do("wait 0.5");
            }
            Do("click HeroineShop.setNormalShopPage " + page);
            return Find<HeroineShop>();
        }

        /// <summary>
        /// Counts the look-share popups so a test can see one appear on buy and be removed on
        /// cancel.
        /// </summary>
        static int Shares()
        {
            return EngineLoop.AllGameObjects.Count(g => g.GetComponent<LookChangeSharePopUp>() != null);
        }

        [Fact]
        public void AttendancePaysOncePerServerDay()
        {
            Room(0, true);
            // A fresh save on day 0 gets 120 gold and the bonus popup.
            Assert.Equal(120, DT.Gold);
            Assert.Equal("Daily bonus: 120 gold!", Find<RewardGoldPopUp>().tag.text);
            Do("click MyRoomManager.GoDateBtnClicked");
            Do("wait 1");
            Do("tap backBtn");
            Do("wait 1");
            Assert.Equal("MyRoom", Scene);
            Assert.Null(Find<RewardGoldPopUp>());
            // Rebooting on the same server day pays nothing. Day 1 pays again, giving 120 + 120 =
            // 240.
            Room(0);
            Assert.Null(Find<RewardGoldPopUp>());
            Room(1);
            Assert.Equal(240, DT.Gold);
            Assert.NotNull(Find<RewardGoldPopUp>());
        }

        [Fact]
        public void PackageCheckHidesTheOfferForTheDay()
        {
            MyRoomManager room = Room(0, true);
            Assert.Equal(new[] { "pkg_1", "pkg_2" }, UnityEngine.Object.FindObjectsOfType<PackagePopUp>().Select(p => p.packageID).OrderBy(s => s));
            // Ticking the check box and then buy does not purchase: there is no package item and
            // gold stays 120. It only hides pkg_2 for the day and leaves pkg_1 open.
            Do("tap checkBox");
            Do("click PackagePopUp.buyBtnClick");
            Do("wait 1");
            Assert.False(DT.ItemBuyList.ContainsItem("500001"));
            Assert.Equal(120, DT.Gold);
            Assert.True(room.packageBtn2.activeSelf);
            Assert.Equal("pkg_1", Find<PackagePopUp>().packageID);

            Room(0);
            Assert.Equal("pkg_1", UnityEngine.Object.FindObjectsOfType<PackagePopUp>().Single().packageID);
            Room(1);
            // On the next day both offers return.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<PackagePopUp>().Length);
        }

        [Fact]
        public void BuyingAPartTakesItsPriceRaisesCharismaAndEquipsIt()
        {
            // 1000 extra plus 120 attendance gives 1120.
            Room(0, true, 1000);
            HeroineShop shop = Shop(0);
            Assert.Equal("500", shop.origPrice.text);
            Assert.Equal("Charm +20", shop.partItems[1].ItemNameLabel.text);
            int shares = Shares();
            // Pressing buy creates a share popup at once, and cancel removes it.
            Do("click partItems[1]:EquipItemManager.BuyBtnClicked");
            Assert.Equal(shares + 1, Shares());
            Do("click ItemBuyPopUp.Cancel");
            Do("wait 0.5");
            Assert.Equal(shares, Shares());
            Assert.Equal(1120, DT.Gold);

            Do("click partItems[1]:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            Do("wait 0.5");
            // The part costs 100: 1120 - 100 = 1020. It adds 20 charm, is equipped as the
            // accessory and is drawn with a w_ prefixed sprite.
            Assert.Equal(1020, DT.Gold);
            Assert.True(DT.ItemBuyList.ContainsItem("201002"));
            Assert.Equal(20, Singleton<ShopManager>.Instance.HeroineCharisma);
            Assert.Equal("201002", DT.CharEquipData[0, ShopManager.ITEMTYPE.acc]);
            Assert.Equal("w_201002", Find<HeroineCharacter>().acc.sprite2D.name);
            Assert.Equal("Charm +20", Find<NoticePopUp>().ment.GetComponentInChildren<UILabel>().text);
            Assert.Equal(EquipItemManager.ItemState.Equip, shop.partItems[1].State);
            Do("click partItems[1]:EquipItemManager.UnEquipBtnClicked");
            // Unequipping writes "0" into the accessory slot.
            Assert.Equal("0", DT.CharEquipData[0, ShopManager.ITEMTYPE.acc]);
            Do("click partItems[1]:EquipItemManager.EquipBtnClicked");

            Room(0);
            // After a reboot the equipped part is drawn again, and charm is rebuilt to 20 from
            // what was saved.
            Assert.Equal("w_201002", Find<HeroineCharacter>().acc.sprite2D.name);
            Assert.Equal(20, Singleton<ShopManager>.Instance.HeroineCharisma);
            DT.Gold = 50;
            Shop(1);
            Do("click partItems[2]:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            Do("wait 0.5");
            // With 50 gold the buy fails with a charge prompt. Its OK opens the charge popup, and
            // neither gold nor purchases change.
            Assert.Equal("Not enough gold. Charge now?", Find<OkCancelPopUp>().message.text);
            Do("tap okBtn");
            Do("wait 0.5");
            Assert.NotNull(Find<GoldChargePopUp>());
            Assert.Equal(50, DT.Gold);
            Assert.False(DT.ItemBuyList.ContainsItem("202003"));
        }

        [Fact]
        public void SetIsNotSaleOnceAPartIsOwnedElseBuysAllParts()
        {
            Room(0, true, 1000);
            HeroineShop shop = Shop(0);
            Assert.Equal(EquipItemManager.ItemState.Sale, shop.setItem.State);
            Do("click partItems[0]:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            Do("wait 0.5");
            // Owning any one part of the set takes the set off sale on that page.
            Assert.Equal(EquipItemManager.ItemState.NotSale, shop.setItem.State);

            Shop(1);
            Do("click setItem:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            Do("wait 0.5");
            // On page 1, with no parts owned, the set buys all five parts for 600, so gold is 1120
            // - 100 - 600 = 420 and charm is 20 + 150 = 170.
            Assert.Equal(1120 - 100 - 600, DT.Gold);
            Assert.Equal(20 + 150, Singleton<ShopManager>.Instance.HeroineCharisma);
            Assert.Equal(EquipItemManager.ItemState.Equip, shop.setItem.State);
            Assert.All(new[] { "202001", "202002", "202003", "202004", "202005" }, id => Assert.True(DT.CharEquipData.containsItem(0, id)));
            Do("click setItem:EquipItemManager.UnEquipBtnClicked");
            // Unequipping the set clears the top slot to "0" and leaves the set owned but
            // unequipped.
            Assert.Equal("0", DT.CharEquipData[0, ShopManager.ITEMTYPE.top]);
            Assert.Equal(EquipItemManager.ItemState.UnEquipped, shop.setItem.State);
        }

        [Fact]
        public void LikeCheckHisRoomsDateAndRecord()
        {
            Room(0, true);
            Do("click MyRoomManager.GoRecordBtnClicked");
            Do("wait 1");
            Assert.Equal("Record", Scene);
            Do("tap backBtn");
            Do("wait 1");
            Do("click MyRoomManager.GoDateBtnClicked");
            Do("wait 1");
            Assert.Equal("Date", Scene);
            Do("tap backBtn");
            Do("wait 1");

            DT.LikePoint.addPoint(0, 150);
            DT.LikePoint.addPoint(2, 40);
            Do("click MyRoomManager.LikeCheckClick");
            LikeCheckPopUp like = Find<LikeCheckPopUp>();
            // 150 points for boy 0 show as 100 and 40 for boy 2 show as 40, so the displayed
            // percent is capped at 100.
            Assert.Equal(new[] { "100", "0", "40", "0", "0" }, like.Percents.Select(p => p.text));
            Assert.Equal("Episode : 1", like.EpisodeLabel.text);
            Do("click MyRoomManager.GoHisRoomBtnClicked");
            Assert.Equal("Juho's Room", Find<HisRoomPopUp>().itemName[2].text);
            Do("click HisRoomPopUp.EnterBtnClick 2");
            Do("wait 1");
            Assert.Equal("HisRoom", Scene);
            // Entering room 2 from the popup records boy index 2 for the HisRoom scene.
            Assert.Equal(2, DataTable.hisRoomBoyIdx);
        }
    }
}
