using UnityEngine;

/// <summary>
/// The system clipboard's text, through the engine's copy buffer.
/// </summary>
public static class ClipBoard
{
    public static string text
    {
        get { return GUIUtility.systemCopyBuffer; }
        set { GUIUtility.systemCopyBuffer = value; }
    }
}
