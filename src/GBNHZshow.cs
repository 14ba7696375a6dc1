using UnityEngine;
using Heyzap;

/// <summary>
/// Shows an interstitial ad.
/// </summary>
public class GBNHZshow : MonoBehaviour
{
    public void Show()
    {
        HZInterstitialAd.Show();
    }
}
