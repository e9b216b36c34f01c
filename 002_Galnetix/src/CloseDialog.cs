/*
 * Awake wires the yes and no buttons, and either click only hides this dialog's own GameObject, so
 * both answers close it the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseDialog : MonoBehaviour
{
    public Button m_yesButton;
    public Button m_noButton;

    void Awake()
    {
        m_yesButton.onClick.AddListener(OnClickYes);
        m_noButton.onClick.AddListener(OnClickNo);
    }

    public void OnClickYes()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickNo()
    {
        this.gameObject.SetActive(false);
    }
}
