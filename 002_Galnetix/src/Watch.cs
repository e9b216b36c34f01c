using System;

/// <summary>
/// Marks a presenter's view field as one to watch while the presenter runs. Holds no value; its
/// presence on a field is the whole signal.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class Watch : Attribute
{
    public Watch() { }
}
