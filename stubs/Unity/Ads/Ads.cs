// Stand-in for the ad network used by AdController: no ads are fetched or shown here,
// each call is logged. An ad loads when requested while the internet is reachable,
// shows at once when loaded and is then no longer loaded. Keeps no static state.
using System;
using UnityEngine;

namespace AdNetwork
{
    // An ad of the network.
    public class Ad
    {
        private readonly string _name;

        public Ad(string name)
        {
            _name = name;
        }

        public bool IsLoaded { get; private set; }

        // Loads the ad when the internet is reachable.
        public void Request()
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                IsLoaded = true;
            }

            Debug.Log("Ad network: request " + _name + (IsLoaded ? " - loaded" : " - no internet, not loaded"));
        }

        // Shows the ad when loaded; it is then no longer loaded. True when it was shown.
        public virtual bool Show()
        {
            bool shown = IsLoaded;
            IsLoaded = false;
            Debug.Log("Ad network: show " + _name + (shown ? " - shown" : " - not loaded, not shown"));
            return shown;
        }
    }

    // A full screen ad between plays.
    public class InterstitialAd : Ad
    {
        public InterstitialAd() : base("interstitial")
        {
        }
    }

    // A video ad that pays its reward when shown.
    public class RewardedVideoAd : Ad
    {
        public event Action Rewarded;

        public RewardedVideoAd() : base("rewarded video")
        {
        }

        public override bool Show()
        {
            if (!base.Show())
            {
                return false;
            }

            Debug.Log("Ad network: rewarded video - reward paid");
            Rewarded?.Invoke();
            return true;
        }
    }
}
