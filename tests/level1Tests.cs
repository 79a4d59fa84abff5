/*
 * Checks level 1 as built by level1.load(), driving it frame by frame through the stub engine.
 * Tests share its static scene, clock, input, GUI and prefs, so each constructor releases the
 * button and rebuilds the level. Helpers hold the mouse for whole frames, launch the ball with a
 * hold, release and hold, and crash it into the wall by message. The assertions cover camera
 * switches, launch speed, steering spin, the countdown's outcome, the end-screen buttons, and the
 * wall, diamond and pusher.
 */
using UnityEngine;
using Xunit;

// The tests share the engine's static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class level1Tests {
	gameplay_objective core;
	GameObject ball => core.cannonball;

	public level1Tests(){
		frames(1); // lets go of the last test's button
		core = level1.load();
	}

	void frames(int n, bool held = false){
		Input.held = held;
		for(int i = 0; i < n; i++) Engine.Frame();
	}

	Camera cam(string name) => GameObject.Find(name).GetComponent<Camera>();

	int clones(string name) => Engine.scene.FindAll(g => g.name == name + "(Clone)").Count;

	/// <summary>
	/// The first held frame followed by a release starts play, and the second held frame launches
	/// the ball.
	/// </summary>
	void launch(){
		frames(1, true);
		frames(1);
		frames(1, true);
	}

	void crash() => ball.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("wall")));

	[Fact]
	public void ReleaseStartsPlay(){
		frames(3, true);
		Assert.False(core.started);
		frames(1);
		Assert.False(cam("objectiveCam").enabled);
		Assert.True(cam("Main Camera").enabled);
		Assert.True(ball.GetComponent<cannonball_movement>().enabled);
	}

	[Fact]
	public void HoldLaunchesOnlyAfterStart(){
		frames(2, true);
		Assert.True(ball.rigidbody.isKinematic);
		launch();
		Assert.False(ball.rigidbody.isKinematic);
		Assert.Equal(40, ball.rigidbody.velocity.z, 3);
		Assert.Equal(1, clones("collisionPS"));
	}

	Vector3 spin(float x, float y){
		ball.rigidbody.angularVelocity = default;
		Input.mousePosition = new Vector3(x, y, 0);
		frames(1);
		return ball.rigidbody.angularVelocity;
	}

	[Fact]
	public void FlightMovesForwardAndMouseSteers(){
		launch();
		float z = ball.transform.position.z;
		// Spin scales with the mouse's offset from the screen centre (512, 384). 200 px right
		// gives 0.0008 about y, 400 px left gives -0.0016, and 200 px up or down gives ∓0.0008
		// about x.
		Assert.Equal(0.0008, spin(712, 384).y, 6);
		Assert.Equal(z + 2, ball.transform.position.z, 3);
		Assert.Equal(-0.0016, spin(112, 384).y, 6);
		Assert.Equal(-0.0008, spin(512, 584).x, 6);
		Assert.Equal(0.0008, spin(512, 184).x, 6);
	}

	[Fact]
	public void CrashSwitchesToUpperCamAndStartsCountdown(){
		launch();
		crash();
		Assert.True(cam("upperCam").enabled);
		Assert.False(GameObject.Find("upperCam").GetComponent<camFollow>().enabled);
		Assert.False(cam("Main Camera").enabled);
		Assert.Null(ball.GetComponent<cannonball_movement>());
		Assert.Equal(2, clones("collisionPS"));
	}

	[Fact]
	public void CountdownMissesWithTheDiamondLeft(){
		crash();
		for(int step = 1; step <= 10; step++){
			frames(25);
			// Each step of 25 frames at 0.02 s adds 0.5 s, so the timer reaches 5 at step 10, and
			// endCam is expected from step 5 on (2.5 s).
			Assert.Equal(step, core.timer*2, 3);
			Assert.Equal(step >= 5, cam("endCam").enabled);
		}
		Assert.True(core.loose && !core.win);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(5, 5)]
	public void CountdownWinsWithTheDiamondCollected(int saved, int expected){
		// A win is expected to raise a saved level of 1 to 2 but leave a saved 5 unchanged.
		PlayerPrefs.SetInt("currentLevel", saved);
		UnityEngine.Object.Destroy(core.diamond);
		crash();
		frames(250);
		Assert.True(core.win);
		Assert.True(cam("objectiveCam").enabled);
		Assert.Equal(expected, PlayerPrefs.GetInt("currentLevel"));
	}

	[Fact]
	public void BoxShowsSecondsLeftAndGiveUpMisses(){
		Object.Destroy(core.diamond);
		crash();
		frames(1);
		Assert.Equal("5", GUI.shown[0]);
		core.timer = 2.6f;
		// Pressing "<>" during the next OnGUI is expected to end in "Missed!" even though the
		// diamond is gone.
		GUI.click = "<>";
		frames(1);
		Assert.Equal("2", GUI.shown[0]);
		frames(250);
		Assert.Equal("Missed!", GUI.shown[^3]);
	}

	[Theory]
	[InlineData(false, "Back", "mainmenu")]
	[InlineData(false, "Retry", "level1")]
	[InlineData(true, "Continue", "level2")]
	[InlineData(false, "Continue", null)]
	public void EndScreenButtonsLoadLevels(bool win, string button, string level){
		core.win = win;
		core.loose = !win;
		GUI.click = button;
		frames(1);
		// CORE is gone only if a level was actually loaded, so a loss followed by Continue yields
		// null.
		Assert.Equal(level, GameObject.Find("CORE") == null ? Application.loadedLevelName : null);
	}

	[Fact]
	public void DiamondSpinsAndGoesOnAnyContact(){
		frames(1);
		Assert.Equal(0.0349, core.diamond.transform.forward.y, 4);
		// A plain collider on an untagged object is enough to remove the diamond.
		core.diamond.SendMessage("OnTriggerEnter", new GameObject("rock").AddComponent<Collider>());
		Assert.True(core.diamond == null);
	}

	[Theory]
	[InlineData(16, true, false)]
	[InlineData(15, true, true)]
	[InlineData(16, false, true)]
	public void WallBreaksOnlyOnHardRigidbodyHits(float speed, bool body, bool stands){
		GameObject hitter = new GameObject("hitter"), wall = GameObject.Find("wall");
		if(body) hitter.AddComponent<Rigidbody>().velocity = new Vector3(0, speed, 0);
		wall.SendMessage("OnCollisionEnter", new Collision(hitter));
		Assert.Equal(stands, wall != null);
		Assert.Equal(stands ? 0 : 1, clones("obstBreakPS"));
	}

	[Theory]
	[InlineData("Player", 20)]
	[InlineData("Untagged", 0)]
	public void PusherPushesOnlyThePlayer(string tag, float push){
		ball.tag = tag;
		// The ball is made non-kinematic because the stub's AddForce leaves kinematic bodies
		// unchanged.
		ball.rigidbody.isKinematic = false;
		GameObject.Find("pusher").SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
		Assert.Equal(push, ball.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void CameraFollowsAtItsOwnOffset(){
		Transform view = GameObject.Find("upperCam").transform;
		// The 90° yaw shows whether the follow offset is taken in the camera's own turned frame.
		view.rotation = Quaternion.Euler(0, 90, 0);
		frames(1);
		Assert.Equal(-6, view.position.x, 3);
		frames(200);
		Assert.Equal(new Vector3(-30, 8, 5).ToString(), view.position.ToString());
	}

	[Fact]
	public void ViewWidensWithVerticalSpeedUpTo140(){
		Camera view = cam("Main Camera");
		// A fall at 40 is expected to give 63.8 after one frame. A fast climb caps at 140 within
		// five frames, and a rise at 30 returns to 60.
		ball.rigidbody.velocity = new Vector3(0, -40, 0);
		frames(1);
		Assert.Equal(63.8, view.fieldOfView, 3);
		ball.rigidbody.velocity = new Vector3(90, 100, 90);
		frames(5);
		Assert.Equal(140, view.fieldOfView);
		ball.rigidbody.velocity = new Vector3(0, 30, 0);
		frames(1);
		Assert.Equal(60, view.fieldOfView);
	}
}
