using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps a single ad controller alive across scene loads and caps how often interstitials are shown
/// through calls to displayInterstitialAd.
/// </summary>
public class adsManager : MonoBehaviour {
	public static adsManager instance;
	public float lastAdShown = 0;
	public float lastRateMinused;
	public int totalAdsShown = 0;
	public bool displayedLastCall = false;
	public int interstitalTimeInterval = 45;
	public int decreaseRate = 225;
	public int maxAds = 8;
	public float showAdsEverySeconds = 15;
	/// <summary>
	/// Static, so the AdMob setup and the timed ad loop run once per process, even when a later
	/// scene brings another copy.
	/// </summary>
	public static bool startUp = true;
	
	void Awake()
	{
		if (instance !=  null) {
			DestroyImmediate (this.gameObject);
		}
		else
		{
			DontDestroyOnLoad (this.gameObject);
			instance = this;
		}
		
		
		if (startUp) {
			AdMob.init("YOUR_ADMOB_PUBLISHER_ID", "YOUR_ADMOB_PUBLISHER_ID");
			AdMob.createBanner("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_BANNER_UNIT_ID",AdMobBanner.BANNER, AdMobLocation.BOTTOM_CENTER);
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			startUp = false;
			StartCoroutine(showAds());
		}
	}
	
	/// <summary>
	/// Every showAdsEverySeconds seconds, it requests an interstitial if none is loaded, then waits
	/// frame by frame until one is ready and shows it. This loop does not update lastAdShown or
	/// totalAdsShown.
	/// </summary>
	IEnumerator showAds() {
		while (true){
			yield return new WaitForSeconds(showAdsEverySeconds);
			if(!AdMob.isInterstitalReady()){
				AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			}
			while(!AdMob.isInterstitalReady())
				yield return null;
			AdMob.displayInterstital();
		}
	}
	
	
	public bool displayInterstitialAd ()
	{
		// The ad shows only if more than interstitalTimeInterval seconds have passed and the
		// counter is under maxAds. For example, with the last ad at 100 s and an interval of 45,
		// calls before 145 s return false.
		if (lastAdShown < Time.time - interstitalTimeInterval && totalAdsShown < maxAds) {
			if (AdMob.isInterstitalReady ()) {
				AdMob.displayInterstital ();
				lastAdShown = Time.time;
				totalAdsShown ++;
				displayedLastCall = true;
				return true;
			} 
		}
		if(!AdMob.isInterstitalReady()){
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		}
		// At most once per decreaseRate seconds, a call lowers the counter by one, never below
		// zero, so the cap frees up over time.
		if (lastRateMinused < Time.time - decreaseRate) {
			lastRateMinused = Time.time;
			if (totalAdsShown > 0)
				totalAdsShown --;
		}
		if(displayedLastCall){
			displayedLastCall = false;
			AdMob.requestInterstital("YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		}
		return false;
	}
	
	/// <summary>
	/// Reads three integers, each ending in ']', in this order: interval, decrease rate, max ads.
	/// Each i++ steps past a ']'.
	/// </summary>
	private IEnumerator getOnlineSettings() {
		WWW w = new WWW("https://settings.example/adTiming.txt");
		yield return w;
		string tempString = w.text;
		
		string lString = string.Empty;
		int i = 0;
		//get time for interstital time Interval
		while(tempString[i] !=']'){
			lString += tempString[i];
			i++;
		}
		interstitalTimeInterval = int.Parse(lString);
		i++;
		lString = string.Empty;
		
		//fetch decreaseRate
		while(tempString[i] !=']'){
			lString += tempString[i];
			i++;
		}
		decreaseRate = int.Parse(lString);
		i++;
		lString = string.Empty;
		
		
		//fetch maxAds value
		while(tempString[i] !=']'){
			lString += tempString[i];
			i++;
		}
		maxAds = int.Parse(lString);
		
		
	}
}
