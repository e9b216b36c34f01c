/*
 * Fills one item slot. The sprite is looked up by the item's integer value as a string, so 7 gives
 * "7", and the info text uses key TUTORIAL:ITEM_INFO_7.
 */
using UnityEngine;
using UnityEngine.UI;
using static MItem;
using Galnetix;

public class TutorialItem : MonoBehaviour
{
    [TransformPath("Slot/Icon")]
    public Image m_icon;
    [TransformPath("Info")]
    public TMPro.TextMeshProUGUI m_info;

    public void SetItem(Item item)
    {
        m_icon.sprite = MVP.MonoSingleton<MItemSpriteManager>.Instance.GetSprite("" + (int)item);
        m_icon.SetNativeSize();
        m_info.text = I18N.Get(string.Format("TUTORIAL:ITEM_INFO_{0}", (int)item));
    }
}
