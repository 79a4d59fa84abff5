// A stand-in for the game engine, not the engine: only the members that the scripts in src/ call,
// plus what a host needs to create objects and run frames. It draws nothing and detects no contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
	public static Vector3 left => new Vector3(-1, 0, 0);
	public float magnitude => MathF.Sqrt(x*x + y*y + z*z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x+b.x, a.y+b.y, a.z+b.z);
	public static Vector3 operator -(Vector3 a) => a*-1;
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x*d, a.y*d, a.z*d);
	public static Vector3 operator *(float d, Vector3 a) => a*d;
	public static Vector3 operator /(Vector3 a, float d) => a*(1/d);
	public override string ToString() => $"({x:G4}, {y:G4}, {z:G4})";
	public static Vector3 Slerp(Vector3 a, Vector3 b, float t){
		t = Mathf.Lerp(0, 1, t);
		float ma = a.magnitude, mb = b.magnitude, angle = MathF.Acos(Math.Clamp((a.x*b.x + a.y*b.y + a.z*b.z)/ma/mb, -1, 1)), sin = MathF.Sin(angle);
		if(!(sin > 1e-5)) return a*(1 - t) + b*t;
		return (a/ma*MathF.Sin((1 - t)*angle) + b/mb*MathF.Sin(t*angle))*((ma + (mb - ma)*t)/sin);
	}
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }
	static Quaternion Axis(float degrees, float ax, float ay, float az){
		float h = degrees*MathF.PI/360, s = MathF.Sin(h);
		return new Quaternion(ax*s, ay*s, az*s, MathF.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0)*Axis(x, 1, 0, 0)*Axis(z, 0, 0, 1);
	public static Quaternion LookRotation(Vector3 forward) => Euler(-MathF.Asin(forward.y/forward.magnitude)*180/MathF.PI, MathF.Atan2(forward.x, forward.z)*180/MathF.PI, 0);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w*b.x + a.x*b.w + a.y*b.z - a.z*b.y,
		a.w*b.y - a.x*b.z + a.y*b.w + a.z*b.x, a.w*b.z + a.x*b.y - a.y*b.x + a.z*b.w, a.w*b.w - a.x*b.x - a.y*b.y - a.z*b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v){
		Quaternion r = q*new Quaternion(v.x, v.y, v.z, 0)*new Quaternion(-q.x, -q.y, -q.z, q.w);
		return new Vector3(r.x, r.y, r.z);
	}
}

public struct Rect { public Rect(float x, float y, float width, float height){} }

public class Object {
	public string name;
	internal bool gone;
	public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	/// <summary>
	/// Instantiate here returns an empty GameObject named after the original plus "(Clone)", while
	/// Unity copies the original's components and children.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
		if(original == null) throw new ArgumentException("original is null");
		GameObject clone = new GameObject(original.name + "(Clone)");
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		return clone;
	}
	/// <summary>
	/// In this stub, Destroy takes effect at once: it marks the object gone and removes it from its
	/// owner or the scene. Unity defers destruction until after the current Update loop.
	/// </summary>
	public static void Destroy(Object obj){
		if(obj is null) return;
		obj.gone = true;
		if(obj is Component c) c.gameObject.components.Remove(c);
		if(obj is GameObject g){
			Engine.scene.Remove(g);
			g.components.ForEach(k => k.gone = true);
		}
	}
}

public class GameObject : Object {
	public string tag;
	public Transform transform = new Transform();
	internal List<Component> components = new();
	public GameObject(string name){ this.name = name; Engine.scene.Add(this); }
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public T AddComponent<T>() where T : Component, new(){
		T component = new T { gameObject = this };
		components.Add(component);
		return component;
	}
	public void SendMessage(string methodName, object value){
		foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(script, methodName, value);
	}
	public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);
	public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
}

