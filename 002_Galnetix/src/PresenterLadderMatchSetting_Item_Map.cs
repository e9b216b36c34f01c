/*
 * Fills one row of a scrollable ladder match-mode list and reacts to clicks on it. Set_Data stores
 * a shared selection marker and the mode, then sets the row's name, preview sprite and lock or
 * title display. A null mode shows a quick-match entry instead. ClickAction reads the stored
 * marker, so Set_Data must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using MVP;
using TMPro;
using Galnetix;
using ixtaro;

public class PresenterLadderMatchSetting_Item_Map : GalvaTor.Custom_Scrollrect_Item
{
    [TransformPath("Name/Text")] public TextMeshProUGUI m_Text_Name;
    [TransformPath("Mode/Image")] public Image m_Image_ModeImage;
    [TransformPath("Mode/Title")] public GameObject m_GameObject_ModeTitle;
    /// <summary>
    /// Two fields bind the same child: one toggles its visibility, the other sets its text.
    /// </summary>
    [TransformPath("Mode/Title")] public TextMeshProUGUI m_Text_ModeTitle;
    [TransformPath("LockedLevel")] public GameObject m_GameObject_LockedLevel;
    [TransformPath("LockedLevel/Text")] public TextMeshProUGUI m_Text_LockedLevel;

    private GameObject m_Select;

    private ixtaro.SCMatchAvailableModes.AvailableMode m_GameType;

    public void Set_Data(GameObject select, LadderGameModeResourceHolder ladder_map_preview_resource_holder, Galnetix.I18N_PresenterLocalize i18n, ixtaro.SCMatchAvailableModes.AvailableMode game_type = null)
    {
        m_Select = select;
        m_GameType = game_type;
        // Quick-match row: the lock and the mode title are both hidden.
        if (m_GameType == null)
        {
            m_Text_Name.text = i18n.Get("QUICK_MATCHING_OLD");
            m_Image_ModeImage.sprite = ladder_map_preview_resource_holder.Get("QuickMatich");
            m_GameObject_LockedLevel.SetActive(false);
            m_GameObject_ModeTitle.SetActive(false);
        }
        else
        {
            if (m_GameType.is_ffa == false)
            {
                // In team mode only a count of 4 has a label. Any other count gets a fixed,
                // untranslated text.
                if (m_GameType.count == 4)
                {
                    m_Text_Name.text = i18n.Get("2 vs 2");
                }
                else
                {
                    m_Text_Name.text = "Nonexistent Mode";
                }
            }
            else
            {
                // Counts outside 2 to 4 match no case, so the name text keeps whatever it held
                // before.
                switch (m_GameType.count)
                {
                    case 2:
                        m_Text_Name.text = i18n.Get("1 vs 1");
                        break;
                    case 3:
                        m_Text_Name.text = i18n.Get("1 vs 1 vs 1");
                        break;
                    case 4:
                        m_Text_Name.text = i18n.Get("1 vs 1 vs 1 vs 1");
                        break;
                }
            }
            // The mode's numeric value builds the key, so a mode value of 3 gives
            // LADDER_MODE_3_OLD.
            int mode_num = (int)m_GameType.mode;
            m_Text_ModeTitle.text = i18n.Get($"LADDER_MODE_{mode_num}_OLD");
            m_Image_ModeImage.sprite = ladder_map_preview_resource_holder.Get(m_GameType.mode.ToString());
            // Required level 5 against player level 5 counts as unlocked: the title shows and the
            // lock hides.
            bool level_unlocked = m_GameType.level <= ModelManager.Instance.UserStatusRecord.level.Value;
            m_GameObject_LockedLevel.SetActive(!level_unlocked);
            m_GameObject_ModeTitle.SetActive(level_unlocked);
            m_Text_LockedLevel.text = string.Format(i18n.Get("LOCK_TEXT"), m_GameType.level);
        }
    }
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        ClickAction();
    }
    public void ClickAction()
    {
        // Same level test as Set_Data. A quick-match row has no mode, so it is never blocked.
        if (m_GameType != null && m_GameType.level > ModelManager.Instance.UserStatusRecord.level.Value)
        {
            return;
        }
        m_Select.SetActive(true);
        m_Select.transform.position = m_Transform.position;
        Play_OnClick();
    }
}
