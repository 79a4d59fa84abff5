/*
 * Runs a level: the first mouse release swaps the overview camera for the main camera and enables
 * cannonball control. After the ball collides, looseCountDown waits objectiveTime in ten equal
 * steps, updating timer for the on-screen countdown and enabling endCam halfway. It then sets a
 * loss if the diamond still exists or a loss was already flagged, otherwise a win that records the
 * next level in PlayerPrefs. OnGUI draws the countdown, a give-up button and the Win or Missed
 * menus.
 */
using UnityEngine;
using System.Collections;

public class gameplay_objective : MonoBehaviour {
	public float objectiveTime = 5;
	public bool started;
public bool win;
public bool loose;
public int level;
public GameObject cannonball;
public GameObject diamond;
public GameObject objectiveCam;
public float timer;
public GameObject endCam;

void Update () {
	if(!started){
		// Acting on release means the same click does not also launch the ball, since
		// cannonball_movement reacts to the button being held.
		if(Input.GetMouseButtonUp(0)){
			objectiveCam.GetComponent<Camera>().enabled = false;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().enabled = true;
			cannonball.GetComponent<cannonball_movement>().enabled = true;
			started = true;
			}	
		}
	}

	
	public IEnumerator looseCountDown(){
		float pretime = Time.time;
		// With objectiveTime 5, each of the ten waits lasts 0.5 seconds.
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		
		// Enabled after the fifth step, halfway through the countdown.
		if(endCam != null){
			endCam.GetComponent<Camera>().enabled = true;
		}
				yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		yield return new WaitForSeconds(objectiveTime/10);
		timer = Time.time-pretime;
		
		// A destroyed diamond compares equal to null in Unity, so a win needs the diamond gone and
		// no loss flagged by the give-up button.
		if(diamond != null || loose){
			loose = true;
		}else{
			
			win = true;
			objectiveCam.GetComponent<Camera>().enabled = true;
			// Only raises the stored level, so replaying an earlier level keeps progress; a
			// missing key reads as 0.
			if(PlayerPrefs.GetInt("currentLevel")<=level){
				PlayerPrefs.SetInt("currentLevel", level+1);
				PlayerPrefs.Save();
			}
		}
	}

public GUISkin gskin;

void OnGUI(){

	GUI.skin = gskin;
		// Example: objectiveTime 5 and timer 2.6 round to 5 and 3, showing 2.
		GUI.Box(new Rect(0, Screen.height/12, Screen.width/6, Screen.height/12), ""+(Mathf.RoundToInt(objectiveTime)-Mathf.RoundToInt(timer)));
	// Gives up before a win and shows the miss screen.
	if(GUI.Button(new Rect(Screen.width-Screen.width/16, Screen.height/12, Screen.width/16, Screen.height/16), "<>")){
		// After a win this clears loose rather than setting it.
		loose = !win;

	}
		
		if(loose){

			GUI.Box(new Rect(Screen.width/6, Screen.height/4, Screen.width/3+Screen.width/3, Screen.height/3), "Missed!");
			GUILayout.BeginArea(new Rect(Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/3));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Back")){
				Destroy(GameObject.Find("bgMusic"));
				
				Application.LoadLevel("mainmenu");
			}
			if (GUILayout.Button("Retry")){
					Application.LoadLevel(Application.loadedLevelName);			

			}
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}		

		if(win){
		GUI.Box(new Rect(Screen.width/6, Screen.height/6, Screen.width/3+Screen.width/3, Screen.height/2), "Win!");
			GUILayout.BeginArea(new Rect(Screen.width/4, Screen.height/6, Screen.width/2, Screen.height/2));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Back")){
				Destroy(GameObject.Find("bgMusic"));
				
				Application.LoadLevel("mainmenu");
			}
			if (GUILayout.Button("Retry")){
					Application.LoadLevel(Application.loadedLevelName);							
			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
									
			if (GUILayout.Button("Continue")){
				// The next scene name comes from the level number, so level 3 loads "level4".
				Application.LoadLevel("level"+(level+1));


			}
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		
	}
}
