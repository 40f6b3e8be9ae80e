/*
 * Scrolls two road pieces and two side pieces rightward at GameScene.GameSpeed while the game
 * moves, leapfrogging each pair so the strip never ends. GameMoving and GameStop events toggle the
 * Moving flag that gates both loops. FixedUpdate advances every piece; Update wraps any piece past
 * its limit to one span behind its partner.
 */
using UnityEngine;

public class RoadControlScript : MonoBehaviour {

	public GameScene Game;

	public GameObject Rd1;
	public GameObject Rd2;

	public GameObject Sw1;
	public GameObject Sw2;

	private float StartPos;
	private float SWStartPos;
	private bool Moving = false;
	// Use this for initialization
	void Start () {
		if(!Game){
			Game = GameObject.Find("GameCode").GetComponent<GameScene>();
		}

		// Full visible width of the orthographic camera: size 5 at aspect 1.6 gives 5 × 1.6 × 2 =
		// 16 units, both the road span and its wrap limit.
		StartPos = Camera.main.orthographicSize * Camera.main.aspect * 2;

		Bounds bounds = new Bounds(Sw1.transform.position, Vector3.zero);
		foreach (Renderer render in Sw1.GetComponentsInChildren<Renderer>()) 
		{
			bounds.Encapsulate(render.bounds);
		}
		// Sw1's width comes from its child renderers. The bounds start at Sw1's own position.
		SWStartPos = bounds.size.x;

		// Placing each second piece one span to the left lines the pairs up end to end before
		// scrolling starts.
		Rd2.transform.position = new Vector2(-StartPos, Rd2.transform.position.y);
		Sw2.transform.position = new Vector2(-SWStartPos, Sw2.transform.position.y);
    }

	void OnEnable(){
		MyEventManager.OnGameMoving += GameMoving;
		MyEventManager.OnGameStop += GameStop;
	}

	void OnDisable(){
		MyEventManager.OnGameMoving -= GameMoving;
		MyEventManager.OnGameStop -= GameStop;
	}

	void GameMoving(){
		Moving = true;
	}

	void GameStop(){
		Moving = false;
	}

	// Update is called once per frame
	void Update () {
		if(Moving){
			// With StartPos 16 and Rd2 at 0.2, Rd1 at 16.1 moves to 0.2 − 16 = −15.8, directly
			// behind its partner.
			if (Rd1.transform.position.x > StartPos){ 
				Rd1.transform.position = new Vector2(Rd2.transform.position.x - StartPos, Rd1.transform.position.y); 
			}
			if (Rd2.transform.position.x > StartPos){ 
				Rd2.transform.position = new Vector2(Rd1.transform.position.x - StartPos, Rd2.transform.position.y); 
			}

			if (Sw1.transform.position.x > SWStartPos){ 
				Sw1.transform.position = new Vector2(Sw2.transform.position.x - SWStartPos, Sw1.transform.position.y);
			}
			if (Sw2.transform.position.x > SWStartPos){ 
				Sw2.transform.position = new Vector2(Sw1.transform.position.x - SWStartPos, Sw2.transform.position.y);
			}
		}
	}

	/// <summary>
	/// Inside FixedUpdate Time.deltaTime returns the fixed step, so GameSpeed is in units per
	/// second.
	/// </summary>
	void FixedUpdate () {
		if(Moving){
			Rd1.transform.position = new Vector2(Rd1.transform.position.x + (Game.GameSpeed * Time.deltaTime), Rd1.transform.position.y);
			Rd2.transform.position = new Vector2(Rd2.transform.position.x + (Game.GameSpeed * Time.deltaTime), Rd2.transform.position.y);
		
			Sw1.transform.position = new Vector2(Sw1.transform.position.x + Game.GameSpeed * Time.deltaTime, Sw1.transform.position.y);
			Sw2.transform.position = new Vector2(Sw2.transform.position.x + Game.GameSpeed * Time.deltaTime, Sw2.transform.position.y);
		}
	}
}
