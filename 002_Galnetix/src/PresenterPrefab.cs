/*
 * Attribute holding any number of prefab path strings, exposed unchanged as Paths.
 */
using System;

public class PresenterPrefab : Attribute
{
    public PresenterPrefab(params string[] paths) { Paths = paths; }
    public string[] Paths { get; private set; }
}
