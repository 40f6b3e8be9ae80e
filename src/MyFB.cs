/*
 * Wraps the Facebook SDK for a Unity scene. Start optionally calls Init, whose SDK callback either
 * reuses an existing session or requests a login. A successful login fires OnFBLoggedIn, fills
 * UserName with the first name and loads ProfilePic. Static events report the login outcome, the
 * SDK overlay showing or hiding, and the picture arriving. Invite, Feed and FBReportScore are
 * separate actions, and of these only FBReportScore checks the login state itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class MyFB : MonoBehaviour {
	
	#region Events
	public delegate void FBLoggedIn();
	public static event FBLoggedIn OnFBLoggedIn;
	public delegate void FBNotLoggedIn();
	public static event FBNotLoggedIn OnFBNotLoggedIn;
	public delegate void FBShowing();
	public static event FBShowing OnFBShow;
	public delegate void FBHiding();
	public static event FBHiding OnFBHide;
	public delegate void FBProfilePictureLoaded();
	public static event FBProfilePictureLoaded OnFBProfilePictureLoaded;
	#endregion
	
	public static bool Initialized;
	public static bool AutoStart;
	public bool isInitialized;
	public Texture2D ProfilePic;
	public string UserName;
	bool APIRetried;
	
	#region Listeners
	void HandleOnDisconnect (){
		
	}
	
	void HandleOnConnected (){
	}

	void Awake(){

		// AutoStart is only cleared here and only when DORVANEX is not awake; otherwise it keeps
		// whatever value was set before Awake.
		if(!DORVANEX.isAwake) {
			AutoStart = false;
		}
		Initialized = true;

	}
	void Start () {
		isInitialized = false;
		if(AutoStart) Init ();

		MyTools.Log("MyFB Class Initialized!");

	}
	#endregion

	public void Init()
	{
		// FB.Init is issued on every call, before the isInitialized check; SetInit runs once the
		// SDK is ready.
		FB.Init(SetInit, OnHideUnity, null);

		if(isInitialized){
			MyTools.Log ("MyFB Initialized already!");
			return;
		}
		MyTools.Log ("FaceBook Initializing!");
		// Subscribing only on the first call keeps each network event from invoking these handlers
		// more than once.
		MyNetwork.OnDisconnect += HandleOnDisconnect;
		MyNetwork.OnConnected += HandleOnConnected;
		isInitialized = true;

	}

	private void SetInit()
	{
		if(FB.IsLoggedIn){
			MyTools.Log ("FaceBook already Logged In");
			OnLoggedIn ();
		}
		else{
			MyTools.Log("FB Logging in!");
			// Requests email and publish permissions; LoginCallBack judges success by
			// FB.IsLoggedIn, not by the result object.
			FB.Login("email,publish_actions", LoginCallBack);
		}
	}

	void OnHideUnity(bool isGameShown)
	{
		// A true value means the SDK overlay has closed, so OnFBHide fires; false means the
		// overlay covers the game, so OnFBShow fires.
		if (isGameShown) {
			MyTools.Log ("FaceBook Resuming Game!");
		if(OnFBHide != null) OnFBHide();
			
		} else {
			MyTools.Log ("FaceBook Pausing Game!");
		if(OnFBShow != null) OnFBShow();
		}
	}
	
	void LoginCallBack(FBResult result)
	{
		
		if (FB.IsLoggedIn)
		{
			MyTools.Log("FaceBook LoginCallback User successfully logged in.");
			OnLoggedIn();
		} else {
			
			MyTools.Log("User not logged in!");
			if(OnFBNotLoggedIn != null) OnFBNotLoggedIn();
		}
	}
	
	void OnLoggedIn()
	{
		if(OnFBLoggedIn!=null) OnFBLoggedIn();

		MyTools.Log ("Logged in. ID: " + FB.UserId);
		
		// The profile and picture queries run independently; the flag is cleared first so a
		// profile failure can be retried.
		APIRetried = false;
		FB.API ("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
		LoadUserPicture ();
		
	}
	public void LoadUserPicture()
	{

		FB.API ("/me/picture", Facebook.HttpMethod.GET, MyPictureCallBack);
	}

	void MyPictureCallBack(FBResult result)
	{
		// On error ProfilePic keeps its previous value and no event fires.
		if (result.Error == null){
			ProfilePic = result.Texture;
			if(OnFBProfilePictureLoaded != null) OnFBProfilePictureLoaded();
		}
	}
	
	void APICallback(FBResult result)
	{
		
		MyTools.Log ("APICallback triggerd!");
		
		if (result.Error != null)
		{
			MyTools.Log(result.Error);
			// Let's try again, once for each login
			if (!APIRetried) {
				APIRetried = true;
				FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", Facebook.HttpMethod.GET, APICallback);
			}
			// Once the retry is spent, a further error only logs and leaves UserName unchanged.
			return;
		}
		
		
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		MyTools.Log("Your first name is : " + dict["first_name"].ToString() );
		
		UserName = dict["first_name"].ToString ();
		
	}
	
	public void Invite()
	{
		MyTools.Log ("FaceBook Invite Clicked!");
		FB.AppRequest(
			message: "Try to beat my highscore in Fire Hero!  Are you up for the challenge",
			filters: null,
			excludeIds: null,
			maxRecipients: 100,
			data: string.Empty,
			title: "Play Fire Hero with me!",
			callback: InviteCallBack
			);
	}
	
	private void InviteCallBack(FBResult result) {
		MyTools.Log("Invite Callback triggerd!");
		// A result with no error and a response text is treated as success.
		if (result != null && result.Error == null && !string.IsNullOrEmpty(result.Text)) {
			var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
			// Only the presence of a key decides the branch; a reply with neither key logs
			// nothing.
			object obj = 0;
			if (responseObject.TryGetValue ("cancelled", out obj))
			{
				MyTools.Log("User cancelled the invite!");
			}
			else if (responseObject.TryGetValue ("request", out obj))
			{
				MyTools.Log("Successfully send request!");
			}
		}
		else
		{
			MyTools.Log("Error sending request!");
		}
	}
	
	public void Feed()
	{
		MyTools.Log ("onBragClicked");
		
		string message = "I just saved " + MyPlayerData.Score.ToString () +" lives! Can you beat it?";
		
		
		// The callback is null, so nothing here reacts to the share's outcome.
		FB.Feed(
			toId: string.Empty,
			link: @"http://play.google.com/store/apps/details?id=" + "com.LorleRel.FireHero" ,
			linkName: "Check out my life saving skills!",
			linkCaption: message,
			linkDescription: string.Empty,
			picture: "http://images.example/Icon256.png",
			mediaSource: string.Empty,
			actionName : string.Empty,
			actionLink: string.Empty,
			reference: string.Empty,
			properties: null,
			callback: null );
		
		
	}
	
	public void FBReportScore(int score)
	{
		if (FB.IsLoggedIn)
		{
			var scoreData = new Dictionary<string, string>();
			scoreData["score"] = score.ToString();
			
			// The score is sent as a string form field, and the lambda logs the response text
			// whether or not it is an error.
			FB.API("/me/scores", Facebook.HttpMethod.POST, r => { MyTools.Log( "Result: " + r.Text ); }, scoreData);
		}
	}
}
