using UnityEngine;

/// <summary>
/// Treats every Toggle under this object, inactive ones included, as one indexed group.
/// </summary>
public class ControlToggleGroup : MonoBehaviour
{
    /// <summary>
    /// 작동되는 것을 main에하고 other에서 작동되는 것을 child로 받아준다.
    /// 그리고 Control TogglGroup 앞에 붙은 것이 main 안에 Toggle에 붙은게 other이다.
    /// </summary>
    private UnityEngine.UI.Toggle[] m_togglesController;

    /// <summary>
    /// 켜져있는 토글의 인덱스를 반환해준다.
    /// </summary>
    public int m_onIndex
    {
        get
        {
            // Toggles load lazily on first access, so children added later are not seen.
            if(m_togglesController == null)
            {
                LoadToggles();
            }

            for (int i = 0; i < m_togglesController.Length; i++)
            {
                if (m_togglesController[i].isOn)
                {
                    return i;
                }
            }
            // -1 means no toggle in the group is on.
            return -1;
        }
        set
        {
            if (m_togglesController == null)
            {
                LoadToggles();
            }
            // Index must be within the loaded toggles; only turns one on and relies on a Unity
            // ToggleGroup to turn the others off.
            m_togglesController[value].isOn = true;
        }
    }

    /// <summary>
    /// 연결될 other을 불러온다.
    /// 최초에 내가 포함된 프리팹 호출되야만 불러지는 함수
    /// </summary>
    private void LoadToggles()
    {
        m_togglesController = transform.GetComponentsInChildren<UnityEngine.UI.Toggle>(true);
    }
}
