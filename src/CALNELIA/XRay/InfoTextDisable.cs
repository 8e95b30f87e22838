/*
 * On the first mouse click or key press, destroys the given object and then this component itself.
 */
using UnityEngine;

namespace CALNELIA.XRay
{
public class InfoTextDisable : MonoBehaviour {

    public GameObject objectToDestroy;
    
	void Update () {
        if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
            Destroy(objectToDestroy);
            Destroy(this);
        }
    }
    
}

}
