using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static continent button; loads its data from the id set in the inspector.
/// </summary>
public class ContinentItem : MonoBehaviour
{
    [SerializeField]
    private int continentId;
    [SerializeField]
    private Text continentNameText;
    [SerializeField]
    private Image continentIcon;
    public ContinentData data;
    // Start is called before the first frame update
    void Start()
    {
        // ContinentSelectUI reads this data when a toggle turns on, so it must be filled in Start
        // first.
        data = ContinentDataManager.Instance.GetContinentDataByID(continentId);
        continentNameText.text = LanguageDataManager.Instance.GetLanguage(data.name);
        continentIcon.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(data.icon).model);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
