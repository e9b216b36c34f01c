/*
 * Attribute holding asset path strings; uses are kept only when UNITY_EDITOR is defined.
 */
using System;
using System.Diagnostics;

[Conditional("UNITY_EDITOR")]
public class AssetPath : Attribute
{
    public AssetPath(params string[] paths) { Paths = paths; }
    public string[] Paths { get; private set; }
}
