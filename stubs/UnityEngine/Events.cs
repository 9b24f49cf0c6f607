// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates, UnityEvent). Listeners added in code
// are kept and called in order by Invoke, after the ones the scene table wires as a scene or prefab file does
// (StandIn.Wire), which a copy of the object keeps, calling the copy of their target.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		internal readonly List<Delegate> calls = new List<Delegate>();
		[NonSerialized]
		internal readonly List<Delegate> persistent = new List<Delegate>();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction call in persistent.Concat(calls).ToArray()) { call(); }
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray()) { call(arg0); }
		}
	}
}
