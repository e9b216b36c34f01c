/*
 * Shows one player slot of a ladder match waiting room by binding that slot's reactive data from
 * the shared room match info to labels, photo, rank icon, character model, speech bubble and chat
 * emoticons. Init must run first: it stores the slot number, localizer and default photo, and
 * registers shop deploy and undeploy listeners that OnLayoutBeforeClose removes.
 * OnLayoutBeforeOpen then subscribes to the slot's flags, nickname, picture, score and character
 * id, and each subscription is disposed with the layout. Flag changes go through OnState, which
 * picks a LadderWaitRoomSlotState, reports it through the callback given to Set_OnChangeState and
 * shows the matching overlay. Character changes rebuild the model, the bubble and the chat
 * emoticon subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MVP;
using ixtaro;

namespace Galnetix
{
    public class PresenterLadderMatchWaitRoomSlot : UIPresenter
    {
        private GameObject _GameObject;
        /// <summary>
        /// Caches gameObject on first read so later reads reuse the stored reference; m_Transform
        /// below works the same way.
        /// </summary>
        public GameObject m_GameObject
        {
            get
            {
                if (_GameObject == null)
                {
                    _GameObject = gameObject;
                }
                return _GameObject;
            }
        }
        private Transform _Transform;
        public Transform m_Transform
        {
            get
            {
                if (_Transform == null)
                {
                    _Transform = transform;
                }
                return _Transform;
            }
        }
        private RectTransform _RectTransform;
        public RectTransform m_RectTransform
        {
            get
            {
                if (_RectTransform == null)
                {
                    // Looked up through m_GameObject; if the object has no RectTransform the field
                    // stays null and every read repeats the lookup.
                    _RectTransform = m_GameObject.GetComponent<RectTransform>();
                }
                return _RectTransform;
            }
        }
        /// <summary>
        /// Fields with the same path, such as the two on FixedText/Point, are different views of
        /// one child node: its GameObject, its Transform or one of its components.
        /// </summary>
        [TransformPath("FixedText/Point")]
        public TMPro.TextMeshProUGUI m_Text_FixedText_Point;
        [TransformPath("FixedText/Point")]
        public GameObject m_GameObject_FixedText_Point;
        [TransformPath("Changing/Parent_Character")]
        public Transform m_Transform_Parent_Character;
        [TransformPath("Changing/Parent_Bubble")]
        public Transform m_Transform_Parent_Bubble;
        [TransformPath("Changing/Parent_Character")]
        public GameObject m_GameObject_Parent_Character;
        [TransformPath("Changing/Parent_Bubble")]
        public GameObject m_GameObject_Parent_Bubble;
        [TransformPath("Changing/State")]
        public GameObject m_GameObject_State;
        [TransformPath("Changing/State")]
        public TMPro.TextMeshProUGUI m_Text_State;
        [TransformPath("Changing/State")]
        public RectTransform m_RectTransform_State;
        [TransformPath("Changing/Ready")]
        public GameObject m_GameObject_Ready;
        [TransformPath("Changing/Ready")]
        public Transform m_Transform_Ready;
        [TransformPath("Changing/Ready")]
        public RectTransform m_RectTransform_Ready;
        [TransformPath("Changing/RankImage")]
        public GameObject m_GameObject_RankImage;
        [TransformPath("Changing/RankImage")]
        public UILadderRankIcon m_UILadderRankIcon_RankImage;
        [TransformPath("Changing/Photo/Image")]
        public UnityEngine.UI.Image m_Image_Photo;
        [TransformPath("Changing/NickName")]
        public UnityEngine.UI.Text m_Text_NickName;
        [TransformPath("Changing/CharacterName")]
        public TMPro.TextMeshProUGUI m_Text_CharacterName;
        [TransformPath("Changing/Point")]
        public TMPro.TextMeshProUGUI m_Text_Point;
        [TransformPath("Changing/Point")]
        public GameObject m_GameObject_Point;

        /// <summary>
        /// Holds everything tied to the current character: the model spawn subscription, the bubble
        /// return action and the bubble load; OnCharacterChanged disposes it before building the
        /// next one.
        /// </summary>
        UniRx.CompositeDisposable m_CharacterDisposable;
        /// <summary>
        /// Holds the single live chat subscription, replaced on every character change.
        /// </summary>
        UniRx.CompositeDisposable m_ChatDisposable;
        private MBubble m_MBubble = null;
        private MPlayer m_MPlayer = null;
        private NaEmoticon m_NaEmoticon_Emoticon;
        /// <summary>
        /// Reads the room's current slot list on every access, indexed by the current slot number,
        /// so it follows the latest room value; it needs m_SlotNumber, which Init creates.
        /// </summary>
        public ixtaro.ReactiveMatchSlotInfo m_ReactiveMatchSlotInfo
        {
            get { return MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[m_SlotNumber.Value]; }
        }

        /// <summary>
        /// Reactive so Observe_Slot can follow the slot number; created in Init and read by every
        /// subscription.
        /// </summary>
        private UniRx.IntReactiveProperty m_SlotNumber;
        private I18N_PresenterLocalize m_I18N;
        private IDisposable m_IDisposablePhoto;
        private Sprite m_DefaultPhoto;

        /// <summary>
        /// Last state chosen by OnState; until the first call it holds the enum's default value.
        /// </summary>
        [HideInInspector]
        public LadderWaitRoomSlotState m_LadderWaitRoomSlotState;
        private UnityEngine.Events.UnityAction<LadderWaitRoomSlotState> m_OnChangeState;
        /// <summary>
        /// OnState calls this callback without a null check, so it must be set before the first
        /// state arrives.
        /// </summary>
        public void Set_OnChangeState(UnityEngine.Events.UnityAction<LadderWaitRoomSlotState> on_change_state)
        {
            m_OnChangeState = on_change_state;
        }

        /// <summary>
        /// True only while neither shop flag is set; the chat handler ignores emoticons while it is
        /// false.
        /// </summary>
        private bool m_IsEmoticon;
        private bool m_IsOpenShopInGameItem = false;
        private bool m_IsOpenShopUsePoint = false;
        public void On_OpenShopInGameItem(bool is_openshopingameitem)
        {
            // The assignment inside the expression stores the new flag before combining it.
            // Example: item shop opens (true) gives false and hides the emoticon; closing it while
            // the use-point shop is still open keeps false. Neither method reactivates the
            // emoticon object.
            m_IsEmoticon = (!(m_IsOpenShopInGameItem = is_openshopingameitem) && !m_IsOpenShopUsePoint);
            if (m_NaEmoticon_Emoticon != null && !m_IsEmoticon)
            {
                m_NaEmoticon_Emoticon.gameObject.SetActive(m_IsEmoticon);
            }
        }
        /// <summary>
        /// Mirror of On_OpenShopInGameItem for the use-point flag, called from the UIManager layout
        /// listeners set up in Init.
        /// </summary>
        private void On_OpenShopUsePoint(bool is_openshopusepoint)
        {
            m_IsEmoticon = (!m_IsOpenShopInGameItem && !(m_IsOpenShopUsePoint = is_openshopusepoint));
            if (m_NaEmoticon_Emoticon != null && !m_IsEmoticon)
            {
                m_NaEmoticon_Emoticon.gameObject.SetActive(m_IsEmoticon);
            }
        }
        /// <summary>
        /// Kept as fields so the exact delegate instances added in Init can be removed in
        /// OnLayoutBeforeClose.
        /// </summary>
        private UnityEngine.Events.UnityAction<UnityEngine.MonoBehaviour> m_OpenShopUsePoint;
        private UnityEngine.Events.UnityAction<UnityEngine.MonoBehaviour> m_CloseShopUsePoint;

        public void Init(Transform parent, int slot_number, I18N_PresenterLocalize i18n)
        {
            // Emoticons start enabled; the shop flags themselves are not reset here.
            m_IsEmoticon = true;

            m_Transform.SetParent(parent);

            m_SlotNumber = new UniRx.IntReactiveProperty(slot_number);
            // Centres the slot under its new parent and places it at the origin.
            GalvaTor.Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 0, 0, 0);

            m_I18N = i18n;

            m_MBubble = null;
            m_MPlayer = null;
            // Captures the sprite assigned on the prefab so the Empty state can put it back after
            // a downloaded photo was shown.
            m_DefaultPhoto = m_Image_Photo.sprite;

            // The UIManager callbacks fire for every layout; only a ShopPresenter counts as the
            // use-point shop.
            m_OpenShopUsePoint = delegate (UnityEngine.MonoBehaviour layout)
            {
                if (layout is ShopPresenter) { On_OpenShopUsePoint(true); }
            };
            m_CloseShopUsePoint = delegate (UnityEngine.MonoBehaviour layout)
            {
                if (layout is ShopPresenter) { On_OpenShopUsePoint(false); }
            };
            MVP.MonoSingleton<UIManager>.Instance.m_onLayoutDeployCallback.AddListener(m_OpenShopUsePoint);
            MVP.MonoSingleton<UIManager>.Instance.m_onLayoutUndeployCallback.AddListener(m_CloseShopUsePoint);
        }

        /// <summary>
        /// Runs the base open first, then sets the fixed label and opens five subscriptions, each
        /// following the slot chosen by m_SlotNumber and skipping a null slot.
        /// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant = false)
        {
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            m_Text_FixedText_Point.text = m_I18N.Get("LADDER_POINT");

            // CombineLatest yields the flags as a list in the order locked, available, ready,
            // shopping, stay, which is the index order OnState reads; ThrottleFrame(1) merges
            // several flag changes that land close together into one OnState call.
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.
                Observe_Slot(m_SlotNumber).
                Where(slot => slot != null).
                SelectMany(slot => UniRx.Observable.CombineLatest(slot.locked, slot.available, slot.ready, slot.shopping, slot.stay)).
                ThrottleFrame(1).ObserveOnMainThread().Subscribe(OnState).
                DisposeLayoutWith(this);
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.
                Observe_Slot(m_SlotNumber).
                Where(slot => slot != null).
                SelectMany(slot => slot.nickname).
                ObserveOnMainThread().Subscribe(OnNickName).
                DisposeLayoutWith(this);
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.
                Observe_Slot(m_SlotNumber).
                Where(slot => slot != null).
                SelectMany(slot => slot.platform_picture).
                ObserveOnMainThread().Subscribe(OnPicture).
                DisposeLayoutWith(this);
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.
                Observe_Slot(m_SlotNumber).
                Where(slot => slot != null).
                SelectMany(slot => slot.ladder_score).
                ObserveOnMainThread().Subscribe(OnLadderScore).
                DisposeLayoutWith(this);
            // Character id changes drive OnCharacterChanged, which rebuilds the model, bubble and
            // chat subscription.
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.
                Observe_Slot(m_SlotNumber).
                Where(slot => slot != null).
                SelectMany(slot => ixtaro.ReactiveMatchSlotInfoController.ObserveCharacterId(slot)).
                ObserveOnMainThread().Subscribe(OnCharacterChanged).
                DisposeLayoutWith(this);
        }
        /// <summary>
        /// Listeners are removed before the base close runs so shop layouts no longer reach this
        /// slot.
        /// </summary>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            MVP.MonoSingleton<UIManager>.Instance.m_onLayoutDeployCallback.RemoveListener(m_OpenShopUsePoint);
            MVP.MonoSingleton<UIManager>.Instance.m_onLayoutUndeployCallback.RemoveListener(m_CloseShopUsePoint);
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
        /// Resets every overlay to its default first, so each call starts clean whatever the
        /// previous state was.
        /// </summary>
        void OnState(IList<bool> state)
        {
            m_GameObject_State.SetActive(false);
            m_GameObject_Ready.SetActive(false);
            m_GameObject_RankImage.SetActive(true);
            m_GameObject_FixedText_Point.SetActive(true);
            m_GameObject_Point.SetActive(true);

            // Hidden overlays go back to z 0; the shown one is moved to z d below.
            GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_Ready, 0, 92, 0);
            GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_State, 0, 92, 0);

            // Locked is both the first check and the fallback. Example: locked false, available
            // false, ready true, shopping true, stay true matches no branch and stays Locked.
            m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.Locked;
            if (state[0]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.Locked; }
            else if (state[1]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.Empty; }
            else if (!state[2] && !state[3] && state[4]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.None; }
            else if (state[2] && !state[3] && state[4]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.Ready; }
            else if (!state[2] && state[3] && state[4]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.Shopping; }
            else if (!state[2] && !state[3] && !state[4]) { m_LadderWaitRoomSlotState = LadderWaitRoomSlotState.ResultCheck; }

            // Reported before the overlay is applied, on every call, even when the state has not
            // changed.
            m_OnChangeState.Invoke(m_LadderWaitRoomSlotState);

            float d = -5000f;
            switch (m_LadderWaitRoomSlotState)
            {
                case LadderWaitRoomSlotState.Locked:
                case LadderWaitRoomSlotState.None:
                    break;
                case LadderWaitRoomSlotState.Ready:
                    m_GameObject_Ready.SetActive(true);
                    GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_Ready, 0, 92, d);
                    break;
                case LadderWaitRoomSlotState.Empty:
                    m_GameObject_State.SetActive(true);

                    m_GameObject_RankImage.SetActive(false);
                    m_Text_State.text = m_I18N.Get("MATCHING");
                    GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_State, 0, 92, d);

                    // Leaving a slot empty stops any pending photo download, restores the default
                    // photo and hides both point labels.
                    if (m_IDisposablePhoto != null) m_IDisposablePhoto.Dispose();
                    m_Image_Photo.sprite = m_DefaultPhoto;
                    m_GameObject_FixedText_Point.SetActive(false);
                    m_GameObject_Point.SetActive(false);
                    break;
                case LadderWaitRoomSlotState.Shopping:
                    m_GameObject_State.SetActive(true);
                    m_Text_State.text = m_I18N.Get("SHOPPING");
                    GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_State, 0, 92, d);
                    break;
                case LadderWaitRoomSlotState.ResultCheck:
                    m_GameObject_State.SetActive(true);
                    m_Text_State.text = m_I18N.Get("RESULTING");
                    GalvaTor.Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform_State, 0, 92, d);
                    break;
            }
        }
        void OnNickName(string nickname) { m_Text_NickName.text = nickname; }
        void OnPicture(string picture)
        {
            // Keeps only the latest download handle; a null sprite leaves the current photo, and
            // errors are only logged.
            m_IDisposablePhoto = MVP.MonoSingleton<MVP.WWWImageManager>.Instance.Get(picture,
                (sprite) => { if (sprite != null) { m_Image_Photo.sprite = sprite; } },
                (ex) => { Debug.LogError(ex); Debug.LogException(ex); }).DisposeLayoutWith(this);
        }
        /// <summary>
        /// The unsigned score is cast to int to find the grade whose id sets the rank icon.
        /// </summary>
        void OnLadderScore(uint score)
        {
            m_Text_Point.text = score.ToString();
            m_UILadderRankIcon_RankImage.SetLadderGrade(
                LadderGradeMasterController.LookupByLadderScore(MVP.Singleton<MVP.ModelManager>.Instance.LadderGradesMaster, (int)score).id);
        }
        void OnCharacterChanged(uint characterId)
        {
            // CancelDisposeLayoutWith detaches the old group from layout cleanup before it is
            // disposed, so it is not disposed twice when the layout closes.
            if (m_CharacterDisposable != null)
            {
                m_CharacterDisposable.CancelDisposeLayoutWith(this);
                m_CharacterDisposable.Dispose();
                m_CharacterDisposable = null;
            }

            // An id of 0 means no character; only the name is cleared and no model or bubble is
            // created.
            if (characterId > 0)
            {
                m_Text_CharacterName.text = MVP.Singleton<MVP.ModelManager>.Instance.CharacterDescriptionsMaster[(int)characterId].name;

                (m_CharacterDisposable = new UniRx.CompositeDisposable()).DisposeLayoutWith(this);

                // Spawns with the slot's current hat and wing ids (0 when empty) plus streams of
                // later ids, and a colour chosen by slot number; the spawned instance is kept in
                // m_MPlayer for emoticon placement.
                m_CharacterDisposable.Add(
                    CharacterUIStandProcedure.SpawnCharacterOnSpecifiedTransform(
                        (int)characterId, m_Transform_Parent_Character, true,
                        m_ReactiveMatchSlotInfo.hat.Value != null ? (int)m_ReactiveMatchSlotInfo.hat.Value.item_id.Value : 0,
                        m_ReactiveMatchSlotInfo.wing.Value != null ? (int)m_ReactiveMatchSlotInfo.wing.Value.item_id.Value : 0,
                        MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Observe_Slot(m_SlotNumber).Where(slot => slot != null).SelectMany(slot => slot.hat).Select(item_info => item_info != null ? (int)item_info.item_id.Value : 0),
                        MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Observe_Slot(m_SlotNumber).Where(slot => slot != null).SelectMany(slot => slot.wing).Select(item_info => item_info != null ? (int)item_info.item_id.Value : 0),
                        MVP.Singleton<MVP.ModelManager>.Instance.GetCharacterColorByPVPSlotNumber(m_SlotNumber.Value)
                    ).Subscribe(character_instance => { m_MPlayer = character_instance; })
                );
                // On disposal the current bubble goes back to CharacterManager through PushBubble
                // and the reference is cleared.
                m_CharacterDisposable.Add(UniRx.Disposable.Create(delegate
                {
                    if (m_MBubble != null)
                    {
                        MVP.Singleton<CharacterManager>.Instance.PushBubble(m_MBubble);
                        m_MBubble = null;
                    }

                }));

                // Loads the slot's bubble item, or item 60000 when the slot has none; a loaded
                // bubble is parented under the bubble anchor keeping its local layout.
                m_CharacterDisposable.Add(
                    MVP.Singleton<CharacterManager>.Instance.GetBubbleAsync(
                        (int)(m_ReactiveMatchSlotInfo.bubble.Value != null ? m_ReactiveMatchSlotInfo.bubble.Value.item_id.Value : 60000))
                        .Subscribe(bubble =>
                        {
                            if (bubble != null)
                            {
                                m_MBubble = bubble;
                                m_MBubble.transform.SetParent(m_Transform_Parent_Bubble, false);
                            }
                        })
                );
            }
            else
            {
                // Clears the name, and the previous model and bubble were already released above.
                m_Text_CharacterName.text = string.Empty;
            }

            // A new chat subscription is made on every character change and lives until the layout
            // closes. The earlier one is removed first, so only one handler stays active.
            if (m_ChatDisposable != null)
            {
                m_ChatDisposable.CancelDisposeLayoutWith(this);
                m_ChatDisposable.Dispose();
            }
            (m_ChatDisposable = new UniRx.CompositeDisposable()).DisposeLayoutWith(this);
            MVP.Singleton<MVP.ModelManager>.Instance.ReactiveChat.ObserveAdd().Subscribe(emoticon =>
            {
                // Checked per message, so shop state changes take effect without resubscribing.
                if (!m_IsEmoticon) return;
                if (emoticon.Value.chatType.Value != protocolib.ReactiveChatController.CHAT_TYPE.CT_EMOTICON) return;
                // The sender is matched against the displayed nickname text, so this depends on
                // OnNickName having set it.
                if (emoticon.Value.userName.Value != m_Text_NickName.text) { return; }
                if (m_NaEmoticon_Emoticon == null)
                {
                    // Created on the first matching emoticon only and reused afterwards, parented
                    // under the character anchor.
                    GameObject _GO = GameObject.Instantiate(Resources.Load("PresenterLadderMatchWaitRoomSlotEmoticon") as GameObject);
                    _GO.transform.SetParent(m_Transform_Parent_Character);
                    m_NaEmoticon_Emoticon = _GO.GetComponent<NaEmoticon>();
                }
                // The message is parsed as an integer and zero-padded to three digits for the
                // sound name, e.g. "7" gives "emoticon_007"; a non-numeric message makes int.Parse
                // throw.
                global::SoundManager.Instance.PlaySound(string.Format("emoticon_{0:D3}", int.Parse(emoticon.Value.message.Value)));
                // Shown over the current player model at a fixed offset, using the same parsed
                // number as the sound.
                m_NaEmoticon_Emoticon.ShowEmoticon(m_MPlayer, new Vector3(1.35f, 1.6f, -5000f), int.Parse(emoticon.Value.message.Value), 3f);
            }).AddTo(m_ChatDisposable);
        }
    }
}
