/*
 * Shoves any Player-tagged collider entering this trigger along this object's forward direction.
 */
using UnityEngine;

public class effect_pusher : MonoBehaviour {
public float forcer = 1000;

void OnTriggerEnter(Collider objball){
	if(objball.gameObject.tag == "Player"){
		objball.rigidbody.AddForce(forcer*transform.forward);
	}
}
}
