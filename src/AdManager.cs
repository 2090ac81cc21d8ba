/*
 * Runs one banner-and-interstitial ad controller per session, kept only when no instance exists
 * yet and StartFlag.isStart is true. Initialize sets up two banner sources: the AdPlugin banner
 * and an AdMob smart banner that stays hidden until shown. ShowBanner switches between them, and
 * Update calls it again every 60 seconds while a banner is up and the AdPlugin banner has loaded.
 * The AdMob interstitial moves through admobInterLevel: LoadInitializeAd must bring it to 2 before
 * ShowInitializeAd will show it, and TermShowInitializeAd only tries on every third call.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
 
	/// <summary>
	/// TermShowInitializeAd divides its call count by this value, so only every third call tries to
	/// show an interstitial.
	/// </summary>
	private const int INTERSTITIALINTERVAL = 3;

	private const string CAULY_AD_ID = "YOUR_CAULY_APP_CODE";

	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	public static AdManager Instance = null;
	/// <summary>
	/// Set to 80 in Initialize and passed by BannerAddMarzine as the top inset of the UI.
	/// </summary>
	private float bannerYSize ;
	/// <summary>
	/// Counts TermShowInitializeAd calls. It is reset to 0 only when an interstitial is actually
	/// shown.
	/// </summary>
	private int interstitialCount = 0;

	/// <summary>
	/// Only BannerAdLoaded sets this true. It gates both the choice of the AdPlugin banner and the
	/// 60-second banner refresh.
	/// </summary>
	public bool isCaulyLoaded = false;
	
	private GoogleMobileAdBanner banner;

	/// <summary>
	/// Interstitial stage: 0 means nothing is pending, 1 means a load was requested, 2 means the ad
	/// loaded and can be shown. Opening, closing and a failed load all return it to 0.
	/// </summary>
	public int admobInterLevel = 0;
	public int nativeInterLevel = 0;
	/// <summary>
	/// Set to 5 by ShowInitializeAd and counted down in Update.
	/// </summary>
	public float interTime = 0;
	public float bannerTime = 0;
	public bool isNativeAd = false;
	/// <summary>
	/// ShowBanner compares this with caulyCount to decide which source to show next.
	/// </summary>
	private int admobCount = 0;
	private int caulyCount = 0;
	private int admobInterCount = 0;
	private int caulyNativeCount = 0;

	public enum AdType {
		None=0,
		Cauly,
		Admob,
	}

	public AdType isShowBanner = AdType.None;

	private string nativeManagerName = "adPage";
	void Awake(){
		// Destroys both a duplicate and any instance created while StartFlag.isStart is false, so
		// Instance stays null in the latter case.
		if(Instance != null || StartFlag.isStart == false){
			Destroy(this.gameObject);
		}else {
			Instance = this;
		}
	}

	void Start() {
		Initialize();
	}

	void OnDestroy() {
		AdPlugin.DestroyApp();
	}
	void Update () {
		// bannerTime only advances while a banner is shown and the AdPlugin banner has loaded.
		// After more than 60 seconds, ShowBanner resets it to 0 and picks a source again.
		if(isShowBanner != AdType.None && isCaulyLoaded){
			bannerTime += Time.deltaTime;
			if(bannerTime > 60){
				ShowBanner();
			}

		}
		// Stops at or just below zero.
		if(interTime > 0){
			interTime -= Time.deltaTime;
		}
	}

	//basic flow
	private void Initialize() {
		bannerYSize = 80f;
		AdPlugin.InitializeAdMed(gameObject.name);
		AdPlugin.SetupBanner(CAULY_AD_ID, true, true);
		isCaulyLoaded = false;

		SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstisialsOpen;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstisialsClosed;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLeftApplication += OnInterstitialLeftApplication;
		
		// ShowOnLoad is false, so the AdMob banner stays hidden until AdmobBanner calls Show.
		banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
		banner.ShowOnLoad = false;
	}

	//Intersitials event
	private void OnInterstisialsLoaded() {
		admobInterLevel = 2;
	}
	private void OnInterstisialsOpen() {
		admobInterLevel = 0;
	}

	//Called when the interstitials closes
	private void OnInterstisialsClosed() {
		admobInterLevel = 0;
	}
	private void OnInterstitialFailedLoading() {
		admobInterLevel = 0;
	}
	private void OnInterstitialLeftApplication() {
	}

	public void BannerAdLoaded(){
		isCaulyLoaded = true;
	}
	public void BannerAdFailed(){

	}

	//for test
	public void TestM(string msg){
		AdPlugin.TestMethod (msg);
	}
	/// <summary>
	/// Pushes the top edge of the UIAnchor and UIScrollAnchor rects down by bannerSize, e.g. 80
	/// sets offsetMax.y to -80. If UIAnchor is not found, the scroll anchor is left unchanged too.
	/// </summary>
	private void AddMarzine(float bannerSize){
		GameObject uiAnchor = GameObject.FindGameObjectWithTag("UIAnchor");
		if(uiAnchor == null) {
			return;
		}
		RectTransform myRect = uiAnchor.transform as RectTransform;
		myRect.offsetMax = new Vector2(myRect.offsetMax.x, -bannerSize);

		GameObject uiScrollanchor = GameObject.FindGameObjectWithTag("UIScrollAnchor");
		if(uiScrollanchor == null) {
			return;
		}
		myRect = uiScrollanchor.transform as RectTransform;
		myRect.offsetMax = new Vector2(myRect.offsetMax.x, -bannerSize);

	}

	
	//Showing banner event
	private void AdmobBanner() {

		// Hides the other source first, so only one banner shows at a time.
		AdPlugin.HideBanner();
		banner.Show();
		admobCount++;
		isShowBanner = AdType.Admob;
	}
	private void CaulyBanner() {
	
		banner.Hide();
		AdPlugin.ShowBanner();
		caulyCount++;
		isShowBanner = AdType.Cauly;
	}


	public void BannerAddMarzine(){
		AddMarzine(bannerYSize);
	}
	public void ShowBanner(){
		bannerTime = 0;
		// Until the AdPlugin banner loads, AdMob is shown every time. After that the sources
		// alternate: with counts 1 and 0 the AdPlugin banner is chosen, then with 1 and 1 AdMob is
		// chosen again.
		if(admobCount > caulyCount && isCaulyLoaded){
			CaulyBanner();
		}else {
			AdmobBanner();
		}
	}
	public void HideBanner(){
		isShowBanner = AdType.None;
		banner.Hide();
		AdPlugin.HideBanner();
	}
	
	/// <summary>
	/// Loads the initialize ad.
	/// </summary>
	public void LoadInitializeAd(){
		// Skips the call while a load is pending or already done, so repeated calls don't queue
		// more requests.
		if(admobInterLevel != 0)
			return;
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		admobInterLevel = 1;
	}
	public void TermShowInitializeAd(){
		// Pre-increment: calls 1 and 2 return early and call 3 tries to show. If the ad isn't
		// loaded yet, the count keeps rising and the next try comes at call 6.
		if(++interstitialCount % INTERSTITIALINTERVAL != 0) return;
		ShowInitializeAd();
	}
	/// <summary>
	/// Shows the initialize ad.
	/// </summary>
	public void ShowInitializeAd(){
		// Only a loaded ad is shown. The level drops to 0, so LoadInitializeAd is needed again
		// before the next show.
		if(admobInterLevel == 2)
		{
			interTime = 5f;
			admobInterCount++;
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			admobInterLevel = 0;
			interstitialCount = 0;
			GameControl.adPause = true;
		}
	}
}
