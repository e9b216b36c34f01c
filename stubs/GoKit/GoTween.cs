// Stand-in for GoKit's tweens: Go (to, from, the frame loop), AbstractGoTween, GoTween,
// GoTweenChain, GoTweenFlow, GoTweenState and the positionTo extension. A tween moves its
// properties from their values when it starts to the end values over its duration, eased, as
// frames run, then calls its completion handlers. Frames reach it through a hidden
// MonoBehaviour's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoTweenState
{
    Running,
    Paused,
    Complete,
    Destroyed,
}

public static class Go
{
    static readonly List<AbstractGoTween> s_Tweens = new List<AbstractGoTween>();
    static GoKitRunner s_Runner;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        tween.play();
        return tween;
    }

    /// <summary>Like to, but the config's values are where the target starts.</summary>
    public static GoTween from(object target, float duration, GoTweenConfig config)
    {
        config.isFrom = true;
        return to(target, duration, config);
    }

    internal static void Add(AbstractGoTween tween)
    {
        if (!s_Runner)
        {
            var go = new GameObject("GoKit");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<GoKitRunner>();
        }
        if (!s_Tweens.Contains(tween))
            s_Tweens.Add(tween);
    }

    internal static void Remove(AbstractGoTween tween)
    {
        s_Tweens.Remove(tween);
    }

    internal static void Update(float deltaTime)
    {
        foreach (var tween in s_Tweens.ToArray())
        {
            if (tween.state == GoTweenState.Running && tween.Advance(deltaTime))
                s_Tweens.Remove(tween);
        }
    }
}

internal sealed class GoKitRunner : MonoBehaviour
{
    void Update()
    {
        Go.Update(Time.deltaTime);
    }
}

public static class GoKitTweenExtensions
{
    public static GoTween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().position(endValue, isRelative));
    }
}

public abstract class AbstractGoTween
{
    Action<AbstractGoTween> _onComplete;
    float _delayLeft;
    bool _started;

    protected AbstractGoTween(float delay)
    {
        state = GoTweenState.Paused;
        _delayLeft = delay;
    }

    public GoTweenState state { get; protected set; }

    /// <summary>Seconds from the start (after any delay) to the end, every iteration included.</summary>
    internal abstract float totalDuration { get; }

    internal float totalElapsedTime { get; private set; }

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        _onComplete += onComplete;
    }

    public void play()
    {
        if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
            return;
        state = GoTweenState.Running;
        Go.Add(this);
    }

    public void pause()
    {
        if (state == GoTweenState.Running)
            state = GoTweenState.Paused;
    }

    /// <summary>Puts every property at its end now and calls the completion handlers.</summary>
    public void complete()
    {
        if (state == GoTweenState.Complete || state == GoTweenState.Destroyed)
            return;
        Go.Remove(this);
        _delayLeft = 0;
        Advance(float.MaxValue);
    }

    /// <summary>Stops the tween where it is; no handler is called.</summary>
    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.Remove(this);
    }

    /// <summary>Moves the tween on by deltaTime; true once it has ended.</summary>
    internal bool Advance(float deltaTime)
    {
        if (!IsTargetAlive())
        {
            state = GoTweenState.Destroyed;
            return true;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= deltaTime;
            if (_delayLeft > 0f)
                return false;
            deltaTime = -_delayLeft;
        }
        if (!_started)
        {
            _started = true;
            Start();
        }
        totalElapsedTime = Math.Min(totalDuration, totalElapsedTime + deltaTime);
        GoTo(totalElapsedTime);
        if (totalElapsedTime < totalDuration)
            return false;
        state = GoTweenState.Complete;
        if (_onComplete != null)
            _onComplete(this);
        return true;
    }

    /// <summary>Reads the start values, when the tween first moves.</summary>
    internal abstract void Start();

    /// <summary>Puts every property where it is at that time.</summary>
    internal abstract void GoTo(float time);

    internal virtual bool IsTargetAlive()
    {
        return true;
    }
}

public class GoTween : AbstractGoTween
{
    readonly object _target;
    readonly float _duration;
    readonly GoTweenConfig _config;

    public GoEaseType easeType;

    public GoTween(object target, float duration, GoTweenConfig config) : base(config.delay)
    {
        _target = target;
        _duration = duration;
        _config = config;
        easeType = config.easeType;
        setOnCompleteHandler(config.onCompleteHandler);
    }

    internal override float totalDuration
    {
        get { return _duration * Math.Max(1, _config.iterations); }
    }

    internal override void Start()
    {
        foreach (var property in _config.properties)
            property.Prepare(_target, _config.isFrom);
    }

    internal override void GoTo(float time)
    {
        int iterations = Math.Max(1, _config.iterations);
        int iteration;
        float local;
        if (time >= totalDuration || _duration <= 0f)
        {
            iteration = iterations - 1;
            local = _duration;
        }
        else
        {
            iteration = (int)(time / _duration);
            local = time - iteration * _duration;
        }
        if (_config.loopType == GoLoopType.PingPong && iteration % 2 == 1)
            local = _duration - local;
        float t = _duration > 0f ? local / _duration : 1f;
        float eased = GoEase.Apply(easeType, t);
        bool ended = time >= totalDuration;
        foreach (var property in _config.properties)
            property.Apply(_target, eased, ended ? 1f : Math.Min(time / totalDuration, 1f));
    }

    internal override bool IsTargetAlive()
    {
        var unityObject = _target as UnityEngine.Object;
        return (object)unityObject == null || unityObject;
    }
}

/// <summary>Tweens that start at given times, each running on its own clock.</summary>
public class GoTweenFlow : AbstractGoTween
{
    readonly List<KeyValuePair<float, AbstractGoTween>> _items = new List<KeyValuePair<float, AbstractGoTween>>();

    public GoTweenFlow(GoTweenCollectionConfig config) : base(0f)
    {
    }

    public GoTweenFlow insert(float startTime, AbstractGoTween tween)
    {
        _items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
        return this;
    }

    internal override float totalDuration
    {
        get
        {
            float end = 0f;
            foreach (var item in _items)
                end = Math.Max(end, item.Key + item.Value.totalDuration);
            return end;
        }
    }

    internal override void Start()
    {
    }

    /// <summary>
    /// Each tween that has begun, in order of start time, catches up with its own clock; one
    /// that ends on the way calls its handlers.
    /// </summary>
    internal override void GoTo(float time)
    {
        var ordered = new List<KeyValuePair<float, AbstractGoTween>>(_items);
        ordered.Sort((a, b) => a.Key.CompareTo(b.Key));
        foreach (var item in ordered)
        {
            AbstractGoTween tween = item.Value;
            if (time < item.Key || tween.state == GoTweenState.Complete || tween.state == GoTweenState.Destroyed)
                continue;
            tween.Advance(Math.Max(0f, time - item.Key - tween.totalElapsedTime));
        }
    }
}

/// <summary>Tweens run one after another.</summary>
public class GoTweenChain : GoTweenFlow
{
    float _end;

    public GoTweenChain() : base(new GoTweenCollectionConfig())
    {
    }

    public GoTweenChain append(AbstractGoTween tween)
    {
        insert(_end, tween);
        _end += tween.totalDuration;
        return this;
    }
}
