/*
 * Shows one player's card in the list: a shortened nickname and a profile picture from the PVP
 * room slot, tinted by a background index, with overlays for death and for leaving the room. Init
 * fills these once. After that, two subscriptions keep the card current. Room quit events clear
 * the connecting flag for this slot. Outside the clover and revival map modes, player state
 * changes record the latest state. Both routes end in SetState, which derives the overlays and the
 * dark or default colours from the two stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using MVP;
using UniRx;
using ixtaro;

namespace GalvaTor
{
    public class Information_PlayerList_Item : Base_MonoBehaviour
    {
        private int m_Slot;

        /// <summary>
        /// Colour index 0 to 3, chosen by the list. Any other value leaves the centre colour as it
        /// was and only tints the icon.
        /// </summary>
        private int m_Background;

        private Sprite _DefaultPhoto;

        /// <summary>
        /// Loaded on first use and reused while it stays non-null.
        /// </summary>
        private Sprite m_DefaultPhoto
        {
            get
            {
                if (_DefaultPhoto == null)
                {
                    _DefaultPhoto = Util.m_Instance.Get_Sprite("Icon/user_prpfile_no");
                }

                return _DefaultPhoto;
            }
        }

        private MUnit.State m_PlayerState;

        /// <summary>
        /// Set true by Init and cleared only by a quit event naming this slot.
        /// </summary>
        private bool m_Connecting;

        public void Init(Transform parent, Vector2 position, int slot, int background)
        {
            base.Init(parent);

            m_Connecting = true;

            m_Slot = slot;

            m_Background = background;

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, (int)position.x, (int)position.y);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 201, 271);

            string tmpName = MVP.
                             Singleton<ModelManager>.Instance.
                             PVPRoomMatchInfo.Value.slots[slot].nickname.Value;

            // Names longer than three characters keep their first three characters and gain "...".
            // Names of three or fewer characters are shown whole.
            if (tmpName.Length > 3)
            {
                tmpName = string.Format("{0}...", tmpName.Substring(0, 3));
            }

            m_Childs["ID"].m_Text.text = tmpName;

            // Fetches the picture named by this slot's platform_picture value; the sprite callback
            // may run after Init has returned.
            MonoSingleton<WWWImageManager>
            .Instance
            .Get(MVP.
                 Singleton<ModelManager>.Instance.
                 PVPRoomMatchInfo.Value.slots[slot].platform_picture.Value
                 ,
                 sprite =>
                {
                    // A null result falls back to the default photo.
                    m_Childs["Icon"].m_Image.sprite = sprite ?? m_DefaultPhoto;
                }
                 // Error
                 ,
                 ex =>
                 {
                     Debug.LogError(ex);
                     Debug.LogException(ex);
                 })
                .DisposeLayoutWith(this);

            // Both overlays start hidden and the colours start at their defaults, matching a live,
            // connected player.
            m_Childs["Icon/Death"].m_GameObject.SetActive(false);
            m_Childs["Icon/Out"].m_GameObject.SetActive(false);

            SetColorDefault();

            // Every quit event calls SetState, so a quit in another slot only re-applies this
            // card's current look. AddTo ties the subscription to this component's lifetime.
            Singleton<ModelManager>.
            Instance.
            ObserveUserQuitThePVPRoom.
            Subscribe(slotIndex =>
                {
                    if (m_Slot == slotIndex)
                    {
                        m_Connecting = false;
                    }

                    SetState();
                })
             .AddTo(this);

            // In clover and revival modes no state listener is added, so m_PlayerState keeps its
            // initial value and only quits change the card.
            if (IsDeathView())
            {
                AddListener_PlayerState(
                    MGameManager.Instance.m_players[slot],
                    (player, state) =>
                    {
                        m_PlayerState = state;
                        SetState();
                    });
            }
        }

        /// <summary>
        /// Dead and disconnected each count on their own: either one darkens the card. Only a live,
        /// connected player gets the default colours.
        /// </summary>
        private void SetState()
        {
            m_Childs["Icon/Death"].m_GameObject.SetActive(m_PlayerState == MUnit.State.Dead);
            m_Childs["Icon/Out"].m_GameObject.SetActive(!m_Connecting);

            if (m_PlayerState == MUnit.State.Dead || m_Connecting == false)
            {
                SetColorDark();
            }
            else
            {
                SetColorDefault();
            }
        }

        /// <summary>
        /// Dark variants of the same four hues used by SetColorDefault, with the icon greyed to 150
        /// of 255.
        /// </summary>
        private void SetColorDark()
        {
            switch (m_Background)
            {
                case 0:
                    m_Childs["Background/Center"].m_Image.color = new Color32(105, 0, 0, 255);
                    break;
                case 1:
                    m_Childs["Background/Center"].m_Image.color = new Color32(0, 37, 109, 255);
                    break;
                case 2:
                    m_Childs["Background/Center"].m_Image.color = new Color32(107, 0, 73, 255);
                    break;
                case 3:
                    m_Childs["Background/Center"].m_Image.color = new Color32(92, 70, 0, 255);
                    break;
            }

            m_Childs["Icon"].m_Image.color = new Color32(150, 150, 150, 255);
        }

        private void SetColorDefault()
        {
            switch (m_Background)
            {
                case 0:
                    m_Childs["Background/Center"].m_Image.color = new Color32(255, 0, 0, 255);
                    break;
                case 1:
                    m_Childs["Background/Center"].m_Image.color = new Color32(0, 86, 255, 255);
                    break;
                case 2:
                    m_Childs["Background/Center"].m_Image.color = new Color32(255, 21, 181, 255);
                    break;
                case 3:
                    m_Childs["Background/Center"].m_Image.color = new Color32(238, 182, 0, 255);
                    break;
            }

            m_Childs["Icon"].m_Image.color = new Color32(255, 255, 255, 255);
        }

        /// <summary>
        /// Returns false only for User_Clover and User_Revival; every other map mode tracks deaths.
        /// </summary>
        private bool IsDeathView()
        {
            switch (Singleton<ModelManager>.Instance.CurrentMapMode)
            {
                case Map_Mode.User_Clover:
                case Map_Mode.User_Revival:
                    return false;
                default:
                    return true;
            }
        }
    }
}
