/*
 * Attribute holding one path string, stored unchanged as Path.
 */
using System;

public class SingletonPrefab : Attribute
{
    public SingletonPrefab(string path) { Path = path; }
    public string Path { get; private set; }
}
