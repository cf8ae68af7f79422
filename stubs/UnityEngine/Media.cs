// Stand-in for the Unity engine (UnityEngine): animation, audio, renderers and cameras. Nothing is drawn or
// heard: clips are names with lengths, and a renderer is visible when the main camera's view holds it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1;
		internal float time;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip[] clips = new AnimationClip[0];
		string[] names = new string[0];
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] AnimationState current;
		[NonSerialized] bool playing;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
					states = clips.Select((c, i) => new AnimationState { clip = c, name = names[i] }).ToList();
				return states;
			}
		}

		public AnimationState this[string name] { get { return States.FirstOrDefault(s => s.name == name); } }
		public bool isPlaying { get { return playing; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips = clips.Concat(new[] { clip }).ToArray();
			names = names.Concat(new[] { newName }).ToArray();
			states = null;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			current = s;
			current.time = 0;
			playing = true;
			return true;
		}

		/// <summary>
		/// Switches to the clip at once with no blend, unlike Unity's CrossFade, which fades the
		/// clip weights over a period (0.3 seconds by default).
		/// </summary>
		public bool CrossFade(string animation) { return Play(animation); }

		public bool IsPlaying(string name) { return playing && current.name == name; }

		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

		// A non-looping clip stops playing when its length has run.
		internal void Advance(float dt)
		{
			if (!playing)
				return;
			current.time += dt * current.speed;
			if (current.clip.wrapMode != WrapMode.Loop && current.time >= current.length)
				playing = false;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing;
		[NonSerialized] float time;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			time = 0;
		}

		public void Stop() { playing = false; }

		internal void Advance(float dt)
		{
			time += dt;
			if (playing && !loop && time >= clip.length)
				playing = false;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] bool wasVisible;

		/// <summary>
		/// This is true only when the transform's position lies inside the main camera's frustum.
		/// Unity instead tests the renderer's bounds against every camera, including the scene
		/// view.
		/// </summary>
		public bool isVisible
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy && Camera.main != null && Camera.main.Sees(transform.position); }
		}

		// Sends OnBecameInvisible when the renderer leaves the main camera's view.
		internal void CheckVisibility()
		{
			bool visible = isVisible;
			// Only leaving the view is reported here, while Unity also sends OnBecameVisible when
			// a renderer comes into view.
			if (wasVisible && !visible)
				Engine.SendToObject(gameObject, "OnBecameInvisible", null);
			wasVisible = visible;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float aspect = 16f / 9f;

		static Camera mainCamera;
		static int mainFrame = -1, mainVersion = -1;

		public static Camera main
		{
			get
			{
				if (mainFrame != Engine.frame || mainVersion != Engine.version)
				{
					mainCamera = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
					mainFrame = Engine.frame;
					mainVersion = Engine.version;
				}
				return mainCamera;
			}
		}

		internal bool Sees(Vector3 point)
		{
			Vector3 p = transform.InverseTransformDirection(point - transform.position);
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return p.z >= nearClipPlane && p.z <= farClipPlane && Math.Abs(p.y) <= p.z * tan && Math.Abs(p.x) <= p.z * tan * aspect;
		}
	}
}
