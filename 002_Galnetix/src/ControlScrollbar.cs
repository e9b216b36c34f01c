using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스크롤 바에서 스크롤을 계산을 해주며 적용하여 보여주는 스크립트
/// </summary>
public class ControlScrollbar : MonoBehaviour
{
    /// <summary>
    /// Scroll bar 
    /// </summary>
    public Scrollbar m_Scrollbar;
    /// <summary>
    /// 보여지는 문자열
    /// </summary>
    public Text m_ValueView;
    /// <summary>
    /// 값을 반환할 자릿수
    /// </summary>
    public int m_PositionalNumber;

    /// <summary>
    /// Rounds the scrollbar value to m_PositionalNumber decimal places and writes the rounded value
    /// back before showing it.
    /// </summary>
    public void Reflash()
    {
        // Builds 10 to the power m_PositionalNumber; for example 2 gives 100, so 0.4567 becomes
        // 0.46. Zero or a negative count gives 1, which rounds to whole numbers.
        int number = 1;
        for (int i = 0; i < m_PositionalNumber; i++)
        {
            number *= 10;
        }

        m_ValueView.text = string.Empty + (m_Scrollbar.value = Mathf.Round(m_Scrollbar.value * number) / number);
    }

    /// <summary>
    /// 더한다.
    /// </summary>
    /// <param name="value"></param>
    public void SumValue(float value)
    {
        // Scrollbar clamps the sum to 0..1 before Reflash rounds it.
        m_Scrollbar.value += value;
        Reflash();
    }
    /// <summary>
    /// 뺀다.
    /// </summary>
    /// <param name="value"></param>
    public void MinusValue(float value)
    {
        m_Scrollbar.value -= value;
        Reflash();
    }
    /// <summary>
    /// 값을 직접 설정해준다.
    /// </summary>
    /// <param name="value"></param>
    public void SetValue(float value)
    {
        m_Scrollbar.value = value;
        Reflash();
    }
    public float getValeu()
    {
        return m_Scrollbar.value;
    }
}
