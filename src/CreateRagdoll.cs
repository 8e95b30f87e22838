using UnityEngine;
using RootMotion.Dynamics;

/// <summary>
/// Builds a PuppetMaster biped ragdoll from this object's Animator avatar when the scene starts.
/// </summary>
public class CreateRagdoll : MonoBehaviour {

	// Use this for initialization
	void Start () {
    BipedRagdollReferences refs = BipedRagdollReferences.FromAvatar(GetComponent<Animator>());
    BipedRagdollCreator.Options options = BipedRagdollCreator.AutodetectOptions(refs);
    BipedRagdollCreator.Create(refs, options);
    Debug.Log("A ragdoll was successfully created.");
  }
	
	// Update is called once per frame
	void Update () {
	
	}
}
