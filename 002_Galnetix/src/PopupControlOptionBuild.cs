/*
 * Holds controller options: fixed tuning values, settings persisted in PlayerPrefs, and
 * per-controller skin and follow values chosen by the saved controller index. Load copies the
 * stored controller, map, vibration and guide values into the linked toggle groups and toggles,
 * and OnEnable runs it so the panel opens on the saved state. Save copies in the other direction,
 * and SaveAndPlay saves before loading MControllerScene. OnClickExitButton reloads the stored
 * values, dropping unsaved edits, before resuming the game.
 */
using UnityEngine;

/// <summary>
/// 조이패드 정보를 저장하는 클래스
/// </summary>
public class PopupControlOptionBuild : MonoBehaviour {

    //============== 조정 가능한 기본 값 ===========================
    #region 변경 가능한 Setting Option
    public int m_moveSpeed
    {
        get
        {
            // These tuning values are constants returned by getters with no setters, so they
            // cannot be changed at runtime.
            return 4;
        }
    }
    public float m_slipRange
    {
        get
        {
            return 0.9f;
        }
    }
    public float m_pushRange
    {
        get
        {
            return 0.9f;
        }
    }
    public float m_inBoxRange
    {
        get
        {
            return 0.1f;
        }
    }
    public bool m_isAbility
    {
        get
        {
            return false;
        }
    }
    #endregion



    //============== 프리퍼런스로 저장되는 옵션 ===========================
    #region 프리퍼런스로 저장되는 옵션
    const string KeyMap = "ControllerScene_MapBuild";
    const string KeyController = "ControllerScene_ControllerBuild";
    const string KeyVolumeBGM = "ControllerScene_VolumeBGM";
    const string KeyVolumeSound = "ControllerScene_KeyVolumeSound";
    const string KeyGuide = "ControllerScene_GuideBuild";
    const string KeyVibrate = "ControllerScene_VibrateBuild";


    public int m_mapIndex
    {
        get
        {
            // Each of these properties reads or writes PlayerPrefs on every access, so nothing is
            // cached here; the second argument is returned when the key has never been saved.
            return PlayerPrefs.GetInt(KeyMap, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KeyMap, value);
        }
    }

    public int m_controllerIndex
    {
        get
        {
            return PlayerPrefs.GetInt(KeyController, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KeyController, value);
        }
    }

    public float m_volumeBGM
    {
        get
        {
            return PlayerPrefs.GetFloat(KeyVolumeBGM, 0.5f);
        }
        set
        {
            PlayerPrefs.SetFloat(KeyVolumeBGM, value);
        }
    }
    public float m_volumeSound
    {
        get
        {
            return PlayerPrefs.GetFloat(KeyVolumeSound, 0.5f);
        }
        set
        {
            PlayerPrefs.SetFloat(KeyVolumeSound, value);
        }
    }

    public bool m_isGuide
    {
        get
        {
            // Guide defaults to on (1) and vibration to off (0); any stored nonzero value is read
            // as true.
            int on = PlayerPrefs.GetInt(KeyGuide, 1);

            if (on == 0)
                return false;
            else
                return true;
        }
        set
        {
            PlayerPrefs.SetInt(KeyGuide, (value) ? 1 : 0);
        }
    }
    public bool m_isVibrate
    {
        get
        {
            int on = PlayerPrefs.GetInt(KeyVibrate, 0);

            if (on == 0)
                return false;
            else
                return true;
        }
        set
        {
            PlayerPrefs.SetInt(KeyVibrate, (value) ? 1 : 0);
        }
    }
    #endregion


    //컨트롤 타입
    public GalvaTor.Map_Mode getMapMode()
    {
        // Returns Monster mode whatever the saved map index is.
        return GalvaTor.Map_Mode.Monster;
    }


    //================= 저장된값을 로드/세이브 =================
    #region 유틸
    public void SaveAndPlay()
    {
        Save();
        // Save runs first so the current selection is already in PlayerPrefs before the scene
        // switch.
        Application.LoadLevel("MControllerScene");
    }

    public void OnClickExitButton()
    {
        // Rewrites the controls from PlayerPrefs, so changes made since the last Save are
        // discarded before play resumes.
        SetController(m_controllerIndex);
        SetMap(m_mapIndex);
        SetVibrate(m_isVibrate);
        SetGuide(m_isGuide);
        GameUIManager.Instance.OnResumeGame();
    }

    public void Load()
    {
        SetController(m_controllerIndex);
        SetMap(m_mapIndex);
        SetVibrate(m_isVibrate);
        SetGuide(m_isGuide);
    }

