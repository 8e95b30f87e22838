/*
 * Spawns a confetti burst under fxParent at a given point, keeping the spawned object's own
 * height, plays its particles including children, and destroys it after four seconds.
 */
using UnityEngine;

public class WindFXHelper : MonoBehaviour
{
    [SerializeField]
    private Transform fxParent;
    [SerializeField]
    private GameObject confettiBlast;

    public void PlayCrossRingEffect(Vector3 pos)
    {
        GameObject obj = GameObject.Instantiate<GameObject>(this.confettiBlast, this.fxParent);
        obj.transform.position = pos + new Vector3(0, obj.transform.position.y, 0);
        obj.transform.localScale *= 1.0f;
        obj.SetActive(true);
        obj.GetComponent<ParticleSystem>().Play(true);
        Destroy(obj, 4.0f);
    }
}
