/*
 * Scene transition curtain kept across scene loads: PlayEnter slides the panel in from the right
 * and runs a callback once it reaches the centre, and PlayExit sends it off to the left and hides
 * it. LateUpdate moves the panel every frame while playing is set. PlayExit only changes the
 * target, so it has an effect only after PlayEnter has started a transition.
 */
using System;
using UnityEngine;

public class SceneLoading : SingleTonBase<SceneLoading>
{
    [SerializeField]
    private GameObject gob_loadingPanel;
    [SerializeField]
    private RectTransform transPanel;
    [SerializeField]
    private float speed;

    /// <summary>
    /// The panel travels between x = 1288 on the right and x = -1288 on the left, passing x = 0 in
    /// the centre.
    /// </summary>
    private Vector2 leftPos = new Vector2(-1288,0);
    private Vector2 rightPos = new Vector2(1288,0);
    private Vector2 targetPos = Vector2.zero;

    private bool playing;
    private bool playEnd;
    private Action callback;
    
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void PlayEnter(System.Action callback){
        // A second PlayEnter during a transition is ignored, including its callback.
        if(playing){
            return;
        }
        this.playing = true;
        // Each entry restarts from the right edge with the exit flag cleared.
        this.transPanel.anchoredPosition = rightPos;
        targetPos = Vector2.zero;
        playEnd = false;
        gob_loadingPanel.SetActive(true);
        this.callback = callback;
        // Background music fades and sound 5 plays as the curtain starts.
        AudioController.Instance.BGMFade();
        AudioController.Instance.SoundPlay(SoundDataManager.Instance.GetSound(5).sound);
    }
    public void PlayExit(){
        targetPos = leftPos;
        
        playEnd = true;
    }

    private void LateUpdate() {
        if(playing){
            // MoveTowards limits each step to speed × deltaTime; with speed 2576 each 1288-unit
            // leg takes half a second.
            transPanel.anchoredPosition = Vector2.MoveTowards(transPanel.anchoredPosition, targetPos, speed * Time.deltaTime);
            // The callback fires on the first frame x reaches 0 or less and is then cleared so it
            // runs once.
            if(callback != null && transPanel.anchoredPosition.x <= 0){
                callback();
                callback = null;
            }

            // Only after PlayExit and arrival at leftPos is the panel hidden and playing cleared,
            // which lets the next PlayEnter run.
            if(playEnd && transPanel.anchoredPosition == targetPos){
                
                gob_loadingPanel.SetActive(false);
                playing = false;
            }
        }
    }
}
