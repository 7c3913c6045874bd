/*
 * Settings panel: the music and sound toggles save their state through PlayerSettingManager and
 * set AudioController volumes to 1 or 0. The exit button leads through a confirm panel to
 * MainSceneUI.ExitGame. Two more buttons reveal extra panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUPUI : MonoBehaviour
{
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_close2;
    [SerializeField]
    private Toggle bgmToggle;
    [SerializeField]
    private GameObject gob_bgmSelect;
    [SerializeField]
    private Toggle soundToggle;
    [SerializeField]
    private GameObject gob_soundSelect;
    [SerializeField]
    private Button exitGame;
    [SerializeField]
    private MainSceneUI mainSceneUI;
    [SerializeField]
    private GameObject confirmPanel;
    [SerializeField]
    private Button btn_closeConfirmPanel;
    [SerializeField]
    private Button btn_confirmExit;

    [SerializeField]
    private Button btn_yinsi;
    [SerializeField]
    private Button btn_fuwu;
    [SerializeField]
    private GameObject gob_yinsi;
    [SerializeField]
    private GameObject gob_fuwu;

    void Start()
    {
        btn_close.AddListener(Close);
        btn_close2.AddListener(Close);
        // Toggle listeners are appended, not replaced, and sound 3 plays after the setting is
        // applied; gob_bgmSelect is shown while music is off.
        bgmToggle.AddListener((bool select)=>{
            PlayerSettingManager.SetMusicOpen(select);
            AudioController.Instance.PlayerBGMVolume = select ? 1 : 0;
            gob_bgmSelect.SetActive(!select);
        },"Audio/tongyongdianji");

        soundToggle.AddListener((bool select)=>{
            PlayerSettingManager.SetSoundEffectOpen(select);
            AudioController.Instance.SoundEffectVolume = select ? 1 : 0;
            gob_soundSelect.SetActive(!select);
        },"Audio/tongyongdianji");
        // Setting isOn after the listeners exist fires them when the saved value differs from the
        // current one, which saves it again, applies the volume and plays the click; the explicit
        // SetActive calls cover the case where isOn does not change.
        bgmToggle.isOn = PlayerSettingManager.IsMusicOpen();
        gob_bgmSelect.SetActive(!bgmToggle.isOn);
        soundToggle.isOn = PlayerSettingManager.IsSoundEffectOpen();
        gob_soundSelect.SetActive(!soundToggle.isOn);
        exitGame.AddListener(()=>{
            confirmPanel.SetActive(true);
        });

        btn_closeConfirmPanel.AddListener(()=>{
            // Dismissing the confirmation also closes the settings panel, not just the prompt.
            confirmPanel.SetActive(false);
            gameObject.SetActive(false);
        });

        // Both panels are hidden before ExitGame is called.
        btn_confirmExit.AddListener(()=>{
            this.gameObject.SetActive(false);
            confirmPanel.SetActive(false);
            this.mainSceneUI.ExitGame();
        });


        // btn_yinsi and btn_fuwu only show their panels; nothing here hides them again.
        btn_yinsi.AddListener(()=>{
            gob_yinsi.SetActive(true);
        });

        btn_fuwu.AddListener(()=>{
            gob_fuwu.SetActive(true);
        });

    }

    public void Open(){
        gameObject.SetActive(true);
    }

    public void Close(){
        gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
}
