// Stand-in for DOTween (DG.Tweening): real tweens advanced each frame on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { OutQuad, Linear, InSine, OutSine, InOutSine, OutBack, InBack, OutCirc }
	public enum LoopType { Restart, Yoyo }

	/// <summary>A tween over one or more float components; the start is read when it starts (after its delay).</summary>
	public class Tweener
	{
		internal object target;
		internal UnityEngine.Object owner;
		internal bool killed;
		readonly Func<float[]> get;
		readonly Action<float[]> set;
		readonly float[] end;
		float[] start;
		readonly float duration;
		float delay, elapsed;
		int loops = 1;
		LoopType loopType;
		Ease ease = Ease.OutQuad;
		bool relative;
		TweenCallback onComplete;

		internal Tweener(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
		{
			this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration;
			owner = target as UnityEngine.Object;
		}

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public Tweener SetDelay(float delay) { this.delay = delay; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

		public Tweener SetRelative()
		{
			relative = true;
			// A zero-duration tween has already been applied as absolute when it was created.
			if (killed && start != null && duration <= 0) Apply(1);
			return this;
		}

		public void Kill(bool complete = false)
		{
			if (killed) return;
			killed = true;
			if (complete) Finish();
		}

		internal void Step(float dt)
		{
			elapsed += dt;
			if (elapsed < delay) return;
			if (start == null) start = get();
			float t = elapsed - delay;
			if (duration <= 0 || (loops >= 0 && t >= duration * Math.Max(loops, 1))) { killed = true; Finish(); return; }
			int loop = (int)(t / duration);
			float f = t / duration - loop;
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - f : f);
		}

		void Finish()
		{
			if (start == null) start = get();
			Apply(loopType == LoopType.Yoyo && Math.Max(loops, 1) % 2 == 0 ? 0 : 1);
			if (onComplete != null) onComplete();
		}

		void Apply(float f)
		{
			float e = Evaluate(ease, f);
			float[] v = new float[end.Length];
			for (int i = 0; i < v.Length; i++)
			{
				float to = relative ? start[i] + end[i] : end[i];
				v[i] = start[i] + (to - start[i]) * e;
			}
			set(v);
		}

		static float Evaluate(Ease ease, float t)
		{
			const float c1 = 1.70158f, c3 = c1 + 1;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
				case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
				case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
				default: return t * (2 - t);
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static GameObject runner;

		static DOTween()
		{
			EngineHost.OnReset += () => { tweens.Clear(); runner = null; };
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			Tweener t = Add(null, () => new[] { getter() }, v => setter(v[0]), new[] { endValue }, duration);
			t.owner = setter.Target as UnityEngine.Object;
			return t;
		}

		/// <summary>Kills the tweens made on that target (Update drops them from the list).</summary>
		public static void Kill(object target, bool complete = false)
		{
			foreach (Tweener t in tweens.ToArray())
				if (t.target != null && ReferenceEquals(t.target, target)) t.Kill(complete);
		}

		internal static Tweener Add(object target, Func<float[]> get, Action<float[]> set, float[] end, float duration)
		{
			Tweener t = new Tweener(target, get, set, end, duration);
			// A zero-duration tween is applied and completed at creation and is never queued, so a
			// delay or OnComplete set on it afterwards has no effect. DOTween instead runs such a
			// tween on a later update, after any delay, and calls its OnComplete.
			if (duration <= 0) { t.Step(0); return t; }
			if (runner == null)
			{
				runner = new GameObject("[DOTween]");
				runner.AddComponent<DOTweenRunner>();
				UnityEngine.Object.DontDestroyOnLoad(runner);
			}
			tweens.Add(t);
			return t;
		}

		internal static void Update(float dt)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (t.killed) continue;
				if (!ReferenceEquals(t.owner, null) && t.owner == null) t.killed = true;
				else t.Step(dt);
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	internal class DOTweenRunner : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(t, () => new[] { t.localScale.x, t.localScale.y, t.localScale.z },
				v => t.localScale = new Vector3(v[0], v[1], v[2]), new[] { endValue, endValue, endValue }, duration);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(t, () => new[] { t.localPosition.x },
				v => { Vector3 p = t.localPosition; p.x = v[0]; t.localPosition = p; }, new[] { endValue }, duration);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(t, () => new[] { t.localPosition.y },
				v => { Vector3 p = t.localPosition; p.y = v[0]; t.localPosition = p; }, new[] { endValue }, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
		{
			return DOTween.Add(t, () => new[] { t.anchoredPosition.x },
				v => { Vector2 p = t.anchoredPosition; p.x = v[0]; t.anchoredPosition = p; }, new[] { endValue }, duration);
		}

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			return DOTween.Add(r, () => new[] { r.color.a },
				v => { Color c = r.color; c.a = v[0]; r.color = c; }, new[] { endValue }, duration);
		}

		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
		{
			return DOTween.Add(g, () => new[] { g.color.r, g.color.g, g.color.b, g.color.a },
				v => g.color = new Color(v[0], v[1], v[2], v[3]), new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration);
		}
	}
}
