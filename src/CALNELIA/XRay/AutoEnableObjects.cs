/*
 * Every frame, shows the xray object and hides basic while the toggle is on, and does the reverse
 * when it is off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CALNELIA.XRay
{
public class AutoEnableObjects : MonoBehaviour {

    public Toggle xRayToggle;
    public GameObject basic;
    public GameObject xray;

	void Update () {
        if (xRayToggle.isOn) {
            basic.SetActive(false);
            xray.SetActive(true);
        } else {
            basic.SetActive(true);
            xray.SetActive(false);
        }
    }
    
}

}
