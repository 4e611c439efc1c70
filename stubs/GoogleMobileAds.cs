// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad service is reached; an ad
// counts as loaded once LoadAd was called, and showing or hiding it is logged.
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice (string deviceId)
			{
				return this;
			}

			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class BannerView
	{
		private string adUnitId;
		private bool loaded;

		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			loaded = true;
		}

		public void Show ()
		{
			UnityEngine.Debug.Log ("Ads: banner " + adUnitId + (loaded ? " shown" : " not loaded"));
		}

		public void Hide ()
		{
			UnityEngine.Debug.Log ("Ads: banner " + adUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		private string adUnitId;
		private bool loaded;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			UnityEngine.Debug.Log ("Ads: interstitial " + adUnitId + " shown");
		}
	}
}
