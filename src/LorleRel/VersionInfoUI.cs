/*
 * Shows an upgrade prompt filled from a VersionInfo and opens that VersionInfo's download link
 * when the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorleRel
{
    public class VersionInfoUI : MonoBehaviour
    {
        [SerializeField] private Text tittle;
        [SerializeField] private Text content;
        [SerializeField] private Button btnGotoUpgrade;
        private VersionInfo versionInfo;

        private void Start()
        {
            btnGotoUpgrade.AddListener(OnUpgradeBtnClick, 3);
        }
        
        public void InitData(VersionInfo versionInfo)
        {
            // A null argument keeps the previously stored VersionInfo, so InitData(null) reshows
            // the last prompt.
            if (versionInfo != null)
            {
                this.versionInfo = versionInfo;
            }

            // With no version data held yet, the panel keeps its own texts.
            if (this.versionInfo != null)
            {
                tittle.text = this.versionInfo.GetDes().languages.CN.title;
                content.text = this.versionInfo.GetDes().languages.CN.content;
            }
            gameObject.SetActive(true);
        }

        private void OnUpgradeBtnClick()
        {
            // Uses the VersionInfo last stored by InitData.
            Application.OpenURL(versionInfo.DownLoadUrl);
        }
    }
}
