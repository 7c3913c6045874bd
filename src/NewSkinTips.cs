/*
 * Shows the tips marker when any skin is unwatched and its mission progress has reached its quest
 * condition, checking each time the object is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class NewSkinTips : MonoBehaviour
{
    [SerializeField]GameObject tips;

    private void OnEnable() {
        CheckSkinNewState();
    }

    public void CheckSkinNewState()
    {
        SkinData[] skins = DataManagerBase<SkinDataManager, SkinVO>.Instance.GetSkinDatas();
        // The marker is hidden first, so an empty skin list or no match leaves it off. The loop
        // stops at the first qualifying skin.
        tips.SetActive(false);
        foreach (SkinData skinData in skins) 
        {
            if(!MainGameData.Instance.IsSkinWatched(skinData.id) && MainGameData.Instance.MissionProgress(skinData.questType) >= skinData.questConditions)
            {
                tips.SetActive(true);
                return;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
