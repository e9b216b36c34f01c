/*
 * Runs the in-game UI as a scene singleton. Init sets up input, the controller and the information
 * panel, and Update drives input every frame. Other methods instantiate prefabs and reparent them
 * under the RectTransform slots (live UI, talk dialog parent, popup layer), and coroutines wait on
 * talk dialogs and popups. It also steps a banner loading bar and keeps pools for quest particles,
 * lucci particles and exp widgets; each pooled object gets a delegate that returns it to its pool,
 * and when a pool yields null a new instance is built. LoadingPanelVisible(true) must come before
 * the loading-bar methods, and each Load*Particle before its Make method.
 */
using PririRix;
using GalvaTor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;
using Galnetix;

public class GameUIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor, so Instance points at the most recently constructed
    /// GameUIManager; OnDestroy clears it only if it still points at the object being destroyed.
    /// </summary>
    private static GameUIManager m_instance;
    private Transform _transform;
    private RectTransform _rectTransform;

    public RectTransform m_liveGameUI;
    public RectTransform m_talkDialogParent;
    public RectTransform m_popupUI;
    public Transform m_smoothMoveCamera;

    /// <summary>
    /// Each name doubles as a prefab file name in GetPopup, e.g. PauseDialog loads
    /// MPrefab/UI/Popup/PauseDialog.
    /// </summary>
    public enum InGamePopupName
    {
        QuitDialog = 0,
        FailDialog,
        PauseDialog,
    }

    /// <summary>
    /// Becomes true only as the last step of Init.
    /// </summary>
    [HideInInspector]
    public bool m_isInit = false;

    public Popup m_Popup;

    [HideInInspector]
    public Controller m_Controller;

    [HideInInspector]
    private Information _Information;
    
    private ModalPopupDialog m_currentPopup;
    public Queue<ModalPopupDialog> m_popups = new Queue<ModalPopupDialog>();

    private TalkDialog m_talkDialog;
    /// <summary>
    /// ShowTalk resets this and the TalkDialog finish callback sets it; the ShowTalk coroutine
    /// polls it each frame.
    /// </summary>
    private bool m_isFinishTalk = false;

    private BannerLoaderPresenter _bannerLoader;

    private MPool<QuestParticle> m_questParticlePool;
    private MPool<LucciParticle> m_lucciParticlePool;

    public GameUIManager()
    {
        m_instance = this;
    }

    public static GameUIManager Instance {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Clears the singleton, if it still refers to this object, before destroying input, so later
    /// Instance reads see null rather than a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
		if (m_instance == this)
			m_instance = null;
        ManagerInput.m_Instance.Destroy();
	}

    /// <summary>
    /// On pause, pending input is cancelled through ManagerInput; nothing is done on resume.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus && ManagerInput.m_Instance != null)
        {
            ManagerInput.m_Instance.ForceCancleEvnet();
        }
    }

    public Transform m_transform {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    public RectTransform m_rectTransform {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    /// <summary>
    /// Instantiates the Information Main prefab on first read and caches the component, so
    /// Init_Information and GetQuestPosition share one instance.
    /// </summary>
    public Information m_Information {
        get
        {
            if (_Information == null)
            {
                _Information = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Main")).
                    GetComponent<Information>();
            }
            return _Information;
        }
    }

    /// <summary>
    /// Input is initialised first, then the controller (parented under this object) and the
    /// information panel (parented under m_liveGameUI); ApplicationQuitReactor is added only when
    /// isControlBuild is set.
    /// </summary>
    public void Init()
    {
        ManagerInput.m_Instance.Init();
        Init_Controller();
        Init_Information();
        if (MGameManager.Instance.isControlBuild)
        {
            gameObject.AddComponent<ApplicationQuitReactor>();
        }
        m_isInit = true;
    }

    private void Init_Controller()
    {
        m_Controller = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Main")).GetComponent<Controller>();
        m_Controller.Init(m_transform);
        m_Controller.m_GameObject.name = "Controller";
    }

    private void Init_Information()
    {
        m_Information.Init(m_liveGameUI.transform);
        m_Information.m_GameObject.name = "Information";
    }

    private void Update()
    {
        // Input is processed once per frame here, whether or not Init has run.
        ManagerInput.m_Instance.Process();
    }

    public Vector3 GetQuestPosition()
    {
        return m_Information.m_Quest.m_Transform.position;
    }

    public void AttachLiveGameUI(RectTransform rectTransform)
    {
        rectTransform.SetParent(m_liveGameUI);
        rectTransform.localPosition = Vector3.zero;
    }

    public void OnResumeGame()
    {
        MGameManager.Instance.GameResume();
    }

    private TalkDialog LoadTalkDialog()
    {
        RectTransform rt = Instantiate(
            ObjectManager.Instance.GetResource(string.Format("MPrefab/UI/TalkDialog/TalkDialog")), Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();

        rt.gameObject.SetActive(true);
        rt.SetParent(m_talkDialogParent);
        rt.localPosition = Vector3.zero;

        return rt.GetComponent<TalkDialog>();
    }

    private void OnFinishTalk()
    {
        m_isFinishTalk = true;
    }

    /// <summary>
    /// Coroutine: loads a list of TalkStruct from Data/Table/Talk/ plus fileName, hands it to the
    /// dialog, and yields until the dialog reports the end.
    /// </summary>
    public IEnumerator ShowTalk(string fileName)
    {
        m_isFinishTalk = false;

        DataManager tmpDataManager = new DataManager();

        List<TalkStruct> talk = tmpDataManager.LoadJson<List<TalkStruct>>(string.Format("{0}{1}", "Data/Table/Talk/", fileName));

        // A missing or empty table ends the coroutine at once, so a caller yielding on it
        // continues without any dialog shown.
        if (talk == null || talk.Count == 0)
        {
            yield break;
        }

        // One TalkDialog is created on first use and reused for every later talk.
        if (m_talkDialog == null)
        {
            m_talkDialog = LoadTalkDialog();
        }

        m_talkDialog.Init(talk, OnFinishTalk);

        while (!m_isFinishTalk)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Does not open the popup; it only yields one frame at a time while Is_Being stays true.
    /// </summary>
    public IEnumerator ShowAndWaitPopup(Base_Popup popup)
    {
        while (popup.Is_Being())
        {
            yield return null;
        }
    }

    /// <summary>
    /// Controller, auto-move tag and live UI are switched together.
    /// </summary>
    public void SetVisible(bool value)
    {
        SetVisibleController(value);
        SetVisibleAutoTage(value);

        m_liveGameUI.gameObject.SetActive(value);
    }

    public void LoadingPanelSetValue(float value)
    {
        _bannerLoader.Report(value);
    }

    /// <summary>
    /// Adds 0.01 per call, clamped to 1, and returns false once 1 is reached. Example: 0.995
    /// becomes 1.005, clamped to 1.0, reported, then false. Needs _bannerLoader from
    /// LoadingPanelVisible(true).
    /// </summary>
    public bool LoadingPanelAddStep()
    {
        float f = _bannerLoader.GetValue() + 0.01f;
        if (f > 1.0f)
        {
            f = 1.0f;
        }
        _bannerLoader.Report(f);
        if (f == 1.0f)
        {
            return false;
        }

        return true;
	}

    /// <summary>
    /// One step per frame, so going from 0 to full takes about a hundred frames.
    /// </summary>
    private IEnumerator AutoProgress()
    {
        while (LoadingPanelAddStep())
        {
            yield return null;
        }
    }

    public void StartAutoProgress()
    {
        StartCoroutine(AutoProgress());
    }

    /// <summary>
    /// true fetches a floating BannerLoaderPresenter on the modal layer and keeps it; false starts
    /// its async removal as a coroutine and leaves the field pointing at it.
    /// </summary>
    public void LoadingPanelVisible(bool value)
    {
        if (value)
        {
            _bannerLoader = UIManager.Instance.GetFloatingPresenter<BannerLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW);
        }
        else
        {
            UIManager.Instance.RemoveAsync(_bannerLoader, true, true).StartAsCoroutine();
        }
    }

    /// <summary>
    /// Each popup prefab is instantiated once per name and cached in m_popupDictionary; later calls
    /// return the same RectTransform.
    /// </summary>
    public RectTransform GetPopup(InGamePopupName popupName)
    {
        if (!m_popupDictionary.ContainsKey(popupName))
        {
            m_popupDictionary.Add(popupName, 
                                  Instantiate(ObjectManager.Instance.GetResource(string.Format("MPrefab/UI/Popup/{0}", popupName)), 
                                              Vector3.zero, 
                                              Quaternion.identity).GetComponent<RectTransform>());
        }

        return m_popupDictionary[popupName];
    }

    public Dictionary<InGamePopupName, RectTransform> m_popupDictionary = new Dictionary<InGamePopupName, RectTransform>();


    public void ShowPopup(InGamePopupName popupName)
    {
        RectTransform rectTransform = GetPopup(popupName);

        rectTransform.gameObject.SetActive(true);
        rectTransform.gameObject.name = popupName.ToString();

        // Moving the popup layer to the last sibling draws it over its siblings in the UI before
        // the popup is parented into it.
        m_popupUI.SetAsLastSibling();
        rectTransform.SetParent(m_popupUI);
        rectTransform.localPosition = Vector3.zero;
    }


    /// <summary>
    /// Replaces the pool and fills it with questCount new particles, each carrying a delegate that
    /// returns it to this pool.
    /// </summary>
    public void LoadQuestParticle(int questCount)
    {
        m_questParticlePool = new MPool<QuestParticle>(questCount);

        for (int i = 0; i < questCount; i++)
        {
            RecycleQuestParticle(MakeQuestParticle());
        }
    }

    private QuestParticle MakeQuestParticle()
    {
        Transform questParticleTransform = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/QuestParticle"), Vector3.zero, Quaternion.identity).transform;

        questParticleTransform.SetParent(MGameManager.Instance.m_UICamera.transform);
        // Parented to the UI camera at local z 10, in front of the camera along its view axis.
        questParticleTransform.localPosition = new Vector3(0,0,10);

        QuestParticle questParticle = questParticleTransform.GetComponent<QuestParticle>();
        questParticle.SetRecycleDelegate(RecycleQuestParticle);

        return questParticle;
    }

    public void RecycleQuestParticle(QuestParticle questParticle)
    {
        m_questParticlePool.Add(questParticle);
    }

    /// <summary>
    /// Uses a pooled particle, or builds a new one when the pool yields null, then picks the
    /// movement by whether the quest is on its last count.
    /// </summary>
    public void MakeQuestParticle(MSpace space)
    {
        QuestParticle questParticle = m_questParticlePool.Get();
        if (questParticle == null)
        {
            questParticle = MakeQuestParticle();
        }

        if (ManagerGame.m_Instance.Is_Quest_LastCount())
        {
            questParticle.MoveFromNot(space);
        }
        else
        {
            questParticle.MoveFrom(space);
        }
    }

    /// <summary>
    /// Same scheme as the quest particles: replaces the pool and prefills it with count instances.
    /// </summary>
    public void LoadLucciParticle(int count)
    {
        m_lucciParticlePool = new MPool<LucciParticle>(count);

        for (int i = 0; i < count; i++)
        {
            RecycleLucciParticle(MakeLucciParticle());
        }
    }

    private LucciParticle MakeLucciParticle()
    {
        Transform lucciParticleTransform = Instantiate(ObjectManager.Instance.GetResource("MPrefab/Effect/LucciParticle"), Vector3.zero, Quaternion.identity).transform;

        lucciParticleTransform.SetParent(MGameManager.Instance.m_UICamera.transform);
        lucciParticleTransform.localPosition = new Vector3(0, 0, 10);

        LucciParticle lucciParticle = lucciParticleTransform.GetComponent<LucciParticle>();
        lucciParticle.SetRecycleDelegate(RecycleLucciParticle);

        return lucciParticle;
    }

    public void RecycleLucciParticle(LucciParticle lucciParticle)
    {
        m_lucciParticlePool.Add(lucciParticle);
    }

    public void MakeLucciParticle(MSpace space)
    {
        LucciParticle lucciParticle = m_lucciParticlePool.Get();
        if (lucciParticle == null)
        {
            lucciParticle = MakeLucciParticle();
        }

        lucciParticle.MoveFrom(space);
    }

	public GameObject m_AutoMoveTag;

    private Animator _autoMoveTagAnimator;
    /// <summary>
    /// Animator looked up on first use and cached.
    /// </summary>
    private Animator m_autoMoveTagAnimator
    {
        get
        {
            if (_autoMoveTagAnimator == null)
            {
                _autoMoveTagAnimator = m_AutoMoveTag.GetComponent<Animator>();
            }
            return _autoMoveTagAnimator;
        }
    }

    /// <summary>
    /// Showing activates an inactive tag, or plays AutoModeIn if it is already active. Hiding plays
    /// AutoModeOut only when active and never deactivates the object.
    /// </summary>
    public void SetVisibleAutoTage(bool value)
    {
        if (value)
        {
			if( !m_AutoMoveTag.activeSelf )
				m_AutoMoveTag.SetActive(value);
			else
				m_autoMoveTagAnimator.Play("AutoModeIn");
        }
        else
        {
			if (m_AutoMoveTag.activeSelf)
            {
                m_autoMoveTagAnimator.Play("AutoModeOut");
            }
        }
    }

    /// <summary>
    /// The controller is shown only when this and m_isUIVisible are both true; changing
    /// m_isUIVisible takes effect at the next SetVisibleController call.
    /// </summary>
    private bool m_isVisibleController = false;
	public bool m_isUIVisible = true;
    public void SetVisibleController(bool value)
    {
        m_isVisibleController = value;

        ResetController();
    }

    private void ResetController()
	{
		// Does nothing before Init_Controller has created the controller.
		if (m_Controller == null || m_Controller.m_GameObject == null)
			return;

		if (!m_isVisibleController || !m_isUIVisible)
        {
            m_Controller.m_GameObject.SetActive(false);
        }
        else
        {
            m_Controller.m_GameObject.SetActive(true);
		}
	}
	// hp
    public void MakeHPBar(MSpace space)
    {
        // No HP bar is made in PVP; otherwise each call instantiates a new, unpooled bar under the
        // live UI.
        if (MGameManager.Instance.isPVP)
        {
            return;
        }

        RectTransform rt = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Gage/MHPBar"), Vector3.zero, Quaternion.identity).GetComponent<RectTransform>();

        rt.SetParent(m_liveGameUI);
        rt.localPosition = Vector3.zero;

        rt.GetComponent<MHPBar>().Init(space);
    }

    private MPool<MExp> m_exps;
    /// <summary>
    /// The pool is created lazily with a size of 4; when it yields null a new MExp is instantiated
    /// and parented under m_liveGameUI.
    /// </summary>
    public MExp GetMExp()
    {
        if (m_exps == null)
        {
            m_exps = new MPool<MExp>(4);
        }

        MExp mExp = m_exps.Get();

        if (mExp == null)
        {
            mExp = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Exp/MExp"), Vector3.zero, Quaternion.identity).GetComponent<MExp>();
            mExp.GetComponent<RectTransform>().SetParent(m_liveGameUI);
        }
        return mExp;
    }

    /// <summary>
    /// Requires GetMExp to have run at least once, since m_exps is created there.
    /// </summary>
    public void RecycleMExp(MExp exp)
    {
        m_exps.Add(exp);
    }
}
