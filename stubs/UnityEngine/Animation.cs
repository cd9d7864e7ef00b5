// Stands in for the engine's legacy animation: curves with real interpolation, clips holding curves and events,
// and the Animation component, which plays its clips in game time, sets the object's local position from the
// clip's position curves, sends each event to its object when its time comes, and stops at the clip's end
// unless it loops.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationCurve
	{
		// Keys in time order: time, value and the slope on both sides of the key.
		float[] m_times, m_values, m_slopes;
		/// <summary>After the last key: Loop repeats the curve; anything else holds the last value.</summary>
		public WrapMode postWrapMode { get; set; }

		AnimationCurve(float t0, float v0, float s0, float t1, float v1, float s1)
		{
			m_times = new[] { t0, t1 };
			m_values = new[] { v0, v1 };
			m_slopes = new[] { s0, s1 };
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(timeStart, valueStart, s, timeEnd, valueEnd, s);
		}

		/// <summary>Flat at both ends: the value eases out of the start and into the end.</summary>
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(timeStart, valueStart, 0, timeEnd, valueEnd, 0);
		}

		internal float endTime { get { return m_times[m_times.Length - 1]; } }

		/// <summary>Cubic Hermite interpolation between the keys around time.</summary>
		public float Evaluate(float time)
		{
			int n = m_times.Length;
			float start = m_times[0], end = m_times[n - 1];
			if (time > end && postWrapMode == WrapMode.Loop && end > start) time = start + Mathf.Repeat(time - start, end - start);
			if (time <= start) return m_values[0];
			if (time >= end) return m_values[n - 1];
			int i = 0;
			while (m_times[i + 1] < time) i++;
			float dt = m_times[i + 1] - m_times[i], s = (time - m_times[i]) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * m_values[i] + (s3 - 2 * s2 + s) * dt * m_slopes[i]
				+ (-2 * s3 + 3 * s2) * m_values[i + 1] + (s3 - s2) * dt * m_slopes[i + 1];
		}
	}

	public class AnimationEvent
	{
		public float time;
		/// <summary>The method called, by SendMessage with this event as its argument, on the animated object.</summary>
		public string functionName;
	}

	public class AnimationClip : Object
	{
		internal List<(string path, Type type, string property, AnimationCurve curve)> m_curves = new List<(string, Type, string, AnimationCurve)>();
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();

		/// <summary>Seconds to the last key of its curves or its last event.</summary>
		public float length
		{
			get
			{
				float len = 0;
				foreach (var c in m_curves) len = Mathf.Max(len, c.curve.endTime);
				foreach (AnimationEvent e in m_events) len = Mathf.Max(len, e.time);
				return len;
			}
		}

		/// <summary>Sets (or with a null curve removes) the curve of one property of the object at relativePath.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			m_curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
			if (curve != null) m_curves.Add((relativePath, type, propertyName, curve));
		}

		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1;
		/// <summary>Seconds into the clip.</summary>
		public float time;
		internal bool m_playing;
		internal Animation m_owner;

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.m_owner = owner;
			return s;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		/// <summary>The clip that Play() plays.</summary>
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> m_states = new List<AnimationState>();

		/// <summary>The states; an instantiated copy, which starts sharing the original's, makes its own.</summary>
		List<AnimationState> states
		{
			get
			{
				if (m_states.Count > 0 && !ReferenceEquals(m_states[0].m_owner, this)) m_states = m_states.ConvertAll(s => s.CopyFor(this));
				return m_states;
			}
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.m_playing); } }

		public int GetClipCount() { return states.Count; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			AnimationState s = new AnimationState();
			s.name = newName;
			s.clip = clip;
			s.m_owner = this;
			states.Add(s);
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		/// <summary>Plays the named clip from its start (or goes on if it already plays) and stops the others.</summary>
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states)
				if (s != st) { s.m_playing = false; s.time = 0; }
			if (!st.m_playing) { st.time = 0; st.m_playing = true; }
			return true;
		}

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState st = states.Find(s => s.clip == clip);
			if (st == null) { AddClip(clip, clip.name); st = this[clip.name]; }
			return Play(st.name);
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.m_playing = false; s.time = 0; }
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void EngineUpdate()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.m_playing) continue;
				float len = s.clip.length, from = s.time, t = s.time + Time.deltaTime * s.speed;
				bool ends = false;
				if (wrapMode == WrapMode.Loop && len > 0)
					while (t >= len) { FireEvents(s, from, len, false); from = 0; t -= len; }
				else if (t >= len)
				{
					t = len;
					ends = true;
				}
				s.time = t;
				ApplyCurves(s.clip, t);
				FireEvents(s, from, t, ends);
				if (ends && s.time == len) { s.m_playing = false; s.time = 0; }
			}
		}

		/// <summary>Sends the clip's events whose time is in [from, to), or [from, to] at the clip's end.</summary>
		void FireEvents(AnimationState s, float from, float to, bool toIncluded)
		{
			foreach (AnimationEvent e in s.clip.m_events.ToArray())
				if (e.time >= from && (e.time < to || toIncluded && e.time == to))
					gameObject.SendMessage(e.functionName, e);
		}

		void ApplyCurves(AnimationClip c, float time)
		{
			foreach (var b in c.m_curves)
			{
				if (!string.IsNullOrEmpty(b.path) || b.type != typeof(Transform) || !b.property.StartsWith("m_LocalPosition.")) continue;
				Vector3 p = transform.localPosition;
				float v = b.curve.Evaluate(time);
				switch (b.property[b.property.Length - 1]) { case 'x': p.x = v; break; case 'y': p.y = v; break; default: p.z = v; break; }
				transform.localPosition = p;
			}
		}
	}
}
