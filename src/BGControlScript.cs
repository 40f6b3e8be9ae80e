/*
 * Scrolls two background sets sideways as a looping parallax strip while the game is moving.
 * MyEventManager's moving and stop events toggle a shared flag. FixedUpdate advances both sets by
 * the game's ParallaxSpeed. Once a set passes the right edge, Update jumps it back two spans to
 * the left and has its BGGeneratorScript lay out new clouds and trees.
 */
using UnityEngine;

public class BGControlScript : MonoBehaviour 
{
    public GameScene    Game;
    public GameObject   Set1;
    public GameObject   Set2;
    public GameObject   Cloud1;
    public GameObject   Cloud2;
    public GameObject   Cloud3;
    public GameObject   Tree1;
    public GameObject   Tree2;
    public GameObject   Tree3;
    public GameObject   Tree4;
    public GameObject   Tree5;
    public GameObject   Tree6;

    /// <summary>
    /// StartPos is four camera half-widths, which is two screen widths. For example,
    /// orthographicSize 5 and aspect 1.5 give 7.5 × 4 = 30.
    /// </summary>
    float StartPos;
    bool Moving;

    void OnEnable ()
    {
        MyEventManager.OnGameMoving += GameMoving;
        MyEventManager.OnGameStop += GameStop;    
    }

    void OnDisable ()
    {
        MyEventManager.OnGameMoving -= GameMoving;
        MyEventManager.OnGameStop -= GameStop; 
    }

    void GameMoving ()
    {
        Moving = true;
    }

    void GameStop ()
    {
        Moving = false;
    }

	void Start () 
    {
        if(!Game)
        {
            Game = GameObject.Find("GameCode").GetComponent<GameScene>();
        }
        StartPos =  Camera.main.orthographicSize * Camera.main.aspect * 4;
        Vector2 P = Set2.transform.position;
        // Set2 is placed one span left of the origin so the two sets tile the strip. Recycling
        // tests only x > StartPos, so it works for rightward motion.
        Set2.transform.position = new Vector2(-StartPos, P.y);
        Cloud1.SetActive(false);
        Cloud2.SetActive(false);
        Cloud3.SetActive(false);
        Tree1.SetActive(false);
        Tree2.SetActive(false);
        Tree3.SetActive(false);
        Tree4.SetActive(false);
        Tree5.SetActive(false);
        Tree6.SetActive(false);
    }

	void Update () 
    {
        if(Moving)
        {
            if(Set1.transform.position.x > StartPos)
            {
                Vector2 Pos = Set1.transform.position;
                // Subtracting 2 × StartPos, rather than setting x to -StartPos, keeps the
                // overshoot. With StartPos 30, a set at 30.2 lands at -29.8, so the two sets keep
                // their spacing.
                Set1.transform.position = new Vector2(Pos.x - 2 * StartPos, Pos.y);
                Set1.GetComponent<BGGeneratorScript>().NewClouds();
                Set1.GetComponent<BGGeneratorScript>().NewTrees();
            }
            if(Set2.transform.position.x > StartPos)
            {
                Vector2 Pos = Set2.transform.position;
                Set2.transform.position = new Vector2(Pos.x - 2 * StartPos, Pos.y);
                Set2.GetComponent<BGGeneratorScript>().NewClouds();
                Set2.GetComponent<BGGeneratorScript>().NewTrees();
            }
        }
	}
    
    void FixedUpdate ()
    {
        if(Moving)
        {
            // Y is forced to 0 on every step. Because this runs in FixedUpdate, Time.deltaTime
            // returns the fixed step.
            Set1.transform.position = new Vector2(Set1.transform.position.x + Game.ParallaxSpeed * Time.deltaTime, 0);
            Set2.transform.position = new Vector2(Set2.transform.position.x + Game.ParallaxSpeed * Time.deltaTime, 0);

        }
    }
}
