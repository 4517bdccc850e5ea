/*
 * Base for clickable objects. A mouse-down turns off particle spawning and clears existing
 * particles. It then plays a shrink-and-restore scale tween, or waits timeEffect, before calling
 * the subclass's OnClicked. isClick ignores further clicks until that sequence ends.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class btn_click_effect : HoTweenObject {
    bool isClick = false;
    public float timeEffect;
    public bool effect = true;

    public abstract void OnClicked();

    void OnMouseDown()
    {
        if (!isClick)
        {
            isClick = true;
            paraGlobal.EnableParticle = false;
            if(GM.current != null)
            {
                GM.current.destroyParticles();
            }
            if(effect)
                AnimationOut();
            else
                Invoke("_EndAnimation", timeEffect);
        }
    }

    public void AnimationOut()
    {
        TweenParms tweenout = new TweenParms();
        tweenout.Prop("localScale", new Vector3(0.8f, 0.8f, 1f));
        tweenout.Ease(type);
        tweenout.OnComplete(_endAnimationOut);
        // Each half lasts timeEffect / 2, so the whole bounce takes timeEffect: 0.4 gives two
        // 0.2-second tweens.
        HOTween.To(transform, timeEffect / 2, tweenout);
    }

    void _endAnimationOut()
    {
        TweenParms tweenin = new TweenParms();
        tweenin.Prop("localScale", new Vector3(1.0f, 1.0f, 1f));
        tweenin.Ease(type);
        // Chaining on completion runs OnClicked only after the scale is back to 1.
        tweenin.OnComplete(_EndAnimation);
        HOTween.To(transform, timeEffect / 2, tweenin);
    }

    void _EndAnimation()
    {
        // Cleared before OnClicked so the button accepts clicks again.
        isClick = false;
        OnClicked();
    }
}
