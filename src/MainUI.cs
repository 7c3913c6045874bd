/*
 * Drives the three tool buttons and the revive offer for one game round. Each tool button works in
 * two stages. While its ad marker is active, a press opens the shared ad panel. An accepted ad
 * swaps the ad marker for a use marker and flies a copy of the panel icon to the button. A later
 * press while the use marker is active asks MainGame to apply the tool. GameOver offers one revive
 * per round through the same panel, tracked by addLife, and ResetAdState restores all markers,
 * buttons and the revive offer.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using StarkSDKSpace;

public class MainUI : MonoBehaviour
{
    [SerializeField]Button btn_tempCard;
    [SerializeField]Button btn_moveBackCard;
    [SerializeField]Button btn_shuffleCards;

    [SerializeField]GameObject ad_temp;
    [SerializeField]GameObject ad_move;
    [SerializeField]GameObject ad_shuffle;

    [SerializeField]GameObject use_temp;
    [SerializeField]GameObject use_move;
    [SerializeField]GameObject use_shuffle;

    [SerializeField]AdPlayUI gob_ad;

    [SerializeField]BattleFailedUI battleFailedUI;
    [SerializeField]BattleWinUI battleWinUI;

    /// <summary>
    /// Set once the revive ad has been accepted; while true, GameOver skips the ad and opens the
    /// failure panel directly. Only ResetAdState clears it.
    /// </summary>
    bool addLife;
    void Start()
    {
        btn_tempCard.AddListener(() =>
        {
            // When neither marker is active, because the tool is already spent, the press falls
            // through both branches and does nothing.
            if (ad_temp.activeSelf)
            {
                gob_ad.Open(AdType.Remove, (select) =>
                {
                    // A declined ad leaves the ad marker active, so the player can press again and
                    // retry.
                    if(select)
                    {
                        ad_temp.SetActive(false);
                        use_temp.SetActive(true);

                        // location
                        var go = Instantiate(gob_ad.icon.gameObject, transform);
                        go.transform.position = gob_ad.icon.transform.position;
                        go.transform.localScale = Vector3.one * 1.2f;
                        go.transform.DOScale(Vector3.one, 0.2f);
                        go.transform.DOMove(btn_tempCard.transform.position, 0.8f).SetDelay(0.5f).OnComplete(() => 
                        {
                            Destroy(go);
                        });

                        // play sound
                        var sound = DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(7);
                        AudioController.Instance.SoundPlay(sound.sound);
                    }
                });
            }
            else if (use_temp.activeSelf && MainGame.Instance.UseTempCardsTool())
            {
                MainGameData.Instance.TempNum++;
                use_temp.SetActive(false);
                // The button stays disabled until ResetAdState re-enables it.
                btn_tempCard.interactable = false;
            }
        }, 3);

        btn_moveBackCard.AddListener(() =>
        {
            if (ad_move.activeSelf)
            {
                // Same two-stage flow as the temp-card button, with the return tool and its own
                // counter.
                gob_ad.Open(AdType.Roolback, (select) =>
                {
                    if(select)
                    {
                        ad_move.SetActive(false);
                        use_move.SetActive(true);

                        // location
                        var go = Instantiate(gob_ad.icon.gameObject, transform);
                        go.transform.position = gob_ad.icon.transform.position;
                        go.transform.localScale = Vector3.one * 1.2f;
                        go.transform.DOScale(Vector3.one, 0.2f);
                        go.transform.DOMove(btn_moveBackCard.transform.position, 0.8f).SetDelay(0.5f).OnComplete(() => 
                        {
                            Destroy(go);
                        });

                        // play sound
                        var sound = DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(7);
                        AudioController.Instance.SoundPlay(sound.sound);
                    }
                });
            }
            else if (use_move.activeSelf && MainGame.Instance.UseCardReturnTool())
            {
                MainGameData.Instance.ReturnNum++;
                use_move.SetActive(false);
                btn_moveBackCard.interactable = false;
            }
        }, 3);
        // Same flow again for the shuffle tool and its counter.
        btn_shuffleCards.AddListener(() =>
        {
            if (ad_shuffle.activeSelf)
            {
                gob_ad.Open(AdType.Refresh, (select) =>
                {
                    if(select)
                    {
                        ad_shuffle.SetActive(false);
                        use_shuffle.SetActive(true);
                        
                        // location
                        var go = Instantiate(gob_ad.icon.gameObject, transform);
                        go.transform.position = gob_ad.icon.transform.position;
                        go.transform.localScale = Vector3.one * 1.2f;
                        go.transform.DOScale(Vector3.one, 0.2f);
                        go.transform.DOMove(btn_shuffleCards.transform.position, 0.8f).SetDelay(0.5f).OnComplete(() => 
                        {
                            Destroy(go);
                        });

                        // play sound
                        var sound = DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(7);
                        AudioController.Instance.SoundPlay(sound.sound);
                    }
                });
            }
            else if (use_shuffle.activeSelf && MainGame.Instance.UseShuffleCardsTool())
            {
                MainGameData.Instance.ShuffleNum++;
                use_shuffle.SetActive(false);
                btn_shuffleCards.interactable = false;
            }
        }, 3);
    }

    public void GameOver()
    {
        // Only a game over before any accepted revive offers the revive ad.
        if (!addLife)
        {
            gob_ad.Open(AdType.Revive, (select) =>
            {
                if(select)
                {
                    MainGameData.Instance.ReliveNum++;
                    // addLife is set only when the ad is accepted. A declined ad opens the failure
                    // panel with false, while a game over after a revive opens it with true.
                    MainGame.Instance.Xuming();
                    addLife = true;
                }
                else
                {
                    battleFailedUI.Open(false);
                }
            });
        }
        else
        {
            battleFailedUI.Open(true);
        }
    }

    public void GameWin()
    {
        battleWinUI.Open();
    }

    /// <summary>
    /// Returns every tool button to its ad stage and re-arms the revive offer, undoing the state
    /// that the button handlers and GameOver leave behind.
    /// </summary>
    public void ResetAdState()
    {
        addLife = false;
        ad_temp.gameObject.SetActive(true);
        ad_move.gameObject.SetActive(true);
        ad_shuffle.gameObject.SetActive(true);

        use_temp.gameObject.SetActive(false);
        use_move.gameObject.SetActive(false);
        use_shuffle.gameObject.SetActive(false);

        btn_tempCard.interactable = true;
        btn_moveBackCard.interactable = true;
        btn_shuffleCards.interactable = true;
    }
}
