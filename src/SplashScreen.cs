/*
 * Fades a splash canvas in, holds it two seconds, fades it out and loads "GameScene"; a tap or
 * click skips to the fade-out. It also starts a network test once and turns debug output off.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

	private CanvasGroup CGroup;
	private bool show;
	private bool fade;
	// Use this for initialization
	void Start () {
		CGroup = this.GetComponent<CanvasGroup>();
		CGroup.alpha = 0.0f;
		show = true;
		fade = false;
		
		if(!MyNetwork.NetworkTested){
			MyNetwork.NetworkTest();
		}
		MyTools.DebugEnabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0)){
			if(!fade){
				CGroup.alpha = 1.0f;
				fade = true;
			}
		}
	}
	
	void FixedUpdate () {
		if(show){
			// Snapping to 1 past 0.9 stops a FadeSpeed step from overshooting; the 2-second Invoke
			// then starts the fade-out.
			if (CGroup.alpha < 0.9f){
				CGroup.alpha += MyGameData.FadeSpeed;
			}else{
				CGroup.alpha = 1.0f;
				show = false;
				Invoke("StartFade",2.0f);
			}
		}else if(fade){
			if (CGroup.alpha > 0f){
				CGroup.alpha -= MyGameData.FadeSpeed;
			}else{
				MyEventManager.TriggerLoadNewLevel();
				fade = false;
				Application.LoadLevel("GameScene");
			}		
		}
	}
	
	void StartFade(){
		if(MyNetwork.isNetworkAvailable){
			DORVANEX.iMyGooglePlay.Init();
			DORVANEX.iMyIAB.Init();
		}
		CancelInvoke("StartFade");
		fade = true;
	}
}
