using System;

/// <summary>
/// Model property.
/// This shows a value in custom inspector editing.
/// </summary>
public class ShowInInspector : System.Attribute
{
    /// <summary>
    /// Holds no value; its presence on a member is the whole signal.
    /// </summary>
    public ShowInInspector() { }
}
