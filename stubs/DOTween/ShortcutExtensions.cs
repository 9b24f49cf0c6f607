// Stand-in for DOTween (DG.Tweening): the two shortcut tweens the game calls. Each tween moves its value from where
// it is to the end value over the given seconds of game time as frames are stepped (DOTween's default ease,
// OutQuad), and stops if its target is destroyed. The callers keep no tween object, so none is returned.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOMoveY(this Transform target, float endValue, float duration)
		{
			float from = target.position.y;
			Run(target, duration, t => {
				Vector3 p = target.position;
				target.position = new Vector3(p.x, from + (endValue - from) * t, p.z);
			});
		}

		public static void DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			Vector2 from = target.sizeDelta;
			Run(target, duration, t => target.sizeDelta = from + (endValue - from) * t);
		}

		static void Run(Component target, float duration, Action<float> apply)
		{
			float elapsed = 0f;
			Action step = null;
			step = () => {
				if (target == null) { StandIn.Frame -= step; return; }
				elapsed += Time.deltaTime;
				float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
				apply(1f - (1f - t) * (1f - t));
				if (t >= 1f) { StandIn.Frame -= step; }
			};
			StandIn.Frame += step;
		}
	}
}
