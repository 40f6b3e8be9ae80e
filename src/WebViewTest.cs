/*
 * Calls KitchenSink.OnGUIBack on every OnGUI pass; Start is empty.
 */
using UnityEngine;

public class WebViewTest : MonoBehaviour {
	
	
	void Start () {
	
	}

	void OnGUI(){
		KitchenSink.OnGUIBack();
	}
}
