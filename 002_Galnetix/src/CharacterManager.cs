using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MVP;
using Galnetix;

/// <summary>
/// Makes the characters (MPlayer, "MPrefab/Character/{id}" through ObjectManager) with their body
/// and head parts, and the speech bubbles (MBubble, the prefab of the bubble item), for the lobby
/// stands, the result screens and the match. Those handed back with PushCharacter and PushBubble
/// wait, hidden under an inactive holder that outlives the scenes, to be handed out again.
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
    readonly Dictionary<int, Stack<MPlayer>> _characterPool = new Dictionary<int, Stack<MPlayer>>();
    readonly Dictionary<MPlayer, int> _characterIds = new Dictionary<MPlayer, int>();
    readonly HashSet<MPlayer> _pushedCharacters = new HashSet<MPlayer>();

    readonly Dictionary<int, Stack<MBubble>> _bubblePool = new Dictionary<int, Stack<MBubble>>();
    readonly Dictionary<MBubble, int> _bubblePrefabIds = new Dictionary<MBubble, int>();

    Transform _holder;
    Transform Holder
    {
        get
        {
            if (_holder == null)
            {
                var holder = new GameObject("CharacterManager");
                holder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(holder);
                _holder = holder.transform;
            }
            return _holder;
        }
    }

    /// <summary>
    /// Hands a character wearing the body and head items (0 for none) to onLoaded, or an error to
    /// onError when its prefab is missing. The character comes unparented.
    /// </summary>
    public IEnumerator GetCharacterCoroutine(int characterId, int bodyItemId, int headItemId, Action<MPlayer> onLoaded, Action<Exception> onError)
    {
        MPlayer player = Pop(_characterPool, characterId);
        if (player != null)
        {
            _pushedCharacters.Remove(player);
            player.transform.SetParent(null, false);
        }
        else
        {
            yield return ObjectManager.Instance.BundleLoadUnique(ObjectManager.ObjectType.Character, characterId.ToString());
            player = ObjectManager.Instance.GetCharacter("MPrefab/Character/" + characterId);
            if (player == null)
            {
                onError(new InvalidOperationException("No character prefab for character_id : " + characterId));
                yield break;
            }
            player.transform.SetParent(null, false);
            _characterIds[player] = characterId;
        }

        yield return player.SetPartsBody(bodyItemId);
        yield return player.SetPartHead(headItemId);

        onLoaded(player);
    }

    public IObservable<MPlayer> GetCharacterAsync(int characterId, int bodyItemId, int headItemId)
    {
        return Observable.FromCoroutine<MPlayer>(observer => GetCharacterCoroutine(characterId, bodyItemId, headItemId, player =>
        {
            observer.OnNext(player);
            observer.OnCompleted();
        }, observer.OnError));
    }

    /// <summary>
    /// Makes a character ahead of time and hands it back at once, so that a later
    /// GetCharacterAsync for it need not wait for the prefab.
    /// </summary>
    public IObservable<MPlayer> ObserveReserveCharacter(int characterId, int bodyItemId, int headItemId)
    {
        return GetCharacterAsync(characterId, bodyItemId, headItemId).Do(PushCharacter);
    }

    public bool IsPushedCharacter(MPlayer player)
    {
        return _pushedCharacters.Contains(player);
    }

    public void PushCharacter(MPlayer player)
    {
        if (player == null || _pushedCharacters.Contains(player))
        {
            return;
        }

        int characterId;
        if (!_characterIds.TryGetValue(player, out characterId))
        {
            // Not made here: nothing to hand it out as again.
            UnityEngine.Object.Destroy(player.gameObject);
            return;
        }

        // Back from a match or a stand as a character for the next: out of play, standing.
        player.UIClear();
        player.transform.SetParent(Holder, false);
        Push(_characterPool, characterId, player);
        _pushedCharacters.Add(player);
    }

    /// <summary>
    /// Emits the bubble of the bubble item, or null for item 0 or an item with no master row.
    /// </summary>
    public IObservable<MBubble> GetBubbleAsync(int bubbleItemId)
    {
        return Observable.Defer(() =>
        {
            var prefabName = bubbleItemId == 0 ? null : Singleton<ModelManager>.Instance.ItemsMaster.GetPrefabName(bubbleItemId);
            if (prefabName == null)
            {
                return Observable.Return<MBubble>(null);
            }

            int prefabId = int.Parse(prefabName);
            MBubble bubble = Pop(_bubblePool, prefabId);
            if (bubble == null)
            {
                bubble = ObjectManager.Instance.GetBubble(prefabId);
                if (bubble != null)
                {
                    _bubblePrefabIds[bubble] = prefabId;
                }
            }
            if (bubble != null)
            {
                bubble.transform.SetParent(null, false);
            }
            return Observable.Return(bubble);
        });
    }

    public void PushBubble(MBubble bubble)
    {
        if (bubble == null)
        {
            return;
        }

        int prefabId;
        if (!_bubblePrefabIds.TryGetValue(bubble, out prefabId))
        {
            UnityEngine.Object.Destroy(bubble.gameObject);
            return;
        }

        bubble.transform.SetParent(Holder, false);
        Stack<MBubble> pool;
        if (_bubblePool.TryGetValue(prefabId, out pool) && pool.Contains(bubble))
        {
            return;
        }
        Push(_bubblePool, prefabId, bubble);
    }

    static T Pop<T>(Dictionary<int, Stack<T>> pools, int key) where T : Component
    {
        Stack<T> pool;
        if (pools.TryGetValue(key, out pool))
        {
            while (pool.Count > 0)
            {
                T item = pool.Pop();
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    static void Push<T>(Dictionary<int, Stack<T>> pools, int key, T item)
    {
        Stack<T> pool;
        if (!pools.TryGetValue(key, out pool))
        {
            pools[key] = pool = new Stack<T>();
        }
        pool.Push(item);
    }
}
