/*
 * Draws a two-point aiming line from a shooter transform, pointing opposite to the finger's drag
 * on screen. BeginTouchTime must run first to record the viewport start point. SetTargetTouchPos
 * then sets the far end from the drag, and the getters read direction and length from that stored
 * end.
 */
using UnityEngine;

public class DottedLineScript : MonoBehaviour {

    [SerializeField]
    private Transform shooterTrans;
    [SerializeField]
    private Transform testSpere;

    private Vector3 targetPos;
    private Vector3 firstViewpoint = Vector3.zero;

    LineRenderer lineRenderer;

    float touchTime;

	// Use this for initialization
	void Start () {
        lineRenderer = this.gameObject.GetComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, shooterTrans.position);
        lineRenderer.SetPosition(1, shooterTrans.position);

        // _RepeatCount is a material property, set here to 20 before any drag.
        lineRenderer.material.SetInt("_RepeatCount", 20);
    }

    public void SetOriginTrans(Transform origin)
    {
        shooterTrans = origin;
        if (lineRenderer != null)
        {
            lineRenderer.SetPosition(0, shooterTrans.position);
            lineRenderer.SetPosition(1, shooterTrans.position);
        }
    }

    public void SetTargetTouchPos(Vector2 touchPos)
    {
        // A zero touch position is ignored, so the last target stays in place.
        if (touchPos == Vector2.zero) return;
        if (lineRenderer == null) return;

        lineRenderer.SetPosition(0, shooterTrans.position);

        Vector3 newPos = Camera.main.ScreenToViewportPoint(new Vector3(touchPos.x, touchPos.y, 0f));
        // Viewport coordinates run 0 to 1, so the drag length does not depend on screen
        // resolution.
        Vector3 dragDir = (newPos - firstViewpoint).normalized;

        float realDis = Vector3.Distance(newPos, firstViewpoint);
        // Screen x maps to world x and screen y to world z, reversed and scaled by 15. A drag of
        // 0.2 to the right puts the end 3 units toward -x.
        targetPos = shooterTrans.position - new Vector3(dragDir.x, 0, dragDir.y) * realDis * 15;
        lineRenderer.SetPosition(1, targetPos);

        // The repeat count grows at 20 per viewport unit of drag, so a 0.2 drag gives 4.
        lineRenderer.material.SetInt("_RepeatCount", Mathf.RoundToInt(realDis * 5 * 4));
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public Vector3 GetTargetPos()
    {
        return targetPos;
    }

    public Vector3 GetOriginPos()
    {
        return shooterTrans.position;
    }

    public void BeginTouchTime(Vector2 touchPos)
    {
        firstViewpoint = Camera.main.ScreenToViewportPoint(new Vector3(touchPos.x, touchPos.y, 0f));
        touchTime = Time.time;
    }

    public Vector3 GetDirection()
    {
        // This points from the line's end back to the shooter, along the drag direction in the xz
        // plane.
        return (shooterTrans.position - targetPos).normalized;
    }

    public float GetPower()
    {
        // Equals the drag length times 15, the same value as GetDistance.
        return Vector3.Distance(targetPos, shooterTrans.position);
    }

    public float GetDistance()
    {
        return Vector3.Distance(targetPos, shooterTrans.position);
    }
}
