// Stand-in for the ad network SDK (interstitial ads). There is no ad network here: no ad is ever
// loaded or shown, and a requested interstitial reports at once that it was closed.
using System;

namespace Services
{
    public class AdNetwork
    {
        private static AdNetwork mInstance = null;

        public static AdNetwork instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new AdNetwork();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Asks for an interstitial ad. Nothing loads, so the callback hears that the ad closed.
        /// </summary>
        public void RequestInterstitial(Action<string> callBack)
        {
            if (callBack != null)
            {
                callBack("AdClosed");
            }
        }

        /// <summary>
        /// Shows an ad of the given type if one is loaded. None ever is.
        /// </summary>
        public bool ShowAd(byte adType)
        {
            return false;
        }
    }
}
