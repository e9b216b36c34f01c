using System;

/// <summary>
/// DisplayPrinter's.
/// This shows a value in custom inspector editing in finite state machine
/// </summary>
public class ShowStateOnInspector : System.Attribute
{
    /// <summary>
    /// Holds no value; its presence on a member is the whole signal.
    /// </summary>
    public ShowStateOnInspector() { }
}
