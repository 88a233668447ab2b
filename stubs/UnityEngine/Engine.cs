// A stand-in for the Unity engine, which is not rebuilt: the player loop, levels, time, input and
// the host's side of them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side: a fresh world, a frame step, the scene builder for LoadLevel, prefabs.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<Object> s_destroyed = new List<Object>();
		internal static List<AudioSource> s_oneShots = new List<AudioSource>();
		internal static string s_level;
		private static Action<string> s_buildScene;

		/// <summary>
		/// Empties the world and resets the scripts' static fields, as a new player would.
		/// </summary>
		public static void NewWorld(Action<string> buildScene) {
			s_objects.Clear();
			s_destroyed.Clear();
			s_oneShots.Clear();
			s_level = null;
			s_buildScene = buildScene;
			Time.time = 0;
			Input.mousePosition = Vector3.zero;
			Input.SetMouseButton(0, false);
			Input.SetMouseButton(1, false);
			Input.EndFrame();
			Screen.showCursor = true;
			foreach(Type type in Assembly.Load("Assembly-CSharp").GetTypes()) {
				foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					if(!field.IsLiteral && !field.IsInitOnly) {
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
					}
				}
			}
		}

		/// <summary>
		/// Takes a prefab, held only in fields, out of the live scene.
		/// </summary>
		public static void Prefab(GameObject prefab) {
			s_objects.Remove(prefab);
			foreach(Transform child in prefab.transform) {
				Prefab(child.gameObject);
			}
		}

		/// <summary>
		/// The components of type T on the live, active objects.
		/// </summary>
		public static List<T> All<T>() where T : Component {
			var found = new List<T>();
			foreach(GameObject gameObject in s_objects.ToArray()) {
				if(gameObject.activeInHierarchy) {
					found.AddRange(gameObject.transform.GetComponents<T>());
				}
			}
			return found;
		}

		/// <summary>
		/// Destroys every object not kept, then builds the level.
		/// </summary>
		public static void Load(string level) {
			foreach(GameObject gameObject in s_objects.ToArray()) {
				if(gameObject.transform.parent == null && !gameObject.m_kept) {
					gameObject.DestroyNow();
				}
			}
			Application.loadedLevelName = level;
			s_buildScene(level);
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			List<MonoBehaviour> behaviours = All<MonoBehaviour>();
			foreach(MonoBehaviour behaviour in behaviours) {
				if(!behaviour.m_started && behaviour.enabled) {
					behaviour.m_started = true;
					behaviour.Send("Start");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours) {
				if(behaviour.m_started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) {
					behaviour.Send("Update");
				}
			}
			foreach(Animator animator in All<Animator>()) {
				animator.Advance(deltaTime);
			}
			Physics.Step(deltaTime);
			Input.EndFrame();

			foreach(AudioSource source in s_oneShots.ToArray()) {
				if(!source.isPlaying) {
					s_oneShots.Remove(source);
					Object.Destroy(source.gameObject);
				}
			}
			foreach(Object obj in s_destroyed.ToArray()) {
				obj.DestroyNow();
			}
			s_destroyed.Clear();

			if(s_level != null) {
				string level = s_level;
				s_level = null;
				Load(level);
			}
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name) {
			Engine.s_level = name;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		private static bool[] s_buttons = new bool[3];
		private static bool[] s_lastButtons = new bool[3];

		/// <summary>
		/// Set by the host.
		/// </summary>
		public static void SetMouseButton(int button, bool down) {
			s_buttons[button] = down;
		}

		public static bool GetMouseButton(int button) {
			return s_buttons[button];
		}

		public static bool GetMouseButtonDown(int button) {
			return s_buttons[button] && !s_lastButtons[button];
		}

		public static bool GetMouseButtonUp(int button) {
			return !s_buttons[button] && s_lastButtons[button];
		}

		internal static void EndFrame() {
			s_buttons.CopyTo(s_lastButtons, 0);
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
	}

	public class Camera
	{
		public static Camera main = new Camera();

		// Plain: a screen point is a world point.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}
	}

	public static class Debug
	{
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		// The max is excluded.
		public static int Range(int min, int max) {
			return s_random.Next(min, max);
		}

		// The max is included.
		public static float Range(float min, float max) {
			return min + (max - min) * s_random.Next(0x1000001) / 0x1000000;
		}
	}

	public static class Mathf
	{
		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}
	}
}
