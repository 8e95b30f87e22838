/*
 * Moves the camera each LateUpdate toward the player's position plus a set offset and a temporary
 * speed-up offset, unless the shared lock flag is set. StartSpeedUp restarts a coroutine that
 * pulls the camera 3 units back along z, holds it there until at least 2 seconds have passed from
 * the start, then eases it back to zero.
 */
using UnityEngine;
using System.Collections;

public class CameraFollowScript : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance; while true, LateUpdate returns early and the
    /// camera stays where it is.
    /// </summary>
    public static bool isLocked = false;

    [SerializeField]
    private Transform playerTrans;
    [SerializeField]
    private Vector3 offset;

    private Transform mTrans;
    private Vector3 targetPos;
    
    private float speed = 100f;
    private float rotateSpeed = 10f;

    public Vector3 speedUpOffset = Vector3.zero;

    // Use this for initialization
    void Start() {
        mTrans = this.transform;
    }

    void LateUpdate() {
        if (isLocked) return;
        targetPos = new Vector3(playerTrans.position.x, playerTrans.position.y, playerTrans.position.z )+ offset+speedUpOffset;

		// The Lerp factor is 100 times deltaTime, for example 1.6 at 60 fps, and Lerp clamps it to
		// 1, so at usual frame rates the camera lands on the target each frame.
		mTrans.position = Vector3.Lerp(mTrans.position, targetPos, speed * Time.deltaTime);                               

    }

    public void ChangeOffsetWhenFail()
    {
        offset = new Vector3(0, 10.5f, -9);
    }

    public void StartSpeedUp()
    {
        // Stopping first makes a new speed-up restart from zero instead of running two coroutines
        // on the same offset.
        StopAllCoroutines();
        StartCoroutine(SpeedUpCoroutine());
    }

    public IEnumerator SpeedUpCoroutine()
    {
        float startTime = Time.time;
        speedUpOffset = Vector3.zero;
        // 先缩短距离
        while (speedUpOffset.z > -3)
        {
            speedUpOffset += Vector3.back * 0.2f;
            yield return null;
        }
        // 每次距离至少2秒钟
        if ((Time.time - startTime) < 2)
        {
            yield return new WaitForSeconds(2 - (Time.time - startTime));
        }

        // 恢复
        while (speedUpOffset.z < 0)
        {
            speedUpOffset += Vector3.forward * 0.15f;
            // Clamps the last step so the offset never overshoots past zero.
            if (speedUpOffset.z > 0) speedUpOffset = Vector3.zero;

            yield return null;
        }

        yield break;
    }
}
