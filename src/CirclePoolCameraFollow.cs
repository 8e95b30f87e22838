/*
 * Holds camera-follow settings and a shake coroutine. The shake moves the local position randomly
 * in x and y by up to magnitude each frame for duration seconds, then puts back the position it
 * started from. ChangeOffsetWhenFail swaps in a fixed offset. isLocked is static, so every
 * instance shares one flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CirclePoolCameraFollow : MonoBehaviour
{
    [SerializeField] Transform playerTrans;
    [SerializeField] Vector3 offset;
    Transform mTrans;

    Vector3 targetPos;
    float speed = 4;

    float rotateSpeed = 10;

    public static bool isLocked = false;

    // Start is called before the first frame update
    void Start()
    {
        mTrans = transform;
    }

    void LateUpdate()
    {
        if (isLocked)
        {
            return;
        }
    }

    public void ChangeOffsetWhenFail()
    {
        offset = new Vector3(0, 10.5f, -9);
    }

    public void StartShake(float duration, float magnitude)
    {
        StartCoroutine(Shake(duration, magnitude));
    }

    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = originalPos + new Vector3(x, y, 0);

            elapsed += Time.deltaTime;

            yield return null;
        }

        transform.localPosition = originalPos;
    }
}
