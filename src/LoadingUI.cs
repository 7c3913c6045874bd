/*
 * Runs a loading transition by tweening a persistent RectTransform's size between four times a
 * reference rect's size and zero, on unscaled time so pauses do not stall it. PlayOpen shows the
 * mask and shrinks to zero, calling back when the tween ends. PlayClose grows back, then hides
 * itself and the mask, calling back after a fixed real-time delay. The object starts hidden and
 * outlives scene loads.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using System;

public class LoadingUI : MonoSingleton<LoadingUI>
{
    [SerializeField] private float _duration = 1;
    public Ease ease = Ease.InQuad;
    [SerializeField] private AnimationCurve curve;
    [SerializeField] private RectTransform target;
    [SerializeField] private Color[] colors;
    [SerializeField] private Image bg;
    [SerializeField] private Image image;
    [SerializeField] private GameObject mask;
    [SerializeField] private RectTransform self;
    public bool unloadTest;

    private void Start()
    {
        self.gameObject.SetActive(false);
        DontDestroyOnLoad(gameObject);
    }

    public void PlayOpen(Action callback)
    {
        self.gameObject.SetActive(true);
        mask.SetActive(true);
        // A 100x200 target starts the shrink at 400x800.
        self.sizeDelta = target.sizeDelta * 4f;
        bg.color = Color.black;
        self.DOSizeDelta(Vector2.zero, _duration).OnComplete(() => { callback?.Invoke(); }).SetEase(Ease.Linear).SetUpdate(true);
    }

    public void PlayClose(Action callback)
    {
        self.gameObject.SetActive(true);
        self.sizeDelta = Vector2.zero;
        // The callback fires after a fixed 1.1 seconds of real time, like the tween on unscaled
        // time, regardless of _duration or when the tween finishes.
        StartCoroutine(DelayCallback(callback));
        self.DOSizeDelta(target.sizeDelta * 4, _duration).OnComplete(() => { self.gameObject.SetActive(false); mask.SetActive(false); }).SetEase(curve).SetUpdate(true);
    }

    IEnumerator DelayCallback(Action callback)
    {
        yield return new WaitForSecondsRealtime(1.1f);
        callback?.Invoke();
    }

    void Update()
    {
        if (unloadTest)
        {
            // Reset before unloading so each inspector toggle triggers one unload.
            unloadTest = false;
            Resources.UnloadUnusedAssets();
        }
    }
}
