/*
 * Shows the win screen after a run and reports the run's time to the server. Open replaces the cat
 * model under skinTrans with the current skin's model, flags a new best time and starts OpenBg.
 * OpenBg waits on refreshComplete, which the server reply or its failure sets, before it reveals
 * the background and fills the time and rank texts. The replay and return buttons each close the
 * screen after handing control to MainGame or MainSceneUI.
 */
using System.Collections;
using Proto.Cat;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BattleWinUI : MonoBehaviour
{
    [SerializeField] private Button btn_replay;
    [SerializeField] private Button btn_return;
    [SerializeField] private MainSceneUI mainSceneUI;
    [SerializeField] private Text current;
    [SerializeField] private Text best;
    [SerializeField] private Transform skinTrans;
    [SerializeField] private GameObject gob_new;
    [SerializeField] private Text rank;
    [SerializeField] private GameObject bg;
    private bool refreshComplete = false;
    private void Start()
    {
        btn_replay.AddListener(() =>
        {
            MainGame.Instance.Replay();
            Close();
        });
        btn_return.AddListener(() =>
        {
            mainSceneUI.ExitGame();
            Close();
        });
    }

    public void Open()
    {
        gameObject.SetActive(true);
        // Clears the model left by an earlier opening so only one cat sits under skinTrans;
        // Destroy takes effect at frame end, so the child count holds steady through the loop.
        for (int i = 0; i < skinTrans.childCount; i++)
        {
            Destroy(skinTrans.GetChild(i).gameObject);
        }
        var go = Instantiate(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(MainGameData.Instance.CurrentSkin).catModel).model), skinTrans);
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

        // A best of zero or less means no best is recorded yet, so any win counts as new; e.g.
        // best 90 and time 75 shows the badge, best 60 and time 75 hides it.
        if (MainGameData.Instance.PassTimeBest > MainGame.Instance.TimeCount || MainGameData.Instance.PassTimeBest<=0)
        {
            gob_new.SetActive(true);
        }
        else
        {
            gob_new.SetActive(false);
        }

        // Started before the request because the coroutine runs at once up to its first yield, so
        // its reset of refreshComplete can't overwrite a flag set by a reply.
        StartCoroutine(OpenBg());

        ChallengeSettle.Types.Request req = new ChallengeSettle.Types.Request()
        {
            TimeSpent = MainGame.Instance.TimeCount,
            Win = true
        };
        // The success callback sets refreshComplete once the ranks are refreshed; a failed request
        // sets it at once, so OpenBg shows the texts with the values already held.
        NetManager.Instance.SendMessageToServer("challenge/challenge-settle", req, msg => {
            var response = ChallengeSettle.Types.Response.Parser.ParseFrom(msg.downloadHandler.data);
            MainGameData.Instance.RefreshRankList(() =>
            {
                refreshComplete = true;
            });
        }, () => refreshComplete = true);
    }

    IEnumerator OpenBg()
    {
        refreshComplete = false;
        bg.SetActive(false);
        // The background stays hidden for at least one second, then until the settle and rank
        // refresh are done.
        yield return new WaitForSeconds(1);
        while (!refreshComplete)
        {
            yield return null;
        }
        bg.SetActive(true);
        current.text = string.Format(LanguageDataManager.Instance.GetLanguage(51), MainGameData.GetTimeStr(MainGame.Instance.TimeCount));
        best.text = string.Format(LanguageDataManager.Instance.GetLanguage(60), MainGameData.GetTimeStr(MainGameData.Instance.PassTimeBest));
        // A rank of zero or less is shown as a fixed over-limit string instead of a number.
        if (MainGameData.Instance.WorldRankNow <= 0)
        {
            rank.text = string.Format(LanguageDataManager.Instance.GetLanguage(63), "999999999+");
        }
        else
        {
            rank.text = string.Format(LanguageDataManager.Instance.GetLanguage(63), Mathf.Max(0,MainGameData.Instance.WorldRankNow));
        }
        AudioController.Instance.SoundPlay(SoundDataManager.Instance.GetSound(11).sound, 1);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
