/*
 * Popup for one role's details: Open takes the clicked OnClickListener, places the panel at its
 * position and fills name, rank, passed time and the icon from its country badge.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class RoleDetailUI : MonoBehaviour
{
    [SerializeField]
    private Text rankText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text passTimeText;
    [SerializeField]
    private RawImage icon;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Transform ptrans;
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

        // ptrans is moved to the clicker's world position before the panel shows, so the popup
        // appears at the clicked role.
        ptrans.position = clicker.transform.position;
        gameObject.SetActive(true);

        nameText.text = clicker.roleInfo.name;

        // The texture comes from the country badge that StateRankList.SetPos links to the clicker,
        // so that link must exist before Open.
        icon.texture = clicker.controyItem.icon.texture;
        // Language entry 34 is a format string that receives the rank; StateRankList uses the same
        // entry for a continent's rank.
        rankText.text = string.Format(LanguageDataManager.Instance.GetLanguage(34),clicker.roleInfo.rank);
        passTimeText.text = MainGameData.GetTimeStr(clicker.roleInfo.passTime);
    }
}
