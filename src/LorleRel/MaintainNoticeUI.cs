/*
 * Shows a server maintenance panel and runs a caller-supplied callback when the panel is closed.
 * Open stores the callback, activates the panel and fills the title and body from the CN entry of
 * MaintainNotice JSON; Close hides the panel and then invokes that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LorleRel
{
    public class MaintainNoticeUI: MonoBehaviour
    {
        [SerializeField] protected Button closeBtn;
        [SerializeField] private Text des;
        [SerializeField] private Text tittle;
        
        private System.Action callBack;
        
        protected void Start()
        {
            if (closeBtn)
            {
                closeBtn.AddListener(Close,3);
            }   
        }

        protected void Close()
        {
            gameObject.SetActive(false);
            // The panel is hidden before the callback runs, so a callback that reopens it leaves
            // it visible.
            callBack?.Invoke();
        }
        
        public void Open(string des, System.Action callBack)
        {
            this.callBack = callBack;
            gameObject.SetActive(true);
            try
            {
                // Any exception here, such as malformed JSON or a missing languages or CN entry,
                // falls back to fixed English texts.
                var data = JsonUtility.FromJson<MaintainNotice>(des);
                tittle.text = data.languages.CN.title;
                this.des.text = data.languages.CN.content;
            }
            catch (Exception)
            {
                tittle.text = "Server Maintenance!";
                this.des.text = "Please Login Later.";
            }
        }
    }
}
