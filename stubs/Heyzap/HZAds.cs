// Stand-in for the Heyzap ad SDK, not the SDK: there is no ad network. Fetch makes a rewarded ad
// available; Show tells the listener "show" and then "hide", printing the game's time scale while
// the ad is up.
using System;

namespace Heyzap
{
    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            available = false;
            listener("show", "");
            Console.WriteLine("ad: rewarded ad showing, time scale " + UnityEngine.Time.timeScale);
            listener("hide", "");
        }
    }

    public class HZInterstitialAd
    {
        public static void Show() { Console.WriteLine("ad: interstitial ad shown"); }
    }
}
