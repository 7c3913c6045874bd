/*
 * Reports user registration, login, activation, session length and ad events to a remote reporting
 * service as signed JSON posts. Init gathers device identifiers once into gameInfo and keeps the
 * object across scene loads. Each report method starts from CreateForm, adds its own fields, and
 * hands the dictionary to SendRequest, which signs it and posts it from a coroutine. An ok reply
 * to registration chains into login, and login chains into activation, so UserRegister alone
 * drives all three. Methods that index gameInfo need Init to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using QUAVENOR.Framework;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class SylerixSDKManager : MonoSingleton<SylerixSDKManager>
{
    // 根据客户端传过来的参数key匹配到渠道上报后台归因
    private readonly string url = "https://ch-test.report-service.example/";

    private const string GAME_CODE = "game_code";
    private const string NONCE = "nonce";
    private const string UIN = "uin";
    private const string OPENID = "openId";
    private const string TIMESTAMP = "timestamp";
    private const string IMEI = "imei";
    private const string OAID = "oaid";
    private const string ANDROID = "androId";
    private const string MAC = "mac";
    private const string IDFA = "idfa";
    private const string VERSION = "version";
    private const string TFCHANNEL = "tfChannel";
    private const string SIGN = "sign";
    private const string AD_TYPE = "ad_type";
    private const string DESTOON_AD_PLACE = "destoon_ad_place";
    private const string ADSOURCE_ID = "adsource_id";
    private const string NETWORK_FIRM_ID = "network_firm_id";
    private const string NETWORK_PLACEMENT_ID = "network_placement_id";
    private const string ADSOURCE_PRICE = "adsource_price";
    private const string NETWORK_TYPE = "network_type";
    private const string SESSIONDURATION = "sessionDuration";
    private const string OS = "os";
    private const string EVENT_TYPE = "event_type";
    
    
    

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so Init can populate this only once per instance.
    /// Lookups made before Init throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> gameInfo = new Dictionary<string, string>();
    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        //获取统计数据 
        
        gameInfo.Add(IMEI,DeviceData.GetIMEI());
        gameInfo.Add(OAID,DeviceData.GetOAID());
        gameInfo.Add(ANDROID,DeviceData.GetAndroidId());
        // The MAC entry holds an MD5 hash of the collected interface addresses rather than a raw
        // address.
        gameInfo.Add(MAC,GetNetworkPhysicalAddress());
        // The IDFA is stored empty and the traffic channel is fixed at 2 for each report that
        // reads them.
        gameInfo.Add(IDFA, "");
        gameInfo.Add(TFCHANNEL, "2");
    }

    /// <summary>
    /// 用户注册
    /// </summary>
    public void UserRegister()
    {
        var data = CreateForm();
        //用户账号信息
        data.Add(IMEI, gameInfo[IMEI]);
        data.Add(OAID, gameInfo[OAID]);
        data.Add(ANDROID, gameInfo[ANDROID]);
        data.Add(MAC, gameInfo[MAC]);
        data.Add(IDFA, gameInfo[IDFA]);
        data.Add(VERSION, "1.0");
        data.Add(TFCHANNEL, gameInfo[TFCHANNEL]);
        // Only a reply with code 0 and msg ok continues to UserLogin; any other reply ends the
        // chain after logging.
        SendRequest("user/userInfo", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
            if (msg.code == "0" && msg.msg == "ok")
            {
                UserLogin();
            }
        });
    }

    /// <summary>
    /// 用户登录
    /// </summary>
    public void UserLogin()
    {     
        var data = CreateForm();
        //用户账号信息
        data.Add(OPENID, "");
        data.Add(IMEI, gameInfo[IMEI]);
        data.Add(OAID, gameInfo[OAID]);
        data.Add(ANDROID, gameInfo[ANDROID]);
        data.Add(MAC, gameInfo[MAC]);
        data.Add(IDFA, gameInfo[IDFA]);
        data.Add(VERSION, "1.0");
        SendRequest("user/updateUserInfo", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
            // Activation follows any parsed reply whatever its code, but not a failed request,
            // because SendRequest skips the callback then.
            ActiveReport();
        });
    }

    /// <summary>
    /// 激活上报
    /// </summary>
    public void ActiveReport()
    {
        var data = CreateForm();
        data.Add(OPENID, "");
        data.Add(TFCHANNEL, gameInfo[TFCHANNEL]);
        data.Add(IMEI, gameInfo[IMEI]);
        data.Add(OAID, gameInfo[OAID]);
        data.Add(ANDROID, gameInfo[ANDROID]);
        data.Add(MAC, gameInfo[MAC]);
        data.Add(IDFA, gameInfo[IDFA]);
        // Activation is sent with os and event type both fixed at 0.
        data.Add(OS, "0");
        data.Add(EVENT_TYPE, "0");
        SendRequest("ad/callback/activate", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
        });
    }

    /// <summary>
    /// 暂停上报
    /// </summary>
    /// <param name="seconds"></param>
    public void OnPauseReport(int seconds)
    {
        var data = CreateForm();
        data.Add(OPENID, "");
        // The session length is sent in whole seconds as the caller gives it.
        data.Add(SESSIONDURATION, seconds.ToString());
        SendRequest("updateLog/userActivateLog", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
        });
    }
    
    /// <summary>
    /// preLoad上报
    /// </summary>
    public void AdLoadReport()
    {
        var data = CreateForm();
        data.Add(DESTOON_AD_PLACE, "");
        data.Add(ADSOURCE_ID, "");
        data.Add(NETWORK_PLACEMENT_ID, "1");
        data.Add(ADSOURCE_PRICE, "1");
        SendRequest("user/savePreLoadEcpm", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
        });
    }

    /// <summary>
    /// 广告上报
    /// </summary>
    public void AdReport()
    {
        var data = CreateForm();
        // Every ad field here is a fixed value. Placement and source id are empty, so GetSign
        // leaves them out of the signature.
        data.Add(AD_TYPE, "1");
        data.Add(DESTOON_AD_PLACE, "");
        data.Add(ADSOURCE_ID, "");
        data.Add(NETWORK_FIRM_ID, "1");
        data.Add(NETWORK_PLACEMENT_ID, "1");
        data.Add(ADSOURCE_PRICE, "1");
        data.Add(NETWORK_TYPE, "Cross_Promotion");
        data.Add(VERSION, "1.0");
        data.Add(TFCHANNEL, gameInfo[TFCHANNEL]);
        SendRequest("updateLog/userVideoLog", data, msg =>
        {
            Debug.Log("code:" + msg.code);
            Debug.Log("msg:" + msg.msg);
        });
    }

    private void SendRequest(string address, Dictionary<string, string> form, Action<ResponseData> callback)
    {
        // The request runs as a coroutine on this singleton, so the caller returns at once and the
        // callback fires later on Unity's main thread.
        StartCoroutine(Request());
                
        IEnumerator Request()
        {
            // The sign is computed over every value currently in the form, including the value
            // CreateForm put under the sign key. It then overwrites that entry, so the posted sign
            // is not part of its own input.
            form[SIGN] = GetSign(form);
            var requestData = JsonConvert.SerializeObject(form);
            Debug.Log(url + address);
            Debug.Log(requestData);
            // The JSON goes as a raw UTF-8 body with an application/json content type, not as form
            // fields.
            var bytes = System.Text.Encoding.UTF8.GetBytes(requestData);
            var downloadHandler = new DownloadHandlerBuffer();//创建下载处理类
            var uploadHandler = new UploadHandlerRaw(bytes);//创建上传处理类
            uploadHandler.contentType = "application/json";//设置上传处理类的参数
            
            using (var webRequest = new UnityWebRequest(new Uri(url+address), "POST", downloadHandler, uploadHandler))
            {
                yield return webRequest.SendWebRequest();
                // On a reported request error the callback is skipped, so chained reports stop
                // here.
                if (!string.IsNullOrEmpty(webRequest.error))
                {
                    DebugUtil.LogErrorReal(webRequest.error);
                    yield break;
                }
                // The reply body is parsed as ResponseData, and only code and msg are read from
                // it.
                callback?.Invoke(JsonConvert.DeserializeObject<ResponseData>(webRequest.downloadHandler.text));
            }
        }
    }

    /// <summary>
    /// Every request starts with these five entries. Callers then add only distinct keys, since
    /// adding an existing key would throw.
    /// </summary>
    private Dictionary<string, string> CreateForm()
    {
        var form = new Dictionary<string, string>();
        form.Add(GAME_CODE, "YOUR_GAME_CODE");
        form.Add(SIGN, "YOUR_SIGN_KEY");
        form.Add(NONCE, GetRandomString());
        // The nonce and timestamp make each request's signature input differ.
        form.Add(TIMESTAMP, GetTimeStamp());
        // The uin is read from GameAnalyticsManager's player data when the form is built.
        form.Add(UIN, GameAnalyticsManager.PlayerData.uuId);
        return form;
    }

    /// <summary>
    /// Seeds System.Random with four cryptographically random bytes, then picks 16 letters from a
    /// to z, for example qmzkaxbrtlwpcehv.
    /// </summary>
    private string GetRandomString()
    {
        var rngCsp = new RNGCryptoServiceProvider();
        var buffer = new byte[4];
        rngCsp.GetBytes(buffer);
        var randomSeed = new System.Random(BitConverter.ToInt32(buffer, 0));
        
        string str = "abcdefghijklmnopqrstuvwxyz";
        // Starts as null; concatenating a string onto null yields that string, so the first pass
        // gives a one-letter result.
        string result = null;
        for (var i = 0; i < 16; i++)
        {
            result += str.Substring(randomSeed.Next(0, str.Length), 1);
        }

        return result;
    }
    
    
    
    
    private string GetNetworkPhysicalAddress()
    {
        List<string> macAddress = new List<string>();
        string[] definedInterface = { "Ethernet", "Wireless" };  // 定义以太网及无线局域网

        // 获取说有网卡的网络状态信息
        NetworkInterface[] Interfaces = NetworkInterface.GetAllNetworkInterfaces();
        for (int i = 0; i < Interfaces.Length; i++)
        {
            // 判断是否是需要的网卡
            if (Interfaces[i].NetworkInterfaceType.ToString().Equals(definedInterface[0]) || Interfaces[i].NetworkInterfaceType.ToString().Contains(definedInterface[1]))
            {
                // 防止重复添加一样的地址
                if (!macAddress.Contains(Interfaces[i].GetPhysicalAddress().ToString()))
                {
                    macAddress.Add(Interfaces[i].GetPhysicalAddress().ToString());
                }
            }
        }

        // 将可用地址合并到字符串中
        string physicalAddress = "";
        foreach (string temp in macAddress)
        {
            // Addresses are joined with no separator in enumeration order, so the hash depends on
            // the order in which the system lists adapters.
            physicalAddress = physicalAddress + temp;
        }

        // Colons are stripped and letters uppercased, so formatting differences in the address
        // text do not change the hash.
        string evaluate = physicalAddress.ToUpper().Replace(":", "").ToUpper();
        var md5 = new MD5CryptoServiceProvider();

        var result = md5.ComputeHash(Encoding.UTF8.GetBytes(evaluate));
      
        // 得到md5加密的字节数组

        // 下面将字节数组转换为字符串
        // 1将字节数组拼接到StringBuilder中
        var strbul = new StringBuilder();
        for (var i = 0; i < result.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte MD5 gives a 32-character
            // string.
            strbul.Append(result[i].ToString("x2"));
        }
        
        return strbul.ToString();
    }

    private string GetTimeStamp()
    {
        // Whole seconds since the Unix epoch in UTC, truncated; 90.9 seconds after the epoch gives
        // "90".
        return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
    }

    
    
    private string GetSign(Dictionary<string,string> form)
    {
        List<string> list = new List<string>();
        foreach (var item in form)
        {
            // Only values are signed and keys are ignored. Empty or null values are dropped.
            if (! string.IsNullOrEmpty(item.Value))
                list.Add(item.Value);
        }
        // Sorting uses the default culture-sensitive string comparison on values. For example,
        // values b, a, c join to abc before hashing.
        list.Sort();
        var sb = new StringBuilder();
        foreach (var str in list)
        {
            sb.Append(str);
        }
        var md5 = new MD5CryptoServiceProvider();

        // Hashes the UTF-8 bytes of the joined values; the hex loop below gives the same
        // 32-character lowercase form as the MAC hash.
        var result = md5.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
        // 得到md5加密的字节数组

        // 下面将字节数组转换为字符串
        // 1将字节数组拼接到StringBuilder中
        var strbul = new StringBuilder();
        for (var i = 0; i < result.Length; i++)
        {
            strbul.Append(result[i].ToString("x2"));
        }

        return strbul.ToString();
    }

    
}



/// <summary>
/// Shape of every reply that SendRequest parses; UserRegister compares code against the string 0.
/// </summary>
[Serializable]
public class ResponseData
{
    public string code;
    public string msg;
}
