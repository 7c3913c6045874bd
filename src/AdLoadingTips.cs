/*
 * Singleton that finds the child "adPanel" in Init and then shows or hides it, so Init must run
 * before either toggle.
 */
using UnityEngine;

/// <summary>
/// Ad Loading Tips
/// </summary>
public class AdLoadingTips : MonoSingleton<AdLoadingTips>
{
    private GameObject adPanel;

    public override void Init()
    {
        base.Init();
        adPanel = TransformHelper.FindChildByName(transform, "adPanel").gameObject;
    }


    public void ShowAdPanel()
    {
        adPanel.SetActive(true);
    }

    public void CloseAdPanel()
    {
        adPanel.SetActive(false);
    }
}
