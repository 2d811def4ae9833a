// Host loop (not Unity's API): runs the frames Unity's player would run, on a fixed game-time step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;
        public static Exception LastException;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();

        public static IEnumerable<GameObject> AllGameObjects
        {
            get { return objects.Where(o => !o.destroyed).ToArray(); }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            destroyQueue.Add(new KeyValuePair<float, Object>(at, obj));
        }

        internal static void ReportException(Exception e)
        {
            LastException = e;
            Debug.LogError(e.ToString());
        }

        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.AllComponents.ToArray())
                {
                    if (c is Behaviour b && !b.IsDead && b.enabled && b.awoken) yield return b;
                }
            }
        }

        public static void Step()
        {
            // Each step moves the clock by exactly FrameTime, so deltaTime is a fixed game-time
            // step here, not the measured frame time that Unity's player reports.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;
            foreach (Behaviour b in LiveBehaviours().ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.CallMessage("Start");
                }
            }
            foreach (Behaviour b in LiveBehaviours().ToArray())
            {
                if (b.started && b.isActiveAndEnabled) b.CallMessage("Update");
            }
            TickAll(false);
            foreach (Behaviour b in LiveBehaviours().ToArray())
            {
                if (b.started && b.isActiveAndEnabled) b.CallMessage("LateUpdate");
            }
            TickAll(true);
            foreach (KeyValuePair<float, Object> due in destroyQueue.Where(d => d.Key <= Time.time).ToArray())
            {
                destroyQueue.Remove(due);
                Object.DestroyImmediate(due.Value);
            }
        }

        private static void TickAll(bool endOfFrame)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.AllComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && (mb.routines.Count > 0 || mb.invokes.Count > 0)) mb.Tick(endOfFrame);
                }
            }
        }

        public static void Run(float seconds)
        {
            // The half-frame slack stops float rounding from adding an extra step. With FrameTime
            // 1/30, Run(1) from time 0 ends once time reaches 1 - 1/60, which takes 30 steps.
            // Because the loop is do-while, Run(0) still takes one step.
            float end = Time.time + seconds - FrameTime * 0.5f;
            do
            {
                Step();
            }
            while (Time.time < end && !QuitRequested);
        }

        public static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.AllComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.IsDead) mb.CallMessage(message, arg);
                }
            }
        }

        // Destroys every object at once and sets the clock back (tests).
        public static void Reset()
        {
            // As when the player quits: live behaviours get OnDisable (static event handlers let go).
            foreach (Behaviour b in LiveBehaviours().ToArray()) b.CallMessage("OnDisable");
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.AllComponents) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            SceneManagement.SceneManager.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            QuitRequested = false;
            LastException = null;
        }
    }
}
