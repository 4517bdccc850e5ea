/*
 * Slides the object with a one-second HOTween tween between its starting position and the world
 * origin, using the configurable ease; subclasses supply prepare, which Start runs once both
 * endpoints are set, and the two completion hooks.
 */
using UnityEngine;
using Holoville.HOTween;

public abstract class CanMoveItem : MonoBehaviour {
	private Vector3 origin;
	private Vector3 target;
	public EaseType type = EaseType.EaseOutElastic;
	private bool isMove=false;
	// Use this for initialization
	void Start () {
		origin = transform.position;
		target = Vector3.zero;
		prepare();
	}
	public abstract void prepare();
	/**
	 * Animation in
	 * 效果动画的启动方法
	 */
	public void AnimationIn()
	{
		// Calls made while either tween is still running are ignored, because the flag is cleared
		// only in the completion callbacks.
		if(!isMove)
		{
			isMove = true;
			TweenParms parms= new TweenParms();
			parms.Prop("position", target);
			parms.Ease(type);
			parms.OnComplete(_endAnimationIn);
			HOTween.To(transform, 1.0f, parms);
		}
	}
	/**
	 * Animation out
	 */
	public void AnimationOut()
	{
		if(!isMove)
		{
			isMove = true;
			TweenParms parms = new TweenParms();
			parms.Prop("position", origin);
			parms.Ease(type);
			parms.OnComplete(_endAnimationOut);
			HOTween.To(transform, 1.0f, parms);
		}
	}
	private void _endAnimationOut()
	{
		isMove = false;
		endAnimationOut();
	}
	public abstract void endAnimationOut ();
	private void _endAnimationIn()
	{
		isMove = false;
		endAnimationIn();
	}
	public abstract void endAnimationIn ();
}
