// Stand-in for the welvabex ad SDK and its toast; no ad service is rebuilt. Every ad is filled
// and watched to the end unless a test's own call sets hasAd to false.
using System;

namespace welvabex
{
    public delegate void OpenAdResultCallback(bool isSucces);
    public delegate void OnAdCloseCallback(bool isReward);

    public static class LyAds
    {
        public static bool hasAd = true;

        public static void openAd(string id)
        {
            Console.WriteLine("[ad] " + id);
        }

        public static void openAd(string id, OpenAdResultCallback onResult, OnAdCloseCallback onClose)
        {
            Console.WriteLine("[ad] " + id + (hasAd ? " watched" : " none"));
            onResult(hasAd);
            if (hasAd)
            {
                onClose(true);
            }
        }
    }

    public static class LyGames
    {
        public static void showToast(string text)
        {
            Console.WriteLine("[toast] " + text);
        }
    }
}
