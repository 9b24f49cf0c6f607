// Stand-in for UniRx (reactive extensions for Unity): ReactiveProperty. A subscriber gets the current value at
// once, then each new value; setting the value it already holds notifies no one.
using System;
using System.Collections.Generic;

namespace UniRx
{
	[Serializable]
	public class ReactiveProperty<T> : IObservable<T>
	{
		T value;
		[NonSerialized]
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();

		public T Value
		{
			get { return value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(this.value, value)) { return; }
				this.value = value;
				foreach (IObserver<T> o in observers.ToArray()) { o.OnNext(value); }
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			observers.Add(observer);
			observer.OnNext(value);
			return new Disposable(() => observers.Remove(observer));
		}
	}

	[Serializable]
	public class BoolReactiveProperty : ReactiveProperty<bool> { }
}
