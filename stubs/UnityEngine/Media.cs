// A stand-in for the Unity engine, which is not rebuilt: drawing, sound and animation, with named
// placeholders for art and clips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		public Material material = new Material();

		internal override void Copied() {
			material = new Material(material);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Material : Object
	{
		private Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Material() {
		}

		public Material(Material source) {
			m_floats = new Dictionary<string, float>(source.m_floats);
		}

		public void SetFloat(string propertyName, float value) {
			m_floats[propertyName] = value;
		}

		public bool HasProperty(string propertyName) {
			return m_floats.ContainsKey(propertyName);
		}

		public float GetFloat(string propertyName) {
			return m_floats[propertyName];
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) {
			this.name = name;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float pan;
		public float volume = 1;
		public bool loop;
		private bool m_playing;
		private float m_startTime;

		// Playing until the clip's length has passed, unless it loops.
		public bool isPlaying {
			get { return m_playing && clip != null && (loop || Time.time - m_startTime < clip.length); }
		}

		public void Play() {
			m_playing = true;
			m_startTime = Time.time;
		}

		public void Stop() {
			m_playing = false;
		}

		// Plays on a temporary object that goes when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			var gameObject = new GameObject("One shot audio");
			gameObject.transform.position = position;
			var source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Engine.s_oneShots.Add(source);
		}
	}

	/// <summary>
	/// Keeps its parameters; the host gives it clips, each started by a trigger or a bool set true,
	/// whose event runs when the clip's length has passed.
	/// </summary>
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_parameters = new Dictionary<string, bool>();
		private List<Clip> m_clips = new List<Clip>();

		private class Clip
		{
			public string Parameter;
			public float Length;
			public Action<GameObject> Event;
			public float Elapsed = -1;

			public Clip Copy() {
				return (Clip)MemberwiseClone();
			}
		}

		public void AddClip(string parameter, float length, Action<GameObject> animationEvent) {
			var clip = new Clip();
			clip.Parameter = parameter;
			clip.Length = length;
			clip.Event = animationEvent;
			m_clips.Add(clip);
		}

		public void SetTrigger(string name) {
			SetBool(name, true);
		}

		public void SetBool(string name, bool value) {
			m_parameters[name] = value;
			foreach(Clip clip in m_clips) {
				if(value && clip.Parameter == name) {
					clip.Elapsed = 0;
				}
			}
		}

		public bool GetBool(string name) {
			bool value;
			m_parameters.TryGetValue(name, out value);
			return value;
		}

		internal void Advance(float deltaTime) {
			foreach(Clip clip in m_clips) {
				if(clip.Elapsed >= 0) {
					clip.Elapsed += deltaTime;
					if(clip.Elapsed >= clip.Length) {
						clip.Elapsed = -1;
						clip.Event(gameObject);
					}
				}
			}
		}

		internal override void Copied() {
			m_parameters = new Dictionary<string, bool>(m_parameters);
			List<Clip> clips = m_clips;
			m_clips = new List<Clip>();
			foreach(Clip clip in clips) {
				m_clips.Add(clip.Copy());
			}
		}
	}
}
