/*
 * Moves the fire truck and reacts to game events. Start places it at x 4 and drives it toward the
 * center, where it stops and turns on GameScene's play button; game start drives it right until x
 * 1.9. Update handles arrivals and keeps the body and wheel animations in step with the Moving
 * flag, which game-moving and game-stop events set. FixedUpdate moves the truck and the bonus hat,
 * and while stopped it raises the continue event once the victim is below the truck.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

    public GameScene Game;
    /// <summary>
    /// RightPos is where the rightward move ends, Speed the truck's own drive speed, and StartPos
    /// its starting x.
    /// </summary>
    private const float RightPos = 1.9f, Speed = 2.5f, StartPos = 4;
    public Animator TruckBodyAnim;
    public Animator FWheelAnim;
    public Animator BWheelAnim;
    public GameObject RedHat, HatScore;
    public GameObject Victim;
    public bool isMoving;
    private bool isAnimating;
    /// <summary>
    /// Either "ToCenter" or "ToRight", set only by MoveToCenter and MoveToRight, which also set
    /// isMoving.
    /// </summary>
    private string MoveType;
    public AudioSource SirenSound, BonusSound;
    private bool Moving = true;
    private bool isBonus;

    void OnEnable()
    {
        MyEventManager.OnGameMoving += HandleOnGameMoving;
        MyEventManager.OnGameStop += HandleOnGameStop;
        MyEventManager.OnGameStart += HandleOnGameStart;
        MyEventManager.OnBonus += HandleOnBonus;
        MyEventManager.OnGameResume += HandleOnGameResume;
    }

    void OnDisable()
    {
        MyEventManager.OnGameMoving -= HandleOnGameMoving;
        MyEventManager.OnGameStop -= HandleOnGameStop;
        MyEventManager.OnGameStart -= HandleOnGameStart;
        MyEventManager.OnBonus -= HandleOnBonus;
        MyEventManager.OnGameResume -= HandleOnGameResume;
    }

    /// <summary>
    /// Shows the hat and sets isBonus; FixedUpdate then glides the hat toward HatScore.
    /// </summary>
    void HandleOnBonus()
    {
        RedHat.SetActive(true);
        isBonus = true;
        BonusSound.Play();
    }

    void HandleOnGameStart()
    {
        MoveToRight();
    }

    void HandleOnGameMoving()
    {
        Moving = true;
    }

    void HandleOnGameStop()
    {
        Moving = false;
    }

    void HandleOnGameResume()
    {
        Debug.Log("PlayerScript Game Moving");
        if (!SirenSound.isPlaying) { SirenSound.Play(); }
    }

    void Start()
    {
        if (!Game) { Game = GameObject.Find("GameCode").GetComponent<GameScene>(); }
        transform.position = new Vector2(StartPos, transform.position.y);
        transform.localScale = new Vector2(transform.localScale.x * 1, transform.localScale.y);
        SirenSound.Play();
        MoveToCenter();
        RedHat.SetActive(false);
    }

    void Update()
    {
        if (isMoving)
        {
            if (MoveType.Equals("ToCenter"))
            {
                // Arriving within 0.1 units of x 0 ends the move and shows the play button.
                if (Vector2.Distance(transform.position, new Vector2(0, transform.position.y)) <= 0.1f)
                {
                    isMoving = false;
                    Game.PlayButton.SetActive(true);
                }
            }
            else if (MoveType.Equals("ToRight"))
            {
                if (transform.position.x >= RightPos)
                {
                    isMoving = false;
                }
            }

            if (!Moving)
            {
                if (isAnimating)
                {
                    StopAnimation();
                }
            }
        }
        else
        {
            if (!Moving)
            {
                if (isAnimating)
                {
                    StopAnimation();
                }
            }
            else if (Moving)
            {
                if (!isAnimating)
                {
                    StartAnimation();
                }
            }
        }
        // Once the hat is within 0.1 of HatScore, it is put back on the truck and hidden, and the
        // continue event fires if the victim is already below the truck.
        if (isBonus)
        {
            if (Vector2.Distance(RedHat.transform.position, HatScore.transform.position) < 0.1f)
            {
                isBonus = false;
                RedHat.transform.position = transform.position;
                RedHat.SetActive(false);
                if (Victim.transform.position.y < transform.position.y)
                {
                    MyEventManager.TriggerGameContinue();
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isMoving)
        {
            if (MoveType.Equals("ToCenter"))
            {
                // At or left of 0, the truck drives right at Speed; right of 0, it drives left at
                // GameSpeed. From x 4 at 4.5 per second, it reaches 0 in about 0.9 s.
                if (transform.position.x <= 0)
                {
                    transform.position = new Vector2(transform.position.x + (Speed * Time.deltaTime), transform.position.y);
                }
                else
                {
                    transform.position = new Vector2(transform.position.x - (Game.GameSpeed * Time.deltaTime), transform.position.y);
                }
            }
            else if (MoveType.Equals("ToRight"))
            {
                transform.position = new Vector2(transform.position.x + (Speed * Time.deltaTime), transform.position.y);
            }
        }
        else
        {
            // While stopped, the bonus hat takes precedence. Otherwise the continue event is
            // raised on every physics step while the victim is below the truck.
            if (isBonus)
            {
                // A Lerp factor of deltaTime·3 closes that share of the remaining gap each step,
                // for example 6% at 0.02 s, so the hat slows as it nears.
                RedHat.transform.position = Vector2.Lerp(RedHat.transform.position, HatScore.transform.position, Time.deltaTime * 3);
            }
            else
            {
                if (Victim.transform.position.y < transform.position.y)
                {
                    MyEventManager.TriggerGameContinue();
                }
            }
        }
    }

    public void MoveToCenter()
    {
        MoveType = "ToCenter";
        isMoving = true;
        StartAnimation();
    }

    public void MoveToRight()
    {
        MoveType = "ToRight";
        isMoving = true;
        StartAnimation();
    }

    /// <summary>
    /// All three animators share the bool "Moving", and isAnimating keeps Update from setting them
    /// again every frame.
    /// </summary>
    public void StartAnimation()
    {
        isAnimating = true;
        TruckBodyAnim.SetBool("Moving", true);
        FWheelAnim.SetBool("Moving", true);
        BWheelAnim.SetBool("Moving", true);
    }

    public void StopAnimation()
    {
        isAnimating = false;
        TruckBodyAnim.SetBool("Moving", false);
        FWheelAnim.SetBool("Moving", false);
        BWheelAnim.SetBool("Moving", false);
    }
}
