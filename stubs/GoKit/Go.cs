// Stands in for GoKit's Go: keeps the running tweens and ticks them every frame from a hidden
// "GoKit" object that the engine's frame loop updates.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    private static readonly List<AbstractGoTween> s_Tweens = new List<AbstractGoTween>();
    private static GoKitRunner s_Runner;

    /// <summary>Starts a tween from the target's current values to the configured ones.</summary>
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        addTween(tween);
        return tween;
    }

    /// <summary>Starts a tween from the configured values back to the target's current ones.</summary>
    public static GoTween from(object target, float duration, GoTweenConfig config)
    {
        config.setIsFrom();
        return to(target, duration, config);
    }

    public static void addTween(AbstractGoTween tween)
    {
        DropTweensOfDeadRunner();
        if (s_Tweens.Contains(tween)) return;
        s_Tweens.Add(tween);

        if (s_Runner == null)
        {
            var go = new GameObject("GoKit");
            go.hideFlags = HideFlags.HideAndDontSave;
            Object.DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<GoKitRunner>();
        }

        // A from tween shows its start value at once, also while it waits for its delay.
        var goTween = tween as GoTween;
        if (goTween != null && goTween.isFrom && !goTween.didBegin)
        {
            goTween.goTo(0f, false);
        }
    }

    internal static void removeTween(AbstractGoTween tween)
    {
        s_Tweens.Remove(tween);
    }

    /// <summary>Destroys every tween of the target, also those inside flows.</summary>
    public static void killAllTweensWithTarget(object target)
    {
        foreach (var tween in tweensWithTarget(target, true))
        {
            tween.destroy();
        }
    }

    /// <summary>The tweens of the target that Go holds, running, paused or kept after completion.</summary>
    public static List<GoTween> tweensWithTarget(object target, bool traverseCollections = false)
    {
        DropTweensOfDeadRunner();
        var result = new List<GoTween>();
        foreach (var tween in s_Tweens)
        {
            var goTween = tween as GoTween;
            if (goTween != null && ReferenceEquals(goTween.target, target))
            {
                result.Add(goTween);
            }

            var flow = tween as GoTweenFlow;
            if (flow != null && traverseCollections)
            {
                foreach (var child in flow.children)
                {
                    goTween = child as GoTween;
                    if (goTween != null && goTween.state != GoTweenState.Destroyed && ReferenceEquals(goTween.target, target))
                    {
                        result.Add(goTween);
                    }
                }
            }
        }

        return result;
    }

    internal static void tick(GoUpdateType updateType, float deltaTime)
    {
        foreach (var tween in s_Tweens.ToArray())
        {
            if (tween.updateType != updateType || !s_Tweens.Contains(tween)) continue;

            if (tween.targetDestroyed)
            {
                tween.destroy();
            }
            else if (tween.update(deltaTime) && tween.autoRemoveOnComplete)
            {
                s_Tweens.Remove(tween);
            }
        }
    }

    /// <summary>
    /// The runner lives as long as the game; once the engine has destroyed it (a reset between
    /// tests), the tweens it drove are gone with it.
    /// </summary>
    private static void DropTweensOfDeadRunner()
    {
        if ((object)s_Runner != null && s_Runner == null)
        {
            s_Tweens.Clear();
            s_Runner = null;
        }
    }
}

/// <summary>The hidden component that ticks the tweens in each frame phase.</summary>
internal sealed class GoKitRunner : MonoBehaviour
{
    private void Update()
    {
        Go.tick(GoUpdateType.Update, Time.deltaTime);
        Go.tick(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
    }

    private void LateUpdate()
    {
        Go.tick(GoUpdateType.LateUpdate, Time.deltaTime);
    }

    private void FixedUpdate()
    {
        Go.tick(GoUpdateType.FixedUpdate, Time.deltaTime);
    }
}
