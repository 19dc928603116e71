/*
 * Supplies the base press-tween class with a ScaleTweenProperty built from amount. It applies to
 * tweenTarget or, when that is unset, to this object's own transform.
 */
using System;
using welviTix.NGUIExtensions.UI.ButtonTweens;
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/ButtonTweens/ButtonTweens PunchScale")]
public sealed class UIButtonClickTweenPunch : AbstractUIButtonPressTween
{
    [SerializeField]
    private Vector3 amount;
    [SerializeField]
    private Transform tweenTarget;    

    protected override AbstractTweenProperty CreateTweenProperty()
    {
        return new ScaleTweenProperty(amount, true);
    }

    protected override System.Object GetTweenTarget()
    {
        return tweenTarget != null ? tweenTarget : cachedTransform;
    }
}
