// Stand-in for the Heyzap ad SDK, not the SDK: there is no ad network. Fetch makes a rewarded ad
// available; Show tells the listener "show", the ad's result and then "hide", printing the game's
// time scale while the ad is up. The ad is watched to the end unless closeNextEarly is set.
using System;

namespace Heyzap
{
    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available;
        public static bool closeNextEarly;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }
        public static void Fetch() { available = true; }
        public static bool IsAvailable() { return available; }

        public static void Show()
        {
            available = false;
            listener("show", "");
            Console.WriteLine("ad: rewarded ad showing, time scale " + UnityEngine.Time.timeScale);
            listener(closeNextEarly ? "incentivized_result_incomplete" : "incentivized_result_complete", "");
            closeNextEarly = false;
            listener("hide", "");
        }
    }

    public class HZInterstitialAd
    {
        public static void Show() { Console.WriteLine("ad: interstitial ad shown"); }
    }
}
