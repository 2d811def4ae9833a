using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stack of the scenes above the first scene (whose baseManager lives for the whole run).
/// Each change raises SceneChageStart, waits sceneChageStartDelay plus the call's delay, switches
/// the scenes, hands the data to the new scene's StartWithData and raises SceneChageEnd.
/// </summary>
public class BCSceneManager : Singleton<BCSceneManager>
{
    public enum ACTION
    {
        ACTION_REPLACE,
        ACTION_PUSH,
        ACTION_POP,
        ACTION_POPFORNAME,
        ACTION_INSERT,
        ACTION_CLEAR_ADD,
        ACTION_BACKKEY
    }

    /// <summary>
    /// A scene on the stack: its name and root object.
    /// </summary>
    public class SceneInfo
    {
        public string name;
        public GameObject scene;

        public SceneInfo(string _name, GameObject _scene)
        {
            name = _name;
            scene = _scene;
        }
    }

    private const string BaseSceneName = "Base";

    /// <summary>
    /// Back key on the root scene.
    /// </summary>
    public event System.Action Exit;
    public event System.Action<string> SceneChageStart;
    public event System.Action<string> SceneChageEnd;

    /// <summary>
    /// Seconds between SceneChageStart and the switch; its handlers may set it.
    /// </summary>
    public float sceneChageStartDelay;

    private List<SceneInfo> sceneStack = new List<SceneInfo>();
    private bool isChanging;

    public void Action(ACTION action, string sceneName = null, Dictionary<string, object> param = null, float delay = 0f)
    {
        if (action == ACTION.ACTION_BACKKEY)
        {
            BackKey();
            return;
        }

        StartCoroutine(Change(action, null, sceneName, param, delay));
    }

    /// <summary>
    /// INSERT: goes to sceneName with baseSceneName below it. With sceneName null (the
    /// Action(ACTION_REPLACE, name, null) calls) it is the one-scene form.
    /// </summary>
    public void Action(ACTION action, string baseSceneName, string sceneName)
    {
        Action(action, baseSceneName, sceneName, null);
    }

    public void Action(ACTION action, string baseSceneName, string sceneName, Dictionary<string, object> param)
    {
        if (sceneName == null)
        {
            Action(action, baseSceneName, param, 0f);
            return;
        }

        StartCoroutine(Change(action, baseSceneName, sceneName, param, 0f));
    }

    /// <summary>
    /// The top scene, or the first scene when the stack is empty.
    /// </summary>
    public SceneInfo CurrentScene()
    {
        if (sceneStack.Count > 0)
        {
            return sceneStack[sceneStack.Count - 1];
        }

        GameObject root = baseManager.Instance != null ? baseManager.Instance.transform.root.gameObject : null;
        return new SceneInfo(BaseSceneName, root);
    }

    private void BackKey()
    {
        if (isChanging)
        {
            return;
        }

        // The top scene's layers close first, then the first scene's (e.g. its SNS popup).
        BCScene top = CurrentScene().scene != null ? CurrentScene().scene.GetComponent<BCScene>() : null;
        if (top != null && top.EndTopLayer())
        {
            return;
        }
        if (baseManager.Instance != null && baseManager.Instance != top && baseManager.Instance.EndTopLayer())
        {
            return;
        }

        if (sceneStack.Count > 1)
        {
            Action(ACTION.ACTION_POP);
        }
        else if (Exit != null)
        {
            Exit();
        }
    }

