/*
 * Runs the player ball's shot cycle. TouchDown, TouchMove and TouchUp aim through the dotted line
 * and launch the ball. FixedUpdate then caps the speed and applies drag until the ball almost
 * stops, and at that point tells the container to blow up the pins and roll the platform. isMoving
 * blocks new aiming while a shot is running, and isTouchedDown means a move or release only counts
 * after a TouchDown. SetPurpleState boosts the ball once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CirclePoolBallScript : MonoBehaviour
{
    Rigidbody mRb;
    Transform mTrans;

    float shootTime;
    bool isMoving;
    bool isPurpleState;
    bool isTouchedDown;

    [SerializeField] Material normalBallMat;
    [SerializeField] Material purpleBallMat;
    [SerializeField] CirclePoolCameraFollow cameraFollowScript;
    [SerializeField] CirclePoolContainer circlePoolContainer;
    [SerializeField] GameObject Fx_BallSplatter;
    [SerializeField] DottedLineScript dottedLineScript;

    private float speedFactor = 1;

    void Start()
    {
        mRb = GetComponent<Rigidbody>();
        mTrans = transform;
        GetComponent<MeshRenderer>().material = normalBallMat;
        isPurpleState = false;
    }

    void FixedUpdate()
    {
        mTrans.rotation = Quaternion.Euler(0, 0, 0);

        // Upward velocity is zeroed and downward velocity is kept, so collisions cannot push the
        // ball upward.
        if (mRb.velocity.y > 0)
        {
            mRb.velocity = new Vector3(mRb.velocity.x, 0, mRb.velocity.z);
        }

        if (isMoving)
        {
            // Below 0.01 the shot counts as finished. This is the only place isMoving is cleared,
            // which lets touch input work again and resets the purple speed boost.
            if (mRb.velocity.magnitude < 0.01f)
            {
                // blow pin
                mRb.velocity = Vector3.zero;
                isMoving = false;
                speedFactor = 1;
                circlePoolContainer.BlowUpAllPins();
                circlePoolContainer.RollPlatform();
            }
            else
            {
                // The cap is 40 normally and 60 once SetPurpleState has set speedFactor to 1.5.
                if (mRb.velocity.magnitude > 40 * speedFactor)
                {
                    mRb.velocity = mRb.velocity.normalized * 40 * speedFactor;

                }

                // After the first second of a shot, each step subtracts the velocity clamped to
                // length 1, times mass, times 2, times the step time. With mass 1 and a 0.02 s
                // step, speed drops by 0.04 per step while it is at least 1.
                if (Time.time - shootTime > 1f)
                {
                    mRb.velocity -= Vector3.ClampMagnitude(mRb.velocity, 1f) * mRb.mass * 2 * Time.deltaTime;
                }
            }
        }
    }

    void LateUpdate()
    {
        // Ball only move in level
        Vector3 fromCenter = mTrans.position - Vector3.zero;
        fromCenter.y = 0;
        // Only horizontal distance is tested. When it exceeds 9.7, the whole position vector, y
        // included, is rescaled to length 9 from the origin.
        if (fromCenter.magnitude > 9.7f)
        {
            mTrans.position = mTrans.position.normalized * 9;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(0.05f, 0.2f, 0.1f, 0.1f);
        }

        if (collision.collider.CompareTag("Pin"))
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(0.05f, 0.2f, 0.1f, 0.1f);
        }

        // This vibration fires on every collision, not only on walls and pins.
        HapticUnitySoupManager.Vibrate(ImpactFeedback.Light);
    }

    public void TouchDown(BaseEventData _e)
    {
        if (isMoving)
        {
            return;
        }

        isTouchedDown = true;
        PointerEventData eventData = _e as PointerEventData;
        dottedLineScript.BeginTouchTime(eventData.position);
        dottedLineScript.SetActive(true);
        dottedLineScript.SetTargetTouchPos(eventData.position);

        mRb.velocity = Vector3.zero;
    }

    public void TouchMove(BaseEventData _e)
    {
        if (isMoving || !isTouchedDown)
        {
            return;
        }

        PointerEventData eventData = _e as PointerEventData;
        dottedLineScript.SetTargetTouchPos(eventData.position);
        mRb.velocity = Vector3.zero;
    }

    public void TouchUp(BaseEventData _e)
    {
        if (isMoving || !isTouchedDown)
        {
            return;
        }

        var distance = dottedLineScript.GetDistance();
        // A release dragged less than 1 unit is ignored and isTouchedDown stays true, so the
        // player can keep aiming.
        if (distance < 1)
        {
            return;
        }

        var direction = dottedLineScript.GetDirection();
        var power = dottedLineScript.GetPower();
        dottedLineScript.SetActive(false);
        // Direction is negated, so the ball moves opposite the drag, like a slingshot.
        mRb.AddForce(-direction * 8f * power, ForceMode.VelocityChange);


        mRb.velocity = -direction * power * 0.1f;

        shootTime = Time.time;

        isMoving = true;
        isTouchedDown = false;

        // Each accepted shot lowers the ball count on the object named Canvas.
        GameObject.Find("Canvas").GetComponent<CirclePoolCanvas>().ReducePlayerBallsCount();
    }

    public void SetPurpleState()
    {
        if (!isPurpleState)
        {
            isPurpleState = true;
            GetComponent<MeshRenderer>().material = purpleBallMat;
            Fx_BallSplatter.SetActive(true);
            // Resetting shootTime delays drag by another second, and doubling the velocity pairs
            // with the higher 60 cap.
            shootTime = Time.time;
            mRb.velocity *= 2;
            speedFactor = 1.5f;
        }
    }
}
