/*
 * Caches item sprites in memory, keyed by the hash of each sprite's name, and looks them up by
 * name or by item id. Awake starts a coroutine that loads one prefab, through the download master
 * when one exists and from Resources otherwise. The coroutine then copies that prefab's sprite
 * list into the cache. m_isFinishLoad becomes true only when the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MVP;


public class MItemSpriteManager : MonoSingleton<MItemSpriteManager>
{
    private Dictionary<int, Sprite> m_sprite_dictionary_item = new Dictionary<int, Sprite>();

    /// <summary>
    /// Set to true even when the prefab failed to load, so it signals completion, not success.
    /// </summary>
    public bool m_isFinishLoad { get; private set; }
    //-----------------------------------------------------
    // 프리팹 다운로드 경로상의 프리팹을, 메모리에 캐싱한다.
    protected override void Awake()
    {
        base.Awake();
        m_isFinishLoad = false;
        this.StartCoroutine(LoadItemSprite());
    }

    //-----------------------------------------------------
    private IEnumerator LoadItemSprite()
    {
        GameObject itemSpritesGo = null;
        string itemSpritesPath = string.Format("MPrefab/Sprite/ItemSprite");
        if (iDownloadMaster.Instance != null)
        {
            // The callback assigns the loaded object. Yielding on the nested coroutine waits for
            // it to finish before the result is read.
            yield return this.StartCoroutine(iDownloadMaster.Instance.LoadAssets((Object value) => { itemSpritesGo = (GameObject)value; }, itemSpritesPath));
        }
        else
        {
            itemSpritesGo = Resources.Load(itemSpritesPath) as GameObject;
        }

        if (itemSpritesGo != null)
        {
            ItemSprite itemSprite = itemSpritesGo.GetComponent<ItemSprite>();
            foreach (Sprite sprite in itemSprite.m_spriteList)
            {
                int hash = sprite.name.GetHashCode();
                // When two sprites share a name hash, the first one in the list is kept.
                if (m_sprite_dictionary_item.ContainsKey(hash) == true)
                    continue;

                m_sprite_dictionary_item.Add(hash, sprite);
            }
        }
        itemSpritesGo = null;

        m_isFinishLoad = true;
    }

    //-------------------------------------------------------------------
    public Sprite GetSpriteByItemId( int item_id )
    {
        string item_sprite_name = Galnetix.ItemMasterController.GetPrefabName( Singleton<ModelManager>.Instance.ItemsMaster , item_id );

        // A null name from the item master means the id has no prefab name; the caller gets null
        // instead of an exception.
        if (item_sprite_name == null)
            return null;

        return GetSprite(item_sprite_name);
    }

    public Sprite GetSprite( string spriteName )
    {           
        Sprite sprite;
        // Throws InvalidProgramException for an unknown name, which includes any lookup made
        // before loading completes.
        if( m_sprite_dictionary_item.TryGetValue( spriteName.GetHashCode(), out sprite ) == true )
        {
            return sprite;
        }       
        throw new System.InvalidProgramException( "GetSprite: " + spriteName );
    }
}
