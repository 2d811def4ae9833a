// Stand-in for the publisher's Day7AdPlugin.AndroidInterface (Android runtime permissions): a request is granted.
using UnityEngine;

namespace Day7AdPlugin
{
    public enum PERMISSION
    {
        WRITE_EXTERNAL_STORAGE,
    }

    public static class AndroidInterface
    {
        // Granted permissions are kept in PlayerPrefs, as the phone keeps them for the app.
        public static bool checkPermission(PERMISSION permission)
        {
            return PlayerPrefs.GetInt("AndroidPermission_" + permission, 0) == 1;
        }

        // The system dialog pauses the app; the user grants and the app resumes.
        public static void requestPermission(PERMISSION permission)
        {
            Debug.Log("AndroidInterface.requestPermission " + permission + ": granted");
            PlayerPrefs.SetInt("AndroidPermission_" + permission, 1);
            EngineLoop.Broadcast("OnApplicationPause", true);
            EngineLoop.Broadcast("OnApplicationPause", false);
        }
    }
}
