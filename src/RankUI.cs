/*
 * Continent leaderboard panel. Open fills one RankItem per ContinentRanks entry, orders the rows
 * by rank and copies the player's continent into selfItem. While enabled, it reruns Open on every
 * rank-list change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

using QUAVENOR.Framework;

public class RankUI : MonoBehaviour
{

    [SerializeField]Button btn_close;
    [SerializeField]Button btn_close2;
    [SerializeField]RankItem[] rankItems;
    [SerializeField]RankItem selfItem;

    void Start()
    {
        btn_close.AddListener(() => 
        {
            gameObject.SetActive(false);
        }, 3);

        btn_close2.AddListener(() => 
        {
            gameObject.SetActive(false);
        }, 3);
    }

    void OnEnable()
    {
        MainGameData.Instance.OnRankListChanged += Open;
    }

    void OnDisable()
    {
        MainGameData.Instance.OnRankListChanged -= Open;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < MainGameData.Instance.ContinentRanks.Count; i++)
        {
            rankItems[i].SetData(MainGameData.Instance.ContinentRanks[i]);
            // Sibling index rank-1 sorts the rows by rank regardless of list order; for example,
            // rank 1 goes first. rankItems must have at least as many entries as ContinentRanks.
            rankItems[i].transform.SetSiblingIndex(MainGameData.Instance.ContinentRanks[i].rank - 1);
            if(MainGameData.Instance.ContinentRanks[i].id == MainGameData.Instance.Continent)
            {
                selfItem.SetData(MainGameData.Instance.ContinentRanks[i]);
            }
        }
    }
} 
