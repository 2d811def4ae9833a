/*
 * Plays story episodes from MyRoom through the cover and the dialogue, checking episode progress,
 * like points, gold, bought items, album unlocks and the popups that choices and cuts open. Each
 * test sets up with Room, which boots a saved game at a chosen episode; with fresh set to false it
 * reuses the previous run's save, so the second half of a test sees what the first half stored.
 * Play then enters the story and taps lines. The unqualified Room and Next calls reach this
 * class's own versions, not TestWorld's, so lines are tapped without waiting between them.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class StoryTests
    {
        /// <summary>
        /// Reads the dialogue box label of the StoryObject that Find returns.
        /// </summary>
        static string Text
        {
            get { return Find<StoryObject>().mentBoxLabel.text; }
        }

        /// <summary>
        /// After the shared setup, sets Competition to 3 and gold to the given amount, 0 by
        /// default, so each test controls what it can afford.
        /// </summary>
        static void Room(int episode, int gold = 0, bool fresh = true)
        {
            TestWorld.Room(episode, fresh);
            DT.Competition = 3;
            DT.Gold = gold;
        }

        /// <summary>
        /// With the default of 0 lines, the test stops on the first line after the cover.
        /// </summary>
        static void Play(int lines = 0)
        {
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Do("wait 1");
            Do("click StoryCoverManager.ScreenTouch");
            Do("wait 1");
            Next(lines);
        }

        /// <summary>
        /// Clicks only, with no wait between lines; each Do still runs 0.2 s of frames.
        /// </summary>
        static void Next(int lines = 1)
        {
            for (int i = 0; i < lines; i++) Do("click DialogueManager.nextDialogue");
        }

        [Fact]
        public void EpisodeEndRaisesTheEpisodeAndReturnsToTheRoom()
        {
            Room(1);
            Do("click MyRoomManager.GoSchoolBtnClicked");
            Do("wait 1");
            Assert.Contains("StoryCover/Title/mentLabel: Episode 1", Do("show"));
            Do("click StoryCoverManager.ScreenTouch");
            Do("wait 1");
            Assert.Contains("titleLabel: Episode 1", Do("show"));
            // Episode 1 ends after two lines, and the extra wait lets the game return to MyRoom
            // with Episode raised to 2.
            Next(2);
            Do("wait 2");
            Assert.Equal("MyRoom", Scene);
            Assert.Equal(2, DT.Episode);

            // Episode 20 ends the same way but sets RoomState to Ending instead.
            Room(20);
            Play(2);
            Do("wait 2");
            Assert.Equal(MyRoomManager.RoomState.Ending, DT.RoomState);
        }

        [Fact]
        public void ChoiceAddsItsPointsToTheNextLinesBoyAndTheAnswerFollows()
        {
            Room(2);
            Play(1);
            Do("click Choice.choiceClicked 1");
            // Choice 1 adds 10 to LikePoint[1] and to no other entry; its answer line follows
            // right after.
            Assert.Equal(new[] { 0, 10, 0, 0, 0 }, new[] { DT.LikePoint[0], DT.LikePoint[1], DT.LikePoint[2], DT.LikePoint[3], DT.LikePoint[4] });
            Assert.Equal("You are kind.", Text);
            Next();
            Assert.Equal("Really? Thanks!", Text);
        }

        [Fact]
        public void AnswerSheetTakesItsPriceAndIsMarkedAtLaterChoices()
        {
            // Starts with 100 gold; the sheet's price is 30, so 70 should remain.
            Room(2, 100);
            Play(1);
            Do("click Choice.AnswerBtnClicked");
            Assert.Contains("price: 30", Do("show"));
            Do("click AnswerBuyPopUp.buyBtnClick");
            Assert.Equal(70, DT.Gold);
            Assert.True(DT.ItemBuyList.ContainsItem("403001"));
            Choice c = Find<Choice>();
            // Marks[1] shows and marks[0] does not, and the answer button hides once bought.
            Assert.True(c.marks[1].activeSelf && !c.marks[0].activeSelf && !c.AnswerBtn.activeSelf);

            // Same save, gold reset to 0, yet the mark still shows because item 403001 is already
            // owned.
            Room(2, 0, false);
            Play(1);
            Assert.True(Find<Choice>().marks[1].activeSelf);
        }

        [Fact]
        public void TooLittleGoldAsksToRechargeInstead()
        {
            // 10 gold is below the price of 30, so gold and items stay as they are and OK leads to
            // the recharge popup.
            Room(2, 10);
            Play(1);
            Do("click Choice.AnswerBtnClicked");
            Do("click AnswerBuyPopUp.buyBtnClick");
            Assert.Contains("Not enough gold", Do("show"));
            Assert.Equal(10, DT.Gold);
            Assert.False(DT.ItemBuyList.ContainsItem("403001"));
            Do("tap okBtn");
            Do("wait 1");
            Assert.NotNull(Find<GoldChargePopUp>());
        }

        [Fact]
        public void PaidDateChoiceSpendsOnceAndGivesTheLikeBonusOnce()
        {
            Room(3, 250);
            Play(1);
            Do("click Choice.choiceClicked 0");
            Do("tap okBtn");
            Do("wait 2");
            // 250 down to 150, so the date costs 100.
            Assert.Equal(150, DT.Gold);
            Assert.Equal(10, DT.LikePoint[2]);
            Assert.NotNull(Find<RewardLikePopUp>());
            Do("click RewardLikePopUp.EndLayer");
            Do("wait 1");
            Next(2);
            Assert.True(DT.AlbumUnLock[2, 0]);
            Assert.Contains("image datecut_3", Do("show"));

            // A replay on the same save asks nothing, spends nothing and adds no second bonus; the
            // next line goes straight on.
            Room(3, 250, false);
            Play(1);
            Do("click Choice.choiceClicked 0");
            Do("wait 1");
            Assert.Null(Find<OkCancelPopUp>());
            Assert.Null(Find<RewardLikePopUp>());
            Assert.Equal(250, DT.Gold);
            Assert.Equal(10, DT.LikePoint[2]);
            Next();
            Assert.Equal("Our first date!", Text);
        }

        [Fact]
        public void SkipStopsAtTheNextChoiceOrEnds()
        {
            Room(2);
            // Adding the episode file to ReadXmlList makes the skip button show.
            DT.ReadXmlList.addItem(TransLanguageManager.dataPath + "StoryScene/xml/Episode/episode_2");
            Play();
            Assert.True(Find<StoryObject>().SkipBtn.activeSelf);
            Do("click DialogueManager.SkipBtnClick");
            // In episode 2, Skip stops at the choice.
            Assert.True(Find<Choice>().gameObject.activeSelf);

            Room(1);
            // Episode 1 has no choice, so Skip runs to its end.
            DT.ReadXmlList.addItem(TransLanguageManager.dataPath + "StoryScene/xml/Episode/episode_1");
            Play();
            Do("click DialogueManager.SkipBtnClick");
            Do("wait 2");
            Assert.Equal(2, DT.Episode);
        }

        [Fact]
        public void LeftStoryResumesAtItsChoice()
        {
            Room(2);
            Play(1);
            Do("click Choice.choiceClicked 1");
            // Leaving after the choice and playing again resumes with the answer line, background
            // and music, and LikePoint[1] stays at 10 rather than being added twice.
            Do("click baseManager.backPress");
            Do("wait 2");
            Assert.Equal("MyRoom", Scene);
            Play();
            Assert.Equal("You are kind.", Text);
            Assert.Equal("bg_2", Find<StoryObject>().bg1.sprite2D.name);
            Assert.Equal("bgm_story", AudioController.GetCurrentMusic().audioID);
            Assert.Equal(10, DT.LikePoint[1]);
        }

        [Fact]
        public void StoryFadesLeaveTheCoverUpWhenTheEpisodeEnds()
        {
            Room(4);
            Play(1);
            Do("wait 2");
            Next();
            Do("wait 2");
            Next();
            // 0.3 s after the last line the scene is already MyRoom, and the fade object is still
            // shown.
            Do("wait 0.3");
            Assert.Equal("MyRoom", Scene);
            Assert.True(baseManager.fadeObj.activeSelf);
        }

        [Fact]
        public void CutPopupsAndIllustrationLetTheStoryGoOn()
        {
            string[] after = { "What are you looking at?", "Let's go again.", "Who wrote it?" };
            for (int i = 0; i < 3; i++)
            {
                // Episodes 10 to 12 each open a minicut as one layer, and closing it shows the
                // next line.
                Room(10 + i);
                Play(1);
                Assert.Equal(1, Find<StoryManager>().GetLayerCount());
                Do("click MinicutPopUp.EndLayer");
                Assert.Equal(after[i], Text);
            }

            // In episode 9 the illustration hides the dialogue panel until it is touched, and the
            // next line hides the illustration.
            Room(9);
            Play(1);
            StoryObject o = Find<StoryObject>();
            Assert.True(o.illust.gameObject.activeSelf && !o.DialoguePanel.activeSelf);
            Do("click Illust.ScreenTouch");
            Assert.True(o.DialoguePanel.activeSelf);
            Next();
            Assert.False(o.illust.gameObject.activeSelf);
        }
    }
}
