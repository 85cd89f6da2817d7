// Stand-in of the Unity engine (UnityEngine, Unity 4 API), not the engine itself: animation,
// sound and GUI components that keep their state for the host to read. Nothing is drawn and
// nothing is heard. A clip with the Default or Once wrap mode stops at its end and goes back to
// time 0, as in Unity; ClampForever holds at its end and keeps playing; Loop runs on. A clone's
// Animation has the original's clips with their settings, not their time or whether they play.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }
	public enum TextAnchor { UpperLeft, MiddleCenter }

	public sealed class AnimationState
	{
		public string name;
		public int layer;
		public float weight, time, speed = 1f, length = 1f;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		internal bool _playing;

		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		// A clip's state is made on first use.
		public AnimationState this[string name]
		{
			get
			{
				if (!_states.TryGetValue(name, out AnimationState state)) _states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		// The clip plays on from where it is; the others on its layer stop.
		public void Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in _states.Values) if (other.layer == state.layer) other._playing = false;
			state._playing = true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { return _states.TryGetValue(name, out AnimationState state) && state._playing; }
		public IEnumerator GetEnumerator() { return _states.Values.GetEnumerator(); }

		internal void CopyClips(Animation original)
		{
			foreach (AnimationState s in original._states.Values)
			{
				AnimationState state = this[s.name];
				state.layer = s.layer;
				state.weight = s.weight;
				state.speed = s.speed;
				state.length = s.length;
				state.wrapMode = s.wrapMode;
				state.blendMode = s.blendMode;
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in _states.Values)
			{
				if (!s._playing) continue;
				s.time += deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.time < s.length) continue;
				if (s.wrapMode == WrapMode.ClampForever) s.time = s.length;
				else
				{
					s.time = 0f;
					s._playing = false;
				}
			}
		}
	}

	public class AudioClip : Object { }
	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip lastPlayed;
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		[NonSerialized] Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class Camera : Behaviour
	{
		// Orthographic: a screen pixel is the world point at the camera's depth.
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, transform.position.z), transform.forward);
		}
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		// Host side, not Unity API: what the last OnGUI calls drew.
		public static readonly List<Rect> textures = new List<Rect>();
		public static readonly List<string> labels = new List<string>();

		public static void DrawTexture(Rect position, Texture image) { textures.Add(position); }
		public static void Label(Rect position, string text) { labels.Add(text); }
	}
}
