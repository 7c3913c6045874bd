/*
 * Shows one skin in the skin list and redraws it from MainGameData each time it is enabled, after
 * Init stores the skin's data and activates it. A skin whose quest progress is below its condition
 * is greyed out. An unlocked skin that is not yet watched shows the new tip, and a click marks it
 * watched and opens the detail view. While enabled, the item follows the current skin through
 * OnCurrentSkinChanged.
 */
using Proto.Cat;
using UnityEngine;
using UnityEngine.UI;

public class CatSkinItem : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Image bg;
    [SerializeField] private Button btn_open;
    [SerializeField] private GameObject gob_using;
    [SerializeField] private SkinDetailUI detailUI;
    [SerializeField] private GameObject gob_newTips;
    [SerializeField] private NewCatShowUI newSkinUI;
    private SkinData data;
    public void Init(SkinData data)
    {
        this.data = data;
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // Subscribed on enable and removed in OnDisable, so a hidden item gets no skin-change
        // events.
        MainGameData.Instance.OnCurrentSkinChanged += OnSkinChanged;
        ShowInfo();
    }

    private void ShowInfo()
    {
        icon.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(data.catIcon).model);
        btn_open.AddListener(OnClick);


        if (MainGameData.Instance.MissionProgress(data.questType) < data.questConditions)
        {
            icon.color = Color.gray;
            bg.color = Color.gray;
            gob_newTips.SetActive(false);
        }
        else
        {
            icon.color = Color.white;
            bg.color = Color.white;
            gob_newTips.SetActive(!MainGameData.Instance.IsSkinWatched(data.id));
            if (gob_newTips.activeSelf)
            {
                // Opens the new-skin popup only for an unlocked, unwatched skin that is also
                // flagged new.
                if (MainGameData.Instance.IsSkinNew(data.id))
                {
                    newSkinUI.Open(data.id);
                }
            }
        }

        gob_using.SetActive(data.id == MainGameData.Instance.CurrentSkin);
    }

    private void OnSkinChanged(int currentSkin)
    {
        gob_using.SetActive(data.id == currentSkin);
    }

    private void OnDisable()
    {
        MainGameData.Instance.OnCurrentSkinChanged -= OnSkinChanged;
    }

    private void OnClick()
    {
        detailUI.Open(data);
        if (MainGameData.Instance.MissionProgress(data.questType) >= data.questConditions)
        {
            MainGameData.Instance.SetSkinWatched(data.id);
            gob_newTips.SetActive(!MainGameData.Instance.IsSkinWatched(data.id));
        }
    }
}
