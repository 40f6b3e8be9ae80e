/*
 * Reacts to ladder parts touching the balcony, only while play is on and no hit has been recorded.
 */
using UnityEngine;

public class BalconyScript : MonoBehaviour
{
    public GameScene Game;
   
	void Start () 
    {
        if(!Game)
        {
            Game = GameObject.Find("GameCode").GetComponent<GameScene>();
        }
    }

	void Update () 
    {
	
	}

    void OnTriggerEnter2D (Collider2D col)
    {
        if(!Game.HitEvent && Game.Playing)
        {
            switch(col.name)
            {
                case "Ladder Tip":  MyEventManager.TriggerBonus();      break;
                // HitEvent is set before the rescue fires, so any later contact is ignored.
                case "Ladder Safe": Game.HitEvent = true; MyEventManager.TriggerRescue();    break;
                case "Ladder Rest": MyEventManager.TriggerGameOver();   break;
                default: break;
            }
        }
    }
}
