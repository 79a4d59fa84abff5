/*
 * Each physics step, eases this camera toward a point offset behind and above the target.
 */
using UnityEngine;

public class camFollow : MonoBehaviour {
public GameObject target;

void FixedUpdate(){
	transform.position = Vector3.Slerp(transform.position , target.transform.position+transform.TransformDirection(-5,8,-30), 10*Time.deltaTime);

}

}
