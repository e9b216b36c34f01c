using System;
using UnityEngine;
using MVP;

public class ResourceHolder<T> : DisposableBase
	where T : UnityEngine.Object
{
	public ResourceHolder()
	{
	}

	/// <summary>
	/// Always returns true; a missing resource still gives a null stuff.
	/// </summary>
	public bool TryGet(string path, out T stuff)
	{
		stuff = Resources.Load<T>(path);
		return true;
	}

	/// <summary>
	/// The resource at path, or null when there is none.
	/// </summary>
	public T Get(string path)
	{
		T stuff;
		TryGet(path, out stuff);
		return stuff;
	}
}
