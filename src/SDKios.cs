/*
 * Offers an iOS SDK interface whose public methods forward one-to-one to iosSDK_ methods with
 * empty bodies. Calls therefore have no effect, and queries return empty strings or false.
 * SavePayData is the only method that keeps state: it stores a payment state and JSON and sets a
 * flag.
 */
using UnityEngine;

public class SDKios
{
    bool havPay;
    private string payState;
    private string payJson;  
    #region iosSDK

    public void iosSDK_init()
    {
    }
    public void iosSDK_login()
    {
    }
    public void iosSDK_oldOrder()
    {
    }
    public void iosSDK_shareUrl(string title,string desc,string url)
    {
    }
    public void iosSDK_logout()
    {
    }
    public void iosSDK_startPay(string param)
    {
    }
    public void iosSDK_endPay()
    {
    }
    public void iosSDK_startDebug()
    {
    }
    public string iosSDK_GetIphoneUUID()
    {
        return "";
    }
    public bool iosSDK_ISWXAppInstalled()
    {
        return false;
    }
    public string GetPhoneUID()
    {
        return iosSDK_GetIphoneUUID();
    }
    public bool ISWXAppInstalled()
    {
        return iosSDK_ISWXAppInstalled();
    }
    #endregion
    public void InitSdk()
    {
        iosSDK_init();
    }
    public void Login()
    {
        iosSDK_login();
    }
    public void Oldorder()
    {
        iosSDK_oldOrder();
    }
    public void ShareUrl(string title, string desc, string url)
    {
        iosSDK_shareUrl(title, desc, url);
    }
    public void Logout()
    {
        iosSDK_logout();
    }
    /// <summary>
    /// The payment JSON string is passed unchanged as the start-pay parameter.
    /// </summary>
    public void ToPay(string payJsonStr)
    {
        iosSDK_startPay(payJsonStr);
    }
    public void StartDebug()
    {
        iosSDK_startDebug();
    }
    /// <summary>
    /// Each call overwrites the previous state and JSON. The JSON defaults to null when omitted,
    /// and the flag stays true once set.
    /// </summary>
    public void SavePayData(string state, string json = null)
    {
        payState = state;
        payJson = json;
        havPay = true;
    }
    public void GetProductList()
    {
    }

    public void OpenAIHelpFAQ()
    {
       
    }
    public void GetLocalLanguage(){
       
    }
    public string GetUDID(){
        return "";
    }
    public string GetGoogleAdid(){
        return "";
    }
}
