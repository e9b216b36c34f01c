// Stand-in for GoKit's tween settings (GoTweenConfig, GoTweenCollectionConfig, GoLoopType,
// GoShakeType) and the properties a tween moves: the transform's position, local position and
// scale, a named Vector2 or Color property of any target (anchoredPosition, color, ...), and
// shakes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using V4 = System.Numerics.Vector4;

public enum GoLoopType
{
    RestartFromBeginning,
    PingPong,
}

public enum GoShakeType
{
    Position,
    CameraShake,
}

public class GoTweenConfig
{
    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal float delay;
    internal int iterations = 1;
    internal GoLoopType loopType;
    internal Action<AbstractGoTween> onCompleteHandler;
    internal bool isFrom;

    public GoEaseType easeType = GoEaseType.Linear;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(new GoValueProperty(isRelative, ToV4(endValue),
            t => ToV4(((Transform)t).position), (t, v) => ((Transform)t).position = ToVector3(v)));
        return this;
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(new GoValueProperty(isRelative, ToV4(endValue),
            t => ToV4(((Transform)t).localPosition), (t, v) => ((Transform)t).localPosition = ToVector3(v)));
        return this;
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        properties.Add(new GoValueProperty(isRelative, ToV4(endValue),
            t => ToV4(((Transform)t).localScale), (t, v) => ((Transform)t).localScale = ToVector3(v)));
        return this;
    }

    /// <summary>Tweens the target's Vector2 property or field of that name.</summary>
    public GoTweenConfig vector2Prop(string propertyName, Vector2 endValue, bool isRelative = false)
    {
        properties.Add(new GoValueProperty(isRelative, new V4(endValue.x, endValue.y, 0, 0),
            t => { var v = (Vector2)GetMember(t, propertyName); return new V4(v.x, v.y, 0, 0); },
            (t, v) => SetMember(t, propertyName, new Vector2(v.X, v.Y))));
        return this;
    }

    /// <summary>Tweens the target's Color property or field of that name.</summary>
    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
    {
        properties.Add(new GoValueProperty(isRelative, new V4(endValue.r, endValue.g, endValue.b, endValue.a),
            t => { var c = (Color)GetMember(t, propertyName); return new V4(c.r, c.g, c.b, c.a); },
            (t, v) => SetMember(t, propertyName, new Color(v.X, v.Y, v.Z, v.W))));
        return this;
    }

    /// <summary>
    /// Shakes the transform's position (local or world) by up to magnitude on each axis, every
    /// frameMod frames, fading out over the tween; it ends back where it started.
    /// </summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
    {
        properties.Add(new GoShakeProperty(shakeMagnitude, frameMod, useLocalProperties));
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    /// <summary>Each iteration lasts the tween's duration; PingPong runs every second one backwards.</summary>
    public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler += onComplete;
        return this;
    }

    static V4 ToV4(Vector3 v) { return new V4(v.x, v.y, v.z, 0); }
    static Vector3 ToVector3(V4 v) { return new Vector3(v.X, v.Y, v.Z); }

    static object GetMember(object target, string name)
    {
        var type = target.GetType();
        var p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return p != null ? p.GetValue(target) : type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    static void SetMember(object target, string name, object value)
    {
        var type = target.GetType();
        var p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (p != null) p.SetValue(target, value);
        else type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>GoTweenFlow takes it; the client sets nothing on it.</summary>
public class GoTweenCollectionConfig
{
}

internal abstract class GoTweenProperty
{
    /// <summary>Reads the target's current value as the tween starts moving.</summary>
    public abstract void Prepare(object target, bool isFrom);

    /// <summary>eased is the eased share of the way, t the plain one (1 at the end).</summary>
    public abstract void Apply(object target, float eased, float t);
}

/// <summary>
/// A value of up to four floats. A to-tween runs from the current value to the end value (the
/// current value plus it when relative); a from-tween starts at the given value and returns to
/// the current one, as MItem's pop-out expects.
/// </summary>
internal sealed class GoValueProperty : GoTweenProperty
{
    readonly bool _relative;
    readonly V4 _value;
    readonly Func<object, V4> _get;
    readonly Action<object, V4> _set;
    V4 _start, _end;

    public GoValueProperty(bool relative, V4 value, Func<object, V4> get, Action<object, V4> set)
    {
        _relative = relative;
        _value = value;
        _get = get;
        _set = set;
    }

    public override void Prepare(object target, bool isFrom)
    {
        V4 current = _get(target);
        if (isFrom)
        {
            _start = _value;
            _end = current;
        }
        else
        {
            _start = current;
            _end = _relative ? current + _value : _value;
        }
    }

    public override void Apply(object target, float eased, float t)
    {
        _set(target, _start + (_end - _start) * eased);
    }
}

internal sealed class GoShakeProperty : GoTweenProperty
{
    readonly Vector3 _magnitude;
    readonly int _frameMod;
    readonly bool _local;
    Vector3 _origin;

    public GoShakeProperty(Vector3 magnitude, int frameMod, bool local)
    {
        _magnitude = magnitude;
        _frameMod = Math.Max(1, frameMod);
        _local = local;
    }

    public override void Prepare(object target, bool isFrom)
    {
        var t = (Transform)target;
        _origin = _local ? t.localPosition : t.position;
    }

    public override void Apply(object target, float eased, float t)
    {
        Vector3 value = _origin;
        if (t < 1f)
        {
            if (Time.frameCount % _frameMod != 0) return;
            float left = 1f - t;
            value = new Vector3(
                _origin.x + UnityEngine.Random.Range(-_magnitude.x, _magnitude.x) * left,
                _origin.y + UnityEngine.Random.Range(-_magnitude.y, _magnitude.y) * left,
                _origin.z + UnityEngine.Random.Range(-_magnitude.z, _magnitude.z) * left);
        }
        var transform = (Transform)target;
        if (_local) transform.localPosition = value;
        else transform.position = value;
    }
}
