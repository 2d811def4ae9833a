// Stand-in for Unity's MonoBehaviour: coroutines and Invoke on the game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        internal override void ResetEngineState(GameObject newOwner)
        {
            base.ResetEngineState(newOwner);
            routines = new List<Coroutine>();
            invokes = new List<KeyValuePair<float, string>>();
        }

        internal override void SendDeactivation()
        {
            base.SendDeactivation();
            if (owner == null || !owner.activeInHierarchy || IsDead) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(routine);
            if (IsDead || !owner.activeInHierarchy)
            {
                // Unity logs this case as an error; this stub logs a warning and returns a
                // Coroutine already marked done.
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                co.done = true;
                return co;
            }
            routines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo[] methods = FindMethods(GetType(), methodName);
            MethodInfo method = Array.Find(methods, m => m.GetParameters().Length == (value == null ? 0 : 1));
            if (method == null) throw new MissingMethodException(GetType().Name, methodName);
            return StartCoroutine((IEnumerator)method.Invoke(this, value == null ? null : new object[] { value }));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in routines.ToArray()) co.Stop();
            routines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        // Runs due invokes and resumable coroutines; called once a frame by EngineLoop.
        internal void Tick(bool endOfFrame)
        {
            if (IsDead) return;
            if (!endOfFrame && invokes.Count > 0)
            {
                foreach (KeyValuePair<float, string> due in invokes.FindAll(i => i.Key <= Time.time))
                {
                    invokes.Remove(due);
                    CallMessage(due.Value);
                }
            }
            foreach (Coroutine co in routines.ToArray())
            {
                if (IsDead) return;
                if (!co.done && co.CanResume(endOfFrame)) co.Advance();
            }
            routines.RemoveAll(c => c.done);
        }
    }
}
