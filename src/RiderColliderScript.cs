/*
 * Ends the run on any collision with a layer-0 object by sending CollideGameOver upward.
 */
using UnityEngine;

public class RiderColliderScript : MonoBehaviour {

  void OnCollisionEnter(Collision collision)
  {
    var layer = collision.collider.gameObject.layer;
    if(layer == 0)
    {
      gameObject.SendMessageUpwards("CollideGameOver");
    }
  }
}
