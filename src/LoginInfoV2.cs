/*
 * Shapes a login response for Newtonsoft JSON. LoginInfoV2 carries status, error and trace fields
 * plus a Data payload with auth entries, a profile, a server node list, a token and verification
 * entries. Save serializes the whole object, including the public platform field, into PlayerPrefs
 * under localWebInfov2. LoadLocalLoginInfo reads it back and Clear deletes it, so all three depend
 * on that one key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AuthsItem
{
    public string avatar { get; set; }

    public string name { get; set; }

    public string platform { get; set; }

    public string uid { get; set; }
}

public class Profile
{
    public string avatar { get; set; }

    public string birthday { get; set; }

    public string id { get; set; }

    public string lang { get; set; }

    public string nickname { get; set; }
}

public class NodesItem
{
    public string apiBase { get; set; }

    public int apiPort { get; set; }

    public string description { get; set; }

    public string ip { get; set; }

    public string maintainNotice { get; set; }

    public string maintainNoticeUrl { get; set; }

    public string name { get; set; }

    public int port { get; set; }

    public string recommended { get; set; }

    public string serverId { get; set; }

    public long serverSn { get; set; }

    public string status { get; set; }
}

public class Server
{
    public List<NodesItem> nodes { get; set; }
}

public class Token
{
    public long expired { get; set; }

    public string value { get; set; }
}

public class VerificationsItem
{
    public string id { get; set; }

    public string status { get; set; }
}

public class Data
{
    public List<AuthsItem> auths { get; set; }

    public Profile profile { get; set; }

    public Server server { get; set; }

    public Token token { get; set; }

    public List<VerificationsItem> verifications { get; set; }
}

public class LoginInfoV2
{
    public string platform;

    public Data data { get; set; }

    public string error { get; set; }

    public string message { get; set; }

    public string path { get; set; }

    public int status { get; set; }

    public string timestamp { get; set; }

    public string trace { get; set; }

    /// <summary>
    /// Returns the first server node. data, server and nodes must be non-null and nodes must have
    /// at least one entry, or this throws.
    /// </summary>
    public NodesItem Server
    {
        get
        {
            return data.server.nodes[0];
        }
    }

    public void Save()
    {
        DebugUtil.Log("############localWebInfov2:" + platform, null);
        // Serializing also reads the public Server property, so data must already hold a node list
        // with at least one entry when Save runs, or serialization fails.
        PlayerPrefs.SetString("localWebInfov2",JsonConvert.SerializeObject(this));
    }

    public static void Clear()
    {
        PlayerPrefs.DeleteKey("localWebInfov2");
    }

    public static LoginInfoV2 LoadLocalLoginInfo()
    {
        // A missing or empty entry yields null rather than a default object, so callers must check
        // for null.
        string localInfoStr = PlayerPrefs.GetString("localWebInfov2","");
        if(!string.IsNullOrEmpty(localInfoStr))
        {
            return JsonConvert.DeserializeObject<LoginInfoV2>(localInfoStr);
        }
        return null;
    }
}
