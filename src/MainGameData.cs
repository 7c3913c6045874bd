/*
 * Holds the logged-in player's session state as a Unity singleton and keeps it in step with the
 * game server. Init copies the character profile, then sends condition and rank queries in
 * parallel and counts their replies before invoking its callback. Counter properties push each new
 * value to condition/condition-update, while SetCondition loads server values straight into the
 * backing fields, so loading never sends them back. Rank replies fill ContinentRanks and the
 * top-three fields; Update re-runs the rank queries each minute and, once server time passes the
 * daily reset, reloads triggers, the current stage and the daily counters.
 */
using Google.Protobuf.Collections;
using Proto.Cat;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One player's entry on a ranking board, copied from a rank-list item; passTime holds the item's
/// score and skin is raised to at least 1.
/// </summary>
public class RoleInfo
{
    public int contient;
    public int controy;
    public string name;
    public int passTime;
    public int rank;
    public int skin;
    public string id;
    public string avatar;
}
/// <summary>
/// A continent's place on the continent-score board together with its own top players; id matches
/// the continent table, and rank and passNum are rewritten by each continent-score reply.
/// </summary>
public class ContinentRank
{
    public int id;
    public int rank;
    public int passNum;
    public List<RoleInfo> roles = new List<RoleInfo>();
}

public class MainGameData : SingleTonBase<MainGameData>
{
    public string _lanmerixApiBase;

    public LorleRel.ServerList ServerList { get; set; }

    /// <summary>
    /// Condition groups sent with every counter: Day covers TryNumToday, PassNumToday and ShareNum,
    /// Dur covers the lasting counters and the two skin masks.
    /// </summary>
    public enum ConditionType
    {
        Dur = 1,
        Day,
    }
    /// <summary>
    /// Numeric ids of the tracked counters; SetCondition casts reply ids back to this enum, and
    /// values 1 to 6 line up with the mission types read by MissionProgress.
    /// </summary>
    public enum ConditionParam
    {
        PassNum = 1,
        TryNum,
        TempTool,
        ReturnTool,
        ShuffleTool,
        ReliveTool,
        WatchSkin,
        NewSkin,
        TryNumToday,
        PassNumToday,
        ShareNumToday
    }
    private int continent;
    public int Continent
    {
        get
        {
            return continent;
        }
        set
        {
            continent = value;
        }
    }
    public int CurrentStage;
    private int country;
    public int Country
    {
        get
        {
            return country;
        }
        set
        {
            country = value;
        }
    }
    public string Uuid { get; set; }
    public string playerID { get; set; }
    public string Token { get; set; }

    private string nickName;
    public string NickName
    {
        get { return nickName; }
        set
        {
            nickName = value;
            // A non-empty nickname also becomes PlayerName, which raises OnPlayerNameChanged; null
            // or empty leaves PlayerName as it was.
            if (!string.IsNullOrEmpty(nickName))
            {
                PlayerName = nickName;
            }
        }
    }

    private string avatar;
    public string Avatar
    {
        get { return avatar; }
        set
        {
            avatar = value;
            // Each non-empty value starts a new download; an empty value is stored but keeps the
            // previous AvatarTexture.
            if (!string.IsNullOrEmpty(avatar))
            {
                StartCoroutine(DownLoadPic());
            }
        }
    }
    public Texture2D AvatarTexture;
    public Sprite icon;
    /// <summary>
    /// Fetches the avatar URL as a readable texture; AvatarTexture changes only when the request
    /// finishes without an error, otherwise the old texture stays.
    /// </summary>
    private IEnumerator DownLoadPic()
    {
        using(var request = new UnityWebRequest(avatar))
        {
            var texDl = new DownloadHandlerTexture(true);
            request.downloadHandler = texDl;
            yield return request.SendWebRequest();
            if (string.IsNullOrEmpty(request.error))
            {
                AvatarTexture = texDl.texture;
            }
        }
    }

    private string playerName;
    public event Action<string> OnPlayerNameChanged;
    public string PlayerName
    {
        get
        {
            // The character's own name, or the account's nickname before it has one.
            if (string.IsNullOrEmpty(playerName))
                return NickName;
            return playerName;

        }
        set
        {
            playerName = value;
            OnPlayerNameChanged?.Invoke(playerName);
        }
    }

