/*
 * Shares one bool ReactiveProperty per string handle: Get creates it on first use with value false
 * and returns that same instance afterwards, and Set writes through Get.
 */
using System.Collections.Generic;
using UniRx;

public static class StringPausers
{
    static Dictionary<string, ReactiveProperty<bool>> _stringPausers = new Dictionary<string, ReactiveProperty<bool>>();

    public static ReactiveProperty<bool> Get(string handle)
    {
        ReactiveProperty<bool> ret;

        if (_stringPausers.TryGetValue(handle, out ret))
        {
            return ret;
        }

        ret = new ReactiveProperty<bool>();
        _stringPausers[handle] = ret;

        return ret;
    }

    public static void Set(string handle, bool value)
    {
        Get(handle).Value = value;
    }
}
