// Stand-in for HOTween's Tweener: moves named fields or properties of a target (float, int, Vector2/3/4, Color)
// from their values when it starts to the end values, eased, over its duration.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		class Member
		{
			public PropertyInfo propertyInfo;
			public FieldInfo fieldInfo;
			public object start;
			public object end;

			public Type type
			{
				get { return propertyInfo != null ? propertyInfo.PropertyType : fieldInfo.FieldType; }
			}

			public object Get(object target)
			{
				return propertyInfo != null ? propertyInfo.GetValue(target, null) : fieldInfo.GetValue(target);
			}

			public void Set(object target, object value)
			{
				if (propertyInfo != null) propertyInfo.SetValue(target, value, null);
				else fieldInfo.SetValue(target, value);
			}
		}

		readonly object mTarget;
		readonly TweenParms mParms;
		readonly bool mIsFrom;
		List<Member> mMembers;

		public object target
		{
			get { return mTarget; }
		}

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			mTarget = target;
			mDuration = duration;
			mParms = parms;
			mIsFrom = isFrom;
			onComplete = parms.onComplete;
			onCompleteWParms = parms.onCompleteWParms;
			onCompleteParms = parms.onCompleteParms;
			if (isFrom)
			{
				// A From tween shows its start values at once.
				Prepare();
				if (mMembers != null)
				{
					Apply(0f);
				}
			}
		}

		internal bool speedBased
		{
			get { return mParms.speedBased; }
		}

		internal bool TargetGone
		{
			get
			{
				UnityEngine.Object uo = mTarget as UnityEngine.Object;
				return mTarget == null || (uo is UnityEngine.Object && uo == null);
			}
		}

		// Reads the start values on first use, so tweens queued in a sequence start from where earlier ones ended.
		internal override void Prepare()
		{
			if (mMembers != null)
			{
				return;
			}
			if (TargetGone)
			{
				Kill();
				return;
			}
			mMembers = new List<Member>();
			Type t = mTarget.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			float distance = 0f;
			foreach (TweenParms.PropData p in mParms.props)
			{
				Member m = new Member { propertyInfo = t.GetProperty(p.name, flags) };
				if (m.propertyInfo == null)
				{
					m.fieldInfo = t.GetField(p.name, flags);
					if (m.fieldInfo == null)
					{
						Debug.LogWarning("HOTween: " + t.Name + " has no member " + p.name);
						continue;
					}
				}
				object current = m.Get(mTarget);
				object given = Convert(p.value, m.type);
				object other = p.isRelative ? Add(current, given) : given;
				m.start = mIsFrom ? other : current;
				m.end = mIsFrom ? current : other;
				distance = Mathf.Max(distance, Distance(m.start, m.end));
				mMembers.Add(m);
			}
			if (mParms.speedBased)
			{
				mDuration = mDuration > 0f ? distance / mDuration : 0f;
			}
		}

		internal override void Apply(float time)
		{
			if (TargetGone)
			{
				Kill();
				return;
			}
			float t = mDuration > 0f ? Mathf.Clamp01(time / mDuration) : 1f;
			float e = Ease.Apply(mParms.easeType, t);
			foreach (Member m in mMembers)
			{
				m.Set(mTarget, Lerp(m.start, m.end, e));
			}
			if (mParms.onUpdateWParms != null)
			{
				mParms.onUpdateWParms(new TweenEvent(this, mParms.onUpdateParms));
			}
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (type == typeof(float)) return System.Convert.ToSingle(value);
			if (type == typeof(int)) return System.Convert.ToInt32(value);
			return value;
		}

		static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is int) return (int)a + (int)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Vector4) return (Vector4)a + (Vector4)b;
			if (a is Color) return (Color)a + (Color)b;
			return b;
		}

		static float Distance(object a, object b)
		{
			if (a is float) return Mathf.Abs((float)b - (float)a);
			if (a is int) return Mathf.Abs((int)b - (int)a);
			if (a is Vector2) return ((Vector2)b - (Vector2)a).magnitude;
			if (a is Vector3) return ((Vector3)b - (Vector3)a).magnitude;
			return 0f;
		}

		// Not clamped, so eases that overshoot (EaseInBack) do.
		static object Lerp(object a, object b, float t)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * t;
			if (a is int) return Mathf.RoundToInt((int)a + ((int)b - (int)a) * t);
			if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
			if (a is Vector4) return (Vector4)a + ((Vector4)b - (Vector4)a) * t;
			if (a is Color) return (Color)a + ((Color)b - (Color)a) * t;
			// Other types, such as Quaternion, which HOTween tweens smoothly, keep their start
			// value here and jump to the end value only when the ease reaches 1.
			return t >= 1f ? b : a;
		}
	}
}
