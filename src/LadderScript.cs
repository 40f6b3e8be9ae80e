/*
 * Ends a turn once the released ladder has fallen far enough. The ladder-falling event arms a
 * flag; then, each frame the hinge angle is at or below -80 degrees, game over is raised unless
 * GameScene has already handled a hit.
 */
using UnityEngine;

public class LadderScript : MonoBehaviour {

    public GameScene Game;
    HingeJoint2D LadderJoint;
    bool LadderFall;

    void OnEnable()
    {
        MyEventManager.OnLadderFall += HandleOnLadderFall;
        MyEventManager.OnLadderStop += HandleOnLadderStop;
    }

    void OnDisable()
    {
        MyEventManager.OnLadderFall -= HandleOnLadderFall;
        MyEventManager.OnLadderStop -= HandleOnLadderStop;
    }

    void HandleOnLadderStop()
    {
        LadderFall = false;
    }

    void HandleOnLadderFall()
    {
        LadderFall = true;
    }

    // Use this for initialization
    void Start()
    {
        if (!Game) { Game = GameObject.Find("GameCode").GetComponent<GameScene>(); }
        LadderJoint = GetComponent<HingeJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (LadderFall)
        {
            if (LadderJoint.jointAngle <= -80)
            {
                // The flag is cleared only when game over is raised, so each fall raises it once.
                if (!Game.HitEvent)
                {
                    LadderFall = false;
                    MyEventManager.TriggerGameOver();
                }
            }
        }
    }
}