public class Transform {
	public Vector3 position;
	public Quaternion rotation = new Quaternion(0, 0, 0, 1);
	public Vector3 forward => rotation*new Vector3(0, 0, 1);
	public Vector3 up => rotation*new Vector3(0, 1, 0);
	public Vector3 right => rotation*new Vector3(1, 0, 0);
	public Vector3 TransformDirection(float x, float y, float z) => rotation*new Vector3(x, y, z);
	public void Rotate(Vector3 eulers){ rotation = rotation*Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;
	public Rigidbody rigidbody => gameObject.rigidbody;
	public Camera camera => GetComponent<Camera>();
	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	public void StartCoroutine(IEnumerator routine){ Engine.Run(this, routine); }
}

public class Camera : Behaviour { public float fieldOfView = 60; }

public class Collider : Component {}

public class GUISkin : Object {}

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity;
	public bool isKinematic;
	public void AddForce(Vector3 force){ if(!isKinematic) velocity += force*Time.deltaTime; }
	public void AddTorque(Vector3 torque){ if(!isKinematic) angularVelocity += torque*Time.deltaTime; }
}

public class Collision {
	public GameObject gameObject;
	public Collision(GameObject other){ gameObject = other; }
}

public class WaitForSeconds {
	public float seconds;
	public WaitForSeconds(float seconds){ this.seconds = seconds; }
}

public static class Input {
	public static Vector3 mousePosition;
	public static bool held;
	internal static bool wasHeld, released;
	/// <summary>
	/// This stub ignores the button argument, so every mouse button reads the same held state;
	/// Unity tracks each button separately.
	/// </summary>
	public static bool GetMouseButton(int button) => held;
	public static bool GetMouseButtonUp(int button) => released;
}

public static class Screen { public static int width = 1024, height = 768; }

public static class Time { public static float deltaTime = 0.02f, time; }

public static class Mathf {
	public static float Abs(float f) => Math.Abs(f);
	public static float Lerp(float a, float b, float t) => a + (b - a)*Math.Clamp(t, 0, 1);
	public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Resources {
	public static Object Load(string path) => File.Exists(AppContext.BaseDirectory + "Resources/" + path + ".prefab") ? new Object { name = path } : null;
}

public static class PlayerPrefs {
	static string file = AppContext.BaseDirectory + "PlayerPrefs.txt";
	static Dictionary<string, int> values = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
	public static int GetInt(string key) => values.GetValueOrDefault(key);
	public static void SetInt(string key, int value){ values[key] = value; }
	public static void Save(){ File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
}

public static class Application {
	public static string loadedLevelName;
	/// <summary>
	/// Unity's LoadLevel switches scenes at the next frame. This stub only destroys every object at
	/// once and records the name, so objects created later in the same call survive.
	/// </summary>
	public static void LoadLevel(string name){
		Engine.scene.ToList().ForEach(Object.Destroy);
		loadedLevelName = name;
	}
}

public static class GUI {
	public static GUISkin skin;
	public static List<string> shown = new();
	public static string click;
	public static void Box(Rect position, string text){ shown.Add(text); }
	public static bool Button(Rect position, string text){ shown.Add(text); return text == click; }
}

public static class GUILayout {
	public static void BeginArea(Rect screenRect){}
	public static void EndArea(){}
	public static void BeginVertical(){}
	public static void EndVertical(){}
	public static void BeginHorizontal(){}
	public static void EndHorizontal(){}
	public static void FlexibleSpace(){}
	public static bool Button(string text) => GUI.Button(default, text);
}

// The host's side: the scene, the coroutines and one frame.
public static class Engine {
	public static List<GameObject> scene = new();
	static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();

	public static void Frame(){
		Time.time += Time.deltaTime;
		Input.released = Input.wasHeld && !Input.held;
		Input.wasHeld = Input.held;
		Send("FixedUpdate");
		Send("Update");
		foreach(var r in routines.ToArray()){
			if(Time.time > r.due - 0.001f && routines.Remove(r)) Run(r.owner, r.routine);
		}
		GUI.shown.Clear();
		Send("OnGUI");
		GUI.click = null;
	}
	static void Send(string methodName){
		foreach(MonoBehaviour script in scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()){
			if(script.enabled && !script.gone) Call(script, methodName);
		}
	}
	internal static void Call(MonoBehaviour script, string methodName, params object[] args){
		script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args.Length > 0 ? args : null);
	}
	internal static void Run(MonoBehaviour owner, IEnumerator routine){
		if(!owner.gone && routine.MoveNext()) routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
	}
}
