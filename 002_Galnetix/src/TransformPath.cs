using System;
using System.Diagnostics;


/// <summary>
/// Conditional on UNITY_EDITOR: in player builds this attribute is not emitted, so runtime code
/// there never finds it.
/// </summary>
[Conditional("UNITY_EDITOR")]
public class TransformPath : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TransformPath"/> class.
    /// variable paths param
    /// 1 - name of property  ex) [TransformPath("textComponent")]
    /// 2 - additional variable path if you want    ex) [TransformPath("textComponent","textComponent2")]
    /// 3 - if not exists, will create the prefab that the name is last param name.    ex) [TransformPath("textComponent",createPrefabName:"textComponentPrefab")]
    /// </summary>
    /// <param name="paths">Paths.</param>
    public TransformPath(params string[] paths) { Paths = paths; }

    public string[] Paths { get; private set; }
}
