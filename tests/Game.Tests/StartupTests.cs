/*
 * Drives the game from an empty save through the consent screen, intro and main menu with Player
 * commands, checking the scene each step lands in and what it writes to PlayerPrefs or the audio
 * listener. Every test begins with Fresh, so no saved data carries over from another test, while
 * Restart keeps the same save; that is how the consent flag and the sound choice are checked
 * across two runs. The last tests build labels by hand to check translated text, and check the
 * table folder picked from DEVICE_LANGUAGE.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.TestWorld;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartupRoutesByTheConsentFlag()
        {
            Fresh();
            Boot(false);
            Assert.Equal("permission", Scene);
            // Restart keeps the save, and Boot() with no argument writes Permission = 1 before
            // loading, so this second run should pass the consent screen.
            Restart();
            Boot();
            Assert.Equal("Intro", Scene);
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Assert.Equal("Main", Scene);
        }

        [Fact]
        public void ConsentCheckboxGatesStartAndSavesTheFlag()
        {
            Fresh();
            Boot(false);
            // The box is still unchecked here, so tapping Start must leave the game on the
            // permission scene.
            Do("tap btn_Start");
            Do("wait 1");
            Assert.Equal("permission", Scene);
            // Each click flips the checkbox: on, then off (which disables Start), then on again
            // for the tap below.
            Do("click PremissionScript.OnClick_Check");
            Assert.Contains("sp_Check [sprite Access_popup_check_on]", Do("show"));
            Do("click PremissionScript.OnClick_Check");
            Assert.Contains("btn_Start [disabled]", Do("show"));
            Do("click PremissionScript.OnClick_Check");
            Do("tap btn_Start");
            Do("wait 1");
            Assert.Equal("Intro", Scene);
            // Boot(false) never wrote this key, so the 1 here can only come from the consent
            // screen itself.
            Assert.Equal(1, PlayerPrefs.GetInt("Permission"));
        }

        [Fact]
        public void SoundChoiceSurvivesARestart()
        {
            Fresh();
            // Run 0 turns sound off. Run 1 boots again on the same save and must find the button
            // sprite and the volume still off.
            for (int run = 0; run < 2; run++)
            {
                if (run > 0) Restart();
                Boot();
                Do("click IntroManager.EnterGame");
                Do("wait 1");
                if (run == 0) Do("click MainManager.soundBtnClick");
                Assert.Contains("soundBtn [sprite btn_main_sound_off]", Do("show"));
                Assert.Equal(0f, AudioListener.volume);
            }
            // One more click after the loop turns sound back on, so volume returns to 1.
            Do("click MainManager.soundBtnClick");
            Assert.Equal(1f, AudioListener.volume);
        }

        [Fact]
        public void LabelShowsItsKeysTextWrappedByStrFormat()
        {
            Fresh();
            Boot();
            GameObject go = new GameObject("label");
            // The object stays inactive until both components exist and TextKey and StrFormat are
            // set, so the translation component first runs with them in place.
            go.SetActive(false);
            UILabel label = go.AddComponent<UILabel>();
            TransLanguageNGUI t = go.AddComponent<TransLanguageNGUI>();
            t.TextKey = "COMMON_OK";
            t.StrFormat = "[{0}]";
            go.SetActive(true);
            Assert.Equal("[OK]", label.text);
            // An unknown key leaves the label's previous text alone.
            t.setText("NO_SUCH_KEY");
            Assert.Equal("[OK]", label.text);
            // With an empty StrFormat the key's text is shown bare.
            t.StrFormat = "";
            t.setText("COMMON_BACK");
            Assert.Equal("Back", label.text);
        }

        [Theory]
        [InlineData("ChineseTraditional", "CHN")]
        [InlineData("Korean", "KOR")]
        public void DeviceLanguageSelectsItsTables(string device, string tables)
        {
            Fresh();
            // Environment variables are shared by the whole process, so the finally block clears
            // this one for the tests that boot after it.
            System.Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", device);
            try
            {
                Boot();
                // For "Korean" this expects "global/data/KOR/".
                Assert.Equal("global/data/" + tables + "/", TransLanguageManager.dataPath);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", null);
            }
        }

        [Fact]
        public void UnityLabelFirstEnabledInKoreanTakesItsText()
        {
            Fresh();
            Boot();
            // The manager's language is switched before the label is activated, so the label reads
            // Korean on its first enable.
            TransLanguageManager.Instance.GlobalLanguage = TransLanguageManager.LanguageType.KOR;
            // No Korean table ships; one row stands in for it.
            TransLanguageManager.Instance.textDataTable.Add("COMMON_OK", new TransLanguage.TranslateData { key = "COMMON_OK", text = "OK" });
            GameObject go = new GameObject("label");
            go.SetActive(false);
            UnityEngine.UI.Text text = go.AddComponent<UnityEngine.UI.Text>();
            go.AddComponent<TransLanguage>().TextKey = "COMMON_OK";
            go.SetActive(true);
            Assert.Equal("OK", text.text);
            // Puts the manager back to ENG after the check.
            TransLanguageManager.Instance.GlobalLanguage = TransLanguageManager.LanguageType.ENG;
        }
    }
}
