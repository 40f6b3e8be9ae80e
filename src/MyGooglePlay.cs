/*
 * Signs the player in to Google Play Games, syncs the leaderboard score with MyPlayerData, and
 * forwards achievement and score reports. Init activates the platform once and starts
 * authentication. ProcessAuthentication records the result and loads the leaderboard, and on every
 * callback it ends by setting AuthenticationDone and raising OnGPAuthComplete. DidLeaderBoardLoad
 * then raises the local best score when the server holds a higher one. SignOut clears the
 * leaderboard and the init flag, so a later Init activates the platform again.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MyGooglePlay : MonoBehaviour {
	
	public delegate void GPAuthenticated();
	public static event GPAuthenticated OnGPAuthenticated;
	
	public delegate void GPAuthProcessComplete();
	public static event GPAuthProcessComplete OnGPAuthComplete;
  
  	/// <summary>
  	/// Initialized is static and set in Awake, so it only shows that some instance has woken;
  	/// isInitialized tracks whether this instance has activated the platform.
  	/// </summary>
  	public static bool Initialized;
  	public static bool AutoStart;
  	public bool isInitialized;
	private ILeaderboard MyLB;
	public string LBName;
	public Texture2D ProfilePic;
	public string UserName;
	public bool Authenticated;
	public bool AuthenticationDone;
  
	/// <summary>
	/// AutoStart stays false unless DORVANEX was already awake, so sign-in then waits for an explicit
	/// Init call.
	/// </summary>
	private void Awake(){
	  if(!DORVANEX.isAwake)
		AutoStart = false;
	  Initialized = true;
	}
  
	private void Start(){
	  Authenticated = false;
	  AuthenticationDone = false;
	  isInitialized = false;
	  // Set before the automatic Init below, because the authentication callback reads LBName to
	  // report and load scores.
	  LBName = "LEADERBOARD_ID_BEST_SCORE";
	  if(AutoStart)
		Init();
	  MyTools.Log("MyGooglePlay Class Initialized!");

	}
  
  	public void Init(){
	  if(!isInitialized)
	  {
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
		isInitialized = true;
		AuthenticateUser();
	  }
	  else
		AuthenticateUser();
	
	}// Init//
	
	private void AuthenticateUser(){
	  // When the user is already signed in, no callback runs, so AuthenticationDone and
	  // OnGPAuthComplete keep their earlier state.
	  if(!Social.localUser.authenticated){
		  MyTools.Log ("Starting user authentication!");
		  AuthenticationDone = false;
		  Social.localUser.Authenticate(ProcessAuthentication);
	  }
	  else{
		MyTools.Log("User Authenticated already!");  
	  }
	}// Authenticate User // 
  
	private void ProcessAuthentication(bool success){
	  if(success){
		Authenticated = true;
		if(OnGPAuthenticated != null)
		  OnGPAuthenticated();
		MyTools.Log("Successfully logged in! : "+Social.localUser.userName);

		// A score earned while signed out is pushed now; ReportScore clears the pending flag once
		// the report succeeds.
		if(MyPlayerData.GPNeedToSave){
		  DORVANEX.iMyGooglePlay.ReportScore(LBName, MyPlayerData.GPScore);
		}
		
		MyLB = Social.CreateLeaderboard();
		MyLB.id = LBName;
		// The load is asynchronous, so OnGPAuthComplete below fires before DidLeaderBoardLoad has
		// merged the server score.
		MyLB.LoadScores(result => DidLeaderBoardLoad(result));		

	  }
	  else{
		Authenticated = false;
		MyTools.Log("Error Loggin in!");
	  }
		AuthenticationDone = true;
		if(OnGPAuthComplete != null)
		  OnGPAuthComplete();
	
	}// Process Authentication//
  
	private void DidLeaderBoardLoad(bool result){
		if (result && MyLB != null){ 
		  MyTools.Log("Leader Board Successfully loaded!");
		  
			// Only ever raises the local scores: with GPScore 120 and a server score of 150, both
			// GPScore and BestScore become 150 and are saved; a higher local score is left as is.
			if(MyPlayerData.GPScore < MyLB.localUserScore.value){
				MyPlayerData.GPScore = (int) MyLB.localUserScore.value;
				MyPlayerData.BestScore = (int) MyLB.localUserScore.value;
			}

		}
		else{
		  MyTools.Log("leader Board failure to load!");
		}
	}
	public void RevealAchievement(string id){
	  // Progress 0 reports the achievement without unlocking it; UnlockAchievement sends 100 for a
	  // full unlock.
	  Social.ReportProgress (id, 0f, (bool success) => {
		if (success){
		 
			MyTools.Log ("Successfully revealed achievement!");
		  
		}
		else{
		  
		  MyTools.Log ("Error revealing achievement!");
		}
		});

	}// Reveal Achievement//
  
	public void UnlockAchievement(string id){
	  Social.ReportProgress (id, 100.0f, (bool success) => {
		if (success){

		  MyTools.Log ("Successfully unlocked achievement!");
		  
		}
		else{
		  MyTools.Log ("Error unlocking achievement!");
		}
		});
	}// Unlock Achievement //
  
	public void ReportAchievementProgress(string id, int progress){
		  
		 // Adds progress steps to a stepped achievement through the Play Games instance rather
		 // than the generic Social API.
		 PlayGamesPlatform.Instance.IncrementAchievement(id, progress, (bool success) => {
			if (success){

			  MyTools.Log ("Successfully reported achievement progress!");
			 
			}
			else{
			  MyTools.Log ("Error reporting achievement progress!");
			}
			});
	}// Report Achievements Progress //
  
	public void ReportScore(string LeaderBoardID, long score){
		  Social.ReportScore (score, LeaderBoardID, (bool success) => {
			if (success){
				MyTools.Log ("Successfully reported score!");
				// The flag is cleared only on success, so a failed report stays pending for the
				// next sign-in.
				MyPlayerData.GPNeedToSave = false;

			}
			else{
			  MyTools.Log ("Error reporting score!");
			}
			});
	}// Report Score//
  
	private void OnLevelWasLoaded(int num){
	  if(Application.loadedLevelName != "SplashScreen"){
	  
	  }
	}// Level Loaded Event//
	
	private void Update(){
	
	}//Update//
  
  	public void SignOut(){
	  MyLB = null;
	  isInitialized = false;
	  PlayGamesPlatform.Instance.SignOut();
	}
	
}// My Google Play Class//
