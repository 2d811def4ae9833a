/*
 * Checks the new-game flow: name entry with its alerts and confirmation, the prologue steps, and
 * that later starts skip both. Start boots a fresh or kept save and presses Start, which for a new
 * game shows the name popup.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class NewGameTests
    {
        static void Start(bool fresh = true)
        {
            if (fresh) Fresh(); else Restart();
            Boot();
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 1");
        }

        [Fact]
        public void EmptyNameIsRefusedAndAFullOneSaved()
        {
            Start();
            // An empty last name is refused with the localized NAME_ALERT_1 message, and the OK
            // popup must be dismissed before trying again.
            Do("click InsertNamePopUp.okBtnClicked \"\" \"Minsu\"");
            Assert.Contains("messageLabel: " + TransLanguageManager.Instance.getTranslateText("NAME_ALERT_1"), Do("show"));
            Do("click OkPopUpManager.OnClick");
            Do("click InsertNamePopUp.okBtnClicked \"Kim\" \"Minsu\"");
            Assert.Contains("'Kim Minsu'", Do("show"));
            Do("tap cancelBtn");
            // Cancelling the confirmation saves no name.
            Assert.Equal("", DT.LastName);
            Do("click InsertNamePopUp.okBtnClicked \"Kim\" \"Minsu\"");
            Do("tap okBtn");
            Do("wait 1");
            Assert.Equal("Prologue", Scene);
            // Confirming joins last and first name with a space, opens the prologue and removes
            // the name popup. Skipping the prologue lands in MyRoom with the new-game flag
            // cleared.
            Assert.Equal("Kim Minsu", DT.fullName);
            Assert.Null(Object.FindObjectOfType<InsertNamePopUp>());
            Do("click PrologueManager.SkipBtnClick");
            Do("wait 1");
            Assert.Equal("MyRoom", Scene);
            Assert.False(DT.IsNewGame);
        }

        [Fact]
        public void PrologueStepsEndInMyRoomAndTheNextStartGoesThere()
        {
            Fresh();
            Boot();
            // The names are saved before Start(false), which keeps this save, so the prologue runs
            // without asking for a name.
            DT.LastName = "Kim";
            DT.UserName = "Minsu";
            Start(false);
            // Each of the five steps takes two touches into a two-line story and then returns. The
            // first story greets the player by full name.
            for (int step = 1; step <= 5; step++)
            {
                Assert.Equal("Prologue", Scene);
                Do("click PrologueState.OnTouch");
                Do("wait 0.6");
                Do("click PrologueState.OnTouch");
                Do("wait 2.5");
                Assert.Equal("Story", Scene);
                Do("click DialogueManager.nextDialogue");
                if (step == 1) Assert.Contains("mentBoxLabel: Yes! I'm Kim Minsu.", Do("show"));
                Do("click DialogueManager.nextDialogue");
                Do("wait 1");
            }
            Assert.Equal("MyRoom", Scene);
            // After the prologue, Base and MyRoom are the only scenes on the stack, and IsPrologue
            // is set.
            Assert.StartsWith("scenes: Base > MyRoom" + System.Environment.NewLine, Do("show"));
            Assert.True(!DT.IsNewGame && DT.IsPrologue);

            Start(false);
            Assert.Equal("MyRoom", Scene);
            Assert.Null(Object.FindObjectOfType<InsertNamePopUp>());
        }
    }
}
