// Stand-in for Unity's animation, sound and effect components: they hold the clip and its state; playing ends
// after the clip's length on the engine's clock. Nothing moves or sounds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		/// <summary>
		/// Only Play and Rewind set time, and it never advances with the clock as Unity's does.
		/// </summary>
		public float time { get; set; }
		public bool enabled { get; set; }

		public float length
		{
			get { return clip.length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		AnimationState current;
		double playingUntil = -1;

		// The editor's clips are missing art: a blank clip (no length) stands in for any clip not added by the code.
		public AnimationClip clip
		{
			get {
				if (defaultClip == null)
					defaultClip = new AnimationClip { name = gameObject == null ? "" : gameObject.name };
				return defaultClip;
			}
			set { defaultClip = value; }
		}

		public AnimationState this[string name]
		{
			get { return State(name); }
		}

		/// <summary>
		/// An unknown name adds a state here, with the default clip when the names match or a blank
		/// one otherwise, where Unity's indexer gives null.
		/// </summary>
		AnimationState State(string name)
		{
			foreach (AnimationState s in states) {
				if (s.name == name)
					return s;
			}
			AnimationClip c = clip.name == name ? clip : new AnimationClip { name = name };
			AnimationState added = new AnimationState { clip = c, name = name };
			states.Add(added);
			return added;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		static double Duration(AnimationState s)
		{
			return s.length / Math.Max(0.0001f, Math.Abs(s.speed));
		}

		public bool Play()
		{
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			current = s;
			s.enabled = true;
			s.time = 0f;
			playingUntil = Time.timeD + Duration(s);
			string clipEvent = EngineLoop.ClipEvent == null ? null : EngineLoop.ClipEvent(animation);
			if (clipEvent != null) {
				// The event calls its function on the animated object's component, at the clip's end.
				Type receiver = FieldFiller.FindType(clipEvent.Split('.')[0], typeof(MonoBehaviour));
				var on = (MonoBehaviour)(gameObject.GetComponent(receiver) ?? gameObject.AddComponent(receiver));
				Invokes.Add(on, clipEvent.Split('.')[1], (float)Duration(s), 0f);
			}
			// Always true here, though Unity's Play gives false for a clip the component lacks; a
			// blank clip has no length, so isPlaying is false at once.
			return true;
		}

		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) {
				Play(animation);
				return current;
			}
			// No queued copy is made: the queued state becomes current at once, so IsPlaying names
			// it while the earlier clip's time is still running.
			current = State(animation);
			playingUntil += Duration(current);
			return current;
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
			State(name).time = 0f;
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
			if (states.Count == 0)
				State(clip.name);
			return states.ToArray().GetEnumerator();
		}
	}

	public struct Keyframe
	{
		internal float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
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
	}

	public sealed class AudioSource : Behaviour
	{
		internal bool playing;

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}

	// Plays from its creation for its duration, as Unity's defaults do (play on awake, five seconds, no loop).
	public sealed class ParticleSystem : Component
	{
		bool playing = true;
		float started = Time.time;

		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public int maxParticles { get; set; } = 1000;

		public bool isPlaying
		{
			get { return playing && Time.time - started < startDelay + duration; }
		}

		public void Play()
		{
			playing = true;
			started = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
