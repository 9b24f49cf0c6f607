// Stand-in for UniRx (reactive extensions for Unity): the operators the game chains. Streams are driven by the
// engine's frames (UniRx's main-thread dispatcher): EveryUpdate ticks once a frame, Timeout counts game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		/// <summary>Emits 0, 1, 2… once a frame, from the frame after the subscription on.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return new AnonymousObservable<long>(o => {
				long count = 0;
				int first = Time.frameCount;
				Action tick = () => { if (Time.frameCount != first) { o.OnNext(count++); } };
				StandIn.Frame += tick;
				return new Disposable(() => StandIn.Frame -= tick);
			});
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return new AnonymousObservable<T>(o => source.Subscribe(new Observer<T>(x => { if (predicate(x)) { o.OnNext(x); } }, o.OnError, o.OnCompleted)));
		}

		/// <summary>Fails with a TimeoutException when no value, end or error comes within dueTime of game time.</summary>
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			return new AnonymousObservable<T>(o => {
				float until = Time.time + (float)dueTime.TotalSeconds;
				IDisposable sub = null;
				Action check = null;
				Action stop = () => StandIn.Frame -= check;
				check = () => {
					if (Time.time < until) { return; }
					stop();
					if (sub != null) { sub.Dispose(); }
					o.OnError(new TimeoutException());
				};
				StandIn.Frame += check;
				sub = source.Subscribe(new Observer<T>(
					x => { until = Time.time + (float)dueTime.TotalSeconds; o.OnNext(x); },
					e => { stop(); o.OnError(e); },
					() => { stop(); o.OnCompleted(); }));
				return new Disposable(() => { stop(); sub.Dispose(); });
			});
		}

		/// <summary>Calls finallyAction once, after the stream ends or fails, or when the subscription is disposed.</summary>
		public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction)
		{
			return new AnonymousObservable<T>(o => {
				bool called = false;
				Action once = () => { if (!called) { called = true; finallyAction(); } };
				IDisposable sub = source.Subscribe(new Observer<T>(
					o.OnNext,
					e => { try { o.OnError(e); } finally { once(); } },
					() => { try { o.OnCompleted(); } finally { once(); } }));
				return new Disposable(() => { sub.Dispose(); once(); });
			});
		}
	}

	public static class ObservableExtensions
	{
		/// <summary>Without an error handler an error is thrown, as in UniRx.</summary>
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new Observer<T>(onNext, e => { throw e; }, null));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe(new Observer<T>(onNext, onError, null));
		}
	}

	internal sealed class AnonymousObservable<T> : IObservable<T>
	{
		readonly Func<IObserver<T>, IDisposable> subscribe;
		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
	}

	/// <summary>Passes values on until the stream ends or fails; nothing after that.</summary>
	internal sealed class Observer<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;
		bool stopped;

		public Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
		{
			this.onNext = onNext;
			this.onError = onError;
			this.onCompleted = onCompleted;
		}

		public void OnNext(T value) { if (!stopped) { onNext(value); } }
		public void OnError(Exception error) { if (!stopped) { stopped = true; onError(error); } }
		public void OnCompleted() { if (!stopped) { stopped = true; if (onCompleted != null) { onCompleted(); } } }
	}

	internal sealed class Disposable : IDisposable
	{
		Action dispose;
		public Disposable(Action dispose) { this.dispose = dispose; }
		public void Dispose()
		{
			Action d = dispose;
			dispose = null;
			if (d != null) { d(); }
		}
	}
}
