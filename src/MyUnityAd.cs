/*
 * Wraps Unity Ads. Init initializes the service once, only when the platform supports it and
 * optionally in test mode, then raises OnMyUnityAdInit. The regular and rewarded videos play from
 * two fixed zones and request a pause while showing. Only the rewarded video reports back, raising
 * OnRewardVideoFinished when the viewer watched to the end.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using System;

public class MyUnityAd : MonoBehaviour {
	public  static bool Initialized;
	public static bool AutoStart;
	
	/// <summary>
	/// Set only after Initialize is called on a supported platform; isAdInitialized reads
	/// Advertisement.isInitialized instead.
	/// </summary>
	public bool isInitialized;  // Ad has been initialized 
	private String Gameid;
	private String DefaultZone;
	private String RewardZone;
	public delegate void MyUnityAdInitialized();
	public static event MyUnityAdInitialized OnMyUnityAdInit;
	
	public delegate void RewardVideoFinished();
	public static event RewardVideoFinished OnRewardVideoFinished;
	

	void Awake(){
	  // AutoStart is set true when DORVANEX is not yet awake, so ads initialize without test mode by
	  // default.
	  if(!DORVANEX.isAwake)
		AutoStart = true;
	  Initialized = true;
	}
	
  void Start () {
	isInitialized = false;
    DefaultZone = "defaultVideoAndPictureZone";
	RewardZone  = "rewardedVideoZone";
	if(AutoStart)
	  Init(false);
	MyTools.Log("MyUnityAd Initialized!");
  }
	
	/*****************************************************************/
	//    Any Unity Ad Functions Or Calls Should Be Made After Init()
	// Init(TRUE/FALSE) - TRUE == test ads
	
	
	public bool isAvailable(){
		if(Advertisement.isSupported)
			return true;
		return false;
	}
	public bool isShowing(){
	  if(Advertisement.isShowing)
	    return true;
	  return false;
	}
	public bool isAdInitialized(){
		if(Advertisement.isInitialized)
			return true;
		return false;
	}
	public void Init(bool TestAd){
		if(!Advertisement.isInitialized){
			if(Advertisement.isSupported) {
				Advertisement.allowPrecache = true;
				Gameid = "YOUR_GAME_ID";
				if(TestAd) {
					
					// The overload passes TestAd as the test-mode flag; the else branch also
					// silences the library's debug output.
					Advertisement.Initialize(Gameid,TestAd);
				}
				else{
					Advertisement.debugLevel = Advertisement.DebugLevel.NONE;
					Advertisement.Initialize(Gameid);
				}
				isInitialized = true;
				if(OnMyUnityAdInit != null)
				  OnMyUnityAdInit();
			}
			else{ 
				MyTools.Log("Doesn't support Advertisements!");
			}
		}
	}
	public void ShowRegVideo(){
		ShowOptions options = new ShowOptions();
		options.pause = true;
		// With no callback, a skipped, finished or failed regular video all look the same to
		// callers.
		options.resultCallback = null;
		Advertisement.Show(DefaultZone, options);
		
	}
	
	public bool isRegVideoReady(){
		if(Advertisement.isReady(DefaultZone))
			return true;
		return false;
	}
	
	public void ShowRewardVideo(){
		ShowOptions options = new ShowOptions();
		options.pause = true;
		options.resultCallback =  result => {
			// Skipped or failed views raise nothing, so listeners react only to
			// ShowResult.Finished.
			if (result == ShowResult.Finished && OnRewardVideoFinished != null) {
			  OnRewardVideoFinished();
			}
		};
		Advertisement.Show(RewardZone, options);
	}
	
	public bool isRewardVideoReady(){
		if(Advertisement.isReady(RewardZone))
			return true;
		return false;
	}
	
}// UnityAd Class//
