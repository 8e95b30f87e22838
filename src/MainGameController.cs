/*
 * Runs the group-dance loop. Start collects a MyHumanController from each child of humanContainer,
 * marks the game as playing and starts a coroutine. After 2 s, and then every 6 s while playing,
 * that coroutine picks a random animation name, plays one of two whistles in alternation and sends
 * the name to every human. CreateNewHuman grows a rows-by-columns grid (sizes in lineSize,
 * occupancy in lineData) and spawns a human at the next free cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainGameController : MonoBehaviour
{
    private int humanCount = 0;

    [SerializeField]
    public WhistleHelper whistleHelper;
    [SerializeField]
    public Transform humanContainer;
    [SerializeField]
    public GameObject humanPrefab;

    private List<MyHumanController> myHumanList;

    /// <summary>
    /// action count
    /// </summary>
    private int actionCount = 0;

    /// <summary>
    /// the wait time for a action
    /// </summary>
    private float activeWaitTime = 6.0f;


    private string[] commonds = { "TURN LEFT", "TURN RIGHT", "TURN BACK", "WALK" };

    private string direction_now = "N";
    private string lastCommond = string.Empty;

    private string[] my_anims =
{
        "fortnite_floss", 
        "fortnite_wiggle", 
        "CheeringOneHand",
        "BicepCurl", 
        "NodHead", 
        "SwingDance", 
        "Taunt", 
        "Speedbag", 
        "Victory", 
        "Wheeling",
    };

    /// <summary>
    /// lineSize[0] is the row count and lineSize[1] the column count, so the start is 3 × 2 = 6
    /// cells.
    /// </summary>
    private int[] lineSize = new int[2] {3, 2};
    private int[,] lineData = new int[20, 30];

    // Start is called before the first frame update
    void Start()
    {
        CreateInitialHumans();
        MyGameManager.isGamePlaying = true;
        StartCoroutine(StartActionWhistle());
    }



    public void CreateInitialHumans()
    {
        myHumanList = new List<MyHumanController>();
        for (int i = 0; i < humanContainer.childCount; i++)
        {
            myHumanList.Add(humanContainer.GetChild(i).GetComponent<MyHumanController>());
        }

        // The grid is rebuilt with room for up to 30 rows and 20 columns, the indices used by
        // CreateNewHuman.
        lineData = new int[30, 20];

        for (int i = 0; i < lineSize[0]; i++)
        {
            for (int j = 0; j < lineSize[1]; j++)
            {
                lineData[i, j] = 0;
            }   
        }

        // Every cell of the starting grid is marked as taken.
        for (int j = 0; j < lineSize[1]; j++)
        {
            for (int i = 0; i < lineSize[0]; i++)
            {
                Debug.Log("insert 1: " + i + " " + j);
                lineData[i, j] = 1;
            }
        }

    }

    public void CreateNewHuman()
    {
        // When the child count equals the grid capacity, the grid grows: it adds a row if (rows +
        // 1) / columns stays at most 2.25, otherwise a column. For example, 3×2 gives 4/2 = 2, so
        // it becomes 4×2; 4×2 gives 5/2 = 2.5, so it becomes 4×3.
        if (humanContainer.childCount == lineSize[0] * lineSize[1])
        {
            if (((lineSize[0] + 1) * 1.0f / lineSize[1]) <= 2.25f)
            {
                lineSize[0]++;
            }
            else
            {
                lineSize[1]++;
            }
        }

        // The search checks the last row across all but the last column, then the last column
        // across all but the last row; if neither has a free cell, the corner cell is used. After
        // 3×2 grows to 4×2, cell (3, 0) is taken first.
        var indexRow = lineSize[0] - 1;
        var ifFoundItem = false;
        var indexCol = lineSize[1] - 1;

        for (int j = 0; j < lineSize[1] - 1; j++)
        {
            if (lineData[indexRow, j] == 0)
            {
                indexCol = j;
                ifFoundItem = true;
                break;
            }
        }
        
        if (!ifFoundItem)
        {
            for (int i = 0; i < lineSize[0] - 1; i++)
            {
                if (lineData[i, indexCol] == 0)
                {
                    indexRow = i;
                    ifFoundItem = true;
                    break;
                }
            }
            
        }
 

        lineData[indexRow, indexCol] = 1;

        var go = Instantiate(humanPrefab, humanContainer);
        // Cell indices are used directly as local x and z, so humans stand one unit apart.
        go.transform.localPosition = new Vector3(indexRow, 0, indexCol);
        myHumanList.Add(go.GetComponent<MyHumanController>());

        Debug.Log("indexRow " + indexRow + " indexCol " + indexCol);
    }


    /// <summary>
    /// The main logic to start commands
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartActionWhistle()
    {
        yield return new WaitForSeconds(2.0f);

        while (MyGameManager.isGamePlaying)
        {
            actionCount++;
            
            string commond = GetNextCommand();

            commond = my_anims[Random.Range(0, my_anims.Length)];

            // Even counts play whistle 1 and odd counts whistle 2; both send the same animation to
            // every human.
            if (actionCount % 2 == 0)
            {
                whistleHelper.PlayWhistle1();
                foreach (var human in myHumanList)
                {
                    human.PlayCommond(commond);
                }
            } else
            {
                whistleHelper.PlayWhistle2();
                foreach (var human in myHumanList)
                {
                    human.PlayCommond(commond);
                }
            }

            yield return new WaitForSeconds(activeWaitTime);
        }

    }

    /// <summary>
    /// Get a sequence of action commands
    /// </summary>
    /// <returns></returns>
    public string GetNextCommand()
    {
        var command = commonds[Random.Range(0, commonds.Length)];

        // Returns a random command. After "CROUCH DOWN" it returns "CROUCH UP", and a command
        // equal to the previous one becomes an empty string. Because the empty string is then
        // stored, a pair like WALK, WALK yields WALK then blank, and a third WALK is allowed
        // again.
        if (lastCommond.Equals("CROUCH DOWN"))
            command = "CROUCH UP";

        if (lastCommond == command)
            command = string.Empty;

        lastCommond = command;

        return command;
    }



}
