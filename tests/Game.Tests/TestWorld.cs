using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh run of the game for one test: its own PlayerPrefs folder and an empty engine.
    /// </summary>
    public static class TestWorld
    {
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
            Restart();
            return dir;
        }

        /// <summary>Ends the run and starts another on the same saved data.</summary>
        public static void Restart()
        {
            EngineLoop.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>Starts the game as the Player does, from the first scene; consent already given unless asked.</summary>
        public static void Boot(bool consented = true)
        {
            if (consented)
            {
                PlayerPrefs.SetInt("Permission", 1);
            }
            Player.SceneTable.Install();
            SceneManager.LoadScene("Base");
            EngineLoop.Run(3f);
        }

        /// <summary>One Player command (show, click, tap, wait), then its frames; fails on an exception in the game.</summary>
        public static string Do(string line)
        {
            Exception before = EngineLoop.LastException;
            string answer = Player.Program.Run(line);
            EngineLoop.Run(0.2f);
            Assert.True(EngineLoop.LastException == before, line + ": " + EngineLoop.LastException);
            return answer;
        }

        public static DataTable DT
        {
            get { return Singleton<DataTable>.Instance; }
        }

        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>Boots a saved game past the prologue at that episode and enters MyRoom from Main.</summary>
        public static void Room(int episode, bool fresh = true)
        {
            if (fresh) Fresh(); else Restart();
            Boot();
            DT.IsNewGame = false;
            DT.LastName = "Kim";
            DT.UserName = "Mina";
            DT.Episode = episode;
            Do("click IntroManager.EnterGame");
            Do("wait 1");
            Do("click MainManager.StartBtnClicked");
            Do("wait 2");
        }

        /// <summary>Taps through that many story lines.</summary>
        public static void Next(int lines = 1)
        {
            for (int i = 0; i < lines; i++)
            {
                Do("click DialogueManager.nextDialogue");
                Do("wait 1");
            }
        }

        public static string Scene
        {
            get { return BCSceneManager.Instance.CurrentScene().name; }
        }
    }
}
