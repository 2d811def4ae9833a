/*
 * Drives the game through scripted UI commands to check how competitions pay out, how the ending
 * choice is offered and resumed, how the boy ending resets a playthrough, and that replaying from
 * the album changes nothing. Each test boots a save through the TestWorld helpers, sends click,
 * tap and wait commands with Do, advances story text with Next, and then checks the DT save data
 * and the current Scene. Contest is shared by the competition steps and expects the room to
 * already be at a competition point.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class EndingTests
    {
        /// <summary>
        /// Leads from the room through the school button and the story cover into the Competition
        /// scene. The asserts fail fast if the save was not at a competition, so a wrong setup is
        /// caught here rather than later in the test.
        /// </summary>
        static CompetitionManager Contest()
        {
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Do("wait 1");
            Do("click StoryCoverManager.ScreenTouch");
            Do("wait 1");
            Next();
            Assert.Equal("Competition", Scene);
            Assert.Equal(MyRoomManager.RoomState.Competition, DT.RoomState);
            return Find<CompetitionManager>();
        }

        [Fact]
        public void CompetitionBelowTheRivalLosesAndAboveWinsWithGold()
        {
            Room(5);
            CompetitionManager c = Contest();
            // With no charm bought, the rival shows 26% and the warning is on. This is why the go
            // button opens the rival check popup instead of starting the story.
            Assert.Equal("Charm: 26%", c.rivalCharisma.text);
            Assert.True(c.Warning.enabled);
            Do("click CompetitionManager.goStoryBtnClick");
            // Style check backs out to MyRoom without running the contest, and button 1 of the
            // room stays hidden.
            Do("click RivalCheckPopUp.StyleCheckClicked");
            Do("wait 1");
            Assert.Equal("MyRoom", Scene);
            Assert.False(Find<MyRoomManager>().myRoomBtns[1].activeSelf);
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Do("wait 1");
            // Gold is captured here so the losing path can be shown to pay nothing.
            int gold = DT.Gold;
            Do("click CompetitionManager.goStoryBtnClick");
            // Just go ignores the warning, so the failing story runs.
            Do("click RivalCheckPopUp.JustGoClicked");
            Do("wait 1");
            Assert.EndsWith("competition_1_fail", DataTable.StoryXmlPath);
            Next();
            Assert.Equal("MyRoom", Scene);
            Assert.Equal(MyRoomManager.RoomState.Normal, DT.RoomState);
            // The competition counter still advances on a loss, but gold and the like points of
            // boy 0 stay as they were.
            Assert.Equal(1, DT.Competition);
            Assert.Equal(gold, DT.Gold);
            Assert.Equal(0, DT.LikePoint[0]);

            // Episode 13 and 200 heroine charm move to the next contest. The rival now shows 44%
            // with no warning, so the go button enters the story directly.
            DT.Episode = 13;
            Singleton<ShopManager>.Instance.HeroineCharisma = 200;
            c = Contest();
            Assert.Equal("Charm: 44%", c.rivalCharisma.text);
            Assert.False(c.Warning.enabled);
            Do("click CompetitionManager.goStoryBtnClick");
            Do("wait 1");
            Next();
            // A win pays 200 gold and 20 like points to boy 2. The like popup and then the gold
            // popup must be closed before the room returns.
            Assert.Equal(gold + 200, DT.Gold);
            Assert.Equal(20, DT.LikePoint[2]);
            Do("click RewardLikePopUp.EndLayer");
            Do("click RewardGoldPopUp.EndLayer");
            Do("wait 1");
            Assert.Equal("MyRoom", Scene);
            Assert.Equal(2, DT.Competition);
            Assert.Equal(0, DT.CompResult);
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Do("wait 1");
            // After the win the next school trip plays the episode 13 story, showing the episode
            // was not rewound.
            Assert.EndsWith("Episode/episode_13", DataTable.StoryXmlPath);
        }

        [Fact]
        public void EndingButtonsFollowTheLikePointsAndTheEndingResumes()
        {
            Room(21);
            // In the ending room state, boy 1 gets 100 like points and boy 3 gets 99. This tests
            // where a boy's ending button appears.
            DT.RoomState = MyRoomManager.RoomState.Ending;
            DT.LikePoint.addPoint(1, 100);
            DT.LikePoint.addPoint(3, 99);
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Assert.Equal("The story is ending. Go on?", Find<OkCancelPopUp>().message.text);
            Do("tap okBtn");
            Do("wait 1");
            Assert.Equal(MyRoomManager.EndingState.Start, DT.EndingState);
            Assert.EndsWith("ending_choice_before", DataTable.StoryXmlPath);
            // Three story steps after the before-choice story land in the Ending scene in Select
            // state.
            Next(3);
            Assert.Equal("Ending", Scene);
            Assert.Equal(MyRoomManager.EndingState.Select, DT.EndingState);
            var btns = Find<EndingManager>().endingBtns;
            // Only buttons 1 and 5 show: boy 1 with 100 points does, boy 3 with 99 does not, and
            // button 5 shows with no points given.
            Assert.Equal(new[] { false, true, false, false, false, true }, btns.ConvertAll(b => b.gameObject.activeSelf).ToArray());

            // Relaunching with the saved Select state sends Start straight back to the Ending
            // scene.
            Restart();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 2");
            Assert.Equal("Ending", Scene);
        }

        [Fact]
        public void BoyEndingResetsThePlaythroughKeepingPurchasesAndUnlocksTheAlbum()
        {
            // Builds a save already at the ending choice: named, episode 21, 700 gold, one bought
            // item and 100 like points for boy 1.
            Fresh();
            Boot();
            DT.IsNewGame = false;
            DT.UserName = "Mina";
            DT.Episode = 21;
            DT.Gold = 700;
            DT.ItemBuyList.addItem("303001");
            DT.LikePoint.addPoint(1, 100);
            DT.EndingState = MyRoomManager.EndingState.Select;
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 2");
            Do("tap endingBtns[1]");
            Do("tap okBtn");
            Do("wait 1");
            Assert.Equal(MyRoomManager.EndingState.Result, DT.EndingState);
            Assert.Equal("Happy Ending with Ahun", Find<StoryManager>().titleLabel.text);
            Next();
            // The spin-off popup stays absent through the illustration popup and only follows the
            // propose popup.
            Assert.Null(Find<SpinOffPopUp>());
            Do("click IllustBtnPopUp.EndLayer");
            Assert.Null(Find<SpinOffPopUp>());
            Do("click ProposePopUp.OnClick");
            // The propose click resets the run: new game, empty name, episode 1, like points
            // cleared and ending state Before. Purchases and gold stay, one more item is added,
            // and album slot [1,2], IsPropose[1] and IsHasEnding are set.
            Assert.True(DT.IsNewGame && DT.UserName == "" && DT.Episode == 1 && DT.LikePoint[1] == 0);
            Assert.Equal(MyRoomManager.EndingState.Before, DT.EndingState);
            Assert.True(DT.ItemBuyList.ContainsItem("303001") && DT.ItemBuyList.ContainsItem("603002"));
            Assert.True(DT.AlbumUnLock[1, 2] && DT.IsPropose[1] && DT.IsHasEnding);
            Assert.Equal(700, DT.Gold);
            Do("click SpinOffPopUp.EndLayer");
            Do("wait 1");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void AlbumReplayLeavesThePlaythroughAsItWas()
        {
            Room(7);
            // Unlocking slots 1 and 2 of boy 0 leaves slot 0 locked. Picture 0 therefore shows its
            // lock sprite and has no open button, while picture 2 shows the real image.
            DT.AlbumUnLock[0, 1] = true;
            DT.AlbumUnLock[0, 2] = true;
            Do("click MyRoomManager.GoRecordBtnClicked");
            Do("wait 1");
            RecordManager r = Find<RecordManager>();
            Assert.Equal("Ji Hyunho", r.name.text);
            Assert.Equal("picture_p12_1_1_lock", r.pictures[0].sprite2D.name);
            Assert.Equal("picture_p12_3_1", r.pictures[2].sprite2D.name);
            Assert.True(!r.openBtns[0].enabled && r.openBtns[2].enabled);
            Do("click RecordManager.NormalDateClick");
            Assert.NotNull(Find<DateMinicutBtnPopUp>());
            Do("click DateMinicutBtnPopUp.EndLayer");
            Do("click RecordManager.SpecialDateClick");
            Do("click IllustBtnPopUp.EndLayer");
            Do("click RecordManager.HappyEndingClick");
            Do("wait 1");
            Assert.Equal("Story", Scene);
            Next();
            // Replay skips the propose popup and returns to Record. The final assert proves the
            // name, episode and new-game flag were kept.
            Assert.Null(Find<ProposePopUp>());
            Do("click IllustBtnPopUp.EndLayer");
            Do("wait 1");
            Assert.Equal("Record", Scene);
            Assert.True(!DT.IsNewGame && DT.UserName == "Mina" && DT.Episode == 7);
        }
    }
}
