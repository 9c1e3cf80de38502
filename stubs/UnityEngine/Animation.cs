// Stand-in for the Unity engine (UnityEngine): Animator (parameters, current state, normalized time), clips, controllers, curves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
	public enum HumanBodyBones { Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6, Spine = 7, Chest = 8, Neck = 9, Head = 10 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool isLooping => wrapMode == WrapMode.Loop;
	}

	public class RuntimeAnimatorController : Object
	{
		internal List<AnimationClip> m_clips = new List<AnimationClip>();
		internal List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();
		public AnimationClip[] animationClips => m_clips.ToArray();
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo
	{
		internal int m_full, m_short;
		internal float m_time, m_length, m_speed;
		internal bool m_loop;
		public int fullPathHash => m_full;
		public int shortNameHash => m_short;
		public float normalizedTime => m_time;
	}

	/// <summary>Keeps parameters and the state it was told to play; normalizedTime runs with Time.deltaTime over the clip's length.</summary>
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
		RuntimeAnimatorController m_controller;
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		readonly Dictionary<AvatarIKGoal, Vector3> m_ikPos = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, Quaternion> m_ikRot = new Dictionary<AvatarIKGoal, Quaternion>();
		AnimatorStateInfo m_state;
		bool m_entered;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => m_controller;
			set { m_controller = value; m_state = new AnimatorStateInfo { m_length = 1f, m_speed = 1f }; m_entered = false; }
		}
		public AnimatorCullingMode cullingMode { get; set; }
		public float speed { get; set; } = 1f;
		public bool isInitialized => m_controller != null && gameObject.activeInHierarchy;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			int h = (int)~crc;
			lock (s_names) s_names[h] = name;
			return h;
		}

		public void SetBool(string name, bool value) { m_params[name] = value; }
		public bool GetBool(string name) => m_params.TryGetValue(name, out object v) && v is bool b && b;
		public void SetInteger(string name, int value) { m_params[name] = value; }
		/// <summary>
		/// Parameters are only recorded here. No transitions run, so triggers stay set and no
		/// parameter ever changes the state, unlike Unity's state machine.
		/// </summary>
		public void SetTrigger(string name) { m_params[name] = "trigger"; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		/// <summary>
		/// The layer is ignored here. The switch, along with OnStateExit and OnStateEnter, happens
		/// inside this call, so GetCurrentAnimatorStateInfo shows the new state at once; Unity
		/// applies Play at its next animator update.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string name;
			lock (s_names) s_names.TryGetValue(stateNameHash, out name);
			int full = stateNameHash, shrt = stateNameHash;
			if (name != null)
			{
				int dot = name.LastIndexOf('.');
				if (dot >= 0) shrt = StringToHash(name.Substring(dot + 1));
				else full = StringToHash("Base Layer." + name);
			}
			bool same = m_entered && m_state.m_full == full;
			float t = float.IsNegativeInfinity(normalizedTime) ? (same ? m_state.m_time : 0f) : normalizedTime;
			if (!same) ExitState();
			m_state.m_full = full; m_state.m_short = shrt; m_state.m_time = t;
			AnimationClip clip = name == null ? null : m_controller?.m_clips.Find(c => c.name == name || name.EndsWith("." + c.name));
			m_state.m_length = clip != null && clip.length > 0f ? clip.length : 1f;
			m_state.m_loop = clip != null && clip.isLooping;
			m_state.m_speed = 1f;
			if (!same) EnterState();
		}
		/// <summary>
		/// Jumps straight to the state at time 0 with no blend, where Unity crossfades over
		/// transitionDuration seconds.
		/// </summary>
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
		/// <summary>
		/// Only rewinds the current state's time, where Unity's Rebind rebinds the animated
		/// properties with the Animator.
		/// </summary>
		public void Rebind() { m_state.m_time = 0f; }
		/// <summary>
		/// The layer index is ignored here; there is one state for every layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_state;

		// No avatar: the bone is the first child transform named after it (e.g. "LeftFoot"), else null.
		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			foreach (var t in GetComponentsInChildren<Transform>(true)) if (t.name.EndsWith(bone.ToString(), StringComparison.OrdinalIgnoreCase)) return t;
			return null;
		}
		public Vector3 GetIKPosition(AvatarIKGoal goal) => m_ikPos.TryGetValue(goal, out Vector3 v) ? v : transform.position;
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { m_ikPos[goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { m_ikRot[goal] = goalRotation; }
		/// <summary>
		/// IK weights are ignored here, where Unity blends each goal by its weight.
		/// </summary>
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }

		void EnterState()
		{
			m_entered = true;
			if (m_controller == null) return;
			foreach (var b in m_controller.m_behaviours.ToArray()) Guard(() => b.OnStateEnter(this, m_state, 0));
		}
		void ExitState()
		{
			if (!m_entered || m_controller == null) return;
			foreach (var b in m_controller.m_behaviours.ToArray()) Guard(() => b.OnStateExit(this, m_state, 0));
		}
		static void Guard(Action a) { try { a(); } catch (Exception e) { EngineLoop.Report(e); } }

		// Called by the frame loop after Update.
		internal void Advance(float dt)
		{
			if (m_controller == null) return;
			if (!m_entered) EnterState();
			m_state.m_time += dt * speed / m_state.m_length;
			foreach (var b in m_controller.m_behaviours.ToArray()) Guard(() => b.OnStateUpdate(this, m_state, 0));
		}
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }

		// Cubic Hermite between neighbouring keys using their out/in tangents; clamps outside the key range.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (time > keys[i + 1].time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
		}
	}
}
