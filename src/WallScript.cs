/*
 * Scrolls a burning wall across the screen with the victim as its child; each time it leaves the
 * right edge it wraps to the left at a new height and shows new victims. After a wrap during play
 * it raises GameStop partway across, and touching a ladder collider while no hit is pending ends
 * the game.
 */
using UnityEngine;

public class WallScript : MonoBehaviour {

	public GameScene Game;
	public VictimScript Victim;

	private float EdgePos;
	private float BottomMax = -1.5f;
	private float RndRange;
	private float TopMax;
	private bool NextStop;
	/// <summary>
	/// Starts true so the wall scrolls before any GameMoving event.
	/// </summary>
	private bool Moving = true;
	private bool Playing;
	private AudioSource BurningSound;

	// Use this for initialization
	void Start () {
		if(!Game){
			Game = GameObject.Find("GameCode").GetComponent<GameScene>();
		}
		if(!Victim){
			Victim = GetComponentInChildren<VictimScript>();
		}
		if(!BurningSound){
			BurningSound = this.GetComponent<AudioSource>();
		}

		// Half the visible width plus half the wall's width: at ±EdgePos the wall lies just off
		// screen.
		EdgePos = Camera.main.orthographicSize * Camera.main.aspect + transform.GetComponent<Renderer>().bounds.size.x/2;
		transform.position = new Vector2(-EdgePos,Random.Range(BottomMax,TopMax));
		BurningSound.Play();
	}

	void OnEnable(){
		MyEventManager.OnGameMoving += HandleOnGameMoving;
		MyEventManager.OnGameStart += HandleOnGameStart;
		MyEventManager.OnGameResume += HandleOnGameResume;
		MyEventManager.OnGameStop += HandleOnGameStop;
	}
	
	void OnDisable(){
		MyEventManager.OnGameMoving -= HandleOnGameMoving;
		MyEventManager.OnGameStart -= HandleOnGameStart;
		MyEventManager.OnGameResume -= HandleOnGameResume;
		MyEventManager.OnGameStop -= HandleOnGameStop;
	}

	void HandleOnGameStart ()
	{
		Playing = true;
	}

	void HandleOnGameMoving ()
	{
		// Gives a factor in [0.4, 0.7]; with EdgePos 9 and 0.5 the wall stops once x exceeds −4.5.
		RndRange = Random.Range(4.0f,7.0f) / 10.0f;
		Moving = true;
	}

	void HandleOnGameStop ()
	{
		Moving = false;
		NextStop = false;
	}

	void HandleOnGameResume ()
	{
		Debug.Log("WallScript Game Moving");
		if(!BurningSound.isPlaying){
			BurningSound.Play();
		}
	}

	// Update is called once per frame
	void Update () {
		if(Moving){
			if(!NextStop){
				if (transform.position.x > EdgePos){
					transform.position = new Vector2(-EdgePos,Random.Range(BottomMax,TopMax));
					Victim.ShowVictims();
					// NextStop is only set while Playing, so before GameStart the wall just keeps
					// wrapping.
					if(Playing && !NextStop){
						NextStop = true;
					}
				}
			}else{
				if(transform.position.x > -EdgePos*RndRange){
					MyEventManager.TriggerGameStop();
				}				
			}
		}
	}

	void FixedUpdate () {
		if(Moving){
			transform.position = new Vector2(transform.position.x + Game.GameSpeed * Time.deltaTime, transform.position.y);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(!Game.HitEvent && Game.Playing){
			switch(col.name){
			case "Ladder Tip":
				MyEventManager.TriggerGameOver();
				break;
			case "Ladder Safe":
				MyEventManager.TriggerGameOver();
				break;

			case "Ladder Rest":
				MyEventManager.TriggerGameOver();
				break;
			default:
			break;
			}
		}
	}
}
