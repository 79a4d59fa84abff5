/*
 * Builds level 1 by hand in the stub engine, then plays one scripted run and prints the result of
 * each stage. load() clears the scene, then creates the cannonball (kinematic body, disabled
 * movement script), three cameras that follow it, and the CORE objective that holds the ball,
 * cameras and diamond, plus the wall, pusher and music objects. Main() feeds mouse input frame by
 * frame, delivers contacts as messages, runs five seconds of frames and then clicks Continue.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for level 1: builds its scene, then plays it.
/// </summary>
public class level1 {
	public static gameplay_objective load(){
		// This must come first: it destroys every object already in the scene, so anything built
		// before it would vanish.
		Application.LoadLevel("level1");
		GameObject ball = new GameObject("cannonball") { tag = "Player" };
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ball.AddComponent<Collider>();
		cannonball_movement movement = ball.AddComponent<cannonball_movement>();
		movement.enabled = false;
		GameObject main = camera("Main Camera", false);
		main.tag = "MainCamera";
		main.AddComponent<camFollow>().target = ball;
		main.AddComponent<cam_speedeffect>().target = ball;
		movement.upperCam = camera("upperCam", false);
		movement.upperCam.AddComponent<camFollow>().target = ball;
		gameplay_objective core = new GameObject("CORE").AddComponent<gameplay_objective>();
		core.level = 1;
		core.cannonball = ball;
		core.objectiveCam = camera("objectiveCam", true);
		core.endCam = camera("endCam", false);
		core.diamond = new GameObject("diamond");
		core.diamond.AddComponent<diamond>();
		new GameObject("wall").AddComponent<breakable>().durability = 5;
		GameObject pusher = new GameObject("pusher");
		pusher.transform.rotation = Quaternion.Euler(0, 90, 0);
		pusher.AddComponent<effect_pusher>();
		new GameObject("bgMusic");
		return core;
	}

	static GameObject camera(string name, bool on){
		GameObject g = new GameObject(name);
		g.AddComponent<Camera>().enabled = on;
		return g;
	}

	static void Main(){
		gameplay_objective core = load();
		// The wall is kept in a local so that after the hit, wall == null can report its
		// destruction, because the engine's equality treats destroyed objects as null.
		GameObject ball = core.cannonball, wall = GameObject.Find("wall");
		Collider collider = ball.GetComponent<Collider>();
		Input.mousePosition = new Vector3(712, 384, 0);
		// Hold, release, hold, release: the tests expect the first release to start play and the
		// second hold to launch the ball.
		foreach(bool held in new[]{ true, false, true, false }){
			Input.held = held;
			Engine.Frame();
		}
		Console.WriteLine("click, hold, mouse right: velocity " + ball.rigidbody.velocity + ", spin " + ball.rigidbody.angularVelocity);
		GameObject.Find("pusher").SendMessage("OnTriggerEnter", collider);
		core.diamond.SendMessage("OnTriggerEnter", collider);
		wall.SendMessage("OnCollisionEnter", new Collision(ball));
		ball.SendMessage("OnCollisionEnter", new Collision(wall));
		Console.WriteLine("pusher, diamond, wall: velocity " + ball.rigidbody.velocity + ", diamond gone " + (core.diamond == null) + ", wall broken " + (wall == null));
		// 250 frames of 0.02 s give the five seconds the tests let the countdown run.
		for(int i = 0; i < 250; i++) Engine.Frame();
		Console.WriteLine("5 s on: " + string.Join(" | ", GUI.shown) + "; saved level " + PlayerPrefs.GetInt("currentLevel"));
		GUI.click = "Continue";
		Engine.Frame();
		Console.WriteLine("Continue loads " + Application.loadedLevelName);
	}
}
