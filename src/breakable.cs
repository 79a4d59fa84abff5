/*
 * Destroys this object and spawns a break effect when a rigidbody hits faster than durability plus
 * 10, e.g. above 15 for durability 5.
 */
using UnityEngine;

public class breakable : MonoBehaviour {
	public float durability;
	
	void OnCollisionEnter(Collision col){
		if(col.gameObject.rigidbody!=null){
			if(col.gameObject.rigidbody.velocity.magnitude-durability>10){
				breakObject();
			}			
		}
	}
	
	void breakObject(){
		Instantiate(Resources.Load("obstBreakPS"), transform.position, Quaternion.LookRotation(transform.forward));
		Destroy(gameObject);
	}
		
}
