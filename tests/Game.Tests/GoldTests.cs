/*
 * Checks how gold is shown, spent, earned from videos, offers, purchases and social actions, and
 * that one-time rewards pay only once. Each test resets the save through Start, then opens the
 * charge popup from Main or works from the room, and compares DT.Gold against a value captured
 * before the action.
 */
using System;
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class GoldTests
    {
        /// <summary>
        /// Resets the static page of the charge popup before booting, because a static value
        /// carries over from the previous test. With room false the save is a new game and stops at
        /// Main; with room true it is an existing game and Start is pressed.
        /// </summary>
        static void Start(bool room = false)
        {
            Fresh();
            GoldChargePopUp.page = 0;
            Boot();
            DT.IsNewGame = !room;
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            if (room)
            {
                Do("click MainManager.StartBtnClicked");
                Do("wait 3");
            }
        }

        [Fact]
        public void GoldBarFollowsGoldAndOpensCharge()
        {
            Start(true);
            GoldBar bar = Find<GoldBar>();
            GoldManager.gainGold(1000);
            Do("wait 0.1");
            // The bar shows gold with thousands separators, following the N0 format.
            Assert.Equal(DT.Gold.ToString("N0"), bar.GoldLabel.text);
            Do("click GoldBar.chargeBtnClick");
            Assert.True(Find<GoldChargePopUp>().toggles[0].value);
            Do("click GoldChargePopUp.EndLayer");
            Do("wait 0.5");
            Assert.Null(Find<GoldChargePopUp>());

            int gold = DT.Gold;
            // Asking for one more gold than owned fails: confirming the prompt opens the charge
            // popup and the balance is untouched.
            GoldManager.loseGold(gold + 1, null);
            Do("wait 0.5");
            Do("tap okBtn");
            Do("wait 0.5");
            Assert.NotNull(Find<GoldChargePopUp>());
            Assert.Equal(gold, DT.Gold);
        }

        [Fact]
        public void VideoPaysSixtyAndStopsAtFive()
        {
            Start();
            Do("click MainManager.EventBtnClicked");
            GoldChargePopUp pop = Find<GoldChargePopUp>();
            // The event button opens the charge popup on toggle 1, the video tab, at zero of five
            // videos.
            Assert.True(pop.toggles[1].value);
            Assert.Equal("[0/5]", pop.vCountLabel.text);
            int gold = DT.Gold;
            for (int i = 0; i < 5; i++)
            {
                Do("click GoldChargePopUp.VideoCharge");
                Do("wait 5");
            }
            // Five videos at 60 gold each add 300. The fifth reaches the cap and disables the
            // button.
            Assert.Equal(gold + 300, DT.Gold);
            Assert.Equal(5, DT.VideoCount);
            Assert.Equal("[5/5]", pop.vCountLabel.text);
            Assert.False(pop.videoBtn.enabled);
        }

        [Fact]
        public void InAppButtonsGrantNothingAndAnOfferwallPaysItsOffer()
        {
            Start();
            Do("click MainManager.EventBtnClicked");
            int gold = DT.Gold;
            foreach (string b in new[] { "InAppGold1", "InAppGold2", "InAppGold3", "InAppGold4" })
            {
                Do("click GoldChargePopUp." + b);
            }
            Do("wait 2");
            // The four in-app buttons add no gold and no package item on their own; only a
            // reported purchase pays.
            Assert.Equal(gold, DT.Gold);
            Assert.False(DT.ItemBuyList.ContainsItem("500001"));

            Do("click GoldChargePopUp.FreeCharge1");
            Do("wait 3");
            Assert.Equal(gold + Day7OfferwallAds.OfferPoints, DT.Gold);
            // The notice text is fixed at +30, so it matches only while OfferPoints is 30.
            Assert.Equal("+30 Gold", Find<NoticePopUp>().ment.mentLabel.text);
        }

        [Fact]
        public void ReportedPurchasesPay()
        {
            Start(true);
            int gold = DT.Gold;
            // A reported gold package pays 500 at once and records item 500001.
            Day7InappManager.SimulatePurchaseSucceed("ilzzin_goldpackage");
            Assert.Equal(gold + 500, DT.Gold);
            Assert.True(DT.ItemBuyList.ContainsItem("500001"));

            Day7InappManager.SimulatePurchaseSucceed("ilzzinglobal_package_9999");
            Do("wait 1");
            // The second package pays 1000 after a wait, grants five items, equips the set on the
            // heroine and hides the package button.
            Assert.Equal(gold + 500 + 1000, DT.Gold);
            foreach (string id in new[] { "302001", "306001", "402001", "406001", "101016" })
            {
                Assert.True(DT.ItemBuyList.ContainsItem(id), id);
            }
            Assert.Equal("101016", DT.CharEquipData[0, ShopManager.ITEMTYPE.set]);
            Assert.False(Find<MyRoomManager>().packageBtn.activeSelf);

        }

        [Fact]
        public void SocialFollowAndSharePayOnce()
        {
            Start();
            Do("click MainManager.EventBtnClicked");
            int gold = DT.Gold;
            Do("tap Btns[2]");
            Do("tap Btns[5]");
            // Buttons 2 and 5 pay 60 each with no prompt, giving 120. Button 1 needs an OK and
            // brings the total to 180.
            Assert.Equal(gold + 120, DT.Gold);
            Assert.True(DT.IsCompleteEvent[2] && DT.IsCompleteEvent[5]);
            Do("tap Btns[1]");
            Do("tap okBtn");
            Do("wait 0.5");
            Assert.Equal(gold + 180, DT.Gold);
            Assert.True(Find<GoldChargePopUp>().Completes[1].activeSelf);

            Do("click GoldChargePopUp.EndLayer");
            Do("click MainManager.EventBtnClicked");
            // After reopening, tapping the finished button 2 makes the command runner throw, and
            // button 5 is hidden, so nothing pays twice.
            Assert.Throws<ArgumentException>(() => Player.Program.Run("tap Btns[2]"));
            Assert.False(Find<GoldChargePopUp>().Btns[5].gameObject.activeSelf);
            Assert.Equal(gold + 180, DT.Gold);
        }

        [Fact]
        public void SnsIconPaysOnceAndCloseMarksItDone()
        {
            Start(true);
            int gold = DT.Gold;
            Do("click SocialIconManager.OnSocialEvent YOUTUBE");
            // The first icon event opens a popup with a non-empty message. Clicking it pays 60,
            // and the same icon later opens nothing.
            Assert.NotEqual("", Find<SNSpopup>().mLabel_mes.text);
            Do("click SNSpopup.OnClick");
            Do("wait 1");
            Assert.Equal(gold + 60, DT.Gold);
            Do("click SocialIconManager.OnSocialEvent YOUTUBE");
            Do("wait 1");
            Assert.Null(Find<SNSpopup>());
            Assert.Equal(gold + 60, DT.Gold);

            Do("click SocialIconManager.OnSocialEvent INSTAGRAM");
            // Closing the popup without clicking still marks that icon done, but pays nothing.
            Do("click SNSpopup.OnClose");
            Do("click SocialIconManager.OnSocialEvent INSTAGRAM");
            Do("wait 1");
            Assert.Null(Find<SNSpopup>());
            Assert.Equal(gold + 60, DT.Gold);
        }

        [Fact]
        public void SpecialEventMarksShowOnNextOpen()
        {
            Start();
            Do("click MainManager.Event2BtnClicked");
            Do("click SpecialEventPopUp.faceBtnClicked");
            Do("click SpecialEventPopUp.EndLayer");
            Do("wait 0.5");
            Do("click MainManager.Event2BtnClicked");
            SpecialEventPopUp pop = Find<SpecialEventPopUp>();
            // The face button is recorded as mark 2 and shown when the popup is opened again,
            // while mark 0 stays off.
            Assert.True(pop.marks[2].activeSelf);
            Assert.False(pop.marks[0].activeSelf);
        }
    }
}