    private bool isDanmuOpen;
    public event Action<bool> OnDanmuOpenOrClose;
    public bool IsDanmuOpen
    {
        get
        {
            return isDanmuOpen;
        }
        set
        {
            isDanmuOpen = value;
            // Saved as 1 or 0 so the choice survives restarts; Init reads it back with on as the
            // default, writing the field directly so neither the save nor the event runs there.
            PlayerPrefs.SetInt("isDanmuOpen", isDanmuOpen ? 1 : 0);
            OnDanmuOpenOrClose?.Invoke(IsDanmuOpen);
        }
    }
    private long tryNumToday;
    public long TryNumToday
    {
        get
        {
            return tryNumToday;
        }
        set
        {
            // Like each counter setter below, the value is stored locally and sent at once under
            // its Day or Dur group; the reply is ignored, and every assignment sends a request,
            // even of an unchanged value.
            tryNumToday = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Day,
                    ConditionParam = (int)MainGameData.ConditionParam.TryNumToday,
                },
                Value = tryNumToday
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
                
            });
        }
    }

    private long passNumToday;
    public long PassNumToday
    {
        get
        {
            return passNumToday;
        }
        set
        {
            passNumToday = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Day,
                    ConditionParam = (int)MainGameData.ConditionParam.PassNumToday,
                },
                Value = passNumToday
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {

            });
        }
    }

    /// <summary>
    /// Daily share limit, parsed from configure entry 2 in Init.
    /// </summary>
    public long ShareLimmit;
    private long shareNum;
    public long ShareNum
    {
        get
        {
            return shareNum;
        }
        set
        {
            shareNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Day,
                    ConditionParam = (int)MainGameData.ConditionParam.ShareNumToday,
                },
                Value = shareNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {

            });
        }
    }
    private long tryNum;
    public long TryNum
    {
        get
        {
            return tryNum;
        }
        set
        {
            tryNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.TryNum,
                },
                Value = tryNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }
    private long passNum;
    public long PassNum
    {
        get
        {
            return passNum;
        }
        set
        {
            passNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.PassNum,
                },
                Value = passNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }
    private long tempNum;
    public long TempNum
    {
        get
        {
            return tempNum;
        }
        set
        {
            tempNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.TempTool,
                },
                Value = tempNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
                
            });
        }
    }
    private long returnNum;
    public long ReturnNum
    {
        get
        {
            return returnNum;
        }
        set
        {
            returnNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.ReturnTool,
                },
                Value = returnNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }
    private long shuffleNum;
    public long ShuffleNum
    {
        get
        {
            return shuffleNum;
        }
        set
        {
            shuffleNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.ShuffleTool,
                },
                Value = shuffleNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }
    private long reliveNum;
    public long ReliveNum
    {
        get
        {
            return reliveNum;
        }
        set
        {
            reliveNum = value;
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.ReliveTool,
                },
                Value = reliveNum
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }
    public int WorldRankNow { get; set; }

    public int ContinentRank { get; set; }
    public int Rank { get; set; }

    public int PassTimeBest { get; set; }
    /// <summary>
    /// Formats seconds as hh:mm:ss after clamping negatives to zero: 3725 gives 01:02:05 and -5
    /// gives 00:00:00. Hours are not wrapped, so 360000 seconds prints 100:00:00.
    /// </summary>
    public static string GetTimeStr(int time)
    {
        time = Mathf.Max(0, time);
        return
            string.Format("{0:00}:{1:00}:{2:00}", time / 3600, time / 60 % 60, time % 60);

    }

    private int currentSkin;
    public int CurrentSkin
    {
        get { return currentSkin; }
        set
        {
            // Every assignment raises OnCurrentSkinChanged, even for the same value; Init writes
            // the field directly and maps skin 0 to 1 without raising it.
            currentSkin = value;
            OnCurrentSkinChanged?.Invoke(currentSkin);
        }
    }

    public event Action<int> OnCurrentSkinChanged;

    /// <summary>
    /// Maps a mission type to its counter in the order of ConditionParam 1 to 6: 1 passes, 2 tries,
    /// then the temp, return, shuffle and relive tools; any other type reports 0.
    /// </summary>
    public long MissionProgress(int missionType)
    {
        switch (missionType)
        {
            case 1:
                return PassNum;
            case 2:
                return TryNum;
            case 3:
                return TempNum;
            case 4:
                return ReturnNum;
            case 5:
                return ShuffleNum;
            case 6:
                return ReliveNum;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Bit mask of viewed skins, bit n for skin n; until a Dur query loads the server value, 0xffff
    /// marks skins 0 to 15 as viewed.
    /// </summary>
    private long watchedSkin = 0xffff;
    public bool IsSkinWatched(int id)
    {
        // Skin 1 always counts as viewed; for another id, say 3, the test is watchedSkin & 8.
        if (id == 1) return true;
        return ((watchedSkin & (1L << id)) > 0);
    }
    public void SetSkinWatched(int id)
    {
        // Only a change is sent, and the whole mask travels as the condition value, so the server
        // receives the full set rather than the single id.
        if (!IsSkinWatched(id))
        {
            watchedSkin = (watchedSkin | (1L << id));
            var r = new ConditionUpdate.Types.Request()
            {
                ConditionId = new GameConditionId
                {
                    ConditionType = (int)MainGameData.ConditionType.Dur,
                    ConditionParam = (int)MainGameData.ConditionParam.WatchSkin,
                },
                Value = watchedSkin
            };
            NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
            {
            });
        }
    }

    /// <summary>
    /// Mask of skins whose new badge was cleared; a clear bit means new, the reverse of
    /// watchedSkin, and it starts at 0 so every skin counts as new until loaded.
    /// </summary>
    private long skinShowNew;

    public bool IsSkinNew(int id)
    {
        // Skin 1 always reports as new, so SetSkinNewWatched(1) sets bit 2 and sends only the
        // first time that bit changes.
        if (id == 1) return true;
        return ((skinShowNew & (1L << id)) == 0);
    }
    public void SetSkinNewWatched(int id)
    {
        if (IsSkinNew(id))
        {
            var oldValue = skinShowNew;
            skinShowNew = (skinShowNew | (1L << id));
            // Guards the skin 1 case, where IsSkinNew is true even though its bit may already be
            // set.
            if(skinShowNew != oldValue)
            {
                var r = new ConditionUpdate.Types.Request()
                {
                    ConditionId = new GameConditionId
                    {
                        ConditionType = (int)MainGameData.ConditionType.Dur,
                        ConditionParam = (int)MainGameData.ConditionParam.NewSkin,
                    },
                    Value = skinShowNew
                };
                NetManager.Instance.SendMessageToServer("condition/condition-update", r, (n) =>
                {
                });
            }
        }
    }

    /// <summary>
    /// Asks for every counter of one group by sending param -1, and loads the reply into the fields
    /// before calling back, so the callback sees the loaded values.
    /// </summary>
    public void SendConditionQuery(ConditionType type, Action callback)
    {
        var cr = new ConditionQuery.Types.Request();
        cr.ConditionIds.Add(new GameConditionId
        {
            ConditionType = (int)type,
            ConditionParam = -1
        });
        NetManager.Instance.SendMessageToServer("condition/condition-query", cr, (msg) =>
        {
            var r = (ConditionQuery.Types.Response)ConditionQuery.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
            SetCondition(r);
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Writes backing fields rather than properties so loading neither sends each value back to the
    /// server nor raises events; unknown params are skipped and a param absent from the reply keeps
    /// its old value.
    /// </summary>
    void SetCondition(ConditionQuery.Types.Response r)
    {
        foreach (var a in r.ConditionDatas)
        {
            switch ((ConditionParam)a.ConditionId.ConditionParam)
            {
                case ConditionParam.PassNum:
                    passNum = a.Value;
                    break;
                case ConditionParam.TryNum:
                    tryNum = a.Value;
                    break;
                case ConditionParam.TempTool:
                    tempNum = a.Value;
                    break;
                case ConditionParam.ReturnTool:
                    returnNum = a.Value;
                    break;
                case ConditionParam.ShuffleTool:
                    shuffleNum = a.Value;
                    break;
                case ConditionParam.ReliveTool:
                    reliveNum = a.Value;
                    break;
                case ConditionParam.WatchSkin:
                    watchedSkin = a.Value;
                    break;
                case ConditionParam.NewSkin:
                    skinShowNew = a.Value;
                    break;
                case ConditionParam.TryNumToday:
                    tryNumToday = a.Value;
                    break;
                case ConditionParam.PassNumToday:
                    passNumToday = a.Value;
                    break;
                case ConditionParam.ShareNumToday:
                    shareNum = a.Value;
                    break;
                default:
                    break;
            }
        }
    }

    public DateTime RefreshTime { get; private set; }

    /// <summary>
    /// Time triggers from the last game/time reply, searched in order by GetTimeTrigger.
    /// </summary>
    RepeatedField<Proto.Cat.Time.Types.TimeTrigger> triggers;

    /// <summary>
    /// Keeps the triggers and sets RefreshTime to the daily-reset trigger's next time, read as
    /// milliseconds after the epoch start; the format pattern has no date or time fields, so now
    /// only supplies that fixed text. The list must hold a DailyReset trigger, since GetTimeTrigger
    /// returns null when none matches.
    /// </summary>
    public void InitTriggers(RepeatedField<Proto.Cat.Time.Types.TimeTrigger> triggers)
    {
        this.triggers = triggers;
        DateTime now = DateTime.Now;
        DateTime dt = DateTime.Parse(now.ToString("1970-01-01 00:00:00"));
        long time = GetTimeTrigger(Proto.Cat.Time.Types.Type.DailyReset).NextTriggerTime;
        RefreshTime = dt.AddMilliseconds(time);
    }

    /// <summary>
    /// Returns the first trigger of the given type, or null when none matches.
    /// </summary>
    Proto.Cat.Time.Types.TimeTrigger GetTimeTrigger(Proto.Cat.Time.Types.Type type)
    {
        foreach(var a in triggers)
        {
            if (a.Type == type)
                return a;
        }
        return null;
    }

    /// <summary>
    /// Set by Init; Update does nothing before it.
    /// </summary>
    bool inited = false;
    public void Init(Proto.Cat.Charactor charactor, System.Action callback)
    {
        inited = true;
        // One rank entry per continent of the continent table; the rank replies fill them.
        if (ContinentRanks.Count == 0)
        {
            foreach (var c in ContinentDataManager.Instance.GetContinentDatas())
            {
                ContinentRanks.Add(new ContinentRank { id = c.id });
            }
        }
        // Reads configure entry 2 as the daily share limit; long.Parse throws if that text is not
        // a whole number.
        ShareLimmit = long.Parse(DataManagerBase<ConfigDataManager, ConfigureVO>.Instance.GetConfigData(2).configure);
        isDanmuOpen = PlayerPrefs.GetInt("isDanmuOpen", 1) == 1;
        NetManager.Instance.Uuid = charactor.AccountId;
        NetManager.Instance.CharId = charactor.Profile.Id;
        // Goes through the property so OnPlayerNameChanged fires; the profile fields below are
        // written to their backing fields without events or server updates.
        PlayerName = charactor.Profile.Name;
        playerID = charactor.Profile.Id;
        continent = charactor.Profile.Continent;
        country = charactor.Profile.Country;
        name = charactor.Profile.Name;
        currentSkin = charactor.Profile.Skin;
        // Skin 0 from the profile is treated as the default skin 1, as the rank lists do with
        // Mathf.Max.
        if (currentSkin == 0) currentSkin = 1;
        PassTimeBest = charactor.Profile.TimeSpentInVictory;
        // Shared counter for the parallel requests: 2 condition queries, 16 continent queries and
        // 1 world query give 19 calls, so the callback fires once all have returned.
        int progress = 0;
        SendConditionQuery(ConditionType.Day, () =>
        {
            progress++;
            if (progress == 19)
                callback?.Invoke();
        });
        SendConditionQuery(ConditionType.Dur, () =>
        {
            progress++;
            if (progress == 19)
                callback?.Invoke();
        });
        // The per-continent queries for ids 1 to 16 start only after the continent-score reply, so
        // their role lists fill entries that are already reset and sorted.
        ConinentRankQuerry(() =>
        {
            for (int i = 1; i < 17; i++)
            {
                ContinentTimeSpendRankQuerry(i, () =>
                {
                    progress++;
                    if (progress == 19)
                        callback?.Invoke();
                });
            }
        });
        TimeSpendRankQuerry(() =>
        {
            progress++;
            if (progress == 19)
                callback?.Invoke();
        });

        // Starts the one-minute refresh clock that Update checks.
        refreshRankListTime = UnityEngine.Time.time;

        //深度归因
        AdTrackingSDKManager.AdTrackingLogin(NetManager.Instance.Uuid);
        //游戏分析
        GameAnalyticsManager.Login(NetManager.Instance.Uuid,LoginInfoV2.LoadLocalLoginInfo().Server.serverId, LoginSDKManager.Instance.GetSDKLoginType());

        // Reports a login event tagged with the SDK login type.
        GameAnalyticsManager.SetEvent("登陆", new Dictionary<string, object>()
        {
            {"loginType", LoginSDKManager.Instance.GetSDKLoginType().ToString() }
        });

    }
    /// <summary>
    /// Raised once per RefreshRankList round after all its rank replies are in; MainSceneUI redraws
    /// its rank text on it.
    /// </summary>
    public event Action OnRankListChanged;
    public void RefreshRankList(Action callback = null)
    {
        // Listeners and callback run once, when all 17 replies are in.
        int progress = 0;
        // Reset first so Update waits a full minute before starting another round; the counter is
        // local, so overlapping rounds each count their own 17 replies.
        refreshRankListTime = UnityEngine.Time.time;
        ConinentRankQuerry(() =>
        {
            for (int i = 1; i < 17; i++)
            {
                ContinentTimeSpendRankQuerry(i, () =>
                {
                    progress++;
                    if (progress == 17)
                    {
                        OnRankListChanged?.Invoke();
                        callback?.Invoke();
                    }
                });
            }
        });
        TimeSpendRankQuerry(() =>
        {
            progress++;
            if (progress == 17)
            {
                OnRankListChanged?.Invoke();
                callback?.Invoke();
            }
        });

    }

    /// <summary>
    /// Queries continent-score ranks 1 to 16 and rebuilds each ContinentRank's rank and passNum
    /// from the reply.
    /// </summary>
    void ConinentRankQuerry(Action callback)
    {
        var r = new RankList.Types.Request()
        {
            Type = RankList.Types.RankType.ContinentScore,
            From = 1,
            To = 16,
        };
        NetManager.Instance.SendMessageToServer("rank/rank-list", r, (msg) =>
        {
            var result = (RankList.Types.Response)RankList.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
            // Clears every rank first so a continent missing from this reply keeps no place from
            // an earlier one.
            for (int i = 0; i < ContinentRanks.Count; i++)
            {
                var t = ContinentRanks[i];
                t.rank = 0;
                t.passNum = 0;
            }
            for (int i = 0; i < result.Items.Count; i++)
            {
                for (int j = 0; j < ContinentRanks.Count; j++)
                {
                    var t = ContinentRanks[j];
                    if (t.id == result.Items[i].Profile.Continent)
                    {
                        t.rank = result.Items[i].Rank;
                        t.passNum = result.Items[i].Score;
                        break;
                    }
                }
            }

            // Continents absent from the reply are ranked after the listed ones in their current
            // list order: with 10 items returned, the six unlisted become 11 to 16.
            int rank = result.Items.Count + 1;
            for(int i = 0; i < ContinentRanks.Count; i++)
            {
                if (ContinentRanks[i].rank==0)
                    ContinentRanks[i].rank = rank++;
            }
            // Sorts ascending by rank so ContinentRanks reads as the leaderboard.
            ContinentRanks.Sort((a, b) =>
            {
                return a.rank.CompareTo(b.rank);
            });
            callback?.Invoke();
        });
    }

    /// <summary>
    /// World top three by time spent, rebuilt by each world rank reply; a place the reply lacks
    /// stays null.
    /// </summary>
    public RoleInfo rank_1;
    public RoleInfo rank_2;
    public RoleInfo rank_3;
    public List<ContinentRank> ContinentRanks = new List<ContinentRank>();

    /// <summary>
    /// Fetches world ranks 1 to 3; rank 1 and 2 items go to their own fields and any other rank
    /// goes to rank_3, the last such item winning.
    /// </summary>
    void TimeSpendRankQuerry(Action callback)
    {
        var r = new RankList.Types.Request()
        {
            Type = RankList.Types.RankType.PlayerTimeSpend,
            From = 1,
            To = 3,
        };
        NetManager.Instance.SendMessageToServer("rank/rank-list", r, (msg) =>
        {
            var result = (RankList.Types.Response)RankList.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
            rank_1 = null;
            rank_2 = null;
            rank_3 = null;
            foreach (var s in result.Items)
            {
                if (s.Rank == 1)
                {
                    rank_1 = new RoleInfo()
                    {
                        contient = s.Profile.Continent,
                        controy = s.Profile.Country,
                        name = s.Profile.Name,
                        passTime = s.Score,
                        rank = s.Rank,
                        skin = Mathf.Max(1, s.Profile.Skin),
                        id = s.Profile.Id,
                        avatar = s.Profile.Avatar,
                    };
                }
                else if (s.Rank == 2)
                {
                    rank_2 = new RoleInfo()
                    {
                        contient = s.Profile.Continent,
                        controy = s.Profile.Country,
                        name = s.Profile.Name,
                        passTime = s.Score,
                        rank = s.Rank,
                        skin = Mathf.Max(1, s.Profile.Skin),
                        id = s.Profile.Id,
                        avatar = s.Profile.Avatar,
                    };
                }
                else
                {
                    rank_3 = new RoleInfo()
                    {
                        contient = s.Profile.Continent,
                        controy = s.Profile.Country,
                        name = s.Profile.Name,
                        passTime = s.Score,
                        rank = s.Rank,
                        skin = Mathf.Max(1, s.Profile.Skin),
                        id = s.Profile.Id,
                        avatar = s.Profile.Avatar,
                    };
                }
            }
            // WorldRankNow is replaced only when the reply includes the player's own entry;
            // otherwise the previous value stays.
            if(result.Me!=null)
            {
                WorldRankNow = result.Me.Rank;
            }
            callback?.Invoke();
        });
    }
    /// <summary>
    /// Fetches the top 32 players of one continent, passing its id as the only type param.
    /// </summary>
    void ContinentTimeSpendRankQuerry(int continentId, Action callback)
    {
        var r = new RankList.Types.Request()
        {
            Type = RankList.Types.RankType.PlayerTimeSpendInXCamp,
            From = 1,
            To = 32,
        };
        r.TypeParams.Add($"{continentId}");
        NetManager.Instance.SendMessageToServer("rank/rank-list", r, (msg) =>
        {
            var result = (RankList.Types.Response)RankList.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
            // The reply's own type param picks the entry to fill; int.Parse expects it to be the
            // continent id that was sent.
            int id = int.Parse(result.TypeParams[0]);
            foreach (var t in ContinentRanks)
            {
                if (t.id == id)
                {
                    // The list is replaced, not merged, so players no longer on the board drop
                    // out.
                    t.roles.Clear();
                    foreach (var s in result.Items)
                    {
                        t.roles.Add(new RoleInfo
                        {
                            contient = s.Profile.Continent,
                            controy = s.Profile.Country,
                            name = s.Profile.Name,
                            passTime = s.Score,
                            rank = s.Rank,
                            skin = Mathf.Max(1, s.Profile.Skin),
                            id = s.Profile.Id,
                            avatar = s.Profile.Avatar,
                        });
                    }
                    break;
                }
            }
            // Only the reply for the player's own continent updates Rank and PassTimeBest,
            // overwriting the best time Init took from the profile.
            if (id == Continent && result.Me != null)
            {
                // An unranked player gets no entry of their own, as on the world board.
                Rank = result.Me.Rank;
                PassTimeBest = result.Me.Score;
            }
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Time.time of the last rank refresh; refreshing blocks a second daily-reset reload while one
    /// is in flight.
    /// </summary>
    float refreshRankListTime;
    bool refreshing = false;
    private void Update()
    {
        if (!inited) return;
        // More than 60 seconds since the last round starts another; RefreshRankList resets the
        // clock itself.
        if (UnityEngine.Time.time- refreshRankListTime>60)
        {
            RefreshRankList();
        }
        // Once server time passes the daily reset, reloads the time triggers; the challenge-level
        // request runs alongside and its reply sets CurrentStage.
        if(!refreshing && NetManager.ServerTime >RefreshTime)
        {
            refreshing = true;
            var r = new Proto.Cat.Time.Types.Request();
            var t = new Proto.Cat.ChallengeLevel.Types.Request();
            NetManager.Instance.SendMessageToServer("challenge/challenge-level", t, (msg) => {
                var result = (Proto.Cat.ChallengeLevel.Types.Response)Proto.Cat.ChallengeLevel.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
                CurrentStage = result.LevelSettingId;
            });
            NetManager.Instance.SendMessageToServer("game/time", r, (msg) =>
            {
                var result = (Proto.Cat.Time.Types.Response)Proto.Cat.Time.Types.Response.Descriptor.Parser.ParseFrom(msg.downloadHandler.data);
                // New triggers move RefreshTime to the next reset, then the Day counters are
                // reloaded and the ranks refreshed after them.
                InitTriggers(result.Triggers);
                SendConditionQuery(ConditionType.Day, () => {
                    RefreshRankList();
                });
                // Cleared here on success and in the failure callback below; a failed request
                // leaves RefreshTime unchanged, so the next frame tries again.
                refreshing = false;
            }, () => { 
                refreshing = false; 
            });
        }
    }
}
