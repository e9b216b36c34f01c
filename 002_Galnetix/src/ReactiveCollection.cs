/*
 * Turns changes to one slot of a ReactiveCollection or ReactiveDictionary into a stream of that
 * slot's current value. A reset always counts, while add, remove, replace and (for collections)
 * move events count only when they name the watched index or key. Values are read from the
 * container when the throttled emission fires, and the WithCurrent variants first emit the value
 * read at call time.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UniRx;

public static class ReactiveCollectionExtension
{
    ///<summary> 觀察反應集合給定索引的修改 (can be null)</summary> 
    ///<remarks> 相同的 frame 做多次的修改事件只會引發一次 </remarks>
    public static IObservable<T> ObserveTouch<T>(this ReactiveCollection<T> self, int index)
    {
        return self.ObserveReset()
            .AsUnitObservable()
            .Merge(self.ObserveAdd().Where(entity => entity.Index == index).AsUnitObservable())
            .Merge(self.ObserveRemove().Where(entity => entity.Index == index).AsUnitObservable())
            .Merge(self.ObserveReplace().Where(entity => entity.Index == index).AsUnitObservable())
            .Merge(self.ObserveMove().Where(entity => entity.NewIndex == index || entity.OldIndex == index).AsUnitObservable())
            .ThrottleFrame(1)
            .Select(_ => self.Count <= index ? default(T) : self[index]);
    }

    ///<summary> 觀察反應集合給定索引的修改 (can be null, and attachs the initial value)</summary> 
    ///<remarks> 相同的 frame 做多次的修改事件只會引發一次 </remarks>
    public static IObservable<T> ObserveTouchWithCurrent<T>(this ReactiveCollection<T> self, int index)
    {
        var touch = self.ObserveTouch(index);
        // Read once here, so every later subscriber first receives the value as of this call, not
        // as of its subscription.
        var current = index < self.Count ? self[index] : default(T);

        return touch.StartWith(current);
    }
}

public static class ReactiveDictionaryExtension
{
    ///<summary> 觀察反應集合給定索引的修改 (can be null)</summary> 
    ///<remarks> 相同的 frame 做多次的修改事件只會引發一次 </remarks>
    public static IObservable<KeyValuePair<TKey, TValue>> ObserveTouch<TKey, TValue>(this ReactiveDictionary<TKey, TValue> self, TKey key) where TKey : IComparable
    {
        return self.ObserveReset()
            .AsUnitObservable()
            .Merge(self.ObserveAdd().Where(entity => entity.Key.CompareTo(key) == 0).AsUnitObservable())
            .Merge(self.ObserveRemove().Where(entity => entity.Key.CompareTo(key) == 0).AsUnitObservable())
            .Merge(self.ObserveReplace().Where(entity => entity.Key.CompareTo(key) == 0).AsUnitObservable())
            .ThrottleFrame(1)
            .Select(_ => self.ContainsKey(key) ? new KeyValuePair<TKey, TValue>(key, self[key]) : default(KeyValuePair<TKey, TValue>));
    }

    ///<summary> 觀察反應集合給定索引的修改 (can be null, and attachs the initial value)</summary> 
    ///<remarks> 相同的 frame 做多次的修改事件只會引發一次 </remarks>
    public static IObservable<KeyValuePair<TKey, TValue>> ObserveTouchWithCurrent<TKey, TValue>(this ReactiveDictionary<TKey, TValue> self, TKey key) where TKey : IComparable
    {
        var touch = self.ObserveTouch(key);
        var current = self.ContainsKey(key) ? new KeyValuePair<TKey, TValue>(key, self[key]) : default(KeyValuePair<TKey, TValue>);

        return touch.StartWith(current);
    }
}
