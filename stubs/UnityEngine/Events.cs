// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates, UnityEvent). Listeners added in code
// are kept and called in order by Invoke; listeners wired in the Inspector do not exist here.
using System;
using System.Collections.Generic;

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
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray()) { call(); }
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray()) { call(arg0); }
		}
	}
}
