// Stand-in for Unity's Application, Screen and device settings (UnityEngine): language and network come from the environment.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }

        // $DEVICE_LANGUAGE (a SystemLanguage name), English by default.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string value = Environment.GetEnvironmentVariable("DEVICE_LANGUAGE");
                return Enum.TryParse(value, true, out lang) ? lang : SystemLanguage.English;
            }
        }

        // $NETWORK_REACHABLE false/0/no: no network.
        public static NetworkReachability internetReachability
        {
            get
            {
                string value = (Environment.GetEnvironmentVariable("NETWORK_REACHABLE") ?? string.Empty).Trim().ToLowerInvariant();
                return value == "false" || value == "0" || value == "no"
                    ? NetworkReachability.NotReachable
                    : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        // The browser takes the screen and gives it back: the app is paused, then resumed.
        public static void OpenURL(string url)
        {
            // This only prints the URL and sends the pause and resume messages; Unity opens the
            // address in the device's browser.
            Console.Out.WriteLine("OpenURL " + url);
            EngineLoop.Broadcast("OnApplicationPause", true);
            EngineLoop.Broadcast("OnApplicationPause", false);
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 720 by 1280 here, whereas Unity reports the actual screen or window
        /// size in pixels.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public static class Caching
    {
        // No bundles are downloaded here, so there is nothing to clear.
        public static bool ClearCache()
        {
            return true;
        }
    }
}
