/*
 * Shows the game-over panel for a lost challenge and reports the loss to the server. Open fills in
 * the current skin icon, today's try and pass counts and the world rank from MainGameData. It can
 * replay the background after a half-second gap, and it sends a settle request with Win false and
 * the time spent. The replay button restarts through MainGame and the return button exits through
 * MainSceneUI; each then hides the panel.
 */
using Proto.Cat;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BattleFailedUI : MonoBehaviour
{
    [SerializeField]
    private Button btn_replay;
    [SerializeField]
    private Button btn_return;
    [SerializeField]
    private MainSceneUI mainSceneUI;
    [SerializeField]
    private Text current;
    [SerializeField]
    private Text best;
    [SerializeField]
    private Image skinTrans;
    [SerializeField]
    private Text rank;
    [SerializeField]
    GameObject bg;
    void Start()
    {
        btn_replay.AddListener(()=> {
            SingleTonBase<MainGame>.Instance.Replay();
            Close();
        },3);
        btn_return.AddListener(()=> { mainSceneUI.ExitGame(); Close(); },3);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    public void Open(bool delay = true)
    {
        gameObject.SetActive(true);
        // The icon is resolved in two steps: the skin's catIcon is a model-data id, and that
        // entry's model string is the Resources path.
        skinTrans.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(SingleTonBase<MainGameData>.Instance.CurrentSkin).catIcon).model);
        current.text = string.Format(LanguageDataManager.Instance.GetLanguage(61), SingleTonBase<MainGameData>.Instance.TryNumToday);
        best.text = string.Format(LanguageDataManager.Instance.GetLanguage(62), SingleTonBase<MainGameData>.Instance.PassNumToday);
        // A rank of zero or below is shown as the fixed text instead of a number.
        if(SingleTonBase<MainGameData>.Instance.WorldRankNow<=0)
            rank.text = string.Format(LanguageDataManager.Instance.GetLanguage(63), "999999999+");
        else
            rank.text = string.Format(LanguageDataManager.Instance.GetLanguage(63), Mathf.Max(0,SingleTonBase<MainGameData>.Instance.WorldRankNow));
        if(delay)
            StartCoroutine(OpenBg());
        var request = new Proto.Cat.ChallengeSettle.Types.Request
        {
            TimeSpent = SingleTonBase<MainGame>.Instance.TimeCount,
            Win = false
        };
        // No error callback is passed, so a failed request is handled only by NetManager's own
        // disconnect event.
        NetManager.Instance.SendMessageToServer(Constant.CMD_CHALLENGE_SETTLE, request, msg =>
        {
            var response = Proto.Cat.ChallengeSettle.Types.Response.Parser.ParseFrom(msg.downloadHandler.data);
        });

    }

    /// <summary>
    /// 复活那次 打开时 间隔0.5s 关闭背景 播放特效
    /// </summary>
    IEnumerator OpenBg()
    {
        // bg is hidden for half a second of scaled time and then shown again.
        bg.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        bg.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
