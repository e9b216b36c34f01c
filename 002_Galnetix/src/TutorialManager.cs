/*
 * Persists across scene loads and stores whether the base tutorial is cleared under the
 * PlayerPrefs key BaseTutorial, writing 1 or 0; any nonzero value reads as cleared. On Awake,
 * MGameScene is loaded if the tutorial is not cleared.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager m_instance;
    public static TutorialManager Instance { get {return m_instance; } }

    public TutorialManager()
    {
        m_instance = this;
    }

    public bool m_isClearBaseTutorial
    {
        get
        {
            return PlayerPrefs.GetInt("BaseTutorial", 0) == 0 ? false : true;
        }
        set
        {
            int num = value == true ? 1 : 0;
            PlayerPrefs.SetInt("BaseTutorial", num);
        }
    }
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        if (m_isClearBaseTutorial == false)
        {
            Application.LoadLevel("MGameScene");
        }
    }
}
