// Stand-in for GoKit's easing (GoEaseType and GoEaseQuartic): only the curves that the client
// names. Each curve maps the tween's progress t, 0 to 1, to the share of the way travelled.
using System;

public enum GoEaseType
{
    Linear,
    SineIn,
    SineOut,
    QuadIn,
    QuadOut,
    QuadInOut,
    CubicIn,
    CubicOut,
    CubicInOut,
    QuintIn,
    ExpoOut,
    ExpoInOut,
    ElasticInOut,
    BackOut,
}

/// <summary>
/// Quartic ease-in in the (time, begin, change, duration) form: begin at time 0, begin + change
/// at time duration.
/// </summary>
public static class GoEaseQuartic
{
    public static float EaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t + b;
    }
}

internal static class GoEase
{
    public static float Apply(GoEaseType type, float t)
    {
        switch (type)
        {
            case GoEaseType.SineIn: return 1f - (float)Math.Cos(t * Math.PI / 2);
            case GoEaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2);
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return 1f - (1f - t) * (1f - t);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
            case GoEaseType.CubicIn: return t * t * t;
            case GoEaseType.CubicOut: return 1f - (float)Math.Pow(1f - t, 3);
            case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
            case GoEaseType.QuintIn: return t * t * t * t * t;
            case GoEaseType.ExpoOut: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case GoEaseType.ExpoInOut:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, -20 * t + 10)) / 2f;
            case GoEaseType.ElasticInOut:
            {
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                double c5 = 2 * Math.PI / 4.5;
                return t < 0.5f
                    ? (float)(-(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c5)) / 2)
                    : (float)(Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c5) / 2 + 1);
            }
            case GoEaseType.BackOut:
            {
                const float c1 = 1.70158f, c3 = c1 + 1f;
                float u = t - 1f;
                return 1f + c3 * u * u * u + c1 * u * u;
            }
            default: return t;
        }
    }
}
