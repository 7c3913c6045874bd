using UnityEngine;
using UnityEngine.UI;

public class Gerenxinxi : MonoBehaviour
{
    [SerializeField]
    private Button btn_agree;
    [SerializeField]
    private Button btn_disagree;
    [SerializeField]
    private Button btn_yinsi;
    [SerializeField]
    private Button btn_fuwu;
    [SerializeField]
    private Button btn_yinsi2;
    [SerializeField]
    private Button btn_fuwu2;
    [SerializeField]
    private GameObject gob_yinsi;
    [SerializeField]
    private GameObject gob_fuwu;
    [SerializeField]
    private Toggle agreeToggle;
    void Start()
    {
        btn_agree.AddListener(delegate
        {
            PlayerPrefs.SetInt("fuwu",1);
            gameObject.SetActive(false);
            QUAVENOR.Framework.SDK.RequestPermission();
        });
        btn_disagree.AddListener(delegate
        {
            #if UNITY_EDITOR
            UnityEditor.EditorApplication.ExitPlaymode();
            #else
            Application.Quit();
            #endif
        });
        btn_yinsi.AddListener(delegate
        {
            gob_yinsi.SetActive(true);
        });
        btn_fuwu.AddListener(delegate
        {
            gob_fuwu.SetActive(true);
        });
        btn_yinsi2.AddListener(delegate
        {
            gob_yinsi.SetActive(true);
        });
        btn_fuwu2.AddListener(delegate
        {
            gob_fuwu.SetActive(true);
        });
        btn_agree.interactable = false;
        agreeToggle.AddListener(delegate(bool isOn)
        {
            btn_agree.interactable = isOn;
        });
    }



    void Update()
    {
        
    }
}
