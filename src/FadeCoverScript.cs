/*
 * Fades a UI cover to opaque when MyEventManager announces a level load, raising OnFullFade once
 * alpha reaches 1. Update keeps the cover the last sibling so it draws above the rest.
 */
using UnityEngine;
public class FadeCoverScript : MonoBehaviour {
	private CanvasGroup Cover;
	public delegate void FullFade();
	public static event FullFade OnFullFade;
	
	public static float FadeSpeed;
	
	public static bool Fading;
	void OnDestroy(){
	
		MyEventManager.OnLoadNewLevel -= HandleOnLoadNewLevel;
	}
	
	void Awake(){
		MyEventManager.OnLoadNewLevel += HandleOnLoadNewLevel;
	}
	
	void HandleOnLoadNewLevel(){
		Cover.alpha = 0;
		Fading = true;
		
	}
	
	void Start () {
		Fading = false;
		FadeSpeed = MyGameData.FadeSpeed;
		Cover = GetComponent<CanvasGroup>();
		Cover.alpha = 0;
		transform.SetAsLastSibling();
	}
	
	void Update () {
		if(transform.GetSiblingIndex() != (transform.parent.childCount-1))
	 		transform.SetAsLastSibling();
	}
	
	public static void Reset(){
	
	}
	
	void FixedUpdate () {
		
		if(Fading){
			if(Cover.alpha >= 1.0f){
				Fading = false;
				if(OnFullFade != null)
					OnFullFade();
				
			}
			else{
				// With FadeSpeed 0.05, alpha climbs from 0 to 1 over about 20 physics steps.
				Cover.alpha +=FadeSpeed;
			}
			
		}
		
	}
}
