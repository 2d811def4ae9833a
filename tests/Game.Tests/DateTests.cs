/*
 * Plays the date and his-room screens through TestWorld: each test enters the room at an episode
 * with 5000 gold, moves between scenes with Do clicks and waits, and checks the scene name,
 * DataTable values and the popups shown. The helpers wrap repeated click sequences: Date opens a
 * page of the date screen, Play starts a date and steps past its cover and one dialogue line, and
 * Buy confirms a purchase. The tests cover couple outfits, one-time like rewards, the special-date
 * outfit rule, invitation popups and the spin-off story lock.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class DateTests
    {
        static string Notice()
        {
            return Find<NoticePopUp>().GetComponentInChildren<UILabel>().text;
        }

        /// <summary>
        /// Gold is reset to 5000 on every call, also when fresh is false, so costs are read against
        /// 5000: 5000 − 4800 means the gift cost 200.
        /// </summary>
        static void Room(int episode = 8, bool fresh = true)
        {
            TestWorld.Room(episode, fresh);
            DT.Gold = 5000;
        }

        static DateManager Date(int page)
        {
            Do("click MyRoomManager.GoDateBtnClicked");
            Do("wait 1");
            // The extra arguments pass true and the page number to onToggleChange, selecting that
            // page.
            Do("click DateManager.onToggleChange true " + page);
            return Find<DateManager>();
        }

        static void Play(string click)
        {
            Do(click);
            Do("wait 1");
            Do("click StoryCoverManager.ScreenTouch");
            Do("wait 1");
            Do("click DialogueManager.nextDialogue");
            Do("wait 1");
        }

        static void Buy()
        {
            Do("click DateManager.BuyBtnClick");
            Do("tap okBtn");
            Do("wait 3");
        }

        [Fact]
        public void CoupleOutfitBoughtOnceIsWornByBothAndSaved()
        {
            Room();
            DateManager d = Date(2);
            Assert.Equal("Aquarium", d.places[1].text);
            // Page 2 shows Boy[2] and hides Boy[0]; the unbought outfit sits under a veil with its
            // sprite dimmed to red 0.5.
            Assert.True(d.Boy[2].gameObject.activeSelf && !d.Boy[0].gameObject.activeSelf);
            Assert.True(d.veil.activeSelf && d.button.buyBtn.activeSelf);
            Assert.Equal("300", d.cost.text);
            Assert.Equal(0.5f, d.Boy[2].GetComponentInChildren<UI2DSprite>().color.r);
            Do("click DateManager.BuyBtnClick");
            // Cancelling the buy popup must leave gold at 5000 and open no share popup.
            Do("click ItemBuyPopUp.Cancel");
            Do("wait 0.5");
            Assert.Equal(5000, DT.Gold);
            Assert.Null(Find<LookChangeSharePopUp>());
            Do("click DateManager.BuyBtnClick");
            Do("tap okBtn");
            Assert.Equal("Special date is open!", Notice());
            // 5000 − 300 leaves 4700; outfit 304001 is then worn by characters 0 and 3, and
            // NowCoupleBoy is 3.
            Assert.Equal(4700, DT.Gold);
            Assert.Equal(3, DT.NowCoupleBoy);
            Assert.True(DT.CharEquipData.containsItem(0, "304001") && DT.CharEquipData.containsItem(3, "304001"));
            Assert.False(d.veil.activeSelf);
            Assert.Equal(1f, d.Boy[2].GetComponentInChildren<UI2DSprite>().color.r);

            // Reloading with fresh false keeps saved data; DateManager.page is static, so page 2
            // is still selected.
            Room(8, false);
            d = Date(2);
            Assert.Equal(2, DateManager.page);
            Assert.True(d.button.UnEquipBtn.activeSelf);
            // UuEquipBtnClick, as spelled, takes the outfit off; after another reload NowCoupleBoy
            // is back to 0 and character 3 no longer wears it.
            Do("click DateManager.UuEquipBtnClick");
            Room(8, false);
            d = Date(2);
            Assert.True(d.button.EquipBtn.activeSelf);
            Assert.Equal(0, DT.NowCoupleBoy);
            Assert.False(DT.CharEquipData.containsItem(3, "304001"));
        }

        [Fact]
        public void NormalDateGivesLikePointsOnlyTheFirstTime()
        {
            Room();
            Date(2);
            Play("click DateManager.NmDateClick");
            // The first normal date gives 40 like points; the second leaves the total at 40 and
            // stays in the Date scene.
            Assert.Equal(40, DT.LikePoint[2]);
            Assert.Equal("Like +40!", Find<RewardLikePopUp>().message.text);
            Do("click RewardLikePopUp.EndLayer");
            Do("wait 1");
            Assert.Equal("Date", Scene);
            Play("click DateManager.NmDateClick");
            Assert.Equal("Date", Scene);
            Assert.Equal(40, DT.LikePoint[2]);
        }

        [Fact]
        public void SpecialDateIsRefusedWithoutTheOutfitWorn()
        {
            Room();
            Date(2);
            // Without the outfit worn, the special date only shows a notice; after buying it and
            // taking it off again, the click still keeps the game in the Date scene.
            Do("click DateManager.SpDateClick");
            Assert.Equal("Wear the couple outfit first.", Notice());
            Buy();
            Do("click DateManager.UuEquipBtnClick");
            Do("click DateManager.SpDateClick");
            Assert.Equal("Date", Scene);
            Do("wait 3");
            Do("click DateManager.EquipBtnClick");
            Play("click DateManager.SpDateClick");
            // Worn outfit: the special date gives 60 like points and unlocks album entry [2, 1]; a
            // replay gives no like reward but still shows the illustration popup.
            Assert.Equal(60, DT.LikePoint[2]);
            Assert.True(DT.AlbumUnLock[2, 1]);
            Assert.NotNull(Find<RewardLikePopUp>());
            // The illustration is the first child of the popup, a clone of illust_5.
            Assert.Equal("illust_5(Clone)", Find<IllustBtnPopUp>().popup.transform.GetChild(0).name);
            Do("click RewardLikePopUp.EndLayer");
            Do("click IllustBtnPopUp.EndLayer");
            Do("wait 1");
            Play("click DateManager.SpDateClick");
            Assert.Equal(60, DT.LikePoint[2]);
            Assert.Null(Find<RewardLikePopUp>());
            Assert.NotNull(Find<IllustBtnPopUp>());
        }

        [Fact]
        public void InvitationsLeadToHisDatePageOrRoom()
        {
            Room();
            // Invitation 3 names Seunghyun and its OK opens the date screen with toggle 3 on;
            // spin-off invitation 1 leads to Ahun's room and closes its popup.
            Singleton<MasterPopUpManager>.Instance.DatePopUpOpen(3);
            Assert.Equal("Seunghyun wants a date with you!", Find<DatePopUp>().mentLabel.text);
            Do("click DatePopUp.okBtnClick");
            Do("wait 1");
            Assert.Equal("Date", Scene);
            Assert.True(Find<DateManager>().toggles[3].value);
            Singleton<MasterPopUpManager>.Instance.SpinOffPopUpOpen(1);
            Do("click SpinOffPopUp.okBtnClick");
            Do("wait 1");
            Assert.Equal("HisRoom", Scene);
            Assert.Equal("Ahun's Room", Find<HisRoomManager>().roomTitle.text);
            Assert.Null(Find<SpinOffPopUp>());
        }

        [Fact]
        public void SpinOffLockOpensOnlyWithGiftAndTiming()
        {
            Room();
            Do("click MyRoomManager.GoHisRoomBtnClicked");
            // In room 0 at episode 8 with nothing bought, item 1 is not on sale and lock 0 is
            // closed, so the lock click asks for his gift.
            Do("click HisRoomPopUp.EnterBtnClick 0");
            Do("wait 1");
            HisRoomManager h = Find<HisRoomManager>();
            Assert.Equal("bg_21", h.bg.sprite2D.name);
            Assert.Equal("bgm_jhhroom", AudioController.GetCurrentMusic().audioID);
            Assert.Equal(EquipItemManager.ItemState.NotSale, h.Items[1].State);
            Assert.True(h.locks[0].activeSelf);
            Do("wait 3");
            Do("click HisRoomManager.storyLockClick locks[0]");
            Assert.Equal("Buy his gift to open this story.", Notice());

            Room(7, false);
            Do("click MyRoomManager.GoHisRoomBtnClicked");
            Do("click HisRoomPopUp.EnterBtnClick 0");
            Do("wait 1");
            Do("wait 3");
            Do("click Items[0]:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            h = Find<HisRoomManager>();
            Assert.Equal(4800, DT.Gold);
            Assert.Equal(EquipItemManager.ItemState.Equip, h.Items[0].State);
            // At episode 7 the bought gift is worn, yet lock 0 and SpinOffUnLock[0, 0] stay
            // closed, so the lock click asks to play on.
            Assert.True(h.locks[0].activeSelf && !DT.SpinOffUnLock[0, 0]);
            Do("wait 3");
            Do("click HisRoomManager.storyLockClick locks[0]");
            Assert.Equal("Play on to open this story.", Notice());
            // With the gift owned but taken off, episode 8 still opens lock 0 and reports the item
            // as UnEquipped.
            Do("click Items[0]:EquipItemManager.UnEquipBtnClicked");

            Room(8, false);
            Do("click MyRoomManager.GoHisRoomBtnClicked");
            Do("click HisRoomPopUp.EnterBtnClick 0");
            Do("wait 1");
            h = Find<HisRoomManager>();
            Assert.False(h.locks[0].activeSelf);
            Assert.Equal(EquipItemManager.ItemState.UnEquipped, h.Items[0].State);
            Assert.Equal("Story 1 is open!", Notice());
            // Opens story 1 of room 0; the Story scene must then load spinoff_1_1 from the SpinOff
            // folder.
            Do("click HisRoomManager.hisMindBtnClick 0");
            Do("wait 1");
            Do("click StoryCoverManager.ScreenTouch");
            Do("wait 1");
            Assert.Equal("Story", Scene);
            Assert.EndsWith("SpinOff/spinoff_1_1", DataTable.StoryXmlPath);
        }
    }
}
