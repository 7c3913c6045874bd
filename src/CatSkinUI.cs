/*
 * Builds the skin list once in Start by cloning the CatSkinItem template under skinRoot for each
 * skin whose whetherShow is 1. Either close button hides the panel, after which NewSkinTips
 * rechecks the new-skin state. Each frame, Update compares the content height with the viewport to
 * decide whether scrolling and the up and down arrows are needed.
 */
using Proto.Cat;
using UnityEngine;
using UnityEngine.UI;

public class CatSkinUI : MonoBehaviour
{
    [SerializeField] private ScrollRect scr;
    [SerializeField] private RectTransform scrollRtrans;
    [SerializeField] private GameObject up;
    [SerializeField] private GameObject down;
    [SerializeField] private RectTransform skinRoot;
    [SerializeField] private Button btn_close;
    [SerializeField] private Button btn_close2;
    [SerializeField] private CatSkinItem skinItem;
    [SerializeField] private NewSkinTips newCatShowUI;
    // Start is called before the first frame update
    void Start()
    {
        btn_close.AddListener(() =>
        {
            gameObject.SetActive(false);
            newCatShowUI.CheckSkinNewState();
        });
        btn_close2.AddListener(() =>
        {
            gameObject.SetActive(false);
            newCatShowUI.CheckSkinNewState();
        });
        var skinDatas = SkinDataManager.Instance.GetSkinDatas();
        foreach (var item in skinDatas)
        {
            if (item.whetherShow == 1)
            {
                var catitem = Instantiate(skinItem, skinRoot);
                catitem.Init(item);
            }
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }
    // Update is called once per frame
    void Update()
    {
        // Both arrows start visible only when the content is taller than the viewport, and
        // scrolling is turned off otherwise.
        up.SetActive(skinRoot.rect.height > scrollRtrans.rect.height);
        down.SetActive(skinRoot.rect.height > scrollRtrans.rect.height);
        if (!up.activeSelf && !down.activeSelf)
        {
            scr.enabled = false;
        }
        else
        {
            scr.enabled = true;
        }

        // The up arrow stays only once the content has moved above y 0; the down arrow only while
        // y is below the overflow, e.g. content 800 and viewport 500 hide it at y 300.
        if (up.activeSelf)
        {
            up.SetActive(skinRoot.localPosition.y > 0);
        }

        if (down.activeSelf)
        {
            down.SetActive(skinRoot.localPosition.y < skinRoot.rect.height - scrollRtrans.rect.height);
        }
    }
}
