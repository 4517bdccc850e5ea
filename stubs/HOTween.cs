// A small working replacement for the HOTween tween library: HOTween.To tweens named Vector3
// properties, and rotation by Euler angles, with the two eases that src/ uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core {
	public class TweenDelegate {
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween {
	using Holoville.HOTween.Core;

	/// <summary>
	/// Only these two of HOTween's ease types exist here.
	/// </summary>
	public enum EaseType { EaseOutElastic, EaseInBounce }

	public class TweenParms {
		internal readonly Dictionary<string, Vector3> properties = new Dictionary<string, Vector3>();
		internal EaseType easeType;
		internal TweenDelegate.TweenCallback onComplete;

		/// <summary>
		/// Returns nothing here, unlike HOTween, whose TweenParms methods return the TweenParms so
		/// calls can be chained.
		/// </summary>
		public void Prop(string propertyName, Vector3 endValue) { properties[propertyName] = endValue; }
		public void Ease(EaseType easeType) { this.easeType = easeType; }
		public void OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; }
	}

	public class HOTween : MonoBehaviour {
		class Tween {
			public object target;
			public float duration, elapsed;
			public TweenParms parms;
			public List<(PropertyInfo property, Vector3 from, Vector3 to)> values;
		}

		static readonly List<Tween> tweens = new List<Tween>();
		static HOTween runner;

		/// <summary>
		/// Returns nothing here, unlike HOTween, which returns the Tweener it starts.
		/// </summary>
		public static void To(object target, float duration, TweenParms parms) {
			if (runner == null) runner = new GameObject("HOTween").AddComponent<HOTween>();
			tweens.Add(new Tween {
				target = target, duration = duration, parms = parms,
				values = parms.properties.Select(p => {
					PropertyInfo property = target.GetType().GetProperty(p.Key);
					object start = property.GetValue(target);
					return (property, start is Quaternion q ? q.eulerAngles : (Vector3)start, p.Value);
				}).ToList()
			});
		}

		void Update() {
			foreach (Tween tween in tweens.ToArray()) {
				if (tween.target is UnityEngine.Object o && o == null) { tweens.Remove(tween); continue; }
				tween.elapsed += Time.deltaTime;
				float share = Math.Min(tween.elapsed / tween.duration, 1f);
				float k = tween.parms.easeType == EaseType.EaseOutElastic ? OutElastic(share) : 1f - OutBounce(1f - share);
				foreach (var v in tween.values) {
					Vector3 value = share >= 1f ? v.to : v.from + (v.to - v.from) * k;
					v.property.SetValue(tween.target, v.property.PropertyType == typeof(Quaternion) ? Quaternion.Euler(value.x, value.y, value.z) : (object)value);
				}
				if (share >= 1f) {
					tweens.Remove(tween);
					tween.parms.onComplete?.Invoke();
				}
			}
		}

		// Zero at the start; at the end Update sets the end values themselves.
		static float OutElastic(float t) => (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);

		static float OutBounce(float t) {
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
