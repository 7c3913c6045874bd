/*
 * Panel for sending chat lines and switching them on or off. Start syncs the toggle and the "off"
 * overlay with the shared open flag. The send button plays an ad first and sends the typed text
 * only if the ad reports success.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DanmuUI : MonoBehaviour
{
    [SerializeField]
    Button btn_close;
    [SerializeField]
    Toggle openToggle;
    [SerializeField]
    private Button btn_send;
    [SerializeField]
    private GameObject gob_off;

    [SerializeField]
    private InputField inputField;

    void Start()
    {
        openToggle.isOn = MainGameData.Instance.IsDanmuOpen;
        gob_off.SetActive(!openToggle.isOn);
        btn_close.AddListener(Close);
        btn_send.AddListener(delegate
        {
            if (string.IsNullOrEmpty(inputField.text))
            {
                return;
            }
            // Disabled while the ad plays so a second tap cannot start another ad. It is
            // re-enabled whatever the result.
            btn_send.interactable = false;
            MonoSingleton<AdManager>.Instance.PlayAd(AdType.Danmu, delegate(bool result, AdError error)
            {
                if (result)
                {
                    DanmuManager.Instance.SendDanmu(MainGameData.Instance.PlayerName,inputField.text);
                    Close();
                }
                btn_send.interactable = true;
            });
        });
        openToggle.AddListener(delegate(bool select)
        {
            // The overlay is shown exactly when the toggle is off, matching the state set in
            // Start.
            gob_off.SetActive(!select);
            MainGameData.Instance.IsDanmuOpen = select;
        });
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
