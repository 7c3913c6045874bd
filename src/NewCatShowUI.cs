/*
 * Shows newly unlocked cat skins one at a time from a queue. Open queues a skin id. If the panel
 * is hidden, it activates the panel and shows the first id at once; ids added while the panel is
 * visible wait for the next button press. Each shown skin is marked watched and plays a sound.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class NewCatShowUI : MonoBehaviour
{
    [SerializeField]Transform skinTrans;
    [SerializeField]Transform skinRoot;

    [SerializeField]Button btn_next;

    /// <summary>
    /// First-in, first-out list of skin ids not yet shown; the id on display has already been
    /// removed.
    /// </summary>
    List<int> newCats = new List<int>();
    void Start()
    {
        btn_next.AddListener(NextSkin, 3);
    }

    void NextSkin()
    {
        if (newCats.Count > 0)
        {
            // The button stays disabled from the shrink-out until ShowNewSkin's grow-in completes,
            // about 1 s, so presses can't start overlapping transitions.
            btn_next.interactable = false;
            skinRoot.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
            {
                ShowNewSkin(newCats[0]);
                newCats.RemoveAt(0);
            });
        }
        else
        {
            Close();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(int skinId)
    {
        newCats.Add(skinId);
        if (newCats.Count > 0 && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ShowNewSkin(newCats[0]);
            newCats.RemoveAt(0);
        }
    }

    public void ShowNewSkin(int skinId)
    {
        // Destroy takes effect at the end of the frame, so iterating by index over childCount
        // still reaches every old model.
        for (int i = 0; i < skinTrans.childCount; i++) 
        {
            Destroy(skinTrans.GetChild(i).gameObject);
        }

        skinRoot.localScale = Vector3.zero;
        skinRoot.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            btn_next.interactable = true;
        });

        var data = DataManagerBase<SkinDataManager, SkinVO>.Instance.GetSkinData(skinId);
        var go = Object.Instantiate(Resources.Load<GameObject>(DataManagerBase<ModelDataManager, ModelVO>.Instance.GetModelData(data.catModel).model), skinTrans);
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        MainGameData.Instance.SetSkinNewWatched(skinId);

        var sound = DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(12);
        AudioController.Instance.SoundPlay(sound.sound);
    }
}
