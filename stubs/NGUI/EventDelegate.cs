// Stand-in for NGUI's EventDelegate: a callback, or a target's method called by reflection with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public class Parameter
    {
        public UnityEngine.Object obj;
        public Type expectedType = typeof(void);

        /// <summary>
        /// Only obj is returned here; NGUI's Parameter can also read a named field or property of
        /// obj and return that value instead.
        /// </summary>
        public object value
        {
            get { return obj; }
        }
    }

    Callback mCallback;
    MonoBehaviour mTarget;
    MethodInfo mMethod;
    Parameter[] mParameters;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        foreach (MethodInfo m in target.GetType().GetMethods(Flags))
        {
            if (m.Name == methodName)
            {
                mMethod = m;
                break;
            }
        }
        if (mMethod == null)
        {
            Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
            return;
        }
        ParameterInfo[] info = mMethod.GetParameters();
        if (info.Length > 0)
        {
            mParameters = new Parameter[info.Length];
            for (int i = 0; i < info.Length; i++)
            {
                mParameters[i] = new Parameter();
                mParameters[i].expectedType = info[i].ParameterType;
            }
        }
    }

    public Parameter[] parameters
    {
        get { return mParameters; }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || mMethod == null)
        {
            return false;
        }
        ParameterInfo[] info = mMethod.GetParameters();
        object[] args = new object[info.Length];
        for (int i = 0; i < info.Length; i++)
        {
            Type type = info[i].ParameterType;
            object v = mParameters[i] != null ? mParameters[i].value : null;
            if (v == null && type.IsValueType)
            {
                v = Activator.CreateInstance(type);
            }
            args[i] = v;
        }
        mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
        return true;
    }

    // Runs each delegate in order; the list may change while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        // No delegate is removed after it runs here, since this stub has no one-shot delegates;
        // NGUI's Execute drops one-shot entries from the list once they have run.
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
            }
            i++;
        }
    }
}
