using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class PreLoader : MonoBehaviour {
	public static PreLoader instance;
	public static int buildNumber = 8;

	public GoogleAnalyticsV3 googleAnalytics;
	public string bannerID;
	public string videoID;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	void Awake () {
		if (instance == null){
			instance = this;
		}
		else{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);

		if(PlayerPrefs.HasKey("InstalledGame") == false)
		{
			PlayerPrefs.SetInt("InstalledGame", 1);

			if(PlayerPrefs.HasKey("TutorialShown") == false)
			{
				//send app install GA event
				GameObject.Find("PreLoader").GetComponent<PreLoader>().googleAnalytics.LogEvent("Installation", "Game Installed", "Game Installed", 1);
			}
		}
		
		if(PlayerPrefs.HasKey("TutorialShown") == false)
		{
			PlayerPrefs.SetInt("TutorialShown", 0);
		}
		
		if(PlayerPrefs.HasKey("TutorialProgressEarned") == false)
		{
			PlayerPrefs.SetInt("TutorialProgressEarned", 0);
		}
		
		if(PlayerPrefs.HasKey("UserRank") == false)
		{
			PlayerPrefs.SetInt("UserRank", 1);
		}
		if(PlayerPrefs.GetInt("UserRank") == 0)
		{
			PlayerPrefs.SetInt("UserRank", 1);
		}
		
		if(PlayerPrefs.HasKey("UserRankProgress") == false)
		{
			PlayerPrefs.SetFloat("UserRankProgress", 0);
		}
		
	}
	
	// Use this for initialization
	void Start ()
	{
		//如果尚未看過教學
		if(!PlayerPrefs.HasKey("TutorialShown") || PlayerPrefs.GetInt("TutorialShown") == 0)
		{
			PlayerPrefs.SetInt("TutorialShown", 1);

			GameObject.Find("PreLoader").GetComponent<MainGame>().gameType = "howToPlay";
			GameObject.Find("PreLoader").GetComponent<MainGame>().initVariables();
			
			//載入遊戲主體
			if(SceneManager.GetActiveScene().name == "PreLoader") {
				SceneManager.LoadScene("MainGame"); }
		}
		else{
			if(SceneManager.GetActiveScene().name == "PreLoader") {
				SceneManager.LoadScene("MainMenu"); }
		}

		RequestBanner();
		RequestInterstitial();
	}

	public void RequestBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = "ANDROID_BANNER_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "IOS_BANNER_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		
		// Create an ad request for the test devices.
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(AdRequest.TestDeviceSimulator)       // Simulator.
				.AddTestDevice("TEST_DEVICE_ID")  // Test Device 1
				.Build();
		
		bannerView.LoadAd(request);
	}

	public void RequestInterstitial()
	{
		#if UNITY_ANDROID
		string adUnitId = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		string adUnitId = "IOS_INTERSTITIAL_AD_UNIT_ID";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder()
			.Build();
		
		interstitial.LoadAd(request);

	}

	public bool DisplayInterstitial()
	{
		bool displayed = false;
		if (interstitial.IsLoaded()) {
			
			interstitial.Show();
			displayed = true;
		}
		return displayed;
	}

	public void hideAdvertisements()
	{
		if (bannerView != null) bannerView.Hide();
	}

	public void DisplayBanner()
	{
		if (bannerView != null) bannerView.Show();
	}

	public void loadMenu(){
		SceneManager.LoadScene("MainMenu");
	}
}
