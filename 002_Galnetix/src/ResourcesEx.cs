/*
 * Static pass-through to UnityEngine.Resources with the same signatures. Unlike GoResources it
 * keeps no cache and never looks in asset bundles, so each call goes straight to Unity.
 */
using UnityEngine;
using System;

public class ResourcesEx
{
    /// <summary>
    /// Unloads the asset without touching GoResources' cache, so a path cached there still refers
    /// to the unloaded object.
    /// </summary>
    public static void UnloadAsset(UnityEngine.Object assetToUnload)
    {
        Resources.UnloadAsset(assetToUnload);
    }

    public static AsyncOperation UnloadUnusedAssets()
    {
        return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Asks for the base Object type, so whatever asset sits at the path is returned, whatever its
    /// type.
    /// </summary>
    public static UnityEngine.Object Load(string path)
    {
        return Resources.Load(path, typeof(UnityEngine.Object));
    }

    public static UnityEngine.Object Load(string path, Type systemTypeInstance)
    {
        return Resources.Load(path, systemTypeInstance);
    }

    /// <summary>
    /// Uses as T, so a result that is not a T comes back as null instead of throwing.
    /// </summary>
    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load(path, typeof(T)) as T;
    }

    public static UnityEngine.Object[] LoadAll(string path)
    {
        return Resources.LoadAll(path, typeof(UnityEngine.Object));
    }

    public static UnityEngine.Object[] LoadAll(string path, Type systemTypeInstance)
    {
        return Resources.LoadAll(path, systemTypeInstance);
    }

    public static T[] LoadAll<T>(string path) where T : UnityEngine.Object
    {
        return Resources.LoadAll<T>(path);
    }

    public static UnityEngine.Object[] FindObjectsOfTypeAll(Type type)
    {
        return Resources.FindObjectsOfTypeAll(type);
    }

    public static T[] FindObjectsOfTypeAll<T>() where T : UnityEngine.Object
    {
        return Resources.FindObjectsOfTypeAll<T>();
    }

    public static UnityEngine.Object GetBuiltinResource(Type type, string path)
    {
        return Resources.GetBuiltinResource(type, path);
    }

    public static T GetBuiltinResource<T>(string path) where T : UnityEngine.Object
    {
        return Resources.GetBuiltinResource<T>(path);
    }

    public static ResourceRequest LoadAsync(string path)
    {
        return Resources.LoadAsync(path);
    }

    public static ResourceRequest LoadAsync(string path, Type type)
    {
        return Resources.LoadAsync(path, type);
    }

    public static ResourceRequest LoadAsync<T>(string path) where T : UnityEngine.Object
    {
        return Resources.LoadAsync<T>(path);
    }
}
