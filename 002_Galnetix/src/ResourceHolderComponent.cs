/*
 * This base component wraps a path-keyed ResourceHolder<T>. Subclasses build the paths and call
 * the protected lookups, and Awake ties the holder's disposal to this GameObject.
 */
using UniRx;
using MVP;
using UnityEngine;

public abstract class ResourceHolderComponent<T> : MonoBehaviour where T : UnityEngine.Object
{
#region Members

	public ResourceHolder<T> holder = new ResourceHolder<T>();

#endregion
#region MonoBehaviour

	void Awake()
	{
		holder.AddTo(this);
	}

#endregion
#region Methods

	protected bool TryGetByPath(string path, out T stuff)
    {
		return holder.TryGet(path, out stuff);
	}

    protected T GetByPath(string path)
    {
		return holder.Get(path);
	}
#endregion
}
