/*
 * Shows the failure popup and plays a sound each time it is enabled. The player can buy a revive
 * through the network manager or give up. Revive hides the popup before the request is sent.
 * Success calls the game manager's revive, and a BnbNetworkException failure falls back to the
 * give-up path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FailDialog : MonoBehaviour
{
    public Button m_reviverButton;//부활 버튼
    public Button m_giveupButton;//게임마치기 버튼

    void Awake()
    {
        m_reviverButton.onClick.AddListener(OnClickReviver);
        m_giveupButton.onClick.AddListener(OnClickGiveup);
    }

    void OnEnable()
    {
        SoundManager.Instance.PlaySound("ef_020");
    }

    public void OnClickReviver()
    {
        this.gameObject.SetActive(false);
        MVP.NetworkManager.Instance.BuyRevive(new ixtaro.CSGameBuyRevive(),
            ReviverSuccess,
            ReviverFail,
            true);
    }

    private void ReviverSuccess(ixtaro.SCGameBuyRevive ack)
    {
        MGameManager.Instance.FailPopupRevive();
    }

    private void ReviverFail(Exception ex)
    {
        // Any other exception type leaves the popup hidden with no follow-up.
        if (ex is BnbNetworkException)
        {
            OnClickGiveup();
        }
    }

    public void OnClickGiveup()
    {
        this.gameObject.SetActive(false);
        MGameManager.Instance.FailDialogGiveUp();
    }



}
