// Stands in for Unity's Animation / AnimationState / AnimationClip: named states that play for their clip's length
// in Time.time; nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2 }
	public enum PlayMode { StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationEvent { }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		/// <summary>
		/// time never advances here, unlike Unity, which moves it forward as the state plays.
		/// </summary>
		public float speed = 1, time;
		public WrapMode wrapMode;
		internal float startedAt;

		public float length { get { return clip ? clip.length : 0; } }

		internal bool playing { get { return enabled && (wrapMode == WrapMode.Loop || speed == 0 || (Time.time - startedAt) * speed < length); } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		AnimationClip[] clips = new AnimationClip[0];
		string[] names = new string[0];
		// States are made per instance from the clips, so an Instantiated copy plays on its own.
		[NonSerialized] List<AnimationState> made;
		[NonSerialized] string queued;

		List<AnimationState> states
		{
			get
			{
				if (made == null || made.Count != clips.Length)
				{
					made = new List<AnimationState>();
					for (int i = 0; i < clips.Length; i++) made.Add(new AnimationState { name = names[i], clip = clips[i] });
				}
				return made;
			}
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.playing); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips = clips.Append(clip).ToArray(); names = names.Append(newName).ToArray();
			if (!this.clip) this.clip = clip;
		}

		public int GetClipCount() { return states.Count; }

		public bool Play() { var s = states.Find(x => x.clip == clip); return s != null && Play(s.name); }

		public bool Play(string animation, PlayMode mode) { return Play(animation); }

		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) return false;
			Stop(); queued = null;
			s.enabled = true; s.time = 0; s.startedAt = Time.time;
			return true;
		}

		public void PlayQueued(string animation)
		{
			// Only one name can wait: a second call while a clip is playing replaces the first,
			// where Unity queues each call in turn.
			if (isPlaying) queued = animation; else Play(animation);
		}

		void Update()
		{
			if (queued != null && !isPlaying) Play(queued);
		}

		public void Stop() { foreach (var s in states) s.enabled = false; }

		public void Rewind() { foreach (var s in states) { s.time = 0; s.startedAt = Time.time; } }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
