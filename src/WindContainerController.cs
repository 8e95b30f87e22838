/*
 * Builds the race track from map prefabs laid end to end and tracks race state for other scripts:
 * how many riders have finished and where the track ends. CreateMaps runs at start, spread over
 * frames. It picks a map count from the race level and either replays the map list kept in static
 * fields, when the level is unchanged, or draws a new random list. It then moves the end plane and
 * updates BorderEndZ, which the HUD progress bar reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindContainerController : MonoBehaviour
{
    [SerializeField]
    private Transform mapParent;
    [SerializeField]
    private Transform ridersParent;
    [SerializeField]
    private Transform endBorderPlane;

    private int finishedPlayerCount = 0;
    private int mapCount = 1;

    public float BorderEndZ = 711;
    public float BorderLeftX = -75;
    public float BorderRightX = 75;
    public float BorderTopSkyY = 200.0f;

    /// <summary>
    /// Static, so the map list survives the scene reload and retrying a level gives the same track.
    /// </summary>
    public static string last_map_numbers = string.Empty;
    public static int last_race_level =  -1;

    void Start()
    {
        StartCoroutine(this.CreateMaps());
    }

    public int GetMapCount()
    {
        return this.mapCount;
    }

    public IEnumerator CreateMaps()
    {
        yield return null;

       
        int currentLevel = WindGameManager.GetCurrentLevel();

        if(currentLevel == 1)
        {
            this.mapCount = 4;
        }
        else
        {
            // The division is integer division. For example, level 25 gives 2 × 2 + 6 = 10 maps,
            // and from level 60 on the count is capped at 18.
            this.mapCount = Mathf.FloorToInt(currentLevel / 10) * 2 + 6;
        }

        if (this.mapCount >= 18)
        {
            this.mapCount = 18;
        }

        yield return null;
       

        float lastMapPos = 0;

        // The same level as the last build reuses the stored comma-separated map numbers, so the
        // stored count is used instead of mapCount.
        if (last_race_level == currentLevel)
        {   
            string[] map_arr = last_map_numbers.Split(',');
            for (int i = 0; i < map_arr.Length; i++)
            {
                GameObject prefab = Resources.Load<GameObject>("Maps/Map" + map_arr[i]);             
                GameObject mapGo = GameObject.Instantiate<GameObject>(prefab, this.mapParent);
                mapGo.transform.localPosition = new Vector3(0, 0, lastMapPos);
                lastMapPos += 150.0f;
                yield return null;
            }
        }
        else
        {
            last_map_numbers = string.Empty; 
            last_race_level = currentLevel;
            for (int i = 0; i < this.mapCount; i++)
            {
                int seed = 0;

                if(currentLevel <= 10)
                {
                    // Integer Random.Range excludes its upper bound, so prefabs 1 to 9 are used up
                    // to level 10 and 1 to 14 after that.
                    seed = Random.Range(1, 10);
                }
                else
                {
                    seed = Random.Range(1, 15);
                }

                if (last_map_numbers.Equals(string.Empty))
                {
                    last_map_numbers = seed.ToString();
                }
                else
                {                  
                    last_map_numbers = string.Format("{0},{1}", last_map_numbers, seed);
                }     
                       

                GameObject prefab = Resources.Load<GameObject>("Maps/Map" + seed.ToString());
                GameObject mapGo = GameObject.Instantiate<GameObject>(prefab, this.mapParent);
                mapGo.transform.localPosition = new Vector3(0, 0, lastMapPos);
                lastMapPos += 150.0f;
                yield return null;
            }
        }

        

        // Each map is 150 units long. For example, 4 maps end at 600, which puts the finish plane
        // at z 400.
        this.endBorderPlane.position = new Vector3(0, 0, lastMapPos - 200.0f);
        BorderEndZ = this.endBorderPlane.position.z;
    }

    public void CreatePlayer()
    {
        List<Vector3> posList = new List<Vector3>();
        posList.Add(new Vector3(0.0f, 27.1f, -129.92f));
        posList.Add(new Vector3(-2.0f, 27.1f, -129.92f));
        posList.Add(new Vector3(2.0f, 27.1f, -129.92f));
        posList.Add(new Vector3(-4.0f, 27.1f, -129.92f));
        posList.Add(new Vector3(-4.0f, 27.1f, -129.92f));
    }

    public void StartAllRidersFly()
    {
        for(int i = 0, childCount = ridersParent.childCount; i < childCount; i++)
        {
            ridersParent.GetChild(i).GetComponent<AIRiderScript>().StartFly();
        }
    }

    public int GetFinishedPlayerCount()
    {
        return this.finishedPlayerCount;
    }

    public void AddFinishedPlayer()
    {
        this.finishedPlayerCount++;
    }
}
