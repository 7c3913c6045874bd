/*
 * Player profile card that shows avatar, name, continent, map and daily rank figures, and lets a
 * guest player bind the account. Open fills the fields from MainGameData and subscribes to its
 * name and rank-list change events. Close unsubscribes them, so each Open should be paired with a
 * Close. Update rewrites bestText with a countdown to MainGameData.RefreshTime about once per
 * second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class NameCardUI : MonoBehaviour
{
    [SerializeField]RawImage icon;
    [SerializeField]Image map;
    [SerializeField]Text contientNameText;
    [SerializeField]Text nameText;
    [SerializeField]Text dateText;
    [SerializeField]Text bestText;

    [SerializeField]Button btn_close;
    [SerializeField]Button btn_close2;
    [SerializeField]Button btn_rename;

    [SerializeField]RenameUI renameUI;
    [SerializeField]Text tryNumToday;
    [SerializeField]Text passNumToday;
    [SerializeField]Text passTimeToday;
    [SerializeField]Text worldRankNow;
    void Start()
    {
        btn_close.AddListener(Close, 3);
        btn_close2.AddListener(Close, 3);
        btn_rename.AddListener(() =>
        {
            // The button is disabled for the whole bind so a second press can't start another one.
            // Every failure path re-enables it, while success hides it instead.
            btn_rename.interactable = false;
            LoginSDKManager.Instance.PlayerBind(QUAVENOR.Framework.LoginType.WeChat, (result, sdkuserInfo) =>
                {
                    if (result)
                    {
                        // The web bind coroutine runs on this component, so deactivating the card
                        // stops it.
                        LanmerixWebBind lanmerixWebBind = new LanmerixWebBind(MainGameData.Instance._lanmerixApiBase);
                        StartCoroutine(lanmerixWebBind.Bind(sdkuserInfo, () =>
                        {
                            btn_rename.gameObject.SetActive(false);
                        }, (error, msg)=>
                        {
                            btn_rename.interactable = true;
                        }));
                    }
                    else
                    {
                        btn_rename.interactable = true;
                    }
                });
        }, 3);
    }

    float timeCount;
    private void Update() {
        // timeCount starts at 0, so the first refresh happens once Time.time passes 1 s. After
        // that the text is rebuilt about once per second rather than every frame.
        if(Time.time - timeCount > 1)
        {
            timeCount = Time.time;
            // Once server time passes RefreshTime, the countdown stops updating and bestText keeps
            // its last value. For example, 1 h 5 min 3 s remaining is shown after the language-17
            // text as 01:05:03.
            if(NetManager.ServerTime <= MainGameData.Instance.RefreshTime)
            {
                bestText.text = DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(17) + (MainGameData.Instance.RefreshTime - NetManager.ServerTime).ToString(@"hh\:mm\:ss");
            }
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        var data = DataManagerBase<ContinentDataManager, ContinentVO>.Instance.GetContinentDataByID(MainGameData.Instance.Continent);
        contientNameText.text = DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(data.name);

        // Without a loaded avatar texture, the fallback is the model path of country 1's portrait
        // icon, loaded from Resources.
        if (MainGameData.Instance.AvatarTexture != null) 
        {
            icon.texture = MainGameData.Instance.AvatarTexture;
        } 
        else 
        {
            icon.texture = Resources.Load<Texture>(DataManagerBase<ModelDataManager, ModelVO>.Instance.GetModelData(DataManagerBase<CountryDataManager, PortraitVO>.Instance.GetCountryData(1).icon).model);
        }

        nameText.text = MainGameData.Instance.PlayerName;

        // The bind button appears only when the locally saved login info has the "guest" platform.
        btn_rename.gameObject.SetActive(LoginInfoV2.LoadLocalLoginInfo().platform == "guest");

        
        map.sprite = Resources.Load<Sprite>(DataManagerBase<ModelDataManager, ModelVO>.Instance.GetModelData(data.icon).model);
        ShowRankListInfo();
        // Each Open adds these handlers, and only Close removes them.
        MainGameData.Instance.OnPlayerNameChanged += OnPlayerNameChanged;
        MainGameData.Instance.OnRankListChanged += ShowRankListInfo;
    }

    void ShowRankListInfo()
    {
        // A rank of zero or below is shown as the "999999999+" text inside the language-25 format.
        if(MainGameData.Instance.WorldRankNow <= 0)
        {
            worldRankNow.text = string.Format(DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(25), "999999999+"); 
        }
        else
        {
            worldRankNow.text = string.Format(DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(25), Mathf.Max(0, MainGameData.Instance.WorldRankNow)); 
        }
        
        // Language entries 24, 22 and 23 are format strings whose {0} receives the best pass time,
        // today's tries and today's passes.
        passTimeToday.text = string.Format(DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(24), MainGameData.GetTimeStr(MainGameData.Instance.PassTimeBest)); 
        tryNumToday.text = string.Format(DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(22), MainGameData.Instance.TryNumToday); 
        passNumToday.text = string.Format(DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(23), MainGameData.Instance.PassNumToday); 
    }

    void OnPlayerNameChanged(string name)
    {
        nameText.text = name;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        MainGameData.Instance.OnPlayerNameChanged -= OnPlayerNameChanged;
        MainGameData.Instance.OnRankListChanged -= ShowRankListInfo;
    }
}