    void Save()
    {
        // Copies the UI state into PlayerPrefs through the property setters; the two volume keys
        // are not written here.
        m_controllerIndex = GetControllerIndex();
        m_mapIndex = GetMapIndex();
        m_isVibrate = GetVibrate();
        m_isGuide = GetGuide();
    }


    /// <summary>
    /// Assigning m_onIndex drives the selection, and GetControllerIndex reads the same field back
    /// for Save.
    /// </summary>
    public void SetController(int index)
    {
        m_ToggleGroupController.m_onIndex = index;
    }

    public void SetMap(int index)
    {
        m_ToggleGroupMap.m_onIndex = index;
    }

    public void SetGuide(bool value)
    {
        // Updates m_ToggleGuide; the stored value is written by Save.
        m_ToggleGuide.isOn = value;
    }

    public void SetVibrate(bool value)
    {
        m_ToggleVibrate.isOn = value;
    }


    int GetControllerIndex()
    {
        return m_ToggleGroupController.m_onIndex;
    }

    int GetMapIndex()
    {
        return m_ToggleGroupMap.m_onIndex;
    }
    bool GetGuide()
    {
        return m_ToggleGuide.isOn;
    }
    bool GetVibrate()
    {
        return m_ToggleVibrate.isOn;
    }
    #endregion

    #region 캐릭터의 컨트롤
    public float m_SkinPositionX
    {
        get
        {
            // Reads the saved controller index, not the current toggle selection, so these values
            // change only after Save. Indices outside 0 to 5 take the default branch.
            switch (m_controllerIndex)
            {
                case 0: return 0f;
                case 1: return 0.2f;
                case 2: return 0.2f;
                case 3: return 0f;
                case 4: return 0f;
                case 5: return 0f;
                default: return 0f;
            }
        }
    }

    public float m_SkinPositionY
    {
        get
        {
            switch (m_controllerIndex)
            {
                case 0: return 0f;
                case 1: return 0.2f;
                case 2: return 0.2f;
                case 3: return 0f;
                case 4: return 0f;
                case 5: return 0f;
                default: return 0f;
            }
        }
    }

    public float m_SkinScale
    {
        get
        {
            switch (m_controllerIndex)
            {
                case 0: return 1f;
                case 1: return 1.2f;
                case 2: return 1.1f;
                case 3: return 1f;
                case 4: return 1f;
                case 5: return 1.1f;
                default: return 1f;
            }
        }
    }

    public float m_FollowRange
    {
        get
        {
            switch (m_controllerIndex)
            {
                // Index 2, for example, gives a follow range of 1.5, while an out-of-range index
                // such as 9 gives 1.
                case 0: return 2;
                case 1: return 1.5f;
                case 2: return 1.5f;
                case 3: return 1.5f;
                case 4: return 2f;
                case 5: return 2f;
                default: return 1f;
            }
        }
    }

    public bool m_isFollow
    {
        get
        {
            switch (m_controllerIndex)
            {
                case 0: return false;
                case 1: return true;
                case 2: return true;
                case 3: return false;
                case 4: return false;
                case 5: return false;
                // Unknown indices return true here, unlike indices 0 and 3 to 5.
                default: return true;
            }
        }
    }
    

    public float m_CollideRotation
    {
        get
        {
            switch (m_controllerIndex)
            {
                case 0: return 0f;
                case 1: return 0f;
                case 2: return 0f;
                case 3: return 0f;
                // Only indices 4 and 5 return a nonzero value, 345.
                case 4: return 345;
                case 5: return 345f;
                default: return 0f;
            }
        }
    }
    #endregion




    //==================== 인스턴스 만들기 ===========================
    #region 밖에서 참조하기 위한 인스턴스
    static PopupControlOptionBuild m_instance;
    public static PopupControlOptionBuild Instance
    {
        get
        {
            return m_instance;
        }
    }
    public PopupControlOptionBuild()
    {
        // The static instance is set in the constructor, so Instance returns the most recently
        // constructed object and is null before any exists.
        m_instance = this;
    }
    #endregion

    //===================== 링크 ================================
    public ControlToggleGroup m_ToggleGroupController;
    public ControlToggleGroup m_ToggleGroupMap;
    public UnityEngine.UI.Toggle m_ToggleGuide;
    public UnityEngine.UI.Toggle m_ToggleVibrate;

    void OnEnable()
    {
        // Reloads from PlayerPrefs on every activation, including activation through Show.
        Load();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
