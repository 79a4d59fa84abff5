/*
 * Waits for a held mouse button to launch the ball, then pushes it forward each physics step and
 * steers it with torque scaled by the mouse's distance from screen centre. On any collision it
 * switches the view to upperCam, removes its own script, spawns an effect and starts the loss
 * countdown on the CORE object's gameplay_objective.
 */
using UnityEngine;

public class cannonball_movement : MonoBehaviour {
public int firePower = 100,turnPower = 10;
public bool launched;

void FixedUpdate(){

	if(!launched){
		if(Input.GetMouseButton(0)){
			launch();
			launched = true;
			Instantiate(Resources.Load("collisionPS"), transform.position, Quaternion.LookRotation(-transform.forward));
		}
	}else{
		// This forward push moves the position directly, on top of the launch force.
		transform.position += transform.forward*100*Time.deltaTime;
		if(Input.mousePosition.x>Screen.width/2){
			// Example: mouse 200 pixels right of centre with turnPower 10 gives a yaw torque of 2
			// per second.
			rigidbody.AddTorque(transform.up*(Input.mousePosition.x-Screen.width/2)/1000 * turnPower*Time.deltaTime);
		}else{
			rigidbody.AddTorque(-transform.up*(Screen.width/2-Input.mousePosition.x)/1000 * turnPower*Time.deltaTime);
		}
		if(Input.mousePosition.y>Screen.height/2){
				rigidbody.AddTorque(-transform.right*(Input.mousePosition.y-Screen.height/2)/1000 * turnPower*Time.deltaTime);
		}else{
				rigidbody.AddTorque(transform.right*(Screen.height/2-Input.mousePosition.y)/1000 * turnPower*Time.deltaTime);
		}
		
	}
}

public GameObject upperCam;
public void launch(){
	// Turns off kinematic mode so the launch force and later torques take effect.
	rigidbody.isKinematic = false;
	rigidbody.AddForce(transform.forward*Time.deltaTime*firePower*1000);
}
public void explode(){
		upperCam.GetComponent<Camera>().enabled = true;
		upperCam.GetComponent<camFollow>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = false;
		// Removing this script stops steering, and later collisions no longer call explode.
		Destroy(GetComponent<cannonball_movement>());
		Instantiate(Resources.Load("collisionPS"), transform.position, Quaternion.LookRotation(transform.forward));

	}
	void OnCollisionEnter(Collision victim){
		explode();
		GameObject.Find("CORE").GetComponent<gameplay_objective>().StartCoroutine(GameObject.Find("CORE").GetComponent<gameplay_objective>().looseCountDown());
	}
	}
