/*
 * Shows a float in an InputField and reads it back as a float.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlFloatField : MonoBehaviour
{
    /// <summary>
    /// InputField 
    /// </summary>
    public InputField m_InputField;

    public void SetValue(float value)
    {
        m_InputField.text = string.Empty + value;
    }
    public float getValeu()
    {
        // float.Parse throws if the text is empty or is not a number.
        return float.Parse(m_InputField.text);
    }
}
