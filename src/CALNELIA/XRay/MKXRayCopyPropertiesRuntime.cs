/*
 * Gives this renderer private copies of its materials at Start, then each frame copies emission
 * colour, x-ray inside and rim size, dissolve amount and direction, and the noise keyword with its
 * speed from the root object's material into every copy. Start must run first, since Update and
 * OnDestroy both read the copy array it fills.
 */
using UnityEngine;

namespace CALNELIA.XRay
{
public class MKXRayCopyPropertiesRuntime : MonoBehaviour {

    Material src;
    Material[] dst;
    
    public void Start () {
        // The source is the shared material on the root transform's MeshRenderer, so the root must
        // carry one.
        src = transform.root.GetComponent<MeshRenderer>().sharedMaterial;

        Material[] srcArray = GetComponent<MeshRenderer>().sharedMaterials;
        dst = new Material[srcArray.Length];
        for(int i = 0; i < dst.Length; i++) {
            // Per-frame writes go to these copies, so the renderer's original shared materials are
            // left unchanged.
            dst[i] = new Material(srcArray[i]);
        }
        GetComponent<MeshRenderer>().sharedMaterials = dst;
    }

    void Update () {
        for (int i = 0; i < dst.Length; i++) {
            MKXRayMaterialHelper.SetEmissionColor(dst[i],
                MKXRayMaterialHelper.GetEmissionColor(src));
            MKXRayMaterialHelper.SetXRayInside(dst[i], MKXRayMaterialHelper.GetXRayInside(src));
            MKXRayMaterialHelper.SetXRayRimSize(dst[i], MKXRayMaterialHelper.GetXRayRimSize(src));
            MKXRayMaterialHelper.SetDissolveAmount(dst[i], MKXRayMaterialHelper.GetDissolveAmount(src));
            MKXRayMaterialHelper.SetDissolveAnimationDirection(dst[i], MKXRayMaterialHelper.GetDissolveAnimationDirection(src));

            // The keyword is switched on or off in each copy to follow the source, and the noise
            // speed is copied only while it is on.
            if (src.IsKeywordEnabled("_MK_NOISE")) {
                if (!dst[i].IsKeywordEnabled("_MK_NOISE")) {
                    dst[i].EnableKeyword("_MK_NOISE");
                }

                MKXRayMaterialHelper.SetNoiseAnimationSpeed(dst[i], MKXRayMaterialHelper.GetNoiseAnimationSpeed(src));
            } else if (dst[i].IsKeywordEnabled("_MK_NOISE")) {
                dst[i].DisableKeyword("_MK_NOISE");
            }
        }
    }

    void OnDestroy () {
        for (int i = 0; i < dst.Length; i++) {
            // Each copy was created with new Material in Start, so it is destroyed here together
            // with this component.
            Destroy(dst[i]);
        }
    }

}

}
