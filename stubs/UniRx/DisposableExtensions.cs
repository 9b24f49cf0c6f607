// Stand-in for UniRx (reactive extensions for Unity): AddTo, which ends a subscription when its GameObject is
// destroyed (through a trigger component on the object, as in UniRx).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) {
				disposable.Dispose();
				return disposable;
			}
			ObservableDestroyTrigger trigger = gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();
			trigger.disposables.Add(disposable);
			return disposable;
		}
	}

	public class ObservableDestroyTrigger : MonoBehaviour
	{
		internal readonly List<IDisposable> disposables = new List<IDisposable>();

		void OnDestroy()
		{
			foreach (IDisposable d in disposables.ToArray()) { d.Dispose(); }
			disposables.Clear();
		}
	}
}