    private IEnumerator Change(ACTION action, string baseSceneName, string sceneName, Dictionary<string, object> param, float delay)
    {
        // One change at a time; later calls wait for the running one.
        while (isChanging)
        {
            yield return null;
        }
        isChanging = true;

        sceneChageStartDelay = 0f;
        if (SceneChageStart != null)
        {
            SceneChageStart(action == ACTION.ACTION_POP ? NameBelowTop() : sceneName);
        }

        float wait = sceneChageStartDelay + delay;
        if (wait > 0f)
        {
            yield return new WaitForSeconds(wait);
        }

        switch (action)
        {
        case ACTION.ACTION_REPLACE:
            RemoveTop();
            Load(sceneName, param);
            break;
        case ACTION.ACTION_PUSH:
            if (sceneStack.Count > 0 && CurrentScene().scene != null)
            {
                CurrentScene().scene.SetActive(false);
            }
            Load(sceneName, param);
            break;
        case ACTION.ACTION_POP:
            RemoveTop();
            ShowTop();
            break;
        case ACTION.ACTION_POPFORNAME:
            if (sceneStack.FindIndex(s => s.name == sceneName) < 0)
            {
                // Not on the stack: the stack becomes that scene alone.
                Clear();
                Load(sceneName, param);
            }
            else
            {
                while (CurrentScene().name != sceneName)
                {
                    RemoveTop();
                }
                ShowTop();
            }
            break;
        case ACTION.ACTION_INSERT:
            Insert(baseSceneName);
            Load(sceneName, param);
            break;
        case ACTION.ACTION_CLEAR_ADD:
            Clear();
            Load(sceneName, param);
            break;
        }

        isChanging = false;

        if (SceneChageEnd != null)
        {
            SceneChageEnd(CurrentScene().name);
        }
    }

    private string NameBelowTop()
    {
        return sceneStack.Count > 1 ? sceneStack[sceneStack.Count - 2].name : BaseSceneName;
    }

    // The stack becomes the base scene alone, inactive (kept if already on the stack).
    private void Insert(string baseSceneName)
    {
        int index = sceneStack.FindIndex(s => s.name == baseSceneName);
        if (index < 0)
        {
            Clear();
            Load(baseSceneName, null);
        }
        else
        {
            SceneInfo baseScene = sceneStack[index];
            sceneStack.RemoveAt(index);
            Clear();
            sceneStack.Add(baseScene);
        }

        if (CurrentScene().scene != null)
        {
            CurrentScene().scene.SetActive(false);
        }
    }

    private void Clear()
    {
        while (sceneStack.Count > 0)
        {
            RemoveTop();
        }
    }

    private void RemoveTop()
    {
        if (sceneStack.Count == 0)
        {
            return;
        }

        SceneInfo top = sceneStack[sceneStack.Count - 1];
        sceneStack.RemoveAt(sceneStack.Count - 1);
        if (top.scene != null)
        {
            top.scene.SetActive(false);
            Destroy(top.scene);
        }
    }

    // The scene shown again is built anew, so its Start runs again (MyRoomManager's and
    // HisRoomManager's Start-time checks and top bar expect it).
    private void ShowTop()
    {
        if (sceneStack.Count == 0)
        {
            return;
        }

        SceneInfo top = sceneStack[sceneStack.Count - 1];
        sceneStack.RemoveAt(sceneStack.Count - 1);
        if (top.scene != null)
        {
            Destroy(top.scene);
        }
        Load(top.name, null);
    }

    private void Load(string sceneName, Dictionary<string, object> param)
    {
        GameObject root = BuildScene(sceneName);
        sceneStack.Add(new SceneInfo(sceneName, root));

        BCScene scene = root != null ? root.GetComponent<BCScene>() : null;
        if (scene != null)
        {
            scene.StartWithData(param != null ? param : new Dictionary<string, object>());
        }
    }

    // Loads the scene additively and returns its new root (a scene of the same name may still be
    // on its way out).
    private GameObject BuildScene(string sceneName)
    {
        Scene before = SceneManager.GetSceneByName(sceneName);
        GameObject[] oldRoots = before.isLoaded ? before.GetRootGameObjects() : new GameObject[0];

        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);

        Scene after = SceneManager.GetSceneByName(sceneName);
        GameObject[] roots = after.isLoaded ? after.GetRootGameObjects() : new GameObject[0];
        for (int i = 0; i < roots.Length; ++i)
        {
            if (roots[i] != null && Array.IndexOf(oldRoots, roots[i]) < 0)
            {
                return roots[i];
            }
        }

        Debug.LogError("BCSceneManager: scene not built: " + sceneName);
        return null;
    }
}
