// Stand-in for the HOTween tween library (Holoville.HOTween, with the empty .Core and .Plugins
// namespaces). Tweens set float and Vector3 fields or properties by name, through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core
{
}

namespace Holoville.HOTween.Plugins
{
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		EaseOutCubic,
		EaseInCubic,
		EaseInOutQuad
	}

	public enum UpdateType
	{
		Update,
		TimeScaleIndependentUpdate,
		Manual
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease;
		internal float delay;
		internal UpdateType updateType;
		internal Action onUpdate;
		internal Action onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Delay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public TweenParms UpdateType(UpdateType updateType)
		{
			this.updateType = updateType;
			return this;
		}

		public TweenParms OnUpdate(Action function)
		{
			onUpdate = function;
			return this;
		}

		public TweenParms OnComplete(Action function)
		{
			onComplete = function;
			return this;
		}
	}

	public class Tweener
	{
		internal readonly object target;
		internal readonly float duration;
		internal readonly TweenParms parms;
		private float mElapsed;
		private object[] mStart;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		/// <summary>
		/// Start values are read when the delay is over. Returns true once complete; the runner then
		/// calls OnComplete.
		/// </summary>
		internal bool Advance(float elapsed)
		{
			mElapsed += elapsed;
			if (mElapsed < parms.delay)
			{
				return false;
			}
			if (mStart == null)
			{
				mStart = parms.props.ConvertAll(p => Access(p.Key, null)).ToArray();
			}
			float t = duration <= 0f ? 1f : Math.Min((mElapsed - parms.delay) / duration, 1f);
			float e = Ease(t);
			for (int i = 0; i < mStart.Length; i++)
			{
				object end = parms.props[i].Value;
				object value = end is Vector3 ? (object)Vector3.Lerp((Vector3)mStart[i], (Vector3)end, e) : (float)mStart[i] + ((float)end - (float)mStart[i]) * e;
				Access(parms.props[i].Key, value);
			}
			if (parms.onUpdate != null)
			{
				parms.onUpdate();
			}
			return t >= 1f;
		}

		private float Ease(float t)
		{
			switch (parms.ease)
			{
				case EaseType.EaseInCubic:
					return t * t * t;
				case EaseType.EaseInOutQuad:
					return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
				default:
					return 1f - (1f - t) * (1f - t) * (1f - t);
			}
		}

		/// <summary>
		/// Reads the member when value is null, else writes it.
		/// </summary>
		private object Access(string name, object value)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			FieldInfo field = target.GetType().GetField(name, flags);
			if (field != null)
			{
				if (value == null) return field.GetValue(target);
				field.SetValue(target, value);
				return value;
			}
			PropertyInfo property = target.GetType().GetProperty(name, flags);
			if (value == null) return property.GetValue(target);
			property.SetValue(target, value);
			return value;
		}
	}

	public static class HOTween
	{
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms);
			HOTweenRunner.instance.tweens.Add(tweener);
			return tweener;
		}

		public static void Kill(Tweener tweener)
		{
			HOTweenRunner.instance.tweens.Remove(tweener);
		}

		/// <summary>
		/// Advances the tweens of UpdateType.Manual, and only those.
		/// </summary>
		public static void ManualUpdate(float elapsed)
		{
			HOTweenRunner.instance.Advance(Holoville.HOTween.UpdateType.Manual, elapsed);
		}
	}

	/// <summary>
	/// The hidden behaviour, kept across scenes, that runs the tweens each frame.
	/// </summary>
	internal class HOTweenRunner : MonoBehaviour
	{
		private static HOTweenRunner mInstance;
		internal readonly List<Tweener> tweens = new List<Tweener>();

		internal static HOTweenRunner instance
		{
			get
			{
				if (mInstance == null)
				{
					GameObject go = new GameObject("HOTween");
					go.hideFlags = HideFlags.HideInHierarchy;
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<HOTweenRunner>();
				}
				return mInstance;
			}
		}

		private void Update()
		{
			Advance(Holoville.HOTween.UpdateType.Update, Time.deltaTime);
			Advance(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
		}

		/// <summary>
		/// Updates every tween of the type, then calls OnComplete for those that finished. A tween
		/// whose target object was destroyed is dropped.
		/// </summary>
		internal void Advance(UpdateType updateType, float elapsed)
		{
			List<Tweener> completed = new List<Tweener>();
			foreach (Tweener tweener in tweens.ToArray())
			{
				if (tweener.parms.updateType != updateType || !tweens.Contains(tweener))
				{
					continue;
				}
				UnityEngine.Object target = tweener.target as UnityEngine.Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					tweens.Remove(tweener);
				}
				else if (tweener.Advance(elapsed))
				{
					tweens.Remove(tweener);
					completed.Add(tweener);
				}
			}
			foreach (Tweener tweener in completed)
			{
				if (tweener.parms.onComplete != null)
				{
					tweener.parms.onComplete();
				}
			}
		}
	}
}
