/*
 * Drives the continent step of character creation. Selecting a continent toggle stores its id in
 * MainGameData, locks every toggle, turns the chosen label red and sends a create-character
 * request. A reply initialises MainGameData, and once that finishes this screen closes and the
 * main UI is shown; a failed request unlocks and clears the toggles. The other public methods
 * slide between the continent list, the country list and the name panel.
 */
using DG.Tweening;
using Google.Protobuf;
using Proto.Cat;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ContinentSelectUI : MonoBehaviour
{
    [SerializeField] private Toggle[] continentToggles;
    [SerializeField] private RectTransform continentList;
    [SerializeField] private SelectCountryUI countryList;
    [SerializeField] private CreateNameUI createNameUI;
    [SerializeField] private GameObject gob_mainui;
    void Start()
    {
        foreach (var toggle in continentToggles)
        {
            toggle.AddListener((select) => {
                if (select)
                {
                    // Each toggle must carry a ContinentItem whose Start has already loaded its
                    // data.
                    ContinentData data = toggle.GetComponent<ContinentItem>().data;
                    MainGameData.Instance.Continent = data.id;
                    foreach (var item in continentToggles)
                    {
                        // Disabling every toggle blocks a second pick while the request is
                        // pending.
                        item.enabled = false;
                    }
                    toggle.GetComponentInChildren<Text>().color = Color.red;
                    CreateRole();
                }
                else
                {
                    toggle.GetComponentInChildren<Text>().color = Color.white;
                }
            }, "Audio/tongyongdianji");
        }
    }

    private void CreateRole()
    {
        CreateCharactor.Types.Request request = new CreateCharactor.Types.Request
        {
            Continent = MainGameData.Instance.Continent,
            Country = MainGameData.Instance.Country
        };
        NetManager.Instance.SendMessageToServer("player/create-charactor", request, msg => {
            var response = CreateCharactor.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data) as CreateCharactor.Types.Response;
            try
            {
                // Closing and showing the main UI wait for Init's callback; the registration calls
                // below run as soon as Init returns.
                MainGameData.Instance.Init(response.Charactor, () => 
                {
                    Close();
                    gob_mainui.SetActive(true);
                });
                
                Debug.Log("创建角色成功");
                AdTrackingSDKManager.AdTrackingRegister(NetManager.Instance.Uuid);
                GameAnalyticsManager.Register(NetManager.Instance.Uuid, LoginInfoV2.LoadLocalLoginInfo().Server.serverId);
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError("请求创建角色，数据处理出错：" + e.StackTrace, null);
            }
        }, () =>
        {
            // A failed create lets the player pick again.
            foreach (var item in continentToggles)
            {
                item.enabled = true;
                item.isOn = false;
            }
        });
    }

    public void ReturnToContientUI()
    {
        // Slides the continent list back to x 0 over one second, and resets the toggles so the
        // next pick fires its handler again.
        continentList.DOAnchorPosX(0,1);
        countryList.MoveRight();
        foreach (var item in continentToggles)
        {
            item.enabled = true;
            item.isOn = false;
        }
    }

    public void OpenCreateNameUI()
    {
        createNameUI.Open();
        countryList.MoveLeft();
    }

    public void ReturnToCountryUI()
    {
        countryList.Open(0);
        createNameUI.Close();
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
}
