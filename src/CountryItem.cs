/*
 * Shows one portrait choice: SetData loads its icon and adds a toggle handler that passes the
 * portrait data to onSelect only when the toggle turns on, not when it turns off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountryItem : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Toggle toggle;
    private PortraitData data;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetData(PortraitData data, System.Action<PortraitData> onSelect)
    {
        this.data = data;
        icon.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(data.icon).model);
        toggle.AddListener((select) =>
        {
            if (select)
            {
                onSelect?.Invoke(data);
            }
        }, "Audio/tongyongdianji");
    }
}
