/*
 * Gathers static helpers: debug logging gated by DebugEnabled, conversions between screen pixels
 * and world units for an orthographic main camera, alpha changes on a renderer's material, a 2D
 * click hit test, and a coin-flip choice between two ad sources.
 */
using UnityEngine;
using System;
public class MyTools : MonoBehaviour {
  public  static bool Initialized;
  
  private static string ExtraChars;
  private static bool debugEnabled;
  
  public static bool DebugEnabled{
	get{	  
	  return debugEnabled;
    }
	set{
	  debugEnabled = value;
	  if(debugEnabled)
	    Debug.Log("Debug Logging is enabled!");
	  else
	    Debug.Log("Debug Logging is disabled!");
	}
  }
	void Awake(){
	  Initialized = true;
	}  

	void Start(){
	  DebugEnabled = true;
	  ExtraChars = " *************** ";

	  
	  Log("MyTools Class Initialized!");
	}
	
	/// <summary>
	/// Prints nothing until Start sets DebugEnabled, because debugEnabled starts false.
	/// </summary>
	public static void Log(string msg){
	  if(debugEnabled)
	    Debug.Log(ExtraChars+msg+ExtraChars);
	}// Log Messages//
	
	public static float PixelsToUnity2D (float Pix){
      // Pixels per world unit is half the screen height divided by the orthographic size: at 1080
      // pixels high and size 5 that is 108, so 216 pixels give 2 units.
      float ScrVert = (Screen.height / 2.0f) / Camera.main.orthographicSize;
      float Unit = Pix / ScrVert;
      return Unit;
    }// Pixels To Unity2D//
	
	public static int UnityToPixels2D (float Unit){
	  float ScrVert = (Screen.height/2.0f) / Camera.main.orthographicSize;
      // The cast truncates toward zero, so at 108 pixels per unit, 1.5 units give 162 and 0.01
      // units give 1.
      int Pix =  (int) (Unit * ScrVert);
      return Pix;
    }// Unity To Pixels 2D
  
  	public static void AdjustAlpha(GameObject obj,float HowMuch){
	  Renderer rend = obj.GetComponent<Renderer>();
	  if(rend !=null){
	  // Reading rend.material gives this renderer its own material instance, so the change does
	  // not reach other objects that share the material.
	  Color c = rend.material.color;
		c.a = HowMuch;
		rend.material.color = c;
	   }
	  else
		Log("Object doesn't have renderer present! Cannot make object transparent.");
	}// Adjust Object Alpha!//

	public static void MakeTransparent(GameObject obj){
	  Renderer rend = obj.GetComponent<Renderer>();
	  if(rend !=null){
	  Color c = rend.material.color;
		c.a = 0;
		rend.material.color = c;
	   }
	  else
		Log("Object doesn't have renderer present! Cannot make object transparent.");
	}// Make Object Wear off!//
	
	public static void MakeOpaque(GameObject obj){
	  Renderer rend = obj.GetComponent<Renderer>();
	  if(rend !=null){
	  Color c = rend.material.color;
		c.a = 1;
		rend.material.color = c;
	   }
	  else
		Log("Object doesn't have renderer present! Cannot make object opaque.");
	}// Make Object Opaque!//
	// What is clicked function//
		public static GameObject WhatIsClicked(Vector3 clickLoc){
			// A ray with zero direction tests only the point itself and returns the 2D collider
			// found there.
			RaycastHit2D hit = Physics2D.Raycast(clickLoc, Vector2.zero);
		if(hit.collider != null){
			Log("Selected GameObject : " + hit.transform.name);
			return hit.transform.gameObject;
		}
		else		
		return null;
	}// What Is Clicked//
	public static void ClearArray(Array arr){
	  Array.Clear(arr, 0, arr.Length);  
	}
	
	public static bool ShowRandomFullAd(){
		float ex = UnityEngine.Random.value;
		// With about even odds, the iMyAdMob full ad is tried first, and otherwise the regular
		// Unity video; each is the other's fallback, and false means neither was ready.
		if(ex <= 0.50f){
			if(DORVANEX.iMyAdMob.FullAd.IsLoaded()){
				DORVANEX.iMyAdMob.ShowFullAd();
				return true;
			}
			else if(DORVANEX.iMyUnityAd.isAdInitialized() && DORVANEX.iMyUnityAd.isRegVideoReady()){
					DORVANEX.iMyUnityAd.ShowRegVideo();
					return true;
			}
			return false;
		}
		else{
			if(DORVANEX.iMyUnityAd.isAdInitialized() && DORVANEX.iMyUnityAd.isRegVideoReady()){
				DORVANEX.iMyUnityAd.ShowRegVideo();
				return true;
			}
		   else if(DORVANEX.iMyAdMob.FullAd.IsLoaded()){
				DORVANEX.iMyAdMob.ShowFullAd();
				return true;
			}
			return false;
		}	
	}
}
