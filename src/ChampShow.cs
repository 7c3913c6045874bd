/*
 * Displays the top three ranked players as cat models in slots no1 to no3, rebuilding them on
 * enable and whenever MainGameData raises OnRankListChanged. For each filled rank the slot is
 * cleared, the rank's skin model is cloned, and its OnClickListener gets the rank data and a
 * country icon. A click plays a sound and opens ChampDetailUI. An empty rank just leaves its slot
 * cleared.
 */
using Proto.Cat;
using UnityEngine;

public class ChampShow : MonoBehaviour
{
    [SerializeField] private Transform no1, no2, no3;
    [SerializeField] private OnClickListener noc1, noc2, noc3;
    [SerializeField] private ChampDetailUI champDetailUI;
    [SerializeField] private ControyItem gob_controy;
    private void ShowChampList()
    {
        if (MainGameData.Instance.rank_1 != null)
        {
            no1.DestroyAllChild();
            int skinId = MainGameData.Instance.rank_1.skin;
            // The player's own entry shows the skin currently chosen locally instead of the skin
            // held in the rank data.
            if (MainGameData.Instance.rank_1.id == MainGameData.Instance.playerID)
            {
                skinId = MainGameData.Instance.CurrentSkin;
            }
            var obj1 = Instantiate(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(skinId).catModel).model), no1);
            // The model prefab must carry an OnClickListener; the serialized noc1 is replaced by
            // the clone's listener.
            noc1 = obj1.GetComponent<OnClickListener>();
            noc1.SetData(MainGameData.Instance.rank_1, false);
            noc1.OnClick += OnClick;
            SetCountry(noc1);
        }
        else
        {
            no1.DestroyAllChild();
        }
        if (MainGameData.Instance.rank_2 != null)
        {
            no2.DestroyAllChild();
            int skinId = MainGameData.Instance.rank_2.skin;
            if (MainGameData.Instance.rank_2.id == MainGameData.Instance.playerID)
            {
                skinId = MainGameData.Instance.CurrentSkin;
            }
            var obj2 = Instantiate(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(skinId).catModel).model), no2);
            noc2 = obj2.GetComponent<OnClickListener>();
            noc2.OnClick += OnClick;
            noc2.SetData(MainGameData.Instance.rank_2, false);
            SetCountry(noc2);
        }
        else
        {
            no2.DestroyAllChild();
        }
        if (MainGameData.Instance.rank_3 != null)
        {
            no3.DestroyAllChild();
            int skinId = MainGameData.Instance.rank_3.skin;
            if (MainGameData.Instance.rank_3.id == MainGameData.Instance.playerID)
            {
                skinId = MainGameData.Instance.CurrentSkin;
            }
            var obj3 = Instantiate(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(skinId).catModel).model), no3);
            noc3 = obj3.GetComponent<OnClickListener>();
            noc3.OnClick += OnClick;
            noc3.SetData(MainGameData.Instance.rank_3, false);
            SetCountry(noc3);
        }
        else
        {
            no3.DestroyAllChild();
        }
    }
    private void OnEnable()
    {
        ShowChampList();
        // ShowChampList runs first so the slots are filled before any rank change arrives;
        // OnDisable removes the handler.
        MainGameData.Instance.OnRankListChanged += ShowChampList;
        
    }

    private void OnDisable()
    {
        MainGameData.Instance.OnRankListChanged -= ShowChampList;
    }
    
    private void SetCountry(OnClickListener role)
    {
        // The country icon is cloned under the role model at the model's local position plus 65,
        // 30, and stored on the listener so ChampDetailUI can reuse its texture.
        var obj = Instantiate(gob_controy.gameObject, role.transform);
        obj.transform.localPosition = role.transform.localPosition + new Vector3(65, 30, 0);
        var controy = obj.GetComponent<ControyItem>();
        controy.SetData(role.roleInfo);
        obj.gameObject.SetActive(true);
        role.controyItem = controy;
    }

    private void OnClick(OnClickListener select)
    {
        AudioController.Instance.SoundPlay(SoundDataManager.Instance.GetSound(3).sound, 1);
        champDetailUI.Open(select);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
