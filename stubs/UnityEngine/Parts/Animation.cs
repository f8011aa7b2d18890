// Stand-in for Unity's engine (UnityEngine): legacy Animation, AnimationClip, AnimationState (Unity 4 shapes).
// Nothing is animated: states keep layer/speed/time/wrapMode and their play time runs on the virtual clock
// (Time.time), so a Once/Default state stops by itself after its clip length (0 for a blank clip) and a
// Loop/ClampForever state plays until stopped.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		internal float m_Length;
		public float length { get { return m_Length; } }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState : TrackedReference
	{
		internal Animation m_Owner;
		internal bool m_Enabled;
		internal float m_Weight, m_StartAt;
		float m_Time, m_Stamp, m_Speed = 1f;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_Owner = owner; this.clip = clip; this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState s = new AnimationState(owner, clip, name);
			s.layer = layer; s.wrapMode = wrapMode; s.m_Speed = m_Speed;
			return s;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get { return m_Speed; } set { Refresh(); m_Speed = value; } }
		public float time { get { Refresh(); return m_Time; } set { Refresh(); m_Time = value; m_Stamp = Time.time; } }

		internal bool Playing { get { Refresh(); return m_Enabled && Time.time >= m_StartAt; } }

		// Seconds until this state ends by itself; +infinity for looping modes.
		internal float Remaining
		{
			get
			{
				if (!Ends) return float.PositiveInfinity;
				float left = m_Speed > 0f ? (length - time) / m_Speed : m_Speed < 0f ? time / -m_Speed : float.PositiveInfinity;
				return Mathf.Max(0f, m_StartAt - Time.time) + Mathf.Max(0f, left);
			}
		}

		bool Ends
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Owner != null ? m_Owner.wrapMode : WrapMode.Default;
				return w != WrapMode.Loop && w != WrapMode.ClampForever && w != (WrapMode)4; // 4 = PingPong
			}
		}

		internal void Start(float startAt)
		{
			if (!Playing) m_Time = 0f;
			m_Enabled = true; m_Weight = 1f; m_StartAt = startAt; m_Stamp = Time.time;
		}

		internal void Stop() { m_Enabled = false; m_Time = 0f; m_StartAt = 0f; }

		void Refresh()
		{
			float now = Time.time;
			if (!m_Enabled || now < m_StartAt) return;
			m_Time += (now - Mathf.Max(m_Stamp, m_StartAt)) * m_Speed;
			m_Stamp = now;
			if (Ends && (m_Speed >= 0f ? m_Time >= length : m_Time <= 0f)) Stop();
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Held in a plain (non-engine) object so that a cloned component notices it still shares the
		// original's states and takes copies of its own.
		sealed class StateSet { public Animation owner; public List<AnimationState> list = new List<AnimationState>(); }
		StateSet m_Set;

		AnimationClip m_Clip;

		// The default clip is also one of the states, as in a scene.
		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
		}

		public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get
			{
				if (m_Set == null || m_Set.owner != this)
				{
					StateSet own = new StateSet { owner = this };
					if (m_Set != null) foreach (AnimationState s in m_Set.list) own.list.Add(s.CopyFor(this));
					m_Set = own;
				}
				return m_Set.list;
			}
		}

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in States) if (s.name == name) return s; return null; }
		}

		public bool isPlaying { get { foreach (AnimationState s in States) if (s.Playing) return true; return false; } }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing; }

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> states = States;
			int i = states.FindIndex(s => s.name == newName);
			AnimationState state = new AnimationState(this, clip, newName);
			if (i >= 0) states[i] = state; else states.Add(state);
		}

		public int GetClipCount() { return States.Count; }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public bool Play()
		{
			if (m_Clip == null) return false;
			if (this[m_Clip.name] == null) AddClip(m_Clip, m_Clip.name);
			return Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in States) if (s != state && s.layer == state.layer) s.Stop();
			state.Start(0f);
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Blend(string animation, float targetWeight)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			if (targetWeight > 0f && !state.Playing) state.Start(0f);
			state.m_Weight = targetWeight;
		}

		// The queued state starts when every other playing state has ended (never, if one loops).
		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return null;
			float wait = 0f;
			foreach (AnimationState s in States) if (s != state && s.m_Enabled) wait = Mathf.Max(wait, s.Remaining);
			state.Start(Time.time + wait);
			return state;
		}

		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }

		public void Stop() { foreach (AnimationState s in States) s.Stop(); }

		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
	}
}
