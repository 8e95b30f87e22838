/*
 * Passes broom hits up to the player script: a layer-0 collision calls CollideGameOver and knocks
 * the broom loose with gravity and a random impulse, and entering a RingYellow trigger calls
 * CollideSpeedUp.
 */
using UnityEngine;

public class RiderBroomScript : MonoBehaviour {

  void OnCollisionEnter(Collision collision)
  {
    var layer = collision.collider.gameObject.layer;
    if(layer == 0)
    {
      gameObject.SendMessageUpwards("CollideGameOver");
      GetComponent<Rigidbody>().useGravity = true;
      GetComponent<Rigidbody>().AddForce(collision.contacts[0].normal * 2f + Random.onUnitSphere, ForceMode.VelocityChange);
      GetComponent<Rigidbody>().AddForce(Vector3.down, ForceMode.VelocityChange);

    }
  }

  void OnTriggerEnter(Collider other)
  {
    if(other.gameObject.layer == LayerMask.NameToLayer("RingYellow"))
    {
      gameObject.SendMessageUpwards("CollideSpeedUp");
    }
  }
}
