// Stand-in for UniRx (reactive extensions for Unity): ObservableWWW over the engine stand-in's WWW. The request
// starts on subscription; when done the stream gives the WWW and ends, or fails with its error.
using System;
using UnityEngine;

namespace UniRx
{
	public static class ObservableWWW
	{
		public static IObservable<WWW> GetWWW(string url)
		{
			return new AnonymousObservable<WWW>(o => {
				var www = new WWW(url);
				Action poll = null;
				poll = () => {
					if (!www.isDone) { return; }
					StandIn.Frame -= poll;
					if (!string.IsNullOrEmpty(www.error)) {
						o.OnError(new Exception(www.error));
					} else {
						o.OnNext(www);
						o.OnCompleted();
					}
				};
				StandIn.Frame += poll;
				poll();
				return new Disposable(() => { StandIn.Frame -= poll; www.Dispose(); });
			});
		}
	}
}
