// A stand-in of the AdMob ad service: it writes what the game asks for and shows no ads.
using UnityEngine;

public static class AdMob
{
    public static void ShowBanner() => Debug.Log("AdMob: banner shown");
    public static void HideBanner() => Debug.Log("AdMob: banner hidden");
    public static void ShowInterstitial() => Debug.Log("AdMob: interstitial asked for");
}
