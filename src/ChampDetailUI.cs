/*
 * Shows a popup with a ranked player's details beside the clicked model. Open moves the panel to
 * the clicker's position, then fills the name, continent name and pass time, and copies the icon
 * texture from the clicker's ControyItem.
 */
using Proto.Cat;
using UnityEngine;
using UnityEngine.UI;

public class ChampDetailUI : MonoBehaviour
{
    [SerializeField] private Text rankText;
    [SerializeField] private Text nameText;
    [SerializeField] private Text passTimeText;
    [SerializeField] private RawImage icon;
    [SerializeField] private Button closeBtn;
    [SerializeField] private Transform ptrans;
    // Start is called before the first frame update
    void Start()
    {
        closeBtn.AddListener(Close);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(OnClickListener clicker)
    {
        ptrans.position = clicker.transform.position;
        gameObject.SetActive(true);
        nameText.text = clicker.roleInfo.name;
        // Needs controyItem already set on the clicker, as ChampShow.SetCountry does.
        icon.texture = clicker.controyItem.icon.texture;
        rankText.text = LanguageDataManager.Instance.GetLanguage(ContinentDataManager.Instance.GetContinentDataByID(clicker.roleInfo.contient).name);
        passTimeText.text = MainGameData.GetTimeStr(clicker.roleInfo.passTime);
    }
}
