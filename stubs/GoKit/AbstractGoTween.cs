// Stands in for GoKit's AbstractGoTween: the clock of a tween or a flow (delay, iterations,
// loop type, direction, play state) and its callbacks.
using System;

public abstract class AbstractGoTween
{
    protected Action<AbstractGoTween> _onComplete;
    protected Action<AbstractGoTween> _onUpdate;
    private float _elapsedDelay;

    /// <summary>Set while the tween is a child of a flow, which drives it instead of Go.</summary>
    internal AbstractGoTween parent;

    public GoTweenState state { get; protected set; }

    /// <summary>The length of one iteration in seconds.</summary>
    public float duration { get; protected set; }
    public float delay { get; protected set; }

    /// <summary>How often the tween runs; below 0 it runs on without end.</summary>
    public int iterations { get; protected set; }
    public GoLoopType loopType { get; protected set; }
    public GoUpdateType updateType { get; protected set; }

    /// <summary>When true (the default), Go forgets the tween once it has completed.</summary>
    public bool autoRemoveOnComplete { get; set; }
    public bool isReversed { get; private set; }

    /// <summary>The time run so far, without the delay, from 0 to totalDuration.</summary>
    public float totalElapsedTime { get; private set; }
    public int completedIterations { get; private set; }
    internal bool didBegin { get; private set; }

    public float totalDuration
    {
        get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; }
    }

    protected AbstractGoTween()
    {
        autoRemoveOnComplete = true;
        iterations = 1;
    }

    /// <summary>Replaces the completion callback.</summary>
    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        _onComplete = onComplete;
    }

    /// <summary>Runs the tween; one not yet held by Go (or a flow) is handed to Go.</summary>
    public void play()
    {
        if (state == GoTweenState.Destroyed) return;
        state = GoTweenState.Running;
        if (parent == null) Go.addTween(this);
    }

    public void pause()
    {
        if (state != GoTweenState.Destroyed) state = GoTweenState.Paused;
    }

    public void playForward()
    {
        isReversed = false;
        play();
    }

    /// <summary>Runs back from the current point towards the start.</summary>
    public void playBackwards()
    {
        isReversed = true;
        play();
    }

    /// <summary>Back to the start, running forwards; with skipDelay false the delay runs again.</summary>
    public void restart(bool skipDelay = true)
    {
        isReversed = false;
        goTo(0f, skipDelay);
        play();
    }

    /// <summary>Moves to the given time and shows it on the target, keeping the play state.</summary>
    public void goTo(float time, bool skipDelay = true)
    {
        _elapsedDelay = skipDelay ? delay : 0f;
        setTime(time);
    }

    public void goToAndPlay(float time, bool skipDelay = true)
    {
        goTo(time, skipDelay);
        play();
    }

    /// <summary>Stops the tween for good and takes it out of Go.</summary>
    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    /// <summary>Advances the clock; true when the tween has just completed.</summary>
    internal bool update(float deltaTime)
    {
        if (state != GoTweenState.Running) return false;

        if (!isReversed && _elapsedDelay < delay)
        {
            _elapsedDelay += deltaTime;
            if (_elapsedDelay < delay) return false;
            deltaTime = _elapsedDelay - delay;
            _elapsedDelay = delay;
        }

        float time = totalElapsedTime + (isReversed ? -deltaTime : deltaTime);
        bool done = isReversed ? time <= 0f : time >= totalDuration;
        setTime(time);
        if (_onUpdate != null) _onUpdate(this);
        if (!done) return false;

        state = GoTweenState.Complete;
        if (_onComplete != null) _onComplete(this);
        // The callback may have started the tween again.
        return state == GoTweenState.Complete;
    }

    /// <summary>Shows the given local time of a flow's child, completing it on reaching the end.</summary>
    internal void drive(float time)
    {
        if (state == GoTweenState.Destroyed) return;
        setTime(time);
        if (_onUpdate != null) _onUpdate(this);

        bool done = time >= totalDuration;
        if (done && state != GoTweenState.Complete)
        {
            state = GoTweenState.Complete;
            if (_onComplete != null) _onComplete(this);
        }
        else if (!done && state == GoTweenState.Complete)
        {
            state = GoTweenState.Running;
        }
    }

    private void setTime(float time)
    {
        time = Math.Max(0f, Math.Min(time, totalDuration));
        totalElapsedTime = time;

        if (!didBegin)
        {
            didBegin = true;
            begin();
        }

        // Which iteration the time falls in, and the time inside it. The end of the last
        // iteration shows that iteration's end.
        int iteration = duration > 0f ? (int)(time / duration) : iterations;
        if (iterations >= 0 && iteration >= iterations)
        {
            completedIterations = iterations;
            iteration = iterations - 1;
        }
        else
        {
            completedIterations = iteration;
        }

        float local = duration > 0f ? time - iteration * duration : 0f;
        if (iterations >= 0 && completedIterations == iterations) local = duration;
        if (loopType == GoLoopType.PingPong && iteration % 2 == 1) local = duration - local;

        apply(local);
    }

    /// <summary>True when the target has been destroyed by the engine.</summary>
    internal virtual bool targetDestroyed
    {
        get { return false; }
    }

    /// <summary>Reads the start values, on the first step of the tween.</summary>
    internal abstract void begin();

    /// <summary>Shows the given time inside one iteration.</summary>
    internal abstract void apply(float time);
}
