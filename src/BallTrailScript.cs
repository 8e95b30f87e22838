/*
 * Keeps a trail object 0.625 units below the ball and drives its WeaponTrail. Start configures the
 * trail and starts a loop that calls StartTrail every 1.5 seconds until the object is destroyed.
 * LateUpdate advances the trail each frame using Time.time.
 */
using System.Collections;
using UnityEngine;

public class BallTrailScript : MonoBehaviour
{
    private WeaponTrail weaponTrail;
    public Transform ballTrans;

    private Transform parentTrans;
    private Transform mTrans;

    private void Start()
    {
        weaponTrail = GetComponent<WeaponTrail>();
        weaponTrail.SetTime(2.1f, 0, 1);
        mTrans = transform;
        parentTrans = mTrans.parent;
        StartCoroutine(ShowTrail());
    }

    private void FixedUpdate()
    {
        // This runs in FixedUpdate so the offset tracks the ball at the same step rate as physics
        // moves it.
        mTrans.position = ballTrans.position + Vector3.up * -0.625f;
    }

    void LateUpdate()
    {
        weaponTrail.Itterate(Time.time);
        weaponTrail.UpdateTrail(Time.time, 1.0f);
    }

    IEnumerator ShowTrail()
    {
        while (true)
        {
            weaponTrail.StartTrail(0.5f, 0.4f);
            yield return new WaitForSeconds(1.5f);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        weaponTrail = null;
    }
}
