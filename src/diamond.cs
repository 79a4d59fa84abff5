/*
 * Spins continuously and destroys itself when any collider enters its trigger.
 */
using UnityEngine;

public class diamond : MonoBehaviour {
	public bool collected;

	
	void Update () {
	transform.Rotate(Vector3.left*100*Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider victim){
		explode();
	}
	void explode(){
		Destroy(gameObject);
	}
}
