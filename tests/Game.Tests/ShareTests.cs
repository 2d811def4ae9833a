/*
 * Checks the share rewards for album illustrations, date cuts and new looks, and how look-share
 * popups lay out their message and characters. Start boots a fresh save into Main with 0 gold, so
 * DT.Gold counts rewards directly. Each share is recorded in SharedIDList by its id joined with
 * the service name, which is what stops it paying twice.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class ShareTests
    {
        static MasterPopUpManager MPM
        {
            get { return Singleton<MasterPopUpManager>.Instance; }
        }

        static void Start()
        {
            Fresh();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
        }

        [Fact]
        public void IllustAndDateCutSharesPayOncePerId()
        {
            Start();
            // Unlocking two album slots of boy 1 makes his special and normal date cuts openable
            // from the Record page on toggle 1.
            DT.AlbumUnLock[1, 0] = true;
            DT.AlbumUnLock[1, 1] = true;
            Do("click MainManager.RecordBtnClicked");
            Do("wait 1");
            Do("tap toggles[1]");
            Do("click RecordManager.SpecialDateClick");
            Do("wait 1");
            Do("click SNSImageShare.twitBtnClicked");
            // Cancelling the confirmation pays nothing.
            Do("tap cancelBtn");
            Do("wait 0.5");
            Do("click SNSImageShare.twitBtnClicked");
            Do("tap okBtn");
            // Confirming pays 20 with a notice and hides the share button for that illustration.
            Assert.Equal(20, DT.Gold);
            Assert.Contains("You got 20 gold for sharing!", Do("show"));
            Assert.False(Find<IllustBtnPopUp>().sns.twitBtn.activeSelf);
            Do("click SNSImageShare.ScreenTouch");
            // A screen touch hides the share buttons. After a second's wait, another touch shows
            // them again.
            Assert.False(Find<IllustBtnPopUp>().sns.btns.activeSelf);
            Do("wait 1");
            Do("click SNSImageShare.ScreenTouch");
            Assert.True(Find<IllustBtnPopUp>().sns.btns.activeSelf);

            Do("click IllustBtnPopUp.EndLayer");
            Do("click RecordManager.SpecialDateClick");
            // Reopening the same illustration keeps its share button hidden, because it was
            // already shared.
            Assert.False(Find<IllustBtnPopUp>().sns.twitBtn.activeSelf);
            Do("click IllustBtnPopUp.EndLayer");
            Do("click RecordManager.NormalDateClick");
            Do("click SNSImageShare.twitBtnClicked");
            // The date cut's first share pays another 20 without a prompt, making 40.
            Assert.Equal(40, DT.Gold);
            Assert.True(DT.SharedIDList.ContainsItem("illust_3twitter") && DT.SharedIDList.ContainsItem("datecut_2twitter"));
        }

        [Fact]
        public void BoughtPartShowsItsLookShareAfterTheShop()
        {
            Start();
            DT.IsNewGame = false;
            // 100 gold pays for the first part, so after the 10 gold share reward the balance is
            // 100 - 100 + 10 = 10.
            DT.Gold = 100;
            Do("click MainManager.StartBtnClicked");
            Do("wait 1");
            Assert.Equal("MyRoom", Scene);
            while (Find<MyRoomManager>().GetLayerCount() > 0) Do("click baseManager.backPress");
            Do("click HeroineShop.setNormalShopPage 0");
            Do("click partItems[0]:EquipItemManager.BuyBtnClicked");
            Do("tap okBtn");
            Do("wait 3");
            // The look-share popup stays hidden while the shop is open and appears after backing
            // out.
            Assert.Null(Find<LookChangeSharePopUp>());
            Do("click baseManager.backPress");
            Do("wait 1");
            Assert.Equal("My new look: Pink Blush (Charm +20) http://share.example/app", Find<LookChangeSharePopUp>().sns.message);
            Do("click SNSImageShareScreenShot.twitBtnClicked");
            Assert.Equal(10, DT.Gold);
            Assert.True(DT.SharedIDList.ContainsItem("201001twitter"));
        }

        [Fact]
        public void LookShareMessageAndCharactersFollowTheLayout()
        {
            Start();
            // Opening a second share popup replaces nowpop, so each is captured right after it
            // opens.
            MPM.LookChangeSharePopUpOpen("602001", 2, -1);
            LookChangeSharePopUp boy = (LookChangeSharePopUp)MPM.nowpop;
            MPM.LookChangeSharePopUpOpen("302001", 0, 1);
            LookChangeSharePopUp couple = (LookChangeSharePopUp)MPM.nowpop;
            Assert.Equal("I gave him Jersey! http://share.example/app", boy.sns.message);
            // With arguments 2 and -1, one boy is placed on the left and the right side is empty.
            // With 0 and 1, the heroine is on the left and the boy on the right.
            Assert.Equal("kangahun(Clone)", boy.left.GetChild(0).name);
            Assert.Equal(0, boy.right.childCount);
            Assert.Equal("Our couple look: Couple Hoodie! http://share.example/app", couple.sns.message);
            Assert.Equal("heroine(Clone)", couple.left.GetChild(0).name);
            Assert.Equal("jihyunho(Clone)", couple.right.GetChild(0).name);
        }
    }
}
