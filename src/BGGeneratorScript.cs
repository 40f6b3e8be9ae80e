/*
 * Keeps a pool of clouds and trees for one background set and lays them out again on request.
 * Start measures the visible area from the main camera. It then makes five clouds, each from one
 * of three random prefabs, and six trees, all as inactive children, and records each cloud's
 * original scale. It lays them out once, and BGControlScript calls NewClouds and NewTrees again
 * each time it recycles the set.
 */
using UnityEngine;

public class BGGeneratorScript : MonoBehaviour 
{
    static int MaxCNum = 5;
    static int MaxTNum = 6;
    public GameObject Cloud1;
    public GameObject Cloud2;
    public GameObject Cloud3;
    public GameObject Tree1;
    public GameObject Tree2;
    public GameObject Tree3;
    public GameObject Tree4;
    public GameObject Tree5;
    public GameObject Tree6;

    GameObject[]Clouds = new GameObject[MaxCNum];
    GameObject[]Trees = new GameObject[MaxTNum];
    Vector3[]CloudScales = new Vector3[MaxCNum];
    /// <summary>
    /// This is static, so both generator instances share one tree index, and each layout continues
    /// from wherever the previous one, of either set, stopped.
    /// </summary>
    static int TreeCounter;
    float MaxX;
    float MinX;
    float MaxY;
    float MinY;
    int CloudNum;

	void Start ()
    {
        // Bounds are in world units. Clouds span one half-width either side of the set
        // horizontally, and from y 0 up to the camera's orthographicSize vertically.
        MinY = 0;
        MaxY = Camera.main.orthographicSize;
        MaxX =  MaxY * Camera.main.aspect;
        MinX = -MaxX;

        for(int i = 0; i < MaxCNum; i ++)
        {
            int j = Random.Range(0, 3);
            switch(j)
            {
                case 0: Clouds[i] = Instantiate(Cloud1) as GameObject;   break;
                case 1: Clouds[i] = Instantiate(Cloud2) as GameObject;   break;
                case 2: Clouds[i] = Instantiate(Cloud3) as GameObject;   break;
                default: Clouds[i] = Instantiate(Cloud1) as GameObject;  break;
            }
            Clouds[i].SetActive(false);
            Clouds[i].transform.parent = this.transform;
            CloudScales[i] = Clouds[i].transform.localScale;
        }
        Trees[0] = Instantiate(Tree1) as GameObject;
        Trees[0].SetActive(false);
        Trees[0].transform.parent = this.transform;
        Trees[1] = Instantiate(Tree2) as GameObject;
        Trees[1].SetActive(false);
        Trees[1].transform.parent = this.transform;
        Trees[2] = Instantiate(Tree3) as GameObject;
        Trees[2].SetActive(false);
        Trees[2].transform.parent = this.transform;
        Trees[3] = Instantiate(Tree4) as GameObject;
        Trees[3].SetActive(false);
        Trees[3].transform.parent = this.transform;
        Trees[4] = Instantiate(Tree5) as GameObject;
        Trees[4].SetActive(false);
        Trees[4].transform.parent = this.transform;
        Trees[5] = Instantiate(Tree6) as GameObject;
        Trees[5].SetActive(false);
        Trees[5].transform.parent = this.transform;

        NewClouds();
        NewTrees();
	}
    
    public void NewClouds ()
    {
        for(int i = 0; i < MaxCNum; i ++ )
        {
            if(Clouds[i].activeSelf)
            {
                Clouds[i].SetActive(false);
            }
        }

        // Integer Random.Range excludes its maximum, so 2 to 4 clouds show and the fifth pooled
        // cloud stays hidden.
        CloudNum = Random.Range(2, MaxCNum);
        for(int i = 0; i < CloudNum; i ++)
        {
            Vector3 S = CloudScales[i];
            float Scale = Random.Range(0.7f, 1.1f);
            // The scale multiplies the cloud's first scale, so refreshes do not compound it.
            Clouds[i].transform.localScale = new Vector2(S.x * Scale, S.y * Scale);
            // X is this set's world x plus a random offset within one half-width. Y is absolute,
            // not relative to the set.
            Clouds[i].transform.position = new Vector2(GetComponent<Transform>().position.x + Random.Range(MinX , MaxX), Random.Range(MinY, MaxY));
            Clouds[i].SetActive(true);
        }
    }

    public void NewTrees ()
    {
        for(int i = 0; i < MaxTNum; i ++)
        {
            Trees[i].SetActive(false);
        }
        
        // Trees start one half-width right of the parent's local x and are placed every 2.5 units
        // leftward until Xpos drops to twice the left bound minus 1. For example, MaxX 7.5 at x 0
        // gives ten slots from 7.5 down to -15, so the six trees wrap and the later slots move
        // trees already placed.
        float Xpos = this.transform.parent.localPosition.x + MaxX;
        while(Xpos > (MinX * 2 - 1) )
        {
            if(TreeCounter >= MaxTNum)
            {
                TreeCounter = 0;
            }
            Trees[TreeCounter].transform.localPosition = new Vector2(Xpos, Trees[TreeCounter].transform.localPosition.y);
            Trees[TreeCounter].SetActive(true);
            Xpos = Xpos - 2.5f;
            TreeCounter ++;
        }
    }

	void Update () 
    {
	    
	}
}
