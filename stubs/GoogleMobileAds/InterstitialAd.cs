// Stand-in for the Google Mobile Ads plug-in's interstitials. There is no network: an ad loads at
// once, and showing one counts in InterstitialAd.shown. Not the plug-in.

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>Extras only matter to a real ad server, so they are not kept.</summary>
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        /// <summary>Host: how many interstitials have been shown.</summary>
        public static int shown;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) shown++; }
        public void Destroy() { loaded = false; }
    }
}
