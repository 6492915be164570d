// Stand-in for the Google Mobile Ads plug-in's interstitials. There is no network: an ad loads at
// once, and showing one counts in InterstitialAd.shown. Not the plug-in.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddExtra(string key, string value)
            {
                request.extras[key] = value;
                return this;
            }

            public AdRequest Build() { return request; }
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
