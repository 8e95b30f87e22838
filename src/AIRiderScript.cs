/*
 * Drives a computer-controlled rider that races forward along +z beside the player. Start reads
 * the level, sets a randomized top speed, picks a skin and poses the rider standing. StartFly,
 * called from outside, switches to the riding pose and turns on the motion in FixedUpdate. Each
 * physics step the rider accelerates toward its cap and steers in x and y toward the yellow ring
 * the player script reports. It also drifts toward a random offset from the player and gets a
 * timed boost from ring triggers. Crossing the container's end z reports this rider as finished,
 * once.
 */
using UnityEngine;

public class AIRiderScript : MonoBehaviour {

  [SerializeField] private Transform broomTrans;
  [SerializeField] private Transform characterTrans;
  [SerializeField] private Animator mAnimator;
  [SerializeField] private Transform playerTrans;
  [SerializeField] private WindContainerController windContainer;


  private Transform mTrans;
  private Rigidbody mRb;

  private bool isFlying;

  private bool IsSpeedUp;
  public float currentSpeed = 10f;
  public float speedUpFactor = 1.2f;
  private float speedUpTime = 1f;
  /// <summary>
  /// Forward speed cap, fixed in Start; FixedUpdate raises currentSpeed up to it.
  /// </summary>
  private float maxSpeedValue;
  private bool IsFinished;
  private Vector3 offsetRandomXY = Vector3.zero;
  public float nextRandomXYTime = 2f;
  private float speedUpValue = 0.25f;
  public int currentLevel = 1;

  private bool hasYellowCircleTarget;
  private Transform targetCircleTrans;
  private PlayerRiderScript playerRiderScript;


  void Start () {
    mTrans = transform;
    mRb = GetComponent<Rigidbody>();
    currentLevel = WindGameManager.GetCurrentLevel();
    // Random.Range with floats includes both ends, so an enemy speed of 40 gives a cap between 28
    // and 36, and riders differ in pace.
    maxSpeedValue = WindGameManager.GetRaceLevelEnemySpeed() * Random.Range(0.7f, 0.9f);
    SwitchSkin();
    SwitchToStandStatus();
  }

  public void StartFly()
  {
    // FixedUpdate asks this cached script for ring targets; it stays null until StartFly runs, so
    // no ring steering happens before then.
    playerRiderScript = playerTrans.GetComponent<PlayerRiderScript>();
    SwitchToRideStatus();
    isFlying = true;
    RandomOffsetWithPlayer();
  }

  public void RandomOffsetWithPlayer()
  {
    // The int overload excludes 5, so each axis gets 2, 3 or 4 units with a random sign and is
    // never zero.
    offsetRandomXY.x = Random.Range(2, 5) * (Random.Range(0, 2) == 0 ? 1 : -1);
    offsetRandomXY.y = Random.Range(2, 5) * (Random.Range(0, 2) == 0 ? 1 : -1);
    // The next re-roll comes 2 to 6 seconds later; FixedUpdate counts this down.
    nextRandomXYTime = 2f + Random.Range(0f, 4f);
  }

