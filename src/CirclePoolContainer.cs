/*
 * Sets up and runs one pool-style level. At start it tints the fog and tube materials, spawns one
 * pin for each row of the layout returned by CirclePoolDataFactory, and then places the diamond
 * cube at a random spot. BlowUpAllPins is the round-end check: it detonates the pins that report
 * themselves ready, then tells the canvas the level is won or failed, or else plays a
 * glow-and-shake effect on the platform bottom. Other public calls spawn floating score text, and
 * RollPlatform gives the platform a short spin in a random direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CirclePoolContainer : MonoBehaviour
{
    [SerializeField]
    private Transform pinParent;

    [SerializeField]
    private GameObject ballPrefab;

    [SerializeField] 
    private MeshRenderer platformBottomRender;

    [SerializeField]
    private Material pbBlack;

    [SerializeField]
    private Material pbOrange;

    [SerializeField] 
    private GameObject pinScoreTextPrefab;

    [SerializeField]
    private CirclePoolCanvas circlePoolCanvas;

    [SerializeField]
    private Transform diamondCube;

    [SerializeField]
    private MeshRenderer fogPlaneRender;

    [SerializeField]
    private MeshRenderer[] platformTubeRenders;

    // Start is called before the first frame update
    void Start()
    {
        // Colors are set first, then pins are built from the saved layout; the diamond is placed
        // in a coroutine, so it appears no sooner than the next frame.
        InitTubeFogColor();
        CreateEnvPins();
        StartCoroutine(CreateDiamondCube());

    }

    private void InitTubeFogColor()
    {
        // One color pair is applied to the fog plane and to every tube; reading .material gives
        // each renderer its own material instance, so the shared asset keeps its color.
        var tubeFogColor = CirclePoolColorData.GetTubeFogColor();
        fogPlaneRender.material.color = tubeFogColor.fogColor;

        for (int i = 0; i < platformTubeRenders.Length; i++)
        {
            platformTubeRenders[i].material.color = tubeFogColor.tubeColor;
        }
    }

    private void CreateEnvPins()
    {
        var pinsArr = CirclePoolDataFactory.CreatePinsData();
        
        // GetLength(0) counts rows, and each row is x, y, z, so a six-row table gives six pins.
        for (int i = 0; i < pinsArr.GetLength(0); i++)
        {
            // Pins are parented to pinParent because BlowUpAllPins later counts and scans its
            // children.
            var go = Instantiate(ballPrefab, pinParent);
            go.transform.position = new Vector3(pinsArr[i,0], pinsArr[i,1], pinsArr[i,2]);
            go.transform.eulerAngles = Vector3.zero;
            go.SetActive(true);
        }
        
    }


    private IEnumerator CreateDiamondCube()
    {
        // Yielding a non-null value waits a single frame before the placement starts.
        yield return 1;
        
        // Multiplying insideUnitCircle by 9 gives a point in a disc of radius 9; its x and y
        // become world x and z.
        var circleV2 = UnityEngine.Random.insideUnitCircle * 9;
        var gotIt = false;

        while (!gotIt)
        {
            // A point is rejected if it lies within 1.5 of x = 0 or of z = -5. For example, (0.8,
            // 3) fails on x, (4, -5.9) fails on z and (4, 3) is accepted. Each retry costs one
            // frame.
            if (Mathf.Abs(circleV2.x) > 1.5f && Mathf.Abs(circleV2.y - (-5)) > 1.5f)
            {
                diamondCube.position = new Vector3(circleV2.x, 0, circleV2.y);
                gotIt = true;
            } else
            {
                circleV2 = UnityEngine.Random.insideUnitCircle * 9;
            }
            
            yield return null;
        }
        
        // The cube is shown only after a valid position has been assigned.
        diamondCube.gameObject.SetActive(true);

    }

    public void BlowUpAllPins()
    {
        var anyBlownUp = false;

        var pinsLeft = pinParent.childCount;

        for (int i = 0; i < pinParent.childCount; i++)
        {
            var bps = pinParent.GetChild(i).GetComponent<BowlingPinScript>();
            if (bps.IsGonnaBlowUp())
            {
                bps.BlowUp();
                anyBlownUp = true;
                pinsLeft--;
            }
        }

        // Win is checked before fail, so clearing the last pins with the last ball still counts as
        // a win; the glow plays only when the level goes on.
        if (pinsLeft == 0)
        {
            circlePoolCanvas.OnLevelWin();
            return;
        }

        // The level fails only if pins remain and the canvas reports no balls left.
        if (circlePoolCanvas.GetBallCount() == 0)
        {
            circlePoolCanvas.OnLevelFail();
            return;
        }
        
        if (anyBlownUp)
        {
            StartCoroutine(StartBottomColorChange());
        }
        
    }


    private void ResetPlatformBottomColor()
    {
        platformBottomRender.material = pbBlack;
    }


    public void CreateNewPinScore(Vector3 pinPos)
    {
        // Instantiating under this transform keeps the prefab's local offset; adding pinPos then
        // moves the text over the pin while keeping that offset.
        var go = Instantiate(pinScoreTextPrefab, transform);
        go.transform.position += pinPos;
        go.SetActive(true);

        var txt  = go.GetComponent<TextMeshPro>();
        // The first child carries a second TextMeshPro that gets the same text, so both layers
        // show the same number.
        var txt2 = go.transform.GetChild(0).GetComponent<TextMeshPro>();

        // Random.Range with int bounds excludes the maximum, so the bonus is 0 or 1. For example,
        // a saved level of 3 gives +3 or +4; with no saved value it gives +1 or +2.
        int score = PlayerPrefs.GetInt(CirclePoolCanvas.LEVEL_COMPLETED, 1) + UnityEngine.Random.Range(0, 2);

        txt.text = String.Format("+{0}", score);
        txt2.text = String.Format("+{0}", score);

        GameObject.Find("Canvas").GetComponent<CirclePoolCanvas>().UpdateScoreText(score);

        // The score text is removed 0.4 s after it spawns.
        Destroy(go, 0.4f);
    }

    private IEnumerator PinScoreShow(GameObject pinScoreGo)
    {
        yield break;
    }

    private IEnumerator StartBottomColorChange()
    {
        EZCameraShake.CameraShaker.Instance.ShakeOnce(0.1f, 0.2f, 0.1f, 0.1f);

        float startTime = 0;

        // Glow ramps up for about 0.2 s. At startTime 0.2 the power is 0.25 and the texture
        // strength is 0.5; the lines after the loop set exactly these values, because the last
        // frame usually overshoots.
        while (startTime < 0.2f)
        {
            startTime += Time.deltaTime;
            platformBottomRender.material.SetFloat("_MKGlowPower", startTime * 1.25f);
            platformBottomRender.material.SetFloat("_MKGlowTexStrength", startTime * 2.5f);
            yield return null;
        }

        platformBottomRender.material.SetFloat("_MKGlowPower", 0.25f);
        platformBottomRender.material.SetFloat("_MKGlowTexStrength", 0.5f);

        yield return null;

        // Glow ramps back down from wherever startTime ended (just over 0.2) to zero, and then
        // both values are forced to 0.
        while (startTime > 0)
        {
            startTime -= Time.deltaTime;
            platformBottomRender.material.SetFloat("_MKGlowPower", startTime * 1.25f);
            platformBottomRender.material.SetFloat("_MKGlowTexStrength", startTime * 2.5f);
            yield return null;
        }

        platformBottomRender.material.SetFloat("_MKGlowPower", 0f);
        platformBottomRender.material.SetFloat("_MKGlowTexStrength", 0f);
    }




    public void RollPlatform()
    {
        StartCoroutine(SlowRollPlatform());
    }

    public IEnumerator SlowRollPlatform()
    {
        var startTime = 0f;

        // Random.Range(0, 2) returns 0 or 1, so the spin goes left or right with equal chance.
        var direction = (UnityEngine.Random.Range(0, 2) == 0) ? -1 : 1; 

        // Spin is about the Y axis at 50 degrees per second for roughly 0.4 s, which comes to
        // about 20 degrees in total.
        while (startTime < 0.4f)
        {
            transform.eulerAngles += new Vector3(0, 50f, 0) * Time.deltaTime * direction;
            startTime += Time.deltaTime;
            yield return null;
        }
        
    }

}
