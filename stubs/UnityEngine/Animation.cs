// Stand-in for the Unity engine: Animator, Animation and their clips. Nothing moves: an Animator keeps its
// parameters and the last state played, whose time runs each frame while the Animator is active and enabled;
// every state lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		public int fullPathHash { get { return hash; } }
		public float length { get { return Animator.StateLength; } }
		public float normalizedTime { get { return time / Animator.StateLength; } }
	}

	// A MonoBehaviour here (a Behaviour in Unity) so that the player loop runs its state time each frame while it
	// is active and enabled.
	public class Animator : MonoBehaviour
	{
		internal const float StateLength = 1f;
		Dictionary<string, object> parameters;
		int stateHash;
		float stateTime;
		bool stopped;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		void Update()
		{
			if (!stopped) { stateTime += Time.deltaTime * speed; }
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			stopped = false;
			stateHash = stateNameHash;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
		}

		public void Stop() { stopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { hash = stateHash, time = stateTime };
		}

		// Made on first use, so a clone of a prefab never shares the prefab's parameters.
		Dictionary<string, object> Parameters { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }
		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public bool GetBool(string name) { object v; return Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetTrigger(string name) { Parameters[name] = true; }
		public void SetFloat(string name, float value) { Parameters[name] = value; }

		// Unity's hash of a state or parameter name: the CRC-32 of its UTF-8 bytes.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) { crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1))); }
			}
			return (int)~crc;
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
	}
}
