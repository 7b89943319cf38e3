// Stand-in for Unity's animation, sound and effect components: they hold the clip and its state; playing ends
// after the clip's length on the engine's clock. Nothing moves or sounds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public sealed class AnimationState
	{
		internal double startedAt = -1;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public float normalizedTime
		{
			get { return length == 0f ? 0f : time / length; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationState current;
		double playingUntil = -1;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		AnimationState State(string name)
		{
			foreach (AnimationState s in states) {
				if (s.name == name)
					return s;
			}
			if (clip != null && clip.name == name) {
				AnimationState s = new AnimationState { clip = clip, name = name };
				states.Add(s);
				return s;
			}
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null)
				return false;
			current = s;
			s.enabled = true;
			s.time = 0f;
			bool loops = (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || wrapMode == WrapMode.Loop);
			playingUntil = loops ? double.MaxValue : Time.timeD + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
			return true;
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		public bool Play(string animation, PlayMode mode)
		{
			return Play(animation);
		}

		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			Play(animation);
		}

		public void Stop()
		{
			playingUntil = -1;
			foreach (AnimationState s in states)
				s.enabled = false;
		}

		public void Stop(string name)
		{
			if (current != null && current.name == name)
				Stop();
		}

		public void Rewind()
		{
			foreach (AnimationState s in states)
				s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = State(name);
			if (s != null)
				s.time = 0f;
		}

		public void Sample()
		{
		}

		public bool isPlaying
		{
			get { return playingUntil >= 0 && Time.timeD < playingUntil; }
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && current != null && current.name == name;
		}

		public IEnumerator GetEnumerator()
		{
			if (clip != null)
				State(clip.name);
			return states.ToArray().GetEnumerator();
		}
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public Keyframe[] keys { get; set; }

		public int length
		{
			get { return keys.Length; }
		}

		// Hermite interpolation between the keys, as Unity's curves.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time)
					continue;
				float dt = b.time - a.time;
				if (dt <= 0f)
					return b.value;
				float t = (time - a.time) / dt;
				float t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
					+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		double playingUntil = -1;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public void Play()
		{
			playingUntil = loop ? double.MaxValue : Time.timeD + (clip == null ? 0f : clip.length);
		}

		public void Stop()
		{
			playingUntil = -1;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public bool isPlaying
		{
			get { return playingUntil >= 0 && Time.timeD < playingUntil; }
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Play(bool withChildren)
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Stop(bool withChildren)
		{
			playing = false;
		}

		public void Clear()
		{
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}
}
