using UnityEngine;
using Xunit;

// The tests share the engine's static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class level1Tests {
	gameplay_objective core = level1.load();

	void frame(bool held){
		Input.held = held;
		Engine.Frame();
	}

	[Fact]
	public void ReleaseStartsPlay(){
		frame(true);
		Assert.False(core.started);
		frame(false);
		Assert.False(core.objectiveCam.GetComponent<Camera>().enabled);
		Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().enabled);
		Assert.True(core.cannonball.GetComponent<cannonball_movement>().enabled);
	}
}
