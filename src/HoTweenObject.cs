/*
 * Holds only an ease type, EaseOutElastic unless set otherwise.
 */
using UnityEngine;
using Holoville.HOTween;

public class HoTweenObject : MonoBehaviour {
	public EaseType type = EaseType.EaseOutElastic;
}
