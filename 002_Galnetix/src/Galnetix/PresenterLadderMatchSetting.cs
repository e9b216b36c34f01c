using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GalvaTor;
using UnityEngine.Events;
using ixtaro;
using System.Linq;
using MVP;
using UniRx;

namespace Galnetix
{
    [RequireComponent(typeof(LadderGameModeResourceHolder))]
    public class PresenterLadderMatchSetting : UIPresenter<LobbyScene>, ILayoutBeforeDeployHandler, ICustom_Scrollrect
    {
        #region Variables
        private GameObject _GameObject = null;
        public GameObject m_GameObject
        {
            get { return _GameObject ?? (_GameObject = gameObject); }
        }

        private Transform _Transform = null;
        public Transform m_Transform
        {
            get { return _Transform ?? (_Transform = transform); }
        }

        private RectTransform _RectTransform = null;
        public RectTransform m_RectTransform
        {
            get { return _RectTransform ?? (_RectTransform = m_GameObject.GetComponent<RectTransform>()); }
        }

        private StageMaster[][] _Stages;
        private StageMaster[] m_Stages
        {
            get
            {
                if (_Stages == null) _Stages = new StageMaster[10][];
                if (_Stages[(int)Util.m_Instance.Get_PresenterLadderMatchSetting_Mode()] == null) _Stages[(int)Util.m_Instance.Get_PresenterLadderMatchSetting_Mode()] = StageMasterController.Get(Singleton<ModelManager>.Instance.StagesMaster, Util.m_Instance.Get_PresenterLadderMatchSetting_Mode());
                return _Stages[(int)Util.m_Instance.Get_PresenterLadderMatchSetting_Mode()];
            }
        }

        private I18N_PresenterLocalize _I18N;
        private I18N_PresenterLocalize m_I18N
        {
            get { return _I18N ?? (_I18N = new I18N_PresenterLocalize(GetType().Name)); }
        }

