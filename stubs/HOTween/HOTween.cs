// Stand-in for HOTween (Holoville.HOTween), the tween engine that the game uses; no package serves
// it here. A small working replacement with only the members the game calls: it moves a Vector3,
// Color or float field or property, found by name, over time, one step each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseOutQuart,
		EaseInQuart,
		EaseOutCubic,
		EaseOutBounce,
		EaseOutBack,
		EaseInBack
	}

	public enum LoopType
	{
		Restart
	}

	public class TweenEvent
	{
		public object[] parms { get; internal set; }
	}

	public static class HOTween
	{
		internal static Driver driver;

		/// <summary>
		/// Starts the driver object whose Update advances every running tween.
		/// </summary>
		public static void Init(bool permanentInstance){
			driver = new GameObject("HOTween").AddComponent<Driver>();
		}

		public static Tweener To(object target, float duration, string propName, object endValue){
			return To(target, duration, propName, endValue, false);
		}

		public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative){
			return To(target, duration, new TweenParms().Prop(propName, endValue, isRelative));
		}

		public static Tweener To(object target, float duration, string propName, object endValue, bool isRelative, EaseType easeType, float delay){
			TweenParms parms = new TweenParms().Prop(propName, endValue, isRelative).Ease(easeType);
			parms.delay = delay;
			return To(target, duration, parms);
		}

		public static Tweener To(object target, float duration, TweenParms parms){
			Tweener tweener = new Tweener(target, duration, parms);
			driver.running.Add(tweener);
			return tweener;
		}
	}

	internal class Driver : MonoBehaviour
	{
		internal readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();

		void Update(){
			foreach(ABSTweenComponent tween in running.ToArray()){
				if(tween.advance(Time.deltaTime)){
					running.Remove(tween);
				}
			}
		}
	}

	public class TweenParms
	{
		internal string propName;
		internal object endValue;
		internal bool isRelative;
		internal EaseType easeType = EaseType.EaseOutQuart;
		internal float delay;
		internal Action<TweenEvent> onComplete;
		internal object[] onCompleteParms;

		public TweenParms Prop(string propName, object endValue, bool isRelative){
			this.propName = propName;
			this.endValue = endValue;
			this.isRelative = isRelative;
			return this;
		}

		public TweenParms Ease(EaseType easeType){
			this.easeType = easeType;
			return this;
		}

		public TweenParms OnComplete(Action<TweenEvent> callback, params object[] parms){
			onComplete = callback;
			onCompleteParms = parms;
			return this;
		}
	}

	public abstract class ABSTweenComponent
	{
		/// <summary>
		/// Moves on by step seconds and tells whether it has finished.
		/// </summary>
		internal abstract bool advance(float step);
	}

	/// <summary>
	/// The start value is read when the tween starts, after its delay, and a relative end is added
	/// to it. The last step sets the end value exactly, then calls OnComplete.
	/// </summary>
	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly PropertyInfo property;
		readonly FieldInfo field;
		float elapsed;
		bool isStarted;
		dynamic start, end;

		internal Tweener(object target, float duration, TweenParms parms){
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			property = target.GetType().GetProperty(parms.propName);
			field = target.GetType().GetField(parms.propName);
		}

		internal override bool advance(float step){
			elapsed += step;
			if(elapsed < parms.delay){
				return false;
			}
			if(!isStarted){
				isStarted = true;
				start = property != null ? property.GetValue(target) : field.GetValue(target);
				end = parms.isRelative ? start + (dynamic)parms.endValue : parms.endValue;
			}
			float t = Math.Min(1, (elapsed - parms.delay) / duration);
			set(t < 1 ? start + (end - start) * ease(parms.easeType, t) : end);
			if(t < 1){
				return false;
			}
			if(parms.onComplete != null){
				parms.onComplete(new TweenEvent{ parms = parms.onCompleteParms });
			}
			return true;
		}

		internal void rewind(){
			elapsed = 0;
			isStarted = false;
		}

		void set(object value){
			if(property != null){
				property.SetValue(target, value);
			}else{
				field.SetValue(target, value);
			}
		}

		static float ease(EaseType easeType, float t){
			const float s = 1.70158f;
			float u = t - 1;
			switch(easeType){
			case EaseType.Linear:
				return t;
			case EaseType.EaseInQuart:
				return t*t*t*t;
			case EaseType.EaseOutCubic:
				return u*u*u + 1;
			case EaseType.EaseOutBounce:
				return bounce(t);
			case EaseType.EaseOutBack:
				return u*u*((s+1)*u + s) + 1;
			case EaseType.EaseInBack:
				return t*t*((s+1)*t - s);
			default:
				return 1 - u*u*u*u;
			}
		}

		static float bounce(float t){
			if(t < 1/2.75f){
				return 7.5625f*t*t;
			}else if(t < 2/2.75f){
				t -= 1.5f/2.75f;
				return 7.5625f*t*t + 0.75f;
			}else if(t < 2.5f/2.75f){
				t -= 2.25f/2.75f;
				return 7.5625f*t*t + 0.9375f;
			}
			t -= 2.625f/2.75f;
			return 7.5625f*t*t + 0.984375f;
		}
	}

	/// <summary>
	/// Appended tweeners play only inside the sequence, one after another. loops is how many times
	/// the whole plays, -1 until killed.
	/// </summary>
	public class Sequence : ABSTweenComponent
	{
		readonly List<Tweener> items = new List<Tweener>();
		int current, played;

		public LoopType loopType { get; set; }
		public int loops { get; set; } = 1;
		public bool isEmpty { get { return items.Count == 0; } }

		public void Append(Tweener tweener){
			HOTween.driver.running.Remove(tweener);
			items.Add(tweener);
		}

		public void Play(){
			HOTween.driver.running.Add(this);
		}

		public void Kill(){
			HOTween.driver.running.Remove(this);
			items.Clear();
		}

		internal override bool advance(float step){
			if(!items[current].advance(step) || ++current < items.Count){
				return false;
			}
			current = 0;
			if(loops >= 0 && ++played >= loops){
				return true;
			}
			foreach(Tweener tweener in items){
				tweener.rewind();
			}
			return false;
		}
	}
}
