/*
 * Runs ads with the Google Mobile Ads SDK and the StartApp wrapper. Awake creates and preloads a
 * hidden bottom banner and an interstitial and initialises StartApp. Start launches two endless
 * coroutines: one shows the banner after 30 s and again every 90 s, the other calls
 * ShowInterstitial at once and then every 180 s. ShowInterstitial switches provider on each call,
 * including calls from the reset buttons.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

namespace Framework.Util
{
    public class AdsManager : MonoBehaviour
    {
        private BannerView bvBottom;
        private InterstitialAd iaFully;
        private string admobBannerId = "ADMOB_BANNER_UNIT_ID";
        private string admobFullyId = "ADMOB_INTERSTITIAL_UNIT_ID";

        /// <summary>
        /// When true the next ShowInterstitial uses AdMob, otherwise StartApp; it flips on every
        /// call, even when the AdMob ad was not loaded and nothing was shown.
        /// </summary>
        private bool swapAds = true;

        private int SHOW_BANNER_TIME_DELAY = 30;
        private int SHOW_INTERVAL_TIME_SEQ = 180;

        void Awake()
        {
            // Banner admob
            bvBottom = new BannerView(admobBannerId, AdSize.Banner, AdPosition.Bottom);
            bvBottom.LoadAd(getAdRequest());
            bvBottom.Hide();
            
            // Fully admob
            iaFully = new InterstitialAd(admobFullyId);
            // Requests a new ad after each close so the next AdMob turn has one to show.
            iaFully.AdClosed += OnInterstitialClosed;
            iaFully.LoadAd(getAdRequest());
            
            // Fully startapp
            StartApp.StartAppWrapper.init();
            StartApp.StartAppWrapper.loadAd();
        }

        void Start()
        {
            StartCoroutine(ieShowBanner(SHOW_BANNER_TIME_DELAY));
            StartCoroutine(ieShowInterstitial(SHOW_INTERVAL_TIME_SEQ));
        }
        
        public void ShowAdmobIA()
        {
            if (iaFully.IsLoaded())
            {
                iaFully.Show();
            }
        }
        
        private void OnInterstitialClosed(object obj, System.EventArgs e)
        {
            iaFully.LoadAd(getAdRequest());
        }

        public void ShowStartappIA()
        {
            StartApp.StartAppWrapper.showAd();
            // Loads the next StartApp ad right after showing one.
            StartApp.StartAppWrapper.loadAd();
        }

        public void ShowInterstitial()
        {
            if (swapAds)
            {
                ShowAdmobIA();   
            }
            else
            {
                ShowStartappIA();
            }
            swapAds = !swapAds;
        }

        private AdRequest getAdRequest()
        {
            return new AdRequest.Builder().Build();
        }

        IEnumerator ieShowBanner(int timeDelay)
        {
            yield return new WaitForSeconds(timeDelay);

            while (true)
            {
                // Removes any StartApp bottom banner before showing the AdMob banner in the same
                // place.
                StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.BOTTOM);
                bvBottom.Show();

                yield return new WaitForSeconds(90f);
            }
        }

        IEnumerator ieShowInterstitial(int timeInterval)
        {
            while (true)
            {
                // Runs before the first wait, so an interstitial is requested as soon as the
                // coroutine starts.
                ShowInterstitial();
                yield return new WaitForSeconds(timeInterval);
            }
        }
    }
}
