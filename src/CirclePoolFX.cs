/*
 * Spawns particle effects under fxParent at a given position. Each method clones its prefab, moves
 * it while keeping the clone's own height offset, plays every particle system on it and its
 * children, and destroys the clone after 4 s. The blood splatter also takes a rotation.
 */
using UnityEngine;

public class CirclePoolFX : MonoBehaviour
{

    [SerializeField]
    private Transform fxParent;

    [SerializeField]
    private GameObject fireworkYellowSmall;

    [SerializeField]
    private GameObject fireworkYellowLarge;

    [SerializeField]
    private GameObject bloodSplatter;

    [SerializeField]
    private GameObject fireworkDiamondCube;

    public void PlayYellowFirework(Vector3 pos)
    {
        var go = Instantiate(fireworkYellowSmall, fxParent);
        // The clone's own y is added to pos.y: for pos (2, 1, 3) and a clone spawned at y 0.5, the
        // effect ends at (2, 1.5, 3).
        go.transform.position = pos + new Vector3(0, go.transform.position.y, 0);
        go.transform.localScale *= 1.0f;
        go.SetActive(true);
        // Passing true also plays particle systems on child objects.
        go.GetComponent<ParticleSystem>().Play(true); 
        // A fixed 4 s lifetime is used whatever the particle duration.
        Destroy(go, 4f);
    }

    public void PlayYellowFirework2(Vector3 pos)
    {
        var go = Instantiate(fireworkYellowLarge, fxParent);
        go.transform.position = pos + new Vector3(0, go.transform.position.y, 0);
        go.transform.localScale *= 1.0f;
        go.SetActive(true);
        go.GetComponent<ParticleSystem>().Play(true); 
        Destroy(go, 4f);
    }

    public void PlayBloodSplatter(Vector3 pos, Quaternion rot)
    {
        var go = Instantiate(bloodSplatter, fxParent);
        go.transform.position = pos + new Vector3(0, go.transform.position.y, 0);
        // Rotation is taken from the caller, so the splatter can face the hit direction.
        go.transform.rotation = rot;
        go.transform.localScale *= 1.0f;
        go.SetActive(true);
        go.GetComponent<ParticleSystem>().Play(true); 
        Destroy(go, 4f);
    }

    public void PlayFireworkDiamondCube(Vector3 pos)
    {
        var go = Instantiate(fireworkDiamondCube, fxParent);
        go.transform.position = pos + new Vector3(0, go.transform.position.y, 0);
        go.transform.localScale *= 1.0f;
        go.SetActive(true);
        go.GetComponent<ParticleSystem>().Play(true); 
        Destroy(go, 4f);
    }

}
