/*
 * Runs the naming step of character creation. Start wires the return, confirm and random buttons
 * and fetches a first random name. Confirm sends the typed name with the continent and country
 * held in MainGameData. A reply initialises MainGameData and then closes the continent screen and
 * shows the main UI. Open and Close slide the panel in to x 0 or out to x 1200.
 */
using DG.Tweening;
using Google.Protobuf;
using Proto.Cat;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CreateNameUI : MonoBehaviour
{
    [SerializeField] private RectTransform rTrans;
    [SerializeField] private Button btn_return;
    [SerializeField] private Button btn_confirm;
    [SerializeField] private Button btn_random;
    [SerializeField] private ContinentSelectUI continentSelectUI;
    [SerializeField] private InputField inputField;
    [SerializeField] private Text nameText;
    [SerializeField] private GameObject gob_mainui;
    void Start()
    {
        btn_return.AddListener(() =>
        {
            continentSelectUI.ReturnToCountryUI();
        });
        btn_confirm.AddListener(() =>
        {
            Create();
        });
        btn_random.AddListener(RandomName);

        RandomName();
        nameText.horizontalOverflow = HorizontalWrapMode.Wrap;
    }

    private void RandomName()
    {
        Proto.Cat.RandomName.Types.Request request = new Proto.Cat.RandomName.Types.Request { };
        // No failure handler is passed, so only a reply changes the field.
        NetManager.Instance.SendMessageToServer("player/random-name", request, response => {
            var nameResponse = Proto.Cat.RandomName.Types.Response.Descriptor.Parser.ParseFrom(response.downloadHandler.data) as Proto.Cat.RandomName.Types.Response;
            // Random.Range with ints excludes the maximum, so the index runs from 0 to Count - 1;
            // e.g. three names give 0, 1 or 2.
            var value = Random.Range(0, nameResponse.Names.Count);
            inputField.text = nameResponse.Names[value];
        }, null);
    }

    private void Create()
    {
        // Stays disabled until the reply or failure handler turns it back on, so a second tap
        // can't send a duplicate request.
        btn_confirm.interactable = false;
        CreateCharactor.Types.Request request = new CreateCharactor.Types.Request
        {
            Name = inputField.text,
            Continent = MainGameData.Instance.Continent,
            Country = MainGameData.Instance.Country
        };
        NetManager.Instance.SendMessageToServer("player/create-charactor", request, msg => {
            // Re-enabled on a reply, and after a failure too, so the player can try again.
            btn_confirm.interactable = true;
            var response = CreateCharactor.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data) as CreateCharactor.Types.Response;
            try
            {
                MainGameData.Instance.Init(response.Charactor, () =>
                {
                    continentSelectUI.Close();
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
            // A failed request clears the typed name.
            inputField.text = "";
            btn_confirm.interactable = true;
        });
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open()
    {
        // Starts sliding in after a half-second delay and takes one second.
        rTrans.DOAnchorPosX(0,1).SetDelay(0.5f);
    }

    public void Close()
    {
        rTrans.DOAnchorPosX(1200,1);
    }
}
