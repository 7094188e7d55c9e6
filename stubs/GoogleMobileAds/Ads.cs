// Stand-in for the mobile ad SDK (AdMob), not the real one: no ad network here, so a banner shows
// nothing and an interstitial never finishes loading.
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public readonly string adUnitId;
		public BannerView(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd() { }
		public float GetHeightInPixels() { return 0; }
	}

	public class InterstitialAd
	{
		public readonly string adUnitId;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd() { }
		public bool IsLoaded() { return false; }
		public void Show() { }
	}
}
