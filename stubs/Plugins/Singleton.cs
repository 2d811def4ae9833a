// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton<T>: finds the live instance or makes one, kept across scenes.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType<T>();
                }
                if (mInstance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    mInstance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
                return mInstance;
            }
        }
    }
}
