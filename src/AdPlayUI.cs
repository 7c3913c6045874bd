/*
 * Runs a panel that offers a share or an ad in return for a reward, and reports the outcome
 * through one bool callback. Open stores the callback and the AdType. It uses the share count and
 * its limit to pick whether the share group or the ad group is shown, and fills the title,
 * description and icon from the adMessage table. The ad button goes to PlayAd, which either starts
 * WaitForShare or asks AdManager to play an ad; the cancel button reports false. Each path sets
 * callback to null right after invoking it, and the game is paused while a share or ad is
 * underway.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdPlayUI : MonoBehaviour
{
    [SerializeField]
    private Button btn_ad;
    [SerializeField]
    private Button btn_cancleAd;
    [SerializeField]
    private Text desText;
    [SerializeField]
    private Text tittleText;
    public Image icon;
    [SerializeField]
    GameObject bg;
    [SerializeField]
    GameObject gob_mask;
    [SerializeField]
    GameObject gob_share;
    [SerializeField]
    GameObject gob_ad;
    System.Action<bool> callback;
    AdType currentType;
    void Start()
    {
        btn_ad.AddListener(()=> 
        {
            PlayAd();
        }, 3);
        // Cancel reports false to whoever opened the panel, drops the callback and hides the
        // panel.
        btn_cancleAd.AddListener(() =>
        {
            callback?.Invoke(false);
            callback = null;
            Close();
        }, 3);
    }

    void PlayAd()
    {
        // Disabled so a second press cannot start another share or ad; it is enabled again only
        // when WaitForShare finishes or the ad result arrives.
        btn_ad.interactable = false;
        // 1、调取分享 
        if (currentType != AdType.Revive && SingleTonBase<MainGameData>.Instance.ShareNum < SingleTonBase<MainGameData>.Instance.ShareLimmit)
        {
            // This is the same rule Open used to show the share group. Every type but Revive
            // shares while ShareNum is below ShareLimmit: with ShareNum 2 and ShareLimmit 3 it
            // shares, and with ShareNum 3 it falls through to the ad.
            StartCoroutine(WaitForShare());     
            return; // 分享脚本
        }
        // The mask stays up until the ad result clears it.
        gob_mask.SetActive(true);
        // The panel closes and the game stays paused while the ad plays; the result unpauses it.
        Close();
        // Set after Close because Close clears IsPause; swapping the two lines would leave the
        // game running during the ad.
        SingleTonBase<MainGame>.Instance.IsPause = true;
        // The error argument is not read. Both outcomes unpause, forward result to the callback
        // and clear it, then drop the mask and enable the button again for the next Open.
        MonoSingleton<AdManager>.Instance.PlayAd(currentType, (result, error) => {
            SingleTonBase<MainGame>.Instance.IsPause = false;
            if (result)
            {
                callback?.Invoke(true);               
                callback = null;
            }
            else
            {
                callback?.Invoke(false);
                callback = null;
            }
            gob_mask.SetActive(false);
            btn_ad.interactable = true;
        });
   
    }

    IEnumerator WaitForShare()
    {
        gob_mask.SetActive(true);
        // Counted before the share is made, so the limit that Open and PlayAd check advances
        // however the share turns out.
        SingleTonBase<MainGameData>.Instance.ShareNum += 1;

        SingleTonBase<MainGame>.Instance.IsPause = true;
        var list = SingleTonBase<MainGameData>.Instance.ServerList._lanmerixShare.FindAll(a => a._event == "share");
        // Random.Range with int bounds excludes the maximum, so any index from 0 to Count-1 can
        // come up; with 3 matches the index is 0, 1 or 2.
        var data = list[Random.Range(0, list.Count)];
        var shareUrl = SingleTonBase<MainGameData>.Instance.ServerList._lanmerixShareUrl;
        // Fills the {charId} and {shareInfoId} placeholders of the server's URL template with the
        // player id and the chosen entry's id.
        var ordUrl = shareUrl.Replace("{charId}", SingleTonBase<MainGameData>.Instance.playerID).Replace("{shareInfoId}", data._id);
        LoginSDKManager.Instance.Share(data._title, data._desc, ordUrl);
        // The callback gets true after a fixed one-second wait; nothing returned by Share is
        // checked.
        yield return new WaitForSeconds(1);
        SingleTonBase<MainGame>.Instance.IsPause = false;
        callback?.Invoke(true);
        callback = null;
        gob_mask.SetActive(false);
        btn_ad.interactable = true;
        Close();
    }

    /// <summary>
    /// 复活那次 打开时 间隔0.5s 关闭背景 播放特效
    /// </summary>
    IEnumerator OpenBg ()
    {
        // WaitForSeconds counts scaled time, so bg stays hidden for half a second of game time
        // before it is shown again.
        bg.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        bg.SetActive(true);
    }
    /// <summary>
    /// 0=null 1=移除 2=后退 3=刷新
    /// </summary>
    /// <param name="adtype"></param>
    /// <param name="callback"></param>
    public void Open(AdType adtype , System.Action<bool> callback)
    {
        // The share group and the ad group are exclusive: gob_ad shows exactly when gob_share does
        // not.
        gob_share.SetActive(adtype != AdType.Revive && SingleTonBase<MainGameData>.Instance.ShareNum <SingleTonBase<MainGameData>.Instance.ShareLimmit);
        gob_ad.SetActive(!gob_share.activeSelf);
        gob_mask.SetActive(false);
        // Replaces any callback left from an earlier Open without invoking it.
        this.callback = callback;
        currentType = adtype;
        gameObject.SetActive(true);
        // Takes the first adMessage entry for adtype. Item2 and Item3 are language ids for the
        // title and description, and Item4 is a model-data id whose model string is the Resources
        // path of the icon. Types with no entry, such as Null and Danmu, keep the texts and icon
        // from the previous Open.
        foreach (var item in adMessage)
        {
            if (item.Item1 == adtype)
            {
                tittleText.text = LanguageDataManager.Instance.GetLanguage(item.Item2);
                desText.text = LanguageDataManager.Instance.GetLanguage(item.Item3);
                icon.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(item.Item4).model);
                break;
            }
        }
        // Revive returns here, so it gets the delayed background and no analytics event.
        if (adtype == AdType.Revive)
        {
            StartCoroutine(OpenBg());
            return;
        }
        // Only Remove, Roolback and Refresh send an analytics event.
        switch (adtype)
        {
            case AdType.Remove:
                GameAnalyticsManager.SetEvent("打开广告界面-移除");
                break;
            case AdType.Roolback:
                GameAnalyticsManager.SetEvent("打开广告界面-后退");
                break;
            case AdType.Refresh:
                GameAnalyticsManager.SetEvent("打开广告界面-洗牌");
                break;
            case AdType.Null:
                break;
            case AdType.Revive:
                break;
            case AdType.Danmu:
                break;
            default:
                break;
        }
     
    }
    /// <summary>
    /// Also clears IsPause, so a caller that needs the game paused after closing must set it again
    /// afterwards, as PlayAd does.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        SingleTonBase<MainGame>.Instance.IsPause = false;
    }

    (AdType,int,int,int)[] adMessage = new (AdType, int, int, int)[]
    {
        (AdType.Remove, 41,42, 378),
        (AdType.Roolback,43,44, 379),
        (AdType.Refresh,45,46, 380),
        (AdType.Revive,47,48, 381),
    };


}
