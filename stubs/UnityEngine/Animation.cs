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
		Dictionary<string, bool> bools;
		int stateHash;
		float stateTime;
		bool stopped;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		void Update()
		{
			if (!stopped) { stateTime += Time.deltaTime * speed; }
		}

		// A state is known by its name's hash; a state played without a time starts from its beginning.
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			Play(stateName.GetHashCode(), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			stopped = false;
			stateHash = stateNameHash;
			stateTime = normalizedTime * StateLength;
		}

		public void Stop() { stopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { hash = stateHash, time = stateTime };
		}

		// The bool parameters are kept for GetBool (made on first use, so a clone of a prefab never shares the prefab's);
		// triggers and floats drive transitions, which do not exist here.
		public void SetBool(string name, bool value) { (bools ?? (bools = new Dictionary<string, bool>()))[name] = value; }
		public bool GetBool(string name) { bool v; return bools != null && bools.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { }
		public void SetFloat(string name, float value) { }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
	}
}
