using UnityEngine;
/// <summary>
/// Polls reachability every 30 s and raises OnConnected or OnDisconnect only when the state flips.
/// </summary>
public class MyNetwork : MonoBehaviour {
  public static bool Initialized;
  private static float Interval;
  public bool isInitialized;
  public delegate void MyNetworkInitialized();
  public static event MyNetworkInitialized OnMyNetworkInit;
  
  public delegate void Connected();
  public static event Connected OnConnected;

	public delegate void Disconnect();
	public static event Disconnect OnDisconnect;

	public static bool isNetworkAvailable;
  	public static bool NetworkTested;
	public static bool AutoStart;
	
	// Use this for initialization
	void Awake () {
	  // Unlike the sign-in and billing classes, AutoStart here is set true when DORVANEX is not yet
	  // awake.
	  if(!DORVANEX.isAwake)
		AutoStart = true;
	  Initialized = true;
	}
  
	void Start(){
	  isInitialized = false;
	  if(AutoStart)
		Init();
	  MyTools.Log("MyNetwork Class Initialized!");
	}
  
  	public void Init(){
	  // initializing Network //
	  if(isInitialized){
		MyTools.Log("MyNetwork Initialized already!");
		return;
	  }
		Interval = 30f;
		// Starting as unavailable makes the first successful test fire OnConnected once.
		isNetworkAvailable = false;
	  	NetworkTested = false;
	  	InvokeRepeating("DoTest", 0.0f, Interval);         // This starts our network test and does it every 30 seconds .. 
	  isInitialized = true;
	  if(OnMyNetworkInit != null)
		OnMyNetworkInit();
	  
	}// Init//
  

	// Proceed with Network test//  -- INVOLKED//
	void DoTest(){
		NetworkTest();
	}// Do Test//
  
	/// <summary>
	/// Reachability only means a network route exists, not that a server answers; the static method
	/// can also be called directly between polls.
	/// </summary>
	public static bool NetworkTest(){
		MyTools.Log ("Starting a Network Test!");
		if(!NetworkTested){
			NetworkTested = true;
		}
		if (Application.internetReachability != NetworkReachability.NotReachable){
			MyTools.Log("Internet Available! "+isNetworkAvailable.ToString());
			if(!isNetworkAvailable){
			  MyTools.Log("Connected Event will be triggered once! (MyNetWork)");
			  isNetworkAvailable = true;
			  if(OnConnected != null)
				OnConnected();
			}
		  return true;
		}
		else{
			MyTools.Log("Internet Not Available! "+isNetworkAvailable.ToString());
			if(isNetworkAvailable){
			  MyTools.Log("Disconnected Event will be triggered once! (MyNetWork)");
			  isNetworkAvailable = false;
			  if(OnDisconnect != null)
			    OnDisconnect();
			}
		  return false;
	  }
	}
	

}
