/*
 * Checks BCSceneManager's scene stack actions and how the back key closes layers before scenes.
 * Start swaps the scene builder for one that makes a bare object with a BCScene, so no scene
 * content is needed. Go runs one action, steps the engine loop so the transition completes, and
 * returns the current scene name.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SceneStackTests
    {
        private static BCSceneManager Start()
        {
            TestWorld.Fresh();
            // Replaces the scene factory after Fresh so every scene name builds an empty root
            // carrying only BCScene.
            HostTable.BuildScene = name =>
            {
                GameObject root = new GameObject(name);
                root.AddComponent<BCScene>();
                return root;
            };
            return BCSceneManager.Instance;
        }

        private static string Go(BCSceneManager.ACTION action, string scene, string second = null)
        {
            if (second == null) BCSceneManager.Instance.Action(action, scene);
            else BCSceneManager.Instance.Action(action, scene, second);
            // Running the loop for 0.1 seconds lets the queued action finish before the current
            // scene is read.
            EngineLoop.Run(0.1f);
            return BCSceneManager.Instance.CurrentScene().name;
        }

        [Fact]
        public void PushPopInsertAndPopForName()
        {
            BCSceneManager manager = Start();
            Go(BCSceneManager.ACTION.ACTION_REPLACE, "Main");
            GameObject main = manager.CurrentScene().scene;
            Assert.Equal("MyRoom", Go(BCSceneManager.ACTION.ACTION_PUSH, "MyRoom"));
            // Push keeps Main on the stack but deactivated, and Pop turns it back on.
            Assert.False(main.activeSelf);
            Assert.Equal("Main", Go(BCSceneManager.ACTION.ACTION_POP, null));
            Assert.True(manager.CurrentScene().scene.activeInHierarchy);
            main = manager.CurrentScene().scene;

            Assert.Equal("Story", Go(BCSceneManager.ACTION.ACTION_INSERT, "MyRoom", "Story"));
            // Insert replaces Main with MyRoom below a new Story on top. The old Main object is
            // destroyed, which Unity's == null reports as true.
            Assert.True(main == null);
            Go(BCSceneManager.ACTION.ACTION_PUSH, "StoryCover");
            // Pop for name unwinds StoryCover and Story back to MyRoom and activates it.
            Assert.Equal("MyRoom", Go(BCSceneManager.ACTION.ACTION_POPFORNAME, "MyRoom"));
            Assert.True(manager.CurrentScene().scene.activeSelf);
        }

        [Fact]
        public void BackKeyClosesTheOpenLayerBeforeTheScene()
        {
            BCSceneManager manager = Start();
            bool exited = false;
            manager.Exit += () => exited = true;
            Go(BCSceneManager.ACTION.ACTION_REPLACE, "Main");
            Go(BCSceneManager.ACTION.ACTION_PUSH, "Record");
            BCScene record = manager.CurrentScene().scene.GetComponent<BCScene>();
            BCLayer open = new GameObject("popup").AddComponent<BCLayer>();
            BCLayer waiting = new GameObject("waiting").AddComponent<BCLayer>();
            record.AddLayer(open);
            record.AddWaitLayer(waiting);
            // The waiting layer is not counted while another layer is open.
            Assert.Equal(1, record.GetLayerCount());

            Assert.Equal("Record", Go(BCSceneManager.ACTION.ACTION_BACKKEY, null));
            // The first back closes the open layer, and the waiting layer takes its place.
            Assert.Equal(1, record.GetLayerCount());
            Assert.True(record.ContainsLayer(waiting));
            Assert.False(record.ContainsLayer(open));

            Go(BCSceneManager.ACTION.ACTION_BACKKEY, null);
            // The second back closes the waiting layer and the third pops Record. Exit fires only
            // on the fourth back, at the root scene.
            Assert.Equal("Main", Go(BCSceneManager.ACTION.ACTION_BACKKEY, null));
            Assert.False(exited);
            Go(BCSceneManager.ACTION.ACTION_BACKKEY, null);
            Assert.True(exited);
        }
    }
}
