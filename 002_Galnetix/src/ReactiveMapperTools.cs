/*
 * Brings destination collections in line with a source in place, so the same dictionary or list
 * objects receive only the needed adds, replacements and removals. The dictionary versions copy or
 * map each source entry, then remove destination keys that the source lacks. The list versions
 * walk by index, growing the destination as needed and trimming its tail. The mapping overloads
 * create each missing destination item with a parameterless constructor and call Map on it with
 * the matching source value.
 */
using System;
using System.Collections.Generic;
using UniRx;

public static class ReactiveMapperTools
{
    public static void MapDictionary<TKey, TValue>(this IDictionary<TKey, TValue> src, IDictionary<TKey, TValue> dst)
    {
        foreach (var kv in src)
        {
            dst[kv.Key] = kv.Value;
        }

        // Keys are collected first and removed afterwards, because removing from dst while
        // enumerating it would invalidate the enumerator.
        var notAlive = new Stack<TKey>();
        foreach (var kvDst in dst)
        {
            if (!src.ContainsKey(kvDst.Key))
            {
                notAlive.Push(kvDst.Key);
            }
        }
        while (notAlive.Count > 0)
        {
            dst.Remove(notAlive.Pop());
        }
    }

    public static void MapDictionary<TKey, TValue, TDstValue>(this IDictionary<TKey, TValue> src, IDictionary<TKey, TDstValue> dst) where TDstValue : IReactiveMapper<TValue>
    {
        foreach (var kv in src)
        {
            TDstValue dstValue;
            if (!dst.TryGetValue(kv.Key, out dstValue))
            {
                // Activator.CreateInstance needs a public parameterless constructor on TDstValue;
                // existing entries are reused and mapped again rather than replaced.
                dstValue = (TDstValue)Activator.CreateInstance(typeof(TDstValue));
                dst[kv.Key] = dstValue;
            }
            dstValue.Map(kv.Value);
        }

        var notAlive = new Stack<TKey>();
        foreach (var kvDst in dst)
        {
            if (!src.ContainsKey(kvDst.Key))
            {
                notAlive.Push(kvDst.Key);
            }
        }
        while (notAlive.Count > 0)
        {
            dst.Remove(notAlive.Pop());
        }
    }

    /// <summary>
    /// Positional: dst[i] is mapped from src[i]; for example, with 2 source items and 4 destination
    /// items, two are mapped and the last two are removed.
    /// </summary>
    public static void MapList<TValue, TDstValue>(IList<TValue> src, IList<TDstValue> dst) where TDstValue : IReactiveMapper<TValue>
    {
        for (int i = 0, iEnd = src.Count; i < iEnd; ++i)
        {
            if (dst.Count <= i)
            {
                dst.Add((TDstValue)Activator.CreateInstance(typeof(TDstValue)));
            }

            dst[i].Map(src[i]);
        }

        // Removes from the end so the indices already mapped stay valid.
        while (dst.Count > src.Count)
        {
            dst.RemoveAt(dst.Count - 1);
        }
    }

    public static void MapList<TValue, TDstValue>(TValue[] src, IList<TDstValue> dst) where TDstValue : IReactiveMapper<TValue>
    {
        for (int i = 0, iEnd = src.Length; i < iEnd; ++i)
        {
            if (dst.Count <= i)
            {
                dst.Add((TDstValue)Activator.CreateInstance(typeof(TDstValue)));
            }

            dst[i].Map(src[i]);
        }

        while (dst.Count > src.Length)
        {
            dst.RemoveAt(dst.Count - 1);
        }
    }

    /// <summary>
    /// Every index is assigned, even when its value is unchanged.
    /// </summary>
    public static void MapList<TValue>(List<TValue> src, IList<TValue> dst)
    {
        for (int i = 0, iEnd = src.Count; i < iEnd; ++i)
        {
            if (dst.Count <= i)
            {
                dst.Add(src[i]);
            }
            else
            {
                dst[i] = src[i];
            }
        }

        while (dst.Count > src.Count)
        {
            dst.RemoveAt(dst.Count - 1);
        }
    }

    public static void MapList<TValue>(TValue[] src, IList<TValue> dst)
    {
        for (int i = 0, iEnd = src.Length; i < iEnd; ++i)
        {
            if (dst.Count <= i)
            {
                dst.Add(src[i]);
            }
            else
            {
                dst[i] = src[i];
            }
        }

        while (dst.Count > src.Length)
        {
            dst.RemoveAt(dst.Count - 1);
        }
    }

    /// <summary>
    /// Makes a single pass over any sequence; cnt counts the items seen and becomes the final
    /// length of dst.
    /// </summary>
    public static void MapList<TValue>(IEnumerable<TValue> src, IList<TValue> dst)
    {
        var cnt = 0;
        foreach (var value in src)
        {
            if (dst.Count <= cnt)
            {
                dst.Add(value);
            }
            else
            {
                dst[cnt] = value;
            }
            ++cnt;
        }

        while (dst.Count > cnt)
        {
            dst.RemoveAt(dst.Count - 1);
        }
    }
}