  void FixedUpdate () {
    if(isFlying)
    {
      if (currentSpeed < maxSpeedValue)
      {
        // At a 0.02 s step with speedUpValue 0.25 this adds 0.205 per step, about 10.25 units per
        // second, and the clamp below stops it from passing the cap.
        currentSpeed += Time.fixedDeltaTime * 10 + Time.fixedDeltaTime * speedUpValue;
        if (currentSpeed > maxSpeedValue)
        {
          currentSpeed = maxSpeedValue;
        }
      }

      if(playerRiderScript != null)
      {
        if(hasYellowCircleTarget)
        {
          // Steering toward the ring happens in x and y only; forward motion comes from the speed
          // code further down.
          if(targetCircleTrans != null)
          {
            Vector3 dir = targetCircleTrans.position - mTrans.position;
            dir.z = 0;
            if(dir.magnitude > 2.5f)
            {
              // Capping the offset at 2.5 limits this lateral move to 2.5 * 3 = 7.5 units per
              // second.
              dir = dir.normalized * 2.5f;
            }
            mTrans.position += dir * 1.5f * 2f * Time.fixedDeltaTime;

            // Once the rider is past the ring in z, it takes whatever ring the player script
            // reports now; null sends it back to the search branch.
            if(mTrans.position.z > targetCircleTrans.position.z)
            {
              targetCircleTrans = playerRiderScript.GetForwardYellowCircleTransform();
              if(targetCircleTrans == null)
              {
                hasYellowCircleTarget = false;
              }
            }
          }
        }
        else
        {
          // The target comes from the player script, so AI riders aim at the ring the player's
          // search picked.
          targetCircleTrans = playerRiderScript.GetForwardYellowCircleTransform();
          if(targetCircleTrans != null)
          {
            hasYellowCircleTarget = true;
          }
        }
      }

      if(IsSpeedUp)
      {
        if(currentSpeed < maxSpeedValue)
        {
          // During a boost, speed still creeps up by speedUpValue per second while under the cap,
          // and the forward step is scaled by speedUpFactor.
          currentSpeed += Time.fixedDeltaTime * speedUpValue;
        }
        mTrans.position += Vector3.forward * Time.fixedDeltaTime * currentSpeed * speedUpFactor;
      }
      else
      {
        mTrans.position += Vector3.forward * Time.fixedDeltaTime * currentSpeed;
      }

      RaycastHit hitInfo;
      Ray ray = new Ray(mTrans.position, mTrans.forward);

      // A Default-layer hit within 10 units straight ahead makes the rider head for the player's
      // exact x and y instead of the offset point.
      if(Physics.Raycast(ray, out hitInfo, 10f, 1 << LayerMask.NameToLayer("Default")))
      {
        Vector3 dir = playerTrans.position - mTrans.position;
        dir.z = 0;
        dir = dir.normalized;
        mTrans.position += dir * Time.fixedDeltaTime * 2.5f * speedUpFactor;
      }
      else
      {
        // Otherwise it drifts toward the player's position plus the random offset, at 2.5 units
        // per second times speedUpFactor.
        Vector3 dir = playerTrans.position + offsetRandomXY - mTrans.position;
        dir.z = 0;
        dir = dir.normalized;
        mTrans.position += dir * Time.fixedDeltaTime * 2.5f * speedUpFactor;
      }
    }

    // The boost timer runs every step, flying or not; when it ends the factor resets to 1, which
    // also scales the lateral moves above.
    if(IsSpeedUp)
    {
      speedUpTime -= Time.fixedDeltaTime;
      if(speedUpTime <= 0f)
      {
        IsSpeedUp = false;
        speedUpFactor = 1f;
      }
    }

    // This runs even before StartFly, so a new offset is rolled every 2 to 6 seconds.
    nextRandomXYTime -= Time.fixedDeltaTime;
    if(nextRandomXYTime <= 0f)
    {
      RandomOffsetWithPlayer();
    }

    // IsFinished makes sure the container counts each rider only once.
    if(!IsFinished)
    {
      if(mTrans.position.z >= windContainer.BorderEndZ)
      {
        IsFinished = true;
        windContainer.AddFinishedPlayer();
      }
    }
  }

  private void OnTriggerEnter(Collider other)
  {
    if(other.gameObject.layer == LayerMask.NameToLayer("RingYellow"))
    {
      // A yellow ring gives 2 seconds of 1.2 times forward speed; entering another ring restarts
      // the timer instead of adding to it.
      IsSpeedUp = true;
      speedUpTime = 2f;
      speedUpFactor = 1.2f;
    }
  }

  void SwitchToStandStatus()
  {
    // Fixed values for the standing pose; SwitchToRideStatus overwrites the same broom properties
    // and the character rotation.
    broomTrans.localPosition = new Vector3(0.36f, 0.04f, 0.44f);
    broomTrans.eulerAngles = new Vector3(-90, 0, 0);
    broomTrans.localScale = new Vector3(1, 1, 1.2f);
    characterTrans.eulerAngles = new Vector3(0, 0, 0);
    mAnimator.Play("StandGrab", 0);

  }

  void SwitchToRideStatus()
  {
    broomTrans.localPosition = new Vector3(0f, -0.203f, -0.16f);
    broomTrans.eulerAngles = new Vector3(0, 0, 0);
    broomTrans.localScale = new Vector3(1.2f, 1.2f, 1.5f);
    characterTrans.eulerAngles = new Vector3(90, 0, 0);
    mAnimator.Play("RopeClimbLoop", 0);
  }

  void SwitchSkin()
  {
    // Only the first childCount - 1 children are treated as skins; the last child is neither
    // enabled nor disabled.
    int totalSkinCount = characterTrans.childCount - 1;
    // The int overload excludes the upper bound, so with 5 children the index is 0 to 3.
    int skinIndex = Random.Range(0, totalSkinCount);
    for(int i = 0; i < characterTrans.childCount -1; i++)
    {
      if(i == skinIndex)
      {
        characterTrans.GetChild(i).gameObject.SetActive(true);
      }
      else
      {
        characterTrans.GetChild(i).gameObject.SetActive(false);
      }
    }
  }
}
