/*
 * Trigger on the diamond cube: the first ball to enter adds one to the canvas diamond count, turns
 * that ball purple, plays the diamond firework and removes the cube 0.3 s later.
 */
using UnityEngine;

public class DiamondCubeScript : MonoBehaviour
{

    private bool hasCollide;

    [SerializeField] 
    private CirclePoolFX circlePoolFX;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ball"))
        {
            // The flag stops a second ball, or the same ball re-entering, from scoring again
            // during the 0.3 s before destruction.
            if (!hasCollide)
            {
                hasCollide = true;
                
                GameObject.Find("Canvas").GetComponent<CirclePoolCanvas>().UpdateDiamondText(1);
                other.gameObject.GetComponent<CirclePoolBallScript>().SetPurpleState();
            
                circlePoolFX.PlayFireworkDiamondCube(transform.position);
            
                Destroy(gameObject, 0.3f);
            }
           
        }
    }


}
