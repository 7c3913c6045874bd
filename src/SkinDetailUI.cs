/*
 * Skin detail popup: Open shows the skin's model and then either its unlock quest progress or a
 * button to equip it, depending on mission progress in MainGameData. UseSkin equips the skin
 * locally at once, then tells the server and refreshes the rank list when the callback runs.
 */
using Proto.Cat;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SkinDetailUI : MonoBehaviour
{
    [SerializeField]
    private Text tittleText;
    [SerializeField]
    private Button btn_use;
    [SerializeField]
    private Transform icon;
    [SerializeField]
    private Button btn_close;
    [SerializeField]
    private Button btn_close2;
    [SerializeField]
    private Text missionDetail;
    [SerializeField]
    private Text missionProgress;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Text usingText;
    private SkinData data;

    private void Start() {
        btn_close.AddListener(Close);
        btn_close2.AddListener(Close);
        btn_use.AddListener(UseSkin);
    }

    public void Open(SkinData data){
        this.data = data;
        gameObject.SetActive(true);
        // Old preview models are destroyed before the new one is instantiated under icon.
        for (int i = 0; i < icon.childCount; i++)
        {
            Destroy(icon.GetChild(i).gameObject);
        }
        // The prefab path comes from the model table entry for the skin's catModel, loaded from
        // Resources and shown at 1.5 scale.
        var child = Instantiate(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(data.catModel).model),icon);
        child.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
        // A skin counts as locked while progress for its questType is below questConditions.
        if(MainGameData.Instance.MissionProgress(data.questType) < data.questConditions){
            missionDetail.gameObject.SetActive(true);
            // getDesc holds a language id as text and is parsed here; that entry is a format
            // string given the required count.
            missionDetail.text = string.Format(LanguageDataManager.Instance.GetLanguage(int.Parse(data.getDesc)),data.questConditions);
            missionProgress.text = MainGameData.Instance.MissionProgress(data.questType).ToString() + "/" + data.questConditions.ToString();
            // Example: progress 3 of 10 shows 3/10 and fills the bar to 0.3; the float cast avoids
            // integer division.
            progressBar.fillAmount = MainGameData.Instance.MissionProgress(data.questType) / (float)data.questConditions;
            btn_use.gameObject.SetActive(false);
            tittleText.text = LanguageDataManager.Instance.GetLanguage(31);
        }else{
            missionDetail.gameObject.SetActive(false);
            btn_use.gameObject.SetActive(true);
            // The button is disabled when this skin is already equipped, with label language 30
            // then and 33 otherwise.
            btn_use.interactable = !(MainGameData.Instance.CurrentSkin == data.id);
            usingText.text = LanguageDataManager.Instance.GetLanguage(btn_use.interactable ? 33 : 30);
            tittleText.text = LanguageDataManager.Instance.GetLanguage(29);
        }
    }

    private void UseSkin(){
        // The local skin changes before the request so the UI updates at once; the callback sets
        // it again from the request and refreshes the ranks.
        MainGameData.Instance.CurrentSkin = data.id;
        btn_use.interactable = !(MainGameData.Instance.CurrentSkin == data.id);
        usingText.text = LanguageDataManager.Instance.GetLanguage(30);
        ChangeSkin.Types.Request req = new ChangeSkin.Types.Request(){
            SkinId = data.id
        };
        NetManager.Instance.SendMessageToServer("player/change-skin", req, delegate (UnityWebRequest msg) {
                MainGameData.Instance.CurrentSkin = req.SkinId;
                MainGameData.Instance.RefreshRankList();
            }, null);
    }

    public void Close(){
        gameObject.SetActive(false);
    }
}
