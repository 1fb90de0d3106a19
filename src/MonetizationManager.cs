/*
 * Runs the game's Google Mobile Ads banner, interstitial and rewarded video, and routes video
 * rewards to the screen that asked for them. Awake publishes the static Instance, and Start
 * subscribes this object to the shared rewarded-video singleton and builds a bottom smart banner
 * without loading it. The banner loads lazily on the first ShowBanner, tracked by the adLoaded and
 * adLoading flags. Rewarded videos are loaded on request, and the loading popup shows them
 * automatically when they arrive or retries when they fail. currentVideoCaller carries the
 * requesting screen from ShowRewardBasedVideo to the reward handler.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class MonetizationManager : MonoBehaviour {
    /// <summary>
    /// Identifies which screen asked for a rewarded video, and HandleRewardBasedVideoRewarded
    /// switches on it to decide whom to reward.
    /// </summary>
    public enum videoCaller{
        energyShop,
        energyPopup,
        pongoPet
    }
    /// <summary>
    /// Awake assigns this unconditionally, so if several managers exist, the one that woke last is
    /// the one other scripts reach.
    /// </summary>
    public static MonetizationManager Instance;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime;
    private AdRequest adRequest;
    /// <summary>
    /// Written by ShowRewardBasedVideo and read only when the reward event fires, so it names the
    /// most recent caller.
    /// </summary>
    public videoCaller currentVideoCaller;
    /// <summary>
    /// adLoaded becomes true on the first successful banner load; adLoading is true from
    /// RequestBanner until that load succeeds or fails. ShowBanner requests only when both are
    /// false.
    /// </summary>
    private bool adLoaded;
    private bool adLoading;
    private float cont;
    private void Awake(){
        Instance = this;
    }
    /// <summary>
    /// Must run before RequestRewardBasedVideo or ShowRewardBasedVideo, which dereference
    /// rewardBasedVideo without a null check.
    /// </summary>
    public void Start(){
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
        
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // The banner is only constructed here; the first ShowBanner call starts its load.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        // Called when an ad request failed to load.
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        // Called when an ad is clicked.
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
    }
    // The video ad singleton outlives this manager, so a reloaded scene's manager must not find
    // the old one's handlers still registered.
    private void OnDestroy(){
        // Covers destruction before Start ran, when no handlers were ever added.
        if(this.rewardBasedVideo == null){
            return;
        }
        this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication;
    }
    public void Update()
    {
        // Exponential smoothing that moves 10% of the way toward the latest frame time each frame:
        // at 0.020 s with a 0.030 s frame, it becomes 0.021 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest CreateAdRequest()
    {
        // Banner and interstitial loads use this request; the rewarded video uses a bare request.
        // The test-device entries make those devices receive test ads.
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Unknown)
            .SetBirthday(new System.DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }
    public void RequestBanner(){
        bannerView.LoadAd(CreateAdRequest());
        // Set after LoadAd is issued; HandleAdLoaded or HandleAdFailedToLoad clears it when the
        // result arrives.
        adLoading = true;
    }

    /// <summary>
    /// Each call builds a new InterstitialAd and subscribes the handlers on that new object. It
    /// must run before ShowInterstitial, which dereferences interstitial.
    /// </summary>
    public void RequestInterstitial(){
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        this.interstitial.LoadAd(this.CreateAdRequest());

    }
    public void ShowInterstitial(){
        // A not-ready ad is only logged; no new load is started here.
        if(interstitial.IsLoaded()){
            interstitial.Show();
        }else{
            print("Interstitial is not ready yet");
        }
    }
    public void HideBanner(){
        if(bannerView != null){
            bannerView.Hide();
        }
    }
    public void ShowBanner(){
        if(bannerView != null){
            // After a failed load both flags are false again, so the next call retries the
            // request. While a load is still pending, Show is called on the not-yet-loaded banner.
            if(!adLoaded && !adLoading){
                RequestBanner();
            }else{
                bannerView.Show();
            }
        }
    }
    public void DestroyBanner(){
        if(bannerView != null){
            // Nulling the field turns HideBanner and ShowBanner into no-ops afterwards. Only Start
            // creates a banner.
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void RequestRewardBasedVideo(){
        string adUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        // Loads into the shared singleton; the outcome arrives through
        // HandleRewardBasedVideoLoaded or HandleRewardBasedVideoFailedToLoad.
        this.rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }
    public void ShowRewardBasedVideo(videoCaller newVideoCaller){
        // The caller is stored even when the video is not ready, so a later successful view
        // rewards whichever caller asked last.
        this.currentVideoCaller = newVideoCaller;
        if (this.rewardBasedVideo.IsLoaded()) {
            this.rewardBasedVideo.Show();
        }else{
            
            cont++;
            print("Reward based video ad is not ready yet");
        }
    }

    #region Banner Listeners
    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
        adLoaded = true;
        adLoading  = false;
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
        adLoading  = false;
    }

    public void HandleAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }
    #endregion

    #region Interstitial Listeners
    public void HandleInterstitialLoaded(object sender, System.EventArgs args){
        print("HandleInterstitialLoaded event received");
    }
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args){
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }
    public void HandleInterstitialOpened(object sender, System.EventArgs args){
        print("HandleInterstitialOpened event received");
    }
    public void HandleInterstitialClosed(object sender, System.EventArgs args){
        print("HandleInterstitialClosed event received");
    }
    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args){
        print("HandleInterstitialLeftApplication event received");
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args){
        print("HandleRewardBasedVideoLoaded event received");
        // Only an active loading popup gets the video shown as soon as it loads; otherwise the
        // loaded ad waits for a later ShowRewardBasedVideo.
        if(ScreenManager.Instance.loadingVideoPopup.gameObject.activeInHierarchy){
            ScreenManager.Instance.loadingVideoPopup.ShowVideo();
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        // Each failure while the popup is active requests again, so loading repeats until it
        // succeeds or the popup is hidden.
        if(ScreenManager.Instance.loadingVideoPopup.gameObject.activeInHierarchy){
            RequestRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Type and amount are only logged; what the player gets is decided by the screen's own
        // Reward method.
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // No default case exists, so a caller value outside these three rewards nobody.
        switch(currentVideoCaller){
            case videoCaller.energyShop:
            EnergyShopScreen.Instance.Reward();
            break;
            case videoCaller.energyPopup:
            ScreenManager.Instance.energyPopupScreen.Reward();
            break;
            case videoCaller.pongoPet:
            ScreenManager.Instance.mainScreen.RewardVideo();
            break;
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion
}
