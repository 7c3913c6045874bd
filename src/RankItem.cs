/*
 * One row of the continent ranking: fills the continent name, rank and pass count from a
 * ContinentRank. Its locate button closes rankUI and scrolls rankListUI to that continent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RankItem : MonoBehaviour
{
    [SerializeField]Image qiansan;
    [SerializeField]Sprite[] qiansansp;
    [SerializeField]Image icon;
    [SerializeField]Text continentText;
    [SerializeField]Text num;
    [SerializeField]Text sore;
    [SerializeField]RankUI rankUI;

    [SerializeField]Button btn_locate;
    [SerializeField]RankListUI rankListUI;

    ContinentRank rank;
    void Start()
    {
        btn_locate.AddListener(() => {
            rankUI.gameObject.SetActive(false);
            rankListUI.MoveToContinentRankList(rank.id);
        }, 3);
    }

    public void SetData(ContinentRank rank)
    {
        // Stored for the locate button, so SetData must run before that button is pressed.
        this.rank = rank;
        var data = DataManagerBase<ContinentDataManager, ContinentVO>.Instance.GetContinentDataByID(rank.id);
        continentText.text = DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(data.name);
        num.text = rank.rank.ToString();
        sore.text = rank.passNum.ToString();
        // Ranks 1 to 3 get a badge sprite at index rank-1; for example, rank 2 uses qiansansp[1].
        // Other ranks hide the badge.
        if(rank.rank <= 3) 
        {
            qiansan.sprite = qiansansp[rank.rank - 1];
            qiansan.gameObject.SetActive(true);
        }
        else
        {
            qiansan.gameObject.SetActive(false);
        }
    }
}
