// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init answers at once, and no one is logged in.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete)
        {
            Debug.Log("FB.Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken
        {
            get { return null; }
        }
    }
}
