// Stand-in for the publisher's ads SDK and Unity Ads (YAdsController, AdScript, MyAdsManager, UnityEngine.Advertisements): shows nothing, logs what was asked.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        /// <summary>
        /// Unity Ads' Advertisement.Show plays an ad of the default placement; this stub only logs.
        /// </summary>
        public static void Show() { Debug.Log("Ads: default ad"); }
    }
}

public class YAdsController : MonoBehaviour
{
    public static void ShowFullVideo(int id, string place) { Debug.Log("Ads: full video " + id + " (" + place + ")"); }
    public static void ShowInsert(int id, string place) { Debug.Log("Ads: interstitial " + id + " (" + place + ")"); }
    public static void ShowVideo(int id, string place) { Debug.Log("Ads: video " + id + " (" + place + ")"); }
}

public static class AdScript
{
    public static void ShowBanner() { Debug.Log("Ads: show banner"); }
    public static void DestroyBanner() { Debug.Log("Ads: destroy banner"); }
}

public class MyAdsManager
{
    public static readonly MyAdsManager Instance = new MyAdsManager();
    Action<bool> callback;

    public bool IsAdsAvailable() { return true; }
    public void SetCallback(Action<bool> onResult) { callback = onResult; }

    public void ShowAds()
    {
        Debug.Log("Ads: rewarded video (watched to the end)");
        if (callback != null)
            callback(true);
    }
}
