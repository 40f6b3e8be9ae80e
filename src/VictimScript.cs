/*
 * Plays the victim's reaction to game events: on rescue or bonus it pushes the victim off the
 * balcony, lifts its sprites above the scene and adds to MyPlayerData.Score, and on rescue or game
 * over it plays a random clip matching whichever of the boy or girl sprite is active. ShowVictims
 * resets it onto a balcony at a random height with one of the two sprites. Update raises
 * GameContinue once the victim has fallen to the player's height while the game is stopped but
 * still playing.
 */
using UnityEngine;

public class VictimScript : MonoBehaviour {

	public GameScene Game;

	public GameObject Player;
	public GameObject Girl1;
	public GameObject Boy1;
	public GameObject Balcony;
	public AudioClip GirlRescue1;
	public AudioClip GirlRescue2;
	public AudioClip GirlRescue3;
	public AudioClip GirlRescue4;
	public AudioClip GirlRescue5;

	public AudioClip GirlMissed1;
	public AudioClip GirlMissed2;
	public AudioClip GirlMissed3;
	public AudioClip GirlMissed4;
	public AudioClip GirlMissed5;

	public AudioClip BoyRescue1;
	public AudioClip BoyRescue2;
	public AudioClip BoyRescue3;
	public AudioClip BoyRescue4;
	public AudioClip BoyRescue5;
	
	public AudioClip BoyMissed1;
	public AudioClip BoyMissed2;
	public AudioClip BoyMissed3;
	public AudioClip BoyMissed4;
	public AudioClip BoyMissed5;	

	private AudioSource VictimSound;
	/// <summary>
	/// Number of clips per set; integer Random.Range(0, 5) excludes 5, picking 0 to 4 to match the
	/// switch cases.
	/// </summary>
	private int RSNum = 5;
	private int MSNum = 5;

	// Use this for initialization
	void Start () {
		if(!Game){
			Game = GameObject.Find("GameCode").GetComponent<GameScene>();
		}

		if(!VictimSound){
			VictimSound = this.GetComponent<AudioSource>();
		}
	}

	void OnEnable(){
		MyEventManager.OnRescue += HandleOnRescue;
		MyEventManager.OnGameOver += HandleOnGameOver;
		MyEventManager.OnBonus += HandleOnBonus;
	}
	
	void OnDisable(){
		MyEventManager.OnRescue -= HandleOnRescue;
		MyEventManager.OnGameOver -= HandleOnGameOver;
		MyEventManager.OnBonus -= HandleOnBonus;
	}

	void HandleOnBonus ()
	{
		// HitEvent makes the bonus count once per hit: the first bonus sets it, and later ones are
		// ignored while it stays true.
		if(!Game.HitEvent && Game.Playing){
			Game.HitEvent = true;
			
			transform.position = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.3f);
			// Shifting by (0.5, 0.3) then pushing right and down moves the victim off the balcony;
			// sortingOrder 60 draws it above the 40 set in ShowVictims.
			GetComponent<Rigidbody2D>().AddForce(new Vector2(50.0f,-50.0f));
			Girl1.GetComponent<Renderer>().sortingOrder = 60;
			Boy1.GetComponent<Renderer>().sortingOrder = 60;
			MyPlayerData.Score+=5;
		}
	}

	void HandleOnRescue ()
	{
		transform.position = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.3f);
		GetComponent<Rigidbody2D>().AddForce(new Vector2(50.0f,-50.0f));
		Girl1.GetComponent<Renderer>().sortingOrder = 60;
		Boy1.GetComponent<Renderer>().sortingOrder = 60;
		MyPlayerData.Score++;
		//sound
		int Rnd = Random.Range(0,RSNum);
		// Boy1 being active decides the clip set; ShowVictims activates exactly one of the two
		// sprites.
		if(Boy1.activeSelf){
			switch(Rnd){
			case 0:
				VictimSound.clip = BoyRescue1;
				break;
			case 1:
				VictimSound.clip = BoyRescue2;
				break;
			case 2:
				VictimSound.clip = BoyRescue3;
				break;
			case 3:
				VictimSound.clip = BoyRescue4;
				break;
			case 4:
				VictimSound.clip = BoyRescue5;
				break;			
			default:
				break;
			}
		}else{
			switch(Rnd){
			case 0:
				VictimSound.clip = GirlRescue1;
				break;
			case 1:
				VictimSound.clip = GirlRescue2;
				break;
			case 2:
				VictimSound.clip = GirlRescue3;
				break;
			case 3:
				VictimSound.clip = GirlRescue4;
				break;
			case 4:
				VictimSound.clip = GirlRescue5;
				break;			
			default:
				break;
			}
		}
		VictimSound.Play();
	}

	void HandleOnGameOver ()
	{
		int Rnd = Random.Range(0,MSNum);
		if(Boy1.activeSelf){
			switch(Rnd){
			case 0:
				VictimSound.clip = BoyMissed1;
				break;
			case 1:
				VictimSound.clip = BoyMissed2;
				break;
			case 2:
				VictimSound.clip = BoyMissed3;
				break;
			case 3:
				VictimSound.clip = BoyMissed4;
				break;
			case 4:
				VictimSound.clip = BoyMissed5;
				break;			
			default:
				break;
			}
		}else{
			switch(Rnd){
			case 0:
				VictimSound.clip = GirlMissed1;
				break;
			case 1:
				VictimSound.clip = GirlMissed2;
				break;
			case 2:
				VictimSound.clip = GirlMissed3;
				break;
			case 3:
				VictimSound.clip = GirlMissed4;
				break;
			case 4:
				VictimSound.clip = GirlMissed5;
				break;			
			default:
				break;
			}
		}
		VictimSound.Play();
	}

	public void ShowVictims(){
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// Float Random.Range includes both ends, so the balcony height lies in [-1, 2.2].
		float ranY = Random.Range(-1.0f,2.2f);
		Balcony.transform.position = new Vector2(Balcony.transform.position.x,ranY);
		transform.position = Balcony.transform.position;
		Girl1.GetComponent<Renderer>().sortingOrder = 40;
		Boy1.GetComponent<Renderer>().sortingOrder = 40;
		
		// Integer range 0..1 gives an even coin flip between girl and boy.
		if(Random.Range(0,2)==0){
			Girl1.SetActive(true); Boy1.SetActive(false); 
		}else{
			Girl1.SetActive(false); Boy1.SetActive(true); 
		}
	}

	// Update is called once per frame
	void Update () {
		if(!Game.Moving && Game.Playing){
			// This check runs every frame and raises GameContinue on each frame the condition
			// holds.
			if (transform.position.y <= Player.transform.position.y){
				MyEventManager.TriggerGameContinue();
			}
		}	
	}
}
