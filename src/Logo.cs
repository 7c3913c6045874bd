/*
 * Runs the startup screen. It plays music, shows a random cat skin, checks the game version and
 * signs the player in. A successful version check stores the server settings and then either
 * reuses a saved login or shows a login button. Button logins and saved logins both end in
 * OnLoginComplete, which logs into the game server and chooses the next screen. Update swaps to
 * that screen once a 3-second minimum has passed and loginSuccess is set.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using WebSocketSharp;

public class Logo : MonoBehaviour
{
    [SerializeField]
    private Transform catRoot;
    [SerializeField]
    private GameObject gob_mainui;
    [SerializeField]
    private GameObject gob_createRoleUI;
    [SerializeField]
    private LorleRel.VersionInfoUI versionfoUI;
    [SerializeField]
    private LorleRel.MaintainNoticeUI maintainNoticeUI;
    private LorleRel.ConnectToLoginServer loginServer;
    private GameObject gob_next;
    /// <summary>
    /// Set by the login callbacks; Update waits on it before leaving this screen.
    /// </summary>
    private bool loginSuccess;

    [SerializeField]
    private Button btn_wechat;
    [SerializeField]
    private Button btn_apple;
    [SerializeField]
    private Button btn_guest;

    [SerializeField]
    private Button btn_age;
    [SerializeField]
    private GameObject gob_ageTips;
    [SerializeField]
    private Button ageTipsCloseBtn;

    [SerializeField]
    private Button ageTipsCloseBtn2;

    [SerializeField]
    private GameObject gob_fuwu;

    [SerializeField]
    private IdCardVerifyUI gob_idCard;

    void Start()
    {
        SingleTonBase<AudioController>.Instance.BGMPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(1).sound, 1f, true, null);
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SkinData[] skinDatas = DataManagerBase<SkinDataManager, SkinVO>.Instance.GetSkinDatas();
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to
        // Length-1 can be chosen.
        SkinData skinData = skinDatas[UnityEngine.Random.Range(0, skinDatas.Length)];
        var go = Instantiate(Resources.Load<GameObject>(DataManagerBase<ModelDataManager, ModelVO>.Instance.GetModelData(skinData.catModel).model), catRoot);
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        loginServer = new LorleRel.ConnectToLoginServer(this);
        StartCoroutine(loginServer.StartCheckGameVersion(OnGameInitComplete, OnConnectFailed, versionfoUI.InitData));

        
        // Each login button hides all three before starting its login, so a second tap cannot
        // start another. They come back only through ShowLoginBtn, which shows just the first
        // button.
        btn_wechat.AddListener(
            delegate
            {
                btn_wechat.gameObject.SetActive(false);
                btn_apple.gameObject.SetActive(false);
                btn_guest.gameObject.SetActive(false);
                loginServer.LoginToLoginSrv(QUAVENOR.Framework.LoginType.WeChat,OnLoginComplete,OnError);
            });
        btn_guest.AddListener(delegate
        {
            btn_wechat.gameObject.SetActive(false);
            btn_apple.gameObject.SetActive(false);
            btn_guest.gameObject.SetActive(false);
            loginServer.LoginToLoginSrv(QUAVENOR.Framework.LoginType.Guest,OnLoginComplete,OnError);
        });
        btn_apple.AddListener(delegate
        {
            btn_wechat.gameObject.SetActive(false);
            btn_apple.gameObject.SetActive(false);
            btn_guest.gameObject.SetActive(false);
            loginServer.LoginToLoginSrv(QUAVENOR.Framework.LoginType.Apple,OnLoginComplete,OnError);
        });
        btn_age.AddListener(delegate
        {
            gob_ageTips.SetActive(true);
        });

        ageTipsCloseBtn.AddListener(delegate
        {
            gob_ageTips.SetActive(false);
        });

        ageTipsCloseBtn2.AddListener(delegate
        {
            gob_ageTips.SetActive(false);
        });

        // All login buttons start hidden until the version check or an error decides to show one.
        btn_wechat.gameObject.SetActive(false);
        btn_apple.gameObject.SetActive(false);
        btn_guest.gameObject.SetActive(false);

        // A stored "fuwu" of 0 means the terms panel has not been accepted, so it opens and any
        // saved login is cleared. Otherwise permissions are requested at once.
        if (PlayerPrefs.GetInt("fuwu",0) == 0)
        {
            gob_fuwu.SetActive(true);
            LoginInfoV2.Clear();
        }
        else
        {
            QUAVENOR.Framework.SDK.RequestPermission();
        }
    }
    private void OnError(SDKLoginFailType failType,string error)
    {
        // Maintenance opens a notice with an empty close action, and a version mismatch reopens
        // the version panel. Login or network errors show the login button again. None and
        // UnInstalled leave the buttons hidden as the click left them.
        switch (failType)
        {
            case SDKLoginFailType.ServerInMaintain:
                maintainNoticeUI.Open(error, ()=>{ }); break;
            case SDKLoginFailType.GameVersionNotFit:
                versionfoUI.InitData(null); break;
            case SDKLoginFailType.SDKLoginError:
            case SDKLoginFailType.NetworkError:
                ShowLoginBtn();break;
            case SDKLoginFailType.None:
            case SDKLoginFailType.UnInstalled:
                break;
        }
    }
    private void OnGameInitComplete(LorleRel.ServerList serverList)
    {
        // DanmuManager builds its topic and its HTTP and websocket addresses from the app id and
        // API base stored here.
        QUAVENOR.Framework.GameVersion.App = serverList._lanmerixAppId;
        MainGameData.Instance._lanmerixApiBase = serverList._lanmerixApiBase;
        MainGameData.Instance.ServerList = serverList;
        var localLoginInfo = LoginInfoV2.LoadLocalLoginInfo();
        // A saved login with a platform is reused without input. Anything else is cleared and the
        // player must tap the login button.
        if (localLoginInfo!=null && !string.IsNullOrEmpty(localLoginInfo.platform))
        {
            StartCoroutine(loginServer.LoginToLoginSrv(new SDKUserInfo()
            {
                userId = localLoginInfo.data.profile.id,
                token = localLoginInfo.data.token.value,
                agent = localLoginInfo.platform
            }, OnLoginComplete, OnError));
        }
        else
        {
            LoginInfoV2.Clear();
            ShowLoginBtn();
        }
    }

    private void ShowLoginBtn()
    {
        btn_wechat.gameObject.SetActive(true);
    }

    private void OnLoginComplete(LoginInfoV2 loginInfo)
    {
        DebugUtil.Log("账号-FirstLogin：" + loginInfo.data.profile.id);

        var loginRequest = new Proto.Cat.Login.Types.Request
        {
            Identity = loginInfo.data.profile.id,
            Passphrase = loginInfo.data.token.value,
            Agent = "lanmerix",
            ClientVersion = "1.0"
        };


        // The server address is formed as ip + ":" + port + "/"; for ip "h" and port 9000 that
        // gives "h:9000/".
        NetManager.Instance.Init(loginInfo.data.token.value, loginInfo.data.profile.id, loginInfo.Server.ip + ":" + loginInfo.Server.port + "/");
        NetManager.Instance.SendMessageToServer("account/login", loginRequest, delegate (UnityWebRequest msg)
        {
            var res = Proto.Cat.Login.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data) as Proto.Cat.Login.Types.Response;
            MainGameData.Instance.CurrentStage = res.LevelSettingId;
            MainGameData.Instance.InitTriggers(res.Triggers);
            MainGameData.Instance.Token = loginInfo.data.token.value;
            MainGameData.Instance.Uuid = loginInfo.data.profile.id;
            MainGameData.Instance.Avatar = loginInfo.data.profile.avatar;
            MainGameData.Instance.NickName = loginInfo.data.profile.nickname;
            // A character on the server leads to the main UI, and no character leads to role
            // creation. In both cases the login is saved, and a profile without a birthday must
            // first pass the ID-card panel.
            if (res.Charactor != null)
            {
                loginInfo.Save();
                if (string.IsNullOrEmpty(loginInfo.data.profile.birthday))
                {
                    // The panel's result value is not inspected; any completion continues into the
                    // game.
                    gob_idCard.Open((result)=>{
                        MainGameData.Instance.Init(res.Charactor, delegate
                        {
                            loginSuccess = true;
                        });
                        DebugUtil.LogError("已存在角色，进入游戏");
                        gob_next = gob_mainui;
                    });
                }
                else
                {
                    MainGameData.Instance.Init(res.Charactor, delegate
                    {
                        loginSuccess = true;
                    });
                    DebugUtil.LogError("已存在角色，进入游戏");
                    gob_next = gob_mainui;
                }
            }
            else
            {
                DebugUtil.LogError("不存在角色，开始创建");
                loginInfo.Save();
                if (string.IsNullOrEmpty(loginInfo.data.profile.birthday))
                {
                    gob_idCard.Open((result)=>{
                        gob_next = gob_createRoleUI;
                        loginSuccess = true;
                    });
                }
                else
                {
                    gob_next = gob_createRoleUI;
                    loginSuccess = true;
                }
            }

            MonoSingleton<AdManager>.Instance.Init(1);

        }, delegate
        {
            // A failed game login discards the saved login, so the next attempt starts from the
            // button.
            LoginInfoV2.Clear();
            ShowLoginBtn();
        });
    }

    public void OnConnectFailed()
    {
    }

    /// <summary>
    /// Counts down from 3 s so the logo stays at least that long. A login finished at 1 s switches
    /// screens at 3 s; one finished at 5 s switches on that frame.
    /// </summary>
    float timeCount = 3;
    void Update()
    {
        timeCount -= Time.deltaTime;
        if (timeCount < 0 && loginSuccess)
        {
            gameObject.SetActive(false);
            gob_next.SetActive(true);
        }
    }
}
