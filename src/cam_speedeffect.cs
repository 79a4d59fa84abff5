/*
 * Widens the field of view with the target's vertical speed above 30, capped at 140, and resets to
 * 60 otherwise.
 */
using UnityEngine;

public class cam_speedeffect : MonoBehaviour {
public GameObject target;
public float fixedVel;

void Update () {
		fixedVel = Mathf.Abs(target.rigidbody.velocity.y);
		if(fixedVel>30){
			// Example: vertical speed 50 aims the field of view at 100 degrees.
			camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, fixedVel*2, 5*Time.deltaTime);
			if (camera.fieldOfView>=140){
				camera.fieldOfView = 140;
			}else{
				camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, fixedVel*2, 5*Time.deltaTime);
			}
		}else{
			camera.fieldOfView = 60;
		}
	}
}
