// Stand-in for the DOTween tween library (DG.Tweening): a small replacement written from this game's
// calls. Tweens step with the engine stand-in's player loop, read their start value when their delay
// ends, and are dropped when their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuart }

	public class Tween
	{
		static readonly List<Tween> running = new List<Tween>();
		readonly UnityEngine.Object target;
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		float delay, elapsed;
		/// <summary>
		/// Without SetEase a tween here runs linearly, unlike DOTween, whose default ease is
		/// OutQuad.
		/// </summary>
		Ease ease;
		Action onComplete;

		internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			running.Add(this);
		}

		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween OnComplete(Action action) { onComplete = action; return this; }

		internal static void Step(float dt)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (!running.Contains(tween))
					continue;
				if (!tween.target)
					running.Remove(tween);
				else if ((tween.elapsed += dt) >= tween.delay)
					tween.Apply(tween.duration > 0 ? Math.Min(1, (tween.elapsed - tween.delay) / tween.duration) : 1);
			}
		}

		void Apply(float k)
		{
			apply ??= begin();
			apply(ease == Ease.OutQuart ? 1 - (float)Math.Pow(1 - k, 4) : k);
			if (k < 1)
				return;
			running.Remove(this);
			onComplete?.Invoke();
		}

		/// <summary>Drops the target's tweens, or first moves them to their end and calls them back.</summary>
		internal static void Kill(object target, bool complete)
		{
			foreach (Tween tween in running.FindAll(t => t.target == target))
			{
				running.Remove(tween);
				if (complete)
					tween.Apply(1);
			}
		}
	}

	public static class DOTween
	{
		/// <summary>
		/// Returns nothing here, while DOTween's Kill returns the number of tweens it killed.
		/// </summary>
		public static void Kill(object target) => Tween.Kill(target, false);
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 from, Vector3 to, float k) => from + (to - from) * k;

		public static Tween DOLocalMoveX(this Transform t, float x, float duration)
			=> new Tween(t, duration, () => { float from = t.localPosition.x; return k => t.localPosition.x = from + (x - from) * k; });

		public static Tween DOLocalMoveY(this Transform t, float y, float duration)
			=> new Tween(t, duration, () => { float from = t.localPosition.y; return k => t.localPosition.y = from + (y - from) * k; });

		public static Tween DOMove(this Transform t, Vector3 to, float duration)
			=> new Tween(t, duration, () => { Vector3 from = t.position; return k => t.position = Lerp(from, to, k); });

		public static Tween DOScale(this Transform t, Vector3 to, float duration)
			=> new Tween(t, duration, () => { Vector3 from = t.localScale; return k => t.localScale = Lerp(from, to, k); });

		/// <summary>
		/// This stub tweens the Euler angles of rotation directly, whereas DOTween's DOLocalRotate
		/// tweens the transform's localRotation.
		/// </summary>
		public static Tween DOLocalRotate(this Transform t, Vector3 to, float duration)
			=> new Tween(t, duration, () => { Vector3 from = t.rotation.eulerAngles; return k => t.rotation.eulerAngles = Lerp(from, to, k); });

		/// <summary>Moves to the end in numJumps hops of jumpPower height.</summary>
		public static Tween DOLocalJump(this Transform t, Vector3 to, float jumpPower, int numJumps, float duration)
			=> new Tween(t, duration, () =>
			{
				Vector3 from = t.localPosition;
				return k =>
				{
					float hop = k * numJumps % 1;
					t.localPosition = Lerp(from, to, k) + new Vector3(0, 4 * jumpPower * hop * (1 - hop));
				};
			});

		public static Tween DOFade(this SpriteRenderer r, float alpha, float duration)
			=> new Tween(r, duration, () => { float from = r.color.a; return k => r.color.a = from + (alpha - from) * k; });

		public static Tween DOFade(this Text text, float alpha, float duration)
			=> new Tween(text, duration, () => { float from = text.color.a; return k => text.color.a = from + (alpha - from) * k; });

		public static void DOComplete(this Component target) => Tween.Kill(target, true);
		public static void DOKill(this Component target) => Tween.Kill(target, false);
	}
}
