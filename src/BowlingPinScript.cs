/*
 * Marks a pin as hit the first time it touches another pin or the ball. On that hit it turns red,
 * plays a splatter facing the first contact normal and asks the container to add a pin score.
 * Later hits do nothing. BlowUp plays a firework and destroys the pin 0.2 seconds later, and
 * IsGonnaBlowUp reports whether the first hit has happened.
 */
using UnityEngine;

public class BowlingPinScript : MonoBehaviour
{
    [SerializeField] MeshRenderer meshRenderer;
    [SerializeField] CirclePoolFX circlePoolFX;
    [SerializeField] CirclePoolContainer circlePoolContainer;
    bool hasShowCollideEffect;

    private void OnCollisionEnter(Collision collision)
    {
        Collider collider = collision.collider;
        if (collider.CompareTag("Pin") || collider.CompareTag("Ball"))
        {
            if (!hasShowCollideEffect)
            {
                hasShowCollideEffect = true;
                meshRenderer.material.color = Color.red;
                Vector3 pos = collision.contacts[0].point;
                Vector3 normal = collision.contacts[0].normal;

                circlePoolFX.PlayBloodSplatter(pos, Quaternion.LookRotation(normal, Vector3.up));
                circlePoolContainer.CreateNewPinScore(pos);
            }
        }
    }

    public void BlowUp()
    {
        circlePoolFX.PlayYellowFirework(transform.position);
        Destroy(this.gameObject, 0.2f);
    }

    public bool IsGonnaBlowUp()
    {
        return hasShowCollideEffect;
    }
}
