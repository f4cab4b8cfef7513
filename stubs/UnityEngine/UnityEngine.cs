// A plain stand-in for the Unity engine's API, not the engine: only the members that the scripts
// in src/ call, and the few that the example host needs to play the engine's part. No rendering,
// physics or sound: GUI calls are recorded, sounds, pages and scene loads are printed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
			float distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
			if (distance <= maxDistanceDelta || distance == 0)
				return target;
			float f = maxDistanceDelta / distance;
			return new Vector3(current.x + dx * f, current.y + dy * f, current.z + dz * f);
		}

		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	/// <summary>Keeps the scale (m00, m11, m22) and translation (m03, m13, m23) of a TRS; the only rotation here is identity.</summary>
	public struct Matrix4x4
	{
		public float m00, m11, m22, m03, m13, m23;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { m00 = s.x, m11 = s.y, m22 = s.z, m03 = pos.x, m13 = pos.y, m23 = pos.z };
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public class GUIStyle
	{
	}

	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		bool active = true;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		/// <summary>Calls the method of that name, public or not, on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);

		public void LookAt(Transform target)
		{
			float dx = target.position.x - position.x, dy = target.position.y - position.y, dz = target.position.z - position.z;
			float length = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
			if (length > 0)
				forward = new Vector3(dx / length, dy / length, dz / length);
		}
	}

	public class MonoBehaviour : Component
	{
		public static void print(object message) { Console.Error.WriteLine(message); }
	}

	public class AudioSource : Component
	{
		public void Play() { Console.WriteLine(gameObject.name + ": sound played"); }
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;
	}

	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>One fixed frame of 1/50 s, scaled by timeScale.</summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>What has been saved, by key, so that the host can show it.</summary>
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();

		public static void SetInt(string key, int value) { saved[key] = value; }

		public static int GetInt(string key) { return saved.TryGetValue(key, out int value) ? value : 0; }
	}

	public static class Application
	{
		/// <summary>The scene that the last LoadLevel asked for; the host loads it at the frame's end.</summary>
		public static string levelToLoad;
		public static bool quit;

		public static void LoadLevel(string name)
		{
			Console.WriteLine("load scene " + name);
			levelToLoad = name;
		}

		public static void OpenURL(string url) { Console.WriteLine("open " + url); }

		public static void Quit()
		{
			Console.WriteLine("quit");
			quit = true;
		}
	}

	public static class GUI
	{
		public struct Drawn
		{
			public Rect rect;
			public string text;
		}

		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		/// <summary>What this frame drew; the host clears it before each frame.</summary>
		public static List<Drawn> drawn = new List<Drawn>();

		/// <summary>A click's screen point that no button has used yet.</summary>
		public static Vector3? click;

		public static void Box(Rect position, string text, GUIStyle style)
		{
			drawn.Add(new Drawn { rect = position, text = text });
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Box(position, text, style);
			if (click == null)
				return false;
			Vector3 p = click.Value;
			Vector3 local = new Vector3((p.x - matrix.m03) / matrix.m00, (p.y - matrix.m13) / matrix.m11, 0);
			if (!position.Contains(local))
				return false;
			click = null;
			return true;
		}
	}
}
