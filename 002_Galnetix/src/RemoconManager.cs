/*
 * Test-scene remote control panel. It cycles a map set and a map number that persist in
 * PlayerPrefs, shows them, reloads the test scene and toggles the controller group.
 */
using UnityEngine;
using GalvaTor;
using UnityEngine.UI;

/// <summary>
/// 테스트 씬에서 조종기 역할을 하는 컨트롤러
/// </summary>
public class RemoconManager : MonoBehaviour
{

    /// <summary>
    /// Set in the constructor, so Instance returns the last constructed component and is null until
    /// one exists.
    /// </summary>
    static RemoconManager m_instance;
    public static RemoconManager Instance
    {
        get
        {
            return m_instance;
        }
    }


    public GameObject m_controllerGroup;


    public Text m_mapData;

    [HideInInspector]
    public Map_Mode m_mode;
    [HideInInspector]
    public int m_stageLevel = 0;

    public Map_Mapset m_chapter
    {
        get
        {
            // Every read and write goes straight to PlayerPrefs, so the values survive reloads and
            // default to 0 when nothing is stored.
            return (Map_Mapset)PlayerPrefs.GetInt("Remocon_Mapset", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Remocon_Mapset",(int) value);
        }
    }

    public int m_mapNumber
    {
        get
        {
            return PlayerPrefs.GetInt("Remocon_MapNumber", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Remocon_MapNumber", value);
        }
    }

    public bool m_isForceLoad = true;

    public RemoconManager()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        UpdateMapData();
    }


    public void OnClickReload()
    {
        Application.LoadLevel("MScriptTestScene");
    }

    public void OnClickMapSet()
    {
        // The ++ reads the stored value, increments it and writes it back. Reaching Max wraps to
        // Floopy.
        m_chapter++;

        if (m_chapter == Map_Mapset.Max)
            m_chapter = Map_Mapset.Floopy;

        UpdateMapData();
    }

    public void OnClickMapNumber()
    {
        m_mapNumber++;

        // Cycles 1 to 20: a stored 0 becomes 1, and 20 becomes 21, which wraps to 1.
        if (m_mapNumber > 20)
            m_mapNumber = 1;

        UpdateMapData();
    }

    void UpdateMapData()
    {
        m_mapData.text = string.Format("{0} - {1}", m_chapter, m_mapNumber);
    }

    public void OnClickToggle()
    {
        m_controllerGroup.SetActive(!m_controllerGroup.activeSelf);
    }

}
