/*
 * Shows the identity check dialog. Open stores a callback and shows the panel. Confirm first runs
 * the local number check, and only if it passes sends the name and number through
 * FangChenMiRequest.ApplyRequest with the mask shown. A successful reply closes the panel and
 * passes true to the callback. A failed reply hides the mask, shows the returned text and leaves
 * the callback uncalled.
 */
using System;
using QUAVENOR.FangChenMi;
using UnityEngine;
using UnityEngine.UI;

public class IdCardVerifyUI : MonoBehaviour
{
    [SerializeField]
    private InputField name_input;
    [SerializeField]
    private InputField idcard_input;
    [SerializeField]
    private Button btn_confirm;
    [SerializeField]
    private GameObject gob_mask;
    [SerializeField]
    private Text responseText;
    private Action<bool> callback;
    private void Start()
    {
        btn_confirm.AddListener(OnConfirmBtnClick);
    }

    private void OnConfirmBtnClick()
    {
        string authName = name_input.text;
        string authNum = idcard_input.text;

        bool result = IDCardVertifyUtils.Verification(authNum);
        if (result)
        {
            responseText.text = "";
            // The mask stays shown while the request is pending, and ApplyRequestResult hides it
            // in both outcomes.
            gob_mask.SetActive(true);
            FangChenMiRequest.ApplyRequest(this, authName, authNum, ApplyRequestResult);
        }
        else
        {
            gob_mask.SetActive(false);
            responseText.text = "您输入的身份证号错误！";
        }
    }

    public void Open(Action<bool> callback)
    {
        this.callback = callback;
        gameObject.SetActive(true);
    }

    void Update()
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void ApplyRequestResult(bool success,string response)
    {
        if(success)
        {
            gob_mask.SetActive(false);
            Close();
            callback?.Invoke(true);
        }
        else
        {
            gob_mask.SetActive(false);
            responseText.text = response;
        }
    }
}