        [TransformPath(new string[] {
            "Main/Button/LadderShop/Nomal/Text",
            "Main/Button/LadderShop/Disabled/Text",
        })] public TMPro.TextMeshProUGUI[] m_Text_Main_Button_LadderShop;
        [TransformPath(new string[] {
            "Main/Changing/Mode/Illustration",
        })] public Image m_Image_Main_Changing_Mode;
        [TransformPath(new string[] {
            "Main/Changing/Mode/Title",
        })] public TMPro.TextMeshProUGUI m_Text_Main_Changing_ModeTitle;
        [TransformPath(new string[] {
            "Main/Changing/Mode/Title2",
        })] public TMPro.TextMeshProUGUI m_Text_Main_Changing_ModeTitle2;
        [TransformPath(new string[] {
            "Main/Changing/Mode/Explain",
        })] public TMPro.TextMeshProUGUI m_Text_Main_Changing_ModeExplain;
        [TransformPath(new string[] {
            "Main/Changing/Mode/Count",
        })] public TMPro.TextMeshProUGUI m_Text_Main_Changing_ModeCount;
        [TransformPath(new string[] {
            "Main/Changing/Mode",
        })] public GameObject m_GameObject_Main_Changing_Mode;
        [TransformPath(new string[] {
            "Main/Changing/MapList",
        })] public Custom_Scrollrect m_Custom_Scrollrect_Main_Changing_MapList;
        [TransformPath(new string[] {
            "Main/Changing/MapList/ModeSelect",
        })] public GameObject m_GameObject_Main_Changing_ModeSelect;
        [TransformPath(new string[] {
            "Main/Changing/ArrowLeft",
        })] public GameObject m_GameObject_Main_Changing_ArrowLeft;
        [TransformPath(new string[] {
            "Main/Changing/ArrowRight",
        })] public GameObject m_GameObject_Main_Changing_ArrowRight;
        [TransformPath(new string[] {
            "Main/Button/Help",
        })] public Button m_Button_Main_Button_Help;
        [TransformPath(new string[] {
            "Main/Button/LadderShop",
        })] public Button m_Button_Main_Button_LadderShop;
        [TransformPath(new string[] {
            "BottomBar/FixedText/Point",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Fixed_Point;
        [TransformPath(new string[] {
            "BottomBar/FixedText/Wins",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Fixed_Wins;
        [TransformPath(new string[] {
            "BottomBar/FixedText/KeepTime",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Fixed_KeepTime;
        [TransformPath(new string[] {
            "BottomBar/Button/Start/Nomal/Text",
            "BottomBar/Button/Start/Disabled/Text",
        })] public TMPro.TextMeshProUGUI[] m_Text_BottomBar_Button_Start;
        [TransformPath(new string[] {
            "BottomBar/Button/ViewUserLadderInformation/Nomal/Text",
            "BottomBar/Button/ViewUserLadderInformation/Disabled/Text",
        })] public TMPro.TextMeshProUGUI[] m_Text_BottomBar_Button_ViewUserLadderInformation;
        [TransformPath(new string[] {
            "BottomBar/Changing/Wins",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Changing_Wins;
        [TransformPath(new string[] {
            "BottomBar/Changing/KeepTime",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Changing_KeepTime;
        [TransformPath(new string[] {
            "BottomBar/Changing/User/Level/Text",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Changing_UserLevel;
        [TransformPath(new string[] {
            "BottomBar/Changing/User/Photo/Mask/Image",
        })] public Image m_Image_BottomBar_Changing_UserPhoto;
        [TransformPath(new string[] {
            "BottomBar/Changing/Point",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Changing_Point;
        [TransformPath(new string[] {
            "BottomBar/Changing/RankText",
        })] public TMPro.TextMeshProUGUI m_Text_BottomBar_Changing_RankText;
        [TransformPath(new string[] {
            "BottomBar/Changing/RankImage",
        })] public UILadderRankIcon m_UILadderRankIcon_BottomBar_Changing_RankIcon;
        [TransformPath(new string[] {
            "BottomBar/Button/Start/Nomal/UseCloverAnimaion",
            "BottomBar/Button/Start/Disabled/UseCloverAnimaion",
        })] public UseCloverAnimaion[] m_UseCloverAnimaion;
        [TransformPath(new string[] {
            "BottomBar/Button/Start",
        })] public Button m_Button_BottomBar_Button_Start;
        [TransformPath(new string[] {
            "BottomBar/Button/ViewUserLadderInformation",
        })] public Button m_Button_BottomBar_Button_ViewUserLadderInformation;
        [TransformPath(new string[] {
            ".",
        })] public LadderGameModeResourceHolder m_ResourceHolder_ModeImage;
        [TransformPath(new string[] {
            "Parent_PopupUserLadderInformation",
        })] public Transform m_Transform_Parent_PopupUserLadderInformation;
        [TransformPath(new string[] {
            "Parent_PopupUserLadderInformation",
        })] public GameObject m_GameObject_Parent_PopupUserLadderInformation;
        public PresenterLadderMatchSetting_Item_Map m_Item_Map;

        private Vector2 m_GameType_Position;
        private LobbyScene m_LobbyScene;
        private bool m_IsTutorial_GetAvailableModes = false;
        public bool IsTutorial_GetAvailableModes() { return m_IsTutorial_GetAvailableModes; }
        private bool m_IsTutorial_FinishLoad = false;
        public bool IsTutorial_FinishLoad() { return m_IsTutorial_FinishLoad; }
        public UnityAction m_OnTutorial_FinishLoad;
        #endregion

        #region Unity Method
        private void Awake()
        {
            Init_Main();
            Init_BottomBar();
        }
        #endregion

        private Sprite _DefaultPhoto;
        private Sprite m_DefaultPhoto
        {
            get { return _DefaultPhoto ?? (_DefaultPhoto = Util.m_Instance.Get_Sprite("Icon/user_prpfile_no")); }
        }

        private bool m_IsOnDestroy = false;

        #region Layout
        public override IEnumerator OnLayoutBeforeDeploy()
        {
            m_IsTutorial_FinishLoad = false;
            m_IsTutorial_GetAvailableModes = false;
            m_IsOnDestroy = false;
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
            yield return MainThreadDispatcher.StartCoroutine(Set_PVPMatchSettingInformation());
            int _Select = -1;
            Global.g_PresenterLadderMatchSetting_GameTypeIndex = _Select;
            Reflash_ModeSelect(_Select);
        }
        private IEnumerator Set_PVPMatchSettingInformation()
        {
            if (Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value != null)
            {
                m_IsTutorial_GetAvailableModes = true;
                yield break;
            }
            yield return MonoSingleton<NetworkManager>.Instance.CreateObservable<CSMatchAvailableModes, SCMatchAvailableModes>(new CSMatchAvailableModes(), MonoSingleton<NetworkManager>.Instance.MatchAvailableModes, true).StartAsCoroutine(_ =>
            {
                m_IsTutorial_GetAvailableModes = true;
            }, ex =>
            {
                Debug.LogError(ex);
                Debug.LogException(ex);
            });
        }

        private void Set_Header()
        {
            m_LobbyScene.headerPresenter.UpdateLayout(
                HeaderPresenter.HeaderPartsType.BACK_BUTTON,
                HeaderPresenter.HeaderPartsType.SPACING1,
                HeaderPresenter.HeaderPartsType.TITLE,
                HeaderPresenter.HeaderPartsType.CLOVER,
                HeaderPresenter.HeaderPartsType.LUCCI,
                HeaderPresenter.HeaderPartsType.CASH,
                HeaderPresenter.HeaderPartsType.FRIENDSHIP,
                HeaderPresenter.HeaderPartsType.OPTIONS);
            m_LobbyScene.headerPresenter.titleLabel.text = m_I18N.Get("TITLE");
            m_LobbyScene.headerPresenter.AddBackButtonCoroutineEventListener(
                m_LobbyScene,
                Singleton<SceneTransitionManager>.Instance.TransitUIWithStarLoader<PresenterLadderMatchSetting, LobbyPresenter>(this, UIManager.UILayer.GROUND, m_LobbyScene)
                ).DisposeLayoutWith(this);
            m_LobbyScene.headerPresenter.SetSpace1Width(30);
            m_LobbyScene.headerPresenter.SetTitleWidth(350);
            m_LobbyScene.footerPresenter.gameObject.SetActive(false);
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant = false)
        {
            yield return MainThreadDispatcher.StartCoroutine(Get_LobbyScene());
            Set_Header();

            Singleton<ModelManager>.Instance.PVPGameState.Where(state => state == PVPGameState.WAITING_ROOM).First().Subscribe(_ =>
            {
                MainThreadDispatcher.StartCoroutine(Scenes.TransitUI<PresenterLadderMatchSetting, PresenterLadderMatchWaitRoom>(this, UIManager.UILayer.GROUND, m_LobbyScene));
            }).DisposeLayoutWith(this);
            CompositeDisposable openingModal = null;
            Singleton<ModelManager>.Instance.PVPGameState.Where(state => state == PVPGameState.MATCHING_QUIT).Subscribe(_ =>
            {
                if (openingModal != null)
                {
                    openingModal.CancelDisposeLayoutWith(this);
                    openingModal.Dispose();
                }
                openingModal = null;
                ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.SETTING_ROOM);

                MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.GROUND);
                m_Button_BottomBar_Button_Start.interactable = true;
                m_LobbyScene.headerPresenter.backButton.interactable = true;
                m_LobbyScene.headerPresenter.cloverShopButton.interactable = true;
                m_LobbyScene.headerPresenter.cashShopButton.interactable = true;
                m_LobbyScene.headerPresenter.expandEventButton.interactable = true;
                m_LobbyScene.headerPresenter.expandGroupButton.interactable = true;
                m_LobbyScene.headerPresenter.expandOptionsButton.interactable = true;
                m_LobbyScene.headerPresenter.friendshipShopButton.interactable = true;
                m_LobbyScene.headerPresenter.lucciShopButton.interactable = true;
                m_LobbyScene.headerPresenter.mailboxButton.interactable = true;
                m_LobbyScene.headerPresenter.optionsButton.interactable = true;
            }).DisposeLayoutWith(this);
            Singleton<ModelManager>.Instance.PVPGameState.Where(state => state == PVPGameState.MATCHING_JOIN).Subscribe(_ =>
            {
                if (openingModal != null)
                {
                    openingModal.CancelDisposeLayoutWith(this);
                    openingModal.Dispose();
                }
                openingModal = new CompositeDisposable();
                openingModal.DisposeLayoutWith(this);
                openingModal.Add(MonoSingleton<UIManager>.Instance.GetAsync<PresenterPopupMatching>(UIManager.UILayer.MODAL_WINDOW, this).Subscribe(popup_matching =>
                {
                    openingModal.Add(Disposable.Create(() =>
                    {
                        popup_matching.Close();
                    }));
                    MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.GROUND);
                    m_Button_BottomBar_Button_Start.interactable = true;
                    m_LobbyScene.headerPresenter.backButton.interactable = true;
                    m_LobbyScene.headerPresenter.cloverShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.cashShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandEventButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandGroupButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandOptionsButton.interactable = true;
                    m_LobbyScene.headerPresenter.friendshipShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.lucciShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.mailboxButton.interactable = true;
                    m_LobbyScene.headerPresenter.optionsButton.interactable = true;
                }));
            }).DisposeLayoutWith(this);

            for (int i = 0; i < m_Text_Main_Button_LadderShop.Length; i++) m_Text_Main_Button_LadderShop[i].text = m_I18N.Get("LADDER_SHOP");
            m_Text_BottomBar_Fixed_Point.text = m_I18N.Get("POINT");
            m_Text_BottomBar_Fixed_Wins.text = m_I18N.Get("WINS");
            m_Text_BottomBar_Fixed_KeepTime.text = m_I18N.Get("KEEPTIME");
            for (int i = 0; i < m_Text_BottomBar_Button_Start.Length; i++) m_Text_BottomBar_Button_Start[i].text = m_I18N.Get("GAMESTART");
            for (int i = 0; i < m_Text_BottomBar_Button_ViewUserLadderInformation.Length; i++) m_Text_BottomBar_Button_ViewUserLadderInformation[i].text = m_I18N.Get("VIEW_USER_LADDER_INFORMATION");
            if (MonoSingleton<MsdkManager>.Instance.IsLogin)
            {
                MonoSingleton<WWWImageManager>.Instance.Get(MonoSingleton<MsdkManager>.Instance.CurrentMyInfo.Value.pictureLarge, (sprite) =>
                {
                    m_Image_BottomBar_Changing_UserPhoto.sprite = sprite ?? m_DefaultPhoto;
                }, ex =>
                {
                    Debug.LogError(ex);
                    Debug.LogException(ex);
                }).DisposeLayoutWith(this);
            }
            else
            {
                m_Image_BottomBar_Changing_UserPhoto.sprite = m_DefaultPhoto;
            }
            m_Text_BottomBar_Changing_UserLevel.text = string.Format("Lv {0}", Singleton<ModelManager>.Instance.UserStatusRecord.level);
            int _Point = Singleton<ModelManager>.Instance.UserStatusRecord.ladder_score.Value;
            LadderGradeMaster _Master = LadderGradeMasterController.LookupByLadderScore(Singleton<ModelManager>.Instance.LadderGradesMaster, _Point);
            m_UILadderRankIcon_BottomBar_Changing_RankIcon.SetLadderGrade(_Master.id);
            m_Text_BottomBar_Changing_Point.text = _Point.ToString();
            m_Text_BottomBar_Changing_RankText.text = _Master.ladder_grade;
            MonoPresenter.Models.CurrentLadderLeague.Subscribe(ladder_id => { m_UILadderRankIcon_BottomBar_Changing_RankIcon.SetLadderGrade(ladder_id); }).DisposeLayoutWith(this);

            m_Custom_Scrollrect_Main_Changing_MapList.Set_Controller(this, false);
            m_Custom_Scrollrect_Main_Changing_MapList.ReloadData();
            m_Custom_Scrollrect_Main_Changing_MapList.JumpToDataIndex(0);
            m_Custom_Scrollrect_Main_Changing_MapList.Set_OnScrolling((position) =>
            {
                Vector2 _Position = m_GameObject_Main_Changing_ModeSelect.transform.position;
                switch (m_Custom_Scrollrect_Main_Changing_MapList.m_ScrollDirection)
                {
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Vertical: _Position.y = m_GameType_Position.y - ((1 - m_Custom_Scrollrect_Main_Changing_MapList.verticalNormalizedPosition) * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Horizontal: _Position.x = m_GameType_Position.x - (m_Custom_Scrollrect_Main_Changing_MapList.horizontalNormalizedPosition * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                }
                m_GameObject_Main_Changing_ModeSelect.transform.position = _Position;

                float _ScorllPosition = Mathf.Round(position.x * 10) / 10;
                if (_ScorllPosition <= 0)
                {
                    m_GameObject_Main_Changing_ArrowLeft.SetActive(false);
                }
                else if (_ScorllPosition >= 1)
                {
                    m_GameObject_Main_Changing_ArrowRight.SetActive(false);
                }
                else
                {
                    m_GameObject_Main_Changing_ArrowLeft.SetActive(true);
                    m_GameObject_Main_Changing_ArrowRight.SetActive(true);
                }
            });

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            m_IsTutorial_FinishLoad = true;
            if (m_OnTutorial_FinishLoad != null) m_OnTutorial_FinishLoad();

            yield return MainThreadDispatcher.StartCoroutine(DefaultSelect());
        }
        private IEnumerator Get_LobbyScene()
        {
            while (true)
            {
                m_LobbyScene = Singleton<SceneManager>.Instance.CurrentScene as LobbyScene;
                if (m_LobbyScene == null) yield return null;
                else break;
            }
        }

        private IEnumerator DefaultSelect()
        {
            yield return null;
            m_Custom_Scrollrect_Main_Changing_MapList.Get_Item(Global.g_PresenterLadderMatchSetting_GameTypeIndex, item =>
            {
                if (item == null) return;
                m_GameObject_Main_Changing_ModeSelect.SetActive(true);
                m_GameObject_Main_Changing_ModeSelect.transform.position = item.m_Transform.position;

                m_GameType_Position = m_GameObject_Main_Changing_ModeSelect.transform.position;
                switch (m_Custom_Scrollrect_Main_Changing_MapList.m_ScrollDirection)
                {
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Vertical: m_GameType_Position.y = m_GameObject_Main_Changing_ModeSelect.transform.position.y - ((1 - m_Custom_Scrollrect_Main_Changing_MapList.verticalNormalizedPosition) * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Horizontal: m_GameType_Position.x = m_GameObject_Main_Changing_ModeSelect.transform.position.x + (m_Custom_Scrollrect_Main_Changing_MapList.horizontalNormalizedPosition * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                }
                Reflash_ModeSelect(Global.g_PresenterLadderMatchSetting_GameTypeIndex);
            });

            Singleton<ModelManager>.Instance.UserStatusRecord.ladder_winnig_streaks.DistinctUntilChanged().Subscribe(count =>
            {
                m_Text_BottomBar_Changing_Wins.text = count.ToString();
            }).DisposeLayoutWith(this);
            StartCoroutine(Process_KeepTime(((uint)Models.UserStatusRecord.winning_streak_expire_ts.Value).FromUtcTimestamp()));
        }

        private IEnumerator Process_KeepTime(DateTime expireTime)
        {
            TimeSpan _remainTime;
            do
            {
                _remainTime = expireTime - ServerTime.UtcNow;
                m_Text_BottomBar_Changing_KeepTime.text = string.Format("{0:D2} : {1:D2}", _remainTime.Minutes, _remainTime.Seconds);
                yield return null;
            }
            while (Models.UserStatusRecord.ladder_winnig_streaks.Value != 0 && (_remainTime.Minutes > 0 || _remainTime.Seconds > 0));
            m_Text_BottomBar_Changing_KeepTime.text = "-- : --"; Models.UserStatusRecord.ladder_winnig_streaks.Value = 0;
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
            if (m_IsOnDestroy) yield break;

            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.GROUND);
            m_Button_BottomBar_Button_Start.interactable = true;
            m_LobbyScene.headerPresenter.backButton.interactable = true;
            m_LobbyScene.headerPresenter.cloverShopButton.interactable = true;
            m_LobbyScene.headerPresenter.cashShopButton.interactable = true;
            m_LobbyScene.headerPresenter.expandEventButton.interactable = true;
            m_LobbyScene.headerPresenter.expandGroupButton.interactable = true;
            m_LobbyScene.headerPresenter.expandOptionsButton.interactable = true;
            m_LobbyScene.headerPresenter.friendshipShopButton.interactable = true;
            m_LobbyScene.headerPresenter.lucciShopButton.interactable = true;
            m_LobbyScene.headerPresenter.mailboxButton.interactable = true;
            m_LobbyScene.headerPresenter.optionsButton.interactable = true;

            m_GameObject_Main_Changing_ModeSelect.SetActive(false);
            m_GameObject_Parent_PopupUserLadderInformation.SetActive(false);
            m_Custom_Scrollrect_Main_Changing_MapList.Recycle_ItemAll();
            StopAllCoroutines();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            m_IsOnDestroy = true;
            OnLayoutBeforeClose(false, false);
        }
        #endregion

        #region Main
        private void Init_Main()
        {
            m_Button_Main_Button_Help.onClick.AddListener(delegate
            {
                SoundManager.Instance.PlaySound("ef_001");
            });
            m_Button_Main_Button_LadderShop.onClick.AddListener(delegate
            {
                SoundManager.Instance.PlaySound("ef_001");
            });
        }
        #endregion

        #region BottomBar
        private void Init_BottomBar()
        {
            m_Button_BottomBar_Button_Start.onClick.AddListener(delegate
            {
                SoundManager.Instance.PlaySound("ef_001");
                // PVP 매칭 신청
                MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.GROUND);
                m_LobbyScene.headerPresenter.backButton.interactable = false;
                m_Button_BottomBar_Button_Start.interactable = false;
                m_LobbyScene.headerPresenter.backButton.interactable = false;
                m_LobbyScene.headerPresenter.cloverShopButton.interactable = false;
                m_LobbyScene.headerPresenter.cashShopButton.interactable = false;
                m_LobbyScene.headerPresenter.expandEventButton.interactable = false;
                m_LobbyScene.headerPresenter.expandGroupButton.interactable = false;
                m_LobbyScene.headerPresenter.expandOptionsButton.interactable = false;
                m_LobbyScene.headerPresenter.friendshipShopButton.interactable = false;
                m_LobbyScene.headerPresenter.lucciShopButton.interactable = false;
                m_LobbyScene.headerPresenter.mailboxButton.interactable = false;
                m_LobbyScene.headerPresenter.optionsButton.interactable = false;

                MonoSingleton<NetworkManager>.Instance.PVPJoinMatch(new CSJoinMatch()
                {
                    mode = Util.m_Instance.Get_PresenterLadderMatchSetting_MatchMode(),
                    stage_id = Util.m_Instance.Get_PresenterLadderMatchSetting_StageID(),
                    type = Util.m_Instance.Get_PresenterLadderMatchSetting_MatchType(),
                    modeSpecified = true,
                    stage_idSpecified = true
                }, _ =>
                {
#if UNITY_EDITOR
                    Debug.Log("Fun.PVPJoinMatch");
#endif
                }, ex =>
                {
#if UNITY_EDITOR
                    Debug.LogError(ex);
                    Debug.LogException(ex);
#endif
                    if (ex is Fun.FunapiNetworkException)
                    {
                        ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.MATCHING_QUIT);
                    }
                    MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.GROUND);
                    m_Button_BottomBar_Button_Start.interactable = true;
                    m_LobbyScene.headerPresenter.backButton.interactable = true;
                    m_LobbyScene.headerPresenter.cloverShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.cashShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandEventButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandGroupButton.interactable = true;
                    m_LobbyScene.headerPresenter.expandOptionsButton.interactable = true;
                    m_LobbyScene.headerPresenter.friendshipShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.lucciShopButton.interactable = true;
                    m_LobbyScene.headerPresenter.mailboxButton.interactable = true;
                    m_LobbyScene.headerPresenter.optionsButton.interactable = true;
                }, true).DisposeLayoutWith(this);
            });

            PresenterPopupUserLadderInformation tmpPresenterPopupUserLadderInformation = null;
            m_Button_BottomBar_Button_ViewUserLadderInformation.onClick.AddListener(delegate
            {
                if (tmpPresenterPopupUserLadderInformation == null)
                {
                    SoundManager.Instance.PlaySound("ef_001");
                    m_GameObject_Parent_PopupUserLadderInformation.SetActive(true);
                    MonoSingleton<UIManager>.Instance.GetAsync<PresenterPopupUserLadderInformation>(UIManager.UILayer.GROUND, null).Subscribe(popup_userladderinformation =>
                    {
                        tmpPresenterPopupUserLadderInformation = popup_userladderinformation;
                        popup_userladderinformation.transform.SetParent(m_Transform_Parent_PopupUserLadderInformation);
                    });
                }
                else
                {
                    if (m_GameObject_Parent_PopupUserLadderInformation.activeSelf) SoundManager.Instance.PlaySound("ef_002");
                    else SoundManager.Instance.PlaySound("ef_001");
                    m_GameObject_Parent_PopupUserLadderInformation.SetActive(!m_GameObject_Parent_PopupUserLadderInformation.activeSelf);
                }
            });
        }
        #endregion

        #region Scrollrect
        public int Custom_Scrollrect_GetItemCount(Custom_Scrollrect scroller)
        {
            if (Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value == null)
                return 0;
            else
                return (Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes.Count + 1);
        }

        public float Custom_Scrollrect_GetItemSize(Custom_Scrollrect scroller, int dataIndex)
        {
            return m_Item_Map.m_RectTransform.sizeDelta.x;
        }

        public Custom_Scrollrect_Item GetItem(Custom_Scrollrect scroller, int dataIndex, int cellIndex)
        {
            PresenterLadderMatchSetting_Item_Map _MapObject = scroller.Add_Item(m_Item_Map) as PresenterLadderMatchSetting_Item_Map;
            SCMatchAvailableModes _PVPMatchAvailableModes = Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value;
            if (dataIndex > 0) _MapObject.Set_Data(m_GameObject_Main_Changing_ModeSelect, m_ResourceHolder_ModeImage, m_I18N, _PVPMatchAvailableModes.match_modes[dataIndex - 1]);
            else _MapObject.Set_Data(m_GameObject_Main_Changing_ModeSelect, m_ResourceHolder_ModeImage, m_I18N, null);


            _MapObject.Set_OnClick(delegate
            {
                SoundManager.Instance.PlaySound("ef_001");
                m_GameType_Position = m_GameObject_Main_Changing_ModeSelect.transform.position;
                switch (m_Custom_Scrollrect_Main_Changing_MapList.m_ScrollDirection)
                {
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Vertical: m_GameType_Position.y = m_GameObject_Main_Changing_ModeSelect.transform.position.y - ((1 - m_Custom_Scrollrect_Main_Changing_MapList.verticalNormalizedPosition) * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                    case GalvaTor.Custom_Scrollrect.ScrollDirection.Horizontal: m_GameType_Position.x = m_GameObject_Main_Changing_ModeSelect.transform.position.x + (m_Custom_Scrollrect_Main_Changing_MapList.horizontalNormalizedPosition * m_Custom_Scrollrect_Main_Changing_MapList.Get_ScrollSize()); break;
                }

                int _Select = dataIndex;
                Global.g_PresenterLadderMatchSetting_GameTypeIndex = _Select;
                Reflash_ModeSelect(_Select);
            });
            return _MapObject;
        }
        #endregion

        #region Main/Changing/ModeSelect

        private void Reflash_ModeSelect(int select_index)
        {
            Map_Mode _Mode = Util.m_Instance.Get_PresenterLadderMatchSetting_Mode();
            m_Button_BottomBar_Button_Start.interactable = true;
            if (select_index == -1)
            {
                m_Text_Main_Changing_ModeTitle.text = m_I18N.Get("TYPE");
                m_Text_Main_Changing_ModeTitle2.text = m_I18N.Get("SELECT");
                {
                    TMPro.VertexGradient _VertexGradient = m_Text_Main_Changing_ModeTitle.colorGradient;
                    _VertexGradient.bottomLeft = Util.m_Instance.HexColor2RGBA("#F8BB13FF");
                    _VertexGradient.bottomRight = Util.m_Instance.HexColor2RGBA("#F8BB13FF");
                    m_Text_Main_Changing_ModeTitle.colorGradient = _VertexGradient;
                }
                m_Text_Main_Changing_ModeCount.text = m_I18N.Get("COUNT_NONE");
                m_Text_Main_Changing_ModeExplain.text = m_I18N.Get("EXPLAIN_NONEMODE");
                m_Image_Main_Changing_Mode.sprite = m_ResourceHolder_ModeImage.Get("Illustrate_None");
                for (int ii = 0; ii < 2; ii++) m_UseCloverAnimaion[ii].SetUseClover(8, null);
                m_Button_BottomBar_Button_Start.interactable = false;
            }
            else if (select_index == 0)
            {
                m_Text_Main_Changing_ModeTitle.text = m_I18N.Get("QUICK");
                m_Text_Main_Changing_ModeTitle2.text = m_I18N.Get("MATCHING");
                {
                    TMPro.VertexGradient _VertexGradient = m_Text_Main_Changing_ModeTitle.colorGradient;
                    _VertexGradient.bottomLeft = Util.m_Instance.HexColor2RGBA("#FF6EDDFF");
                    _VertexGradient.bottomRight = Util.m_Instance.HexColor2RGBA("#FF6EDDFF");
                    m_Text_Main_Changing_ModeTitle.colorGradient = _VertexGradient;
                }
                m_Text_Main_Changing_ModeCount.text = m_I18N.Get("COUNT_QUICK_MATCHING");
                m_Text_Main_Changing_ModeExplain.text = m_I18N.Get("EXPLAIN_QUICK_MATCHING");
                m_Image_Main_Changing_Mode.sprite = m_ResourceHolder_ModeImage.Get("Illustrate_QuickMatich");
                for (int ii = 0; ii < 2; ii++) m_UseCloverAnimaion[ii].SetUseClover(8, null);
            }
            else
            {
                SCMatchAvailableModes.AvailableMode _Mode2 = Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes[select_index - 1];
                if (!_Mode2.is_ffa)
                {
                    if (_Mode2.count == 4) m_Text_Main_Changing_ModeCount.text = m_I18N.Get("2 vs 2");
                    else m_Text_Main_Changing_ModeCount.text = "Nonexistent Mode";
                }
                else
                {
                    switch (_Mode2.count)
                    {
                        case 2: m_Text_Main_Changing_ModeCount.text = m_I18N.Get("1 vs 1"); break;
                        case 3: m_Text_Main_Changing_ModeCount.text = m_I18N.Get("1 vs 1 vs 1"); break;
                        case 4: m_Text_Main_Changing_ModeCount.text = m_I18N.Get("1 vs 1 vs 1 vs 1"); break;
                    }
                }
                int _MasterModeIndex = (int)_Mode;
                m_Text_Main_Changing_ModeTitle.text = m_I18N.Get(string.Format("LADDER_MODE_{0}", _MasterModeIndex));
                if (_Mode == Map_Mode.User_Revival) m_Text_Main_Changing_ModeTitle2.text = m_I18N.Get("DUEL_2");
                else m_Text_Main_Changing_ModeTitle2.text = m_I18N.Get("DUEL_1");
                {
                    string _Color = string.Empty;
                    switch (_Mode)
                    {
                        case Map_Mode.User: _Color = "FF3C3CFF"; break;
                        case Map_Mode.User_Betting: _Color = "FF3C3CFF"; break;
                        case Map_Mode.User_Clover: _Color = "2CB800FF"; break;
                        case Map_Mode.User_Revival: _Color = "0095FFFF"; break;
                    }
                    TMPro.VertexGradient _VertexGradient = m_Text_Main_Changing_ModeTitle.colorGradient;
                    _VertexGradient.bottomLeft = Util.m_Instance.HexColor2RGBA(_Color);
                    _VertexGradient.bottomRight = Util.m_Instance.HexColor2RGBA(_Color);
                    m_Text_Main_Changing_ModeTitle.colorGradient = _VertexGradient;
                }
                string _MasterIllustraeType = string.Format("{0}_{1}_{2}", _MasterModeIndex, _Mode2.is_ffa.ToString().ToUpper(), _Mode2.count);
                m_Text_Main_Changing_ModeExplain.text = m_I18N.Get(string.Format("EXPLAIN_LADDER_MODE_{0}", _MasterIllustraeType));
                m_Image_Main_Changing_Mode.sprite = m_ResourceHolder_ModeImage.Get(string.Format("Illustrate_{0}", _MasterIllustraeType));
                for (int ii = 0; ii < 2; ii++) m_UseCloverAnimaion[ii].SetUseClover(8, null);
            }
        }
        #endregion
    }
}
