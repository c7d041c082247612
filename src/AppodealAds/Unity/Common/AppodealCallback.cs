/*
 * Declares callback contracts for ad events, with one interface per ad format (banner,
 * interstitial, non-skippable video, rewarded video) plus one for permission responses. An
 * implementer receives load, load-failure, show, click, finish and close notifications as plain
 * method calls, and only a few of them carry data.
 */
namespace AppodealAds.Unity.Common {

    public interface IBannerAdListener {

        void onBannerLoaded (bool isPrecache);
        void onBannerFailedToLoad ();
        void onBannerShown ();
        void onBannerClicked ();

    }

    public interface IInterstitialAdListener {
        void onInterstitialLoaded (bool isPrecache);
        void onInterstitialFailedToLoad ();
        void onInterstitialShown ();
        void onInterstitialClosed ();
        void onInterstitialClicked ();
    }

    public interface INonSkippableVideoAdListener {
        void onNonSkippableVideoLoaded ();
        void onNonSkippableVideoFailedToLoad ();
        void onNonSkippableVideoShown ();
        void onNonSkippableVideoFinished ();
        void onNonSkippableVideoClosed (bool finished);
    }

    public interface IRewardedVideoAdListener {
        void onRewardedVideoLoaded ();
        void onRewardedVideoFailedToLoad ();
        void onRewardedVideoShown ();
        /// <summary>
        /// This is the only ad callback here that carries an amount and a name, alongside the
        /// finish event itself.
        /// </summary>
        void onRewardedVideoFinished (int amount, string name);
        void onRewardedVideoClosed (bool finished);
    }

    public interface IPermissionGrantedListener {
        void writeExternalStorageResponse (int result);
        void accessCoarseLocationResponse (int result);
    }
}
