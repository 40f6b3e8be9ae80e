/*
 * Holds the player's settings and scores in static fields that Awake loads from PlayerPrefs, with
 * defaults for missing keys. The property setters for name, best score and the pending leaderboard
 * flag and score write through to PlayerPrefs and save at once. Score and the four levels change
 * only in memory until SaveSettingsData or a SaveData overload stores them.
 */
using UnityEngine;
using System;
public class MyPlayerData: MonoBehaviour {
	//Global "PLAYER SPECIFIC" VARIABLES//
	
	public static bool Initialized;
	public static float SirenLevel;
	public static float LadderLevel;
	public static float VoiceLevel;
	public static float EffectLevel;
	private static string playerName;
	/// <summary>
	/// Score has no stored key, so it starts at 0 and is not kept between runs.
	/// </summary>
	public static int Score;
	private static int bestScore;
	private static bool gpNeedToSave;
	private static int gpScore;
	
	void Awake(){
		// LoadData runs in Awake, so other scripts that read these statics in their Start see the
		// stored values.
		LoadData ();
		Initialized = true;
	}
	
	void Start(){
	  MyTools.Log("MyPlayerData Class Initialized!");
	}
	
	public static string PlayerName{
		get{
			return playerName;
		}
		set{
			playerName = value;
			PlayerPrefs.SetString("Player Name",value);
			PlayerPrefs.Save();
			MyTools.Log("Player Name Saved!");
		}
	}
	
	public static int BestScore{
		get{
			return bestScore;
		}
		set{
			bestScore = value;
			PlayerPrefs.SetInt("Best Score",value);
			PlayerPrefs.Save();
			MyTools.Log("Best Score Saved!");
		}
	}
	
	public static bool GPNeedToSave{
		get{
		
			return gpNeedToSave;
		}
		set{
		  gpNeedToSave = value;
		  // PlayerPrefs has no bool type, so the flag is stored as 1 or 0; LoadData reads any
		  // value other than 1 as false.
		  int NeedSave = value ? 1: 0;
		  PlayerPrefs.SetInt("GC Need To Save",NeedSave);
		  PlayerPrefs.Save();
		  MyTools.Log("GC Need To Save Saved!");
		}
	}
	
	public static int GPScore{
		get{
		
			return gpScore;
		}
		set{
		  gpScore = value;
		  PlayerPrefs.SetInt("GC Score",value);
		  PlayerPrefs.Save();
		  MyTools.Log("GC Score Saved!");
		}
	}
	/// <summary>
	/// Assigns the private fields directly rather than through the properties, so loading does not
	/// write back or save.
	/// </summary>
	public static void LoadData(){
		if(PlayerPrefs.HasKey("Siren Level"))
			SirenLevel = PlayerPrefs.GetFloat ("Siren Level");
		else
			SirenLevel = 0.2f;
		if(PlayerPrefs.HasKey("Ladder Level"))
			LadderLevel = PlayerPrefs.GetFloat ("Ladder Level");
		else
			LadderLevel = 1.0f;
		if(PlayerPrefs.HasKey("Effects Level"))
			EffectLevel = PlayerPrefs.GetFloat ("Effects Level");
		else
			EffectLevel = 0.7f;
		if(PlayerPrefs.HasKey("Voice Level"))
			VoiceLevel = PlayerPrefs.GetFloat ("Voice Level");
		else
			VoiceLevel = 0.7f;
		
		if(PlayerPrefs.HasKey("Player Name"))
		  playerName = PlayerPrefs.GetString("Player Name");
		else
		  playerName = "NoName";
			
			
		if(PlayerPrefs.HasKey("Best Score"))
		  bestScore = PlayerPrefs.GetInt("Best Score");
		else
		  bestScore = 0;
		
		if(PlayerPrefs.HasKey("GC Need To Save"))
		  gpNeedToSave = PlayerPrefs.GetInt("GC Need To Save") == 1 ? true:false;
		else
		  gpNeedToSave = false;
	   
		if(PlayerPrefs.HasKey("GC Score"))
		  gpScore = PlayerPrefs.GetInt("GC Score");
		else
		  gpScore = 0;

	
	}// LoadData//

	/// <summary>
	/// Writes the four levels but leaves the static fields unchanged, so callers must set
	/// SirenLevel and the others for the current session.
	/// </summary>
	public static void SaveSettingsData(float Siren, float Ladder, float Voice, float Effect){
		PlayerPrefs.SetFloat("Siren Level",Siren);
		PlayerPrefs.SetFloat("Ladder Level",Ladder);
		PlayerPrefs.SetFloat("Voice Level",Voice);
		PlayerPrefs.SetFloat("Effects Level",Effect);
		PlayerPrefs.Save();
		MyTools.Log("Successfully saved settings for volumes!");
	}
	
	public static void SaveData(string key, string val){
		PlayerPrefs.SetString(key,val);
		PlayerPrefs.Save();
		MyTools.Log("Saved "+key+" : "+val);
	}
	
	public static void SaveData(string key, int val){
		PlayerPrefs.SetInt(key,val);
		PlayerPrefs.Save();
		MyTools.Log("Saved "+key+" : "+val);
	}
	/// <summary>
	/// Uses the same 1 or 0 encoding as GPNeedToSave, so a bool saved here reads back as
	/// GetInt(key) == 1.
	/// </summary>
	public static void SaveData(string key, bool val){
		int intVal = val ? 1: 0;
		PlayerPrefs.SetInt(key,intVal);
		PlayerPrefs.Save();
		MyTools.Log("Saved "+key+" : "+val);
	}
	
	public static void SaveData(string key, float val){
		PlayerPrefs.SetFloat(key,val);
		PlayerPrefs.Save();
		MyTools.Log("Saved "+key+" : "+val);
	}
}
