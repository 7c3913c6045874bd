using UnityEngine;
using UnityEngine.UI;

public class ClosePanel : MonoBehaviour
{
    [SerializeField] private Button btn_close;
    [SerializeField] private Button btn_close2;
    [SerializeField] private RectTransform contentRtrans;
    // Start is called before the first frame update
    void Start()
    {
        btn_close.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        btn_close2.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Resets the content to the top each time the panel opens.
    /// </summary>
    private void OnEnable()
    {
        contentRtrans.localPosition = Vector3.zero;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
