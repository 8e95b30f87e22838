/*
 * Spawns one-off particle effects by instantiating a serialized prefab, positioning it and
 * activating it. The spawned objects are not tracked or destroyed here. Most helpers take the
 * horizontal position from pos and add the prefab's own y, which keeps the height it was made
 * with.
 */
using UnityEngine;

public class VfxHelper : MonoBehaviour
{
    [SerializeField] GameObject smokeJumpParticle;

    [SerializeField] GameObject numberSuccParticle;
    [SerializeField] GameObject numberFailParticle;

    [SerializeField] GameObject boxExplosionParticle;

    [Space(20)]
    [SerializeField] GameObject poofParticleGo;
    [SerializeField] GameObject poofParticleGo2;
    [SerializeField] GameObject fireworkParticleGo;
    [SerializeField] GameObject splashParticleGo;


    public void PlayJumpSmoke(Vector3 pos)
    {
        var objParticle = Instantiate(smokeJumpParticle);
        // The prefab's y is added to pos. With pos (2, 1, 3) and a prefab y of 0.5, the effect
        // lands at (2, 1.5, 3). The 0.8 factor shrinks the prefab's scale by a fifth.
        objParticle.transform.position = pos + new Vector3(0, objParticle.transform.position.y, 0);
        objParticle.transform.localScale *= 0.8f;
        objParticle.SetActive(true);
    }

    public void PlayNumberSucc(Vector3 pos)
    {
        var objParticle = Instantiate(numberSuccParticle);
        objParticle.transform.position = pos + new Vector3(0, objParticle.transform.position.y, 0);
        objParticle.transform.localScale *= 0.8f;
        objParticle.SetActive(true);
    }
    public void PlayNumberFail(Vector3 pos)
    {
        var objParticle = Instantiate(numberFailParticle);
        objParticle.transform.position = pos + new Vector3(0, objParticle.transform.position.y, 0);
        objParticle.transform.localScale *= 0.8f;
        objParticle.SetActive(true);
    }

    public void PlayBoxDestory(Vector3 pos)
    {
        var objParticle = Instantiate(boxExplosionParticle);
        // The box explosion uses pos exactly, without the prefab height offset. Multiplying the
        // scale by 1 leaves it unchanged.
        objParticle.transform.position = pos;
        objParticle.transform.localScale *= 1;
        objParticle.SetActive(true);
    }
    public void PlayWaterSplash(Vector3 pos)
    {
        var objParticle = Instantiate(splashParticleGo);
        objParticle.transform.position = pos + new Vector3(0, objParticle.transform.position.y, 0);
        objParticle.transform.localScale *= 1;
        objParticle.SetActive(true);

    }

    public void PlayFireworks(Vector3 pos)
    {
        var objParticle = Instantiate(fireworkParticleGo);
        objParticle.transform.position = pos + new Vector3(0, objParticle.transform.position.y, 0);
        objParticle.transform.localScale *= 1;
        objParticle.SetActive(true);
    }
}
