/*
 * Country picker for the continent stored in MainGameData: Open rebuilds the list from
 * CountryDataManager and slides the panel in with DOTween. Selecting an entry writes its id to
 * MainGameData and hands over to the naming step. Update shows the scroll arrows, and enables
 * scrolling, only when the list is taller than its viewport.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class SelectCountryUI : MonoBehaviour
{
    [SerializeField]
    private RectTransform rTrans;
    [SerializeField]
    private CountryItem countryItem;

    [SerializeField]
    private RectTransform scroll;
    [SerializeField]
    private ScrollRect scr;

    [SerializeField]
    private RectTransform countryListRoot;
    [SerializeField]
    private Button btn_return;
    [SerializeField]
    private ContinentSelectUI continentUI;
    PortraitData countryData;
    void Start()
    {
        // scr is read again from scroll here, replacing whatever the inspector held.
        scr = scroll.GetComponent<ScrollRect>();
        btn_return.AddListener(()=>{
            continentUI.ReturnToContientUI();
        });
    }

    /// <summary>
    /// Clears old entries, slides in after the delay, then lists countries for the chosen continent.
    /// </summary>
    public void Open(float delay = 0){
        // Resetting the content position returns the scroll to the top for the new list.
        countryListRoot.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        for (int i = 0; i < countryListRoot.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so the child count stays fixed while
            // this loop walks by index.
            Destroy(countryListRoot.transform.GetChild(i).gameObject);
        }
        // The panel slides to x = 0 over one second, starting after delay seconds.
        rTrans.DOAnchorPosX(0,1).SetDelay(delay);
        var list = CountryDataManager.Instance.GetCountryDatasByContient(MainGameData.Instance.Continent);
        foreach (var item in list)
        {
            // countryItem is a template object, cloned once per entry and activated below.
            var child = Instantiate(countryItem,countryListRoot);
            child.SetData(item,(select)=>{
                // Selection records the row, stores its id as the chosen country, then asks the
                // continent UI to open name entry.
                this.countryData = select;
                MainGameData.Instance.Country = countryData.id;
                continentUI.OpenCreateNameUI();
            });

            child.gameObject.SetActive(true);
        }
    }

    public void MoveRight(){
        // Slides off to x = 1200 over one second, starting at once.
        rTrans.DOAnchorPosX(1200,1);
    }
    public void MoveLeft(){
        // Slides off to x = -1200 over one second, after a half-second delay.
        rTrans.DOAnchorPosX(-1200,1).SetDelay(0.5f);
    }
    [SerializeField]
    private GameObject up;
    [SerializeField]
    private GameObject down;
    void Update()
    {
        // Both arrows depend on the content being taller than the viewport; when neither shows,
        // the ScrollRect is disabled so a short list cannot be dragged.
        up.SetActive(countryListRoot.rect.height > scroll.rect.height);
        down.SetActive(countryListRoot.rect.height > scroll.rect.height);

        if(!up.activeSelf && !down.activeSelf) {
            scr.enabled = false;
        }else{
            scr.enabled = true;
        }
        if(up.activeSelf){
            // Content y grows as the list scrolls down, so the up arrow stays hidden while y is 0
            // or less.
            up.SetActive(countryListRoot.localPosition.y > 0);
        }

        if(down.activeSelf){
            // Example: content 900 tall in a 600 viewport shows the down arrow while y < 300, the
            // bottom limit.
            down.SetActive(countryListRoot.localPosition.y < countryListRoot.rect.height - scroll.rect.height);
        }
    }
}
