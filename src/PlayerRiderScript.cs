/*
 * Controls the player's rider in the wind race. After StartMoving it advances along +z every
 * physics step, while touch drags steer a lateral offset that tilts the rider model and moves the
 * whole rig. Yellow-ring hits relayed from child colliders give a 2-second boost, effects and a
 * money bonus, and obstacle hits end the run with the fail view. A coroutine tracks the next ring
 * ahead, which AI riders read, and removes map chunks left behind. Reaching the container's end z
 * shows the rank view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.Advertisements;
using EZCameraShake;

public class PlayerRiderScript : MonoBehaviour {

  [SerializeField] private Transform riderTrans;
  [SerializeField] private Animator mAnimator;
  [SerializeField] private GameObject moneySphere;
  [SerializeField] private WindCanvasController windCanvas;
  [SerializeField] private WindContainerController windContainer;
  [SerializeField] private CameraFollowScript cameraFollowScript;
  [SerializeField] private WindFXHelper fXHelper;

  private Transform outTrans;
  private Camera mCamera;
  private GameObject cameraSpeedWarp;
  private Rigidbody riderRb;

  private bool isMoving;
  private bool isTouchedDown;
  private bool isOnDrag;
  private bool IsGameEnd;
  private bool IsSpeedUp;
  private float touchSpeed = 10f;
  private Vector3 moveOffset = Vector3.zero;
  private Vector3 moveDirection = Vector3.zero;
  private Vector3 lastTouchPoint = Vector3.zero;
  private float currentSpeed = 10f;
  private float speedUpFactor = 1.2f;
  private float speedUpTime = 1f;
  /// <summary>
  /// Set in StartMoving to half the upgraded max speed; during a boost currentSpeed only grows
  /// while it is below this.
  /// </summary>
  private float maxSpeedValue;
  private float speedUpValue = 0.25f;
  public int currentLevel = 1;
  public int currentLevelMoney = 0;
  private Transform yellowCircleTarget;

  void Start () {
    mCamera = Camera.main;
    cameraSpeedWarp = mCamera.transform.Find("SpeedWarp").gameObject;
    outTrans = transform;
    riderRb = riderTrans.GetComponent<Rigidbody>();
    mAnimator.Play("RopeClimbLoop", 0);
    currentLevelMoney = 0;
    currentLevel = WindGameManager.GetCurrentLevel();
  }

  public void StartMoving()
  {
    isMoving = true;
    maxSpeedValue = WindGameManager.GetMaxSpeedValue(WindGameManager.GetMaxSpeedLevel()) * 0.5f;
    // This is the bonus over the level-1 value, so at upgrade level 1 it is 0 and adds nothing to
    // acceleration.
    speedUpValue = WindGameManager.GetSpeedUpValue(WindGameManager.GetSpeedUpLevel()) - WindGameManager.GetSpeedUpValue(1);
    StartCoroutine(ForwardYellowCircle (  ));
    windContainer.transform.Find("RidersParent/Rider_1").gameObject.SetActive(false);
  }

  void OnDestroy()
  {
    StopAllCoroutines();
  }

  void FixedUpdate () {
    if(!isMoving)
    {
      return;
    }


    //forward 
    if(currentSpeed < 30f)
    {
      // Base acceleration stops at 30 whatever maxSpeedValue is; with no upgrade it adds 10 per
      // second, so going from 10 to 30 takes about 2 seconds.
      currentSpeed += Time.fixedDeltaTime * 10 + Time.fixedDeltaTime * speedUpValue;
      if(currentSpeed > 30f)
      {
        currentSpeed = 30f;
      }
    }

    if(isTouchedDown)
    {
      // A drag event came in since the last step; clearing the flag makes each TouchMove count
      // once.
      if(isOnDrag)
      {
        isOnDrag = false;
        // adjust move direction
        if(moveDirection.magnitude < 10f)
        {
          // A drag velocity up to 10 is used as it is; larger ones are normalized to 10, which
          // limits how fast the offset changes.
          moveOffset += moveDirection * Time.fixedDeltaTime;
        }
        else
        {
          moveOffset += moveDirection.normalized * 10f * Time.fixedDeltaTime;
        }

        // The offset stays in a disc of radius 2.5: for example (2.5, 2.5) passes the axis clamps
        // and is then shrunk to about (1.77, 1.77).
        moveOffset.x = Mathf.Clamp(moveOffset.x, -2.5f, 2.5f);
        moveOffset.y = Mathf.Clamp(moveOffset.y, -2.5f, 2.5f);
        moveOffset.z = 0f;

        if(moveOffset.magnitude > 2.5f)
        {
          moveOffset = moveOffset.normalized * 2.5f;
        }

        // The tilt is 10 degrees per unit of offset, so the full 2.5 gives 25 degrees, banking
        // against the drag direction.
        riderTrans.localEulerAngles = new Vector3(moveOffset.y * -10f , 0, moveOffset.x * -10f);

        riderTrans.localPosition = moveOffset;
      }
      // The rig moves sideways at 15 units per second per unit of offset, up to 37.5, and keeps
      // moving after release because moveOffset is not reset.
      outTrans.position += moveOffset * 1.5f * 10 * Time.fixedDeltaTime;
    }
    else
    {
      outTrans.position += moveOffset * 1.5f * 10 * Time.fixedDeltaTime;
    }

    if(IsSpeedUp)
    {
      if(currentSpeed < maxSpeedValue)
      {
        currentSpeed += Time.fixedDeltaTime * speedUpValue;
      }
      outTrans.position += Vector3.forward * Time.fixedDeltaTime * currentSpeed * speedUpFactor;
    }
    else
    {
      outTrans.position += Vector3.forward * Time.fixedDeltaTime * currentSpeed;
    }

    // When the boost runs out, only the speed warp is turned off; speedUpFactor keeps its value.
    if(IsSpeedUp)
    {
      speedUpTime -= Time.fixedDeltaTime;
      if(speedUpTime <= 0f)
      {
        IsSpeedUp = false;
        cameraSpeedWarp.SetActive(false);
      }
    }

    // After the run ends, movement goes on, but the border clamps and the finish check are
    // skipped.
    if(IsGameEnd)
    {
      return;
    }

    // Keeps the rig 2.5 units inside the side borders, the same value as the offset limit.
    if(outTrans.position.x < windContainer.BorderLeftX + 2.5f)
    {
      outTrans.position = new Vector3(windContainer.BorderLeftX + 2.5f, outTrans.position.y, outTrans.position.z);
    }
    else if(outTrans.position.x > windContainer.BorderRightX - 2.5f)
    {
      outTrans.position = new Vector3(windContainer.BorderRightX - 2.5f, outTrans.position.y, outTrans.position.z);
    }
    if(outTrans.position.y > windContainer.BorderTopSkyY)
    {
      outTrans.position = new Vector3(outTrans.position.x, windContainer.BorderTopSkyY, outTrans.position.z);
    }

    // Because of the IsGameEnd guard above, GameEnd and the haptic pulse fire only once.
    if(outTrans.position.z >= windContainer.BorderEndZ)
    {
      IsGameEnd = true;
      GameEnd();
      MyGameManager.TriggerMediumImpact();
    }
  }

  public void TouchDown(BaseEventData _e)
  {
    if(!isMoving)
    {
      return;
    }

    isTouchedDown = true; 
    PointerEventData pointerEventData = _e as PointerEventData;
    // Viewport coordinates run from 0 to 1 across the screen, so drag deltas do not depend on
    // resolution.
    lastTouchPoint = mCamera.ScreenToViewportPoint(new Vector3(pointerEventData.position.x, pointerEventData.position.y, 0f));
  }

  public void TouchMove(BaseEventData _e)
  {
    if(!isMoving)
    {
      return;
    }

    isOnDrag = true; 

    PointerEventData pointerEventData = _e as PointerEventData;

    Vector3 viewPoint = mCamera.ScreenToViewportPoint(new Vector3(pointerEventData.position.x, pointerEventData.position.y, 0f));
    Vector3 deltaViewPointValue = viewPoint - lastTouchPoint;
    lastTouchPoint = viewPoint;
    // A drag across a quarter of the screen width gives x = 50; y is scaled by a further 16/9 * 2,
    // so a quarter of the height gives about 177.8.
    moveDirection.x = deltaViewPointValue.x * 200f;
    moveDirection.y = deltaViewPointValue.y * 200f * (16f / 9f) * 2;
    moveDirection.z = 0;
  }

  public void TouchUp(BaseEventData _e)
  {
    // A release with no press before it is ignored.
    if(!isMoving || !isTouchedDown)
    {
      return;
    }

    isMoving = true;
    isTouchedDown = false;
    moveDirection = Vector3.zero;
  }

  public void CollideGameOver()
  {
    isMoving = false;
    // Only the first hit turns off the animator, hides the money sphere, shakes the camera and
    // schedules the fail view one second later; a hit after the finish does none of this.
    if(!IsGameEnd)
    {
      mAnimator.enabled = false;
      moneySphere.SetActive(false);
      CameraShaker.Instance.ShakeOnce(0.2f, 0.2f, 0.2f, 0.5f);
      MyGameManager.TriggerMediumImpact();
      Invoke("ShowFail", 1f);
    }
    IsGameEnd = true;
  }

  public void CollideSpeedUp()
  {
    // A ring entered while more than 1.8 s of the boost remain, that is within 0.2 s of the last
    // one, is ignored.
    if(IsSpeedUp && speedUpTime >= 1.8f)
    {
    }
    else
    {
      IsSpeedUp = true;
      speedUpTime = 2f;
      fXHelper.PlayCrossRingEffect(riderTrans.position + riderTrans.forward * 1.5f);
      cameraSpeedWarp.SetActive(true);
      MyGameManager.TriggerLightImpact();

      // At level 3 the bonus is 3 to 12 plus 15, so 18 to 27.
      currentLevelMoney += Random.Range(currentLevel, currentLevel + 10) + (currentLevel * 5);
      cameraFollowScript.StartSpeedUp();
    }
  }

  #region private function

  void OnCollisionEnter(Collision collision)
  {
    Debug.Log("collision layer: " + collision.collider.gameObject.layer);
    var layer = collision.collider.gameObject.layer;

    if(layer == 0)
    {

    }

  }

  void ShowFail()
  {
    windCanvas.ShowFailView(currentLevelMoney);
  }

  void GameEnd()
  {
    windCanvas.ShowRankView(currentLevelMoney);
  }

  public void AddLevelMoney(int addMoney)
  {
    currentLevelMoney += addMoney;
  }

  public int GetCurrentLevelMoney()
  {
    return currentLevelMoney;
  }

  public float GetCurrentSpeed()
  {
    return currentSpeed;
  }

  public float GetMaxSpeedValue()
  {
    return maxSpeedValue;
  }

  /// <summary>
  /// AI riders read this every physics step; it is null until the coroutine finds a ring.
  /// </summary>
  public Transform GetForwardYellowCircleTransform()
  {
    return yellowCircleTarget;
  }

  IEnumerator ForwardYellowCircle()
  {
    yield return 10;
    Transform MapParent = windContainer.transform.Find("MapParent");
    while(true)
    {
      bool isGetTarget = false;
      for(int i = 0; i < MapParent.childCount && !isGetTarget; i++)
      {
        // Each map chunk needs a Rings child; the first ring more than 20 units ahead and within
        // 40 units in x and y wins, searched in hierarchy order.
        Transform ringsTrans = MapParent.GetChild(i).Find("Rings");
        for(int j = 0; j < ringsTrans.childCount && !isGetTarget; j++)
        {
          if(ringsTrans.GetChild(j).position.z > outTrans.position.z + 20f)
          {
            if(Mathf.Abs(ringsTrans.GetChild(j).position.x - outTrans.position.x) < 40f)
            {
              if(Mathf.Abs(ringsTrans.GetChild(j).position.y - outTrans.position.y) < 40f)
              {
                isGetTarget = true;
                // If no ring qualifies, the previous target is kept.
                yellowCircleTarget = ringsTrans.GetChild(j);
              }
            }
          }
        }
      }
      yield return null;
      // Each pass destroys at most one chunk, the first child, once it lies 80 units behind the
      // rider.
      if(MapParent.childCount > 0)
      {
        if(MapParent.GetChild(0).position.z < outTrans.position.z - 80f)
        {
          Destroy(MapParent.GetChild(0).gameObject);
        }
      }
      yield return 10;
    }
  }
  #endregion
}
